using UnityEngine;

/// <summary>
/// Angles and offsets of a triangle line's pieces, corona and portals (convention in
/// ShapeProperties).
/// </summary>
public class Triangle
{
    private ShapeProperties _shape = new ShapeProperties();
    // Half a piece, and the corners' rounding radius.
    private float _pieceOffset = 0.1809896f;

    /// <summary>
    /// A piece lies on the side arriving at the corner in direction, outward past the corner.
    /// </summary>
    public Vector3 SetPosition(int state, Direction direction, Vector3 position)
    {
        return position + _shape.Unit(_shape.ArrivingAngle(state, direction, ShapeForm.Triangle)) * _pieceOffset;
    }

    /// <summary>
    /// Angle of the side arriving at the corner in direction.
    /// </summary>
    public Vector3 Rotate(int state, Direction direction)
    {
        return new Vector3(0, 0, _shape.ArrivingAngle(state, direction, ShapeForm.Triangle));
    }

    /// <summary>
    /// The next piece state: the next corner in direction, cycling.
    /// </summary>
    public int ChildState(int state, Direction direction)
    {
        return _shape.NextSpawnPoint(state, direction, ShapeForm.Triangle);
    }

    /// <summary>
    /// The corona sits at the centre of the corner's rounding arc: a 60 degree corner puts it twice
    /// the radius inward, along the corner's bisector.
    /// </summary>
    public Vector3 MoveCorona(int point, Direction direction)
    {
        return -_shape.Unit(OutwardAngle(point)) * _pieceOffset * 2;
    }

    /// <summary>
    /// Moves the portal from its corner by offset: x outward along the corner's bisector, y across
    /// it.
    /// </summary>
    public Vector3 MovePortal(int point, Vector3 position, Vector2 offset)
    {
        return position + _shape.Unit(OutwardAngle(point)) * offset.x + _shape.Unit(OutwardAngle(point) + 90) * offset.y;
    }

    /// <summary>
    /// A portal faces along the side that leaves its corner in direction.
    /// </summary>
    public Vector3 RotatePortal(int point, Direction direction)
    {
        return new Vector3(0, 0, _shape.LeavingAngle(point, direction, ShapeForm.Triangle));
    }

    // Corner 1 at the top (90), then clockwise every 120 degrees.
    private float OutwardAngle(int point)
    {
        return Mathf.Repeat(90 - (point - 1) * 120, 360);
    }
}
