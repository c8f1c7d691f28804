using UnityEngine;

/// <summary>
/// Angles and offsets on a straight line (convention in ShapeProperties): point 1 is its left end,
/// 2 its right end, 3 its middle.
/// </summary>
public class Linear
{
    /// <summary>
    /// A dash or portal at an end faces the other end.
    /// </summary>
    public Vector3 Rotate(int point)
    {
        return new Vector3(0, 0, point == 1 ? 0 : 180);
    }

    /// <summary>
    /// Moves position along the line by offset, outward from the end point (away from the other).
    /// </summary>
    public Vector3 MoveOneCoordinate(int point, Vector3 position, float offset)
    {
        return position + new Vector3(point == 1 ? -offset : offset, 0, 0);
    }
}
