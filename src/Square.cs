using UnityEngine;

/// <summary>
/// Angles and offsets of a square line's pieces and corona (convention in ShapeProperties).
/// </summary>
public class Square
{
    private ShapeProperties _shape = new ShapeProperties();

    /// <summary>
    /// Angle of the side that leaves the corner in direction.
    /// </summary>
    public Vector3 Rotate(int point, Direction direction)
    {
        return new Vector3(0, 0, _shape.LeavingAngle(point, direction, ShapeForm.Square));
    }

    /// <summary>
    /// The corona sits at the centre of the corner's rounding arc: inward from the corner by offset
    /// on both axes.
    /// </summary>
    public Vector3 MoveCorona(int point, Direction direction, Vector2 offset)
    {
        return -_shape.MoveTwoCoordinate(point, direction, Vector3.zero, offset);
    }

    /// <summary>
    /// The next piece state, cycling 1, 2, 3, 4, 1...
    /// </summary>
    public int ChildState(int state)
    {
        return state % 4 + 1;
    }
}
