using UnityEngine;

/// <summary>
/// Spawn-point walking and the offsets shared by the shape helpers.
///
/// Convention (the line's local frame, x right, y up, angles in degrees anticlockwise from +x):
/// - Spawn points are numbered from 1, corners clockwise from the first spawn point. A square's
///   corner 1 is top-left, 2 top-right, 3 bottom-right, 4 bottom-left; a triangle's corner 1 is the
///   top, 2 bottom-right, 3 bottom-left.
/// - The next corner of a point is the next one clockwise or anticlockwise, wrapping round;
///   Direction.Linear goes to the other end of a line (1 and 2; a line's point 3 is its middle).
/// - Going clockwise a square's sides point at 0, 270, 180, 90 leaving corners 1..4, a triangle's
///   at 300, 180, 60; going anticlockwise the sides are the same, reversed.
/// - A piece or portal placed "along" a corner lies on the side that arrives at that corner in the
///   given direction, outward past the corner; its angle is the side's.
/// - A circle's points are where MoveOneCoordinate(point, ClockWise, centre, -radius) lands: 1 at
///   the bottom, 2 left, 3 top, 4 right (clockwise too).
/// </summary>
public class ShapeProperties
{
    /// <summary>
    /// The spawn point after point in direction: a square's 4 and a triangle's 3 corners wrap round;
    /// Linear goes to the other end of a line.
    /// </summary>
    public int NextSpawnPoint(int point, Direction direction, ShapeForm form)
    {
        int corners = Corners(form);

        switch (direction)
        {
            case Direction.ClockWise:
                return point % corners + 1;

            case Direction.AntiClockWise:
                return (point + corners - 2) % corners + 1;

            default:
                return point == 1 ? 2 : 1;
        }
    }

    /// <summary>
    /// Moves position by offset along the one axis of the square's side that arrives at point in
    /// direction (outward past the corner for a positive offset).
    /// </summary>
    public Vector3 MoveOneCoordinate(int point, Direction direction, Vector3 position, float offset)
    {
        return position + Unit(ArrivingAngle(point, direction, ShapeForm.Square)) * offset;
    }

    /// <summary>
    /// Moves position outward from the square's corner point on both axes: offset.x along the side
    /// arriving in direction, offset.y along the other one.
    /// </summary>
    public Vector3 MoveTwoCoordinate(int point, Direction direction, Vector3 position, Vector2 offset)
    {
        return position + Unit(ArrivingAngle(point, direction, ShapeForm.Square)) * offset.x - Unit(LeavingAngle(point, direction, ShapeForm.Square)) * offset.y;
    }

    /// <summary>
    /// Angle of the side from point to the next corner in direction.
    /// </summary>
    public float LeavingAngle(int point, Direction direction, ShapeForm form)
    {
        float step = 360f / Corners(form);
        float first = form == ShapeForm.Square ? 0f : 300f;

        if (direction == Direction.AntiClockWise)
        {
            // The same side as the clockwise one that leaves the next corner, the other way round.
            return Mathf.Repeat(first - (NextSpawnPoint(point, direction, form) - 1) * step + 180f, 360f);
        }
        return Mathf.Repeat(first - (point - 1) * step, 360f);
    }

    /// <summary>
    /// Angle of the side that arrives at point in direction (the one leaving the corner before it).
    /// </summary>
    public float ArrivingAngle(int point, Direction direction, ShapeForm form)
    {
        Direction back = direction == Direction.ClockWise ? Direction.AntiClockWise : Direction.ClockWise;

        return LeavingAngle(NextSpawnPoint(point, back, form), direction, form);
    }

    public Vector3 Unit(float angle)
    {
        return new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0);
    }

    private int Corners(ShapeForm form)
    {
        return form == ShapeForm.Square ? 4 : 3;
    }
}
