using UnityEngine;

/// <summary>
/// Angles on a circle line (convention in ShapeProperties): point 1 at the bottom, 2 left, 3 top,
/// 4 right. A circle dash turns about the circle's centre with its piece on its local +x axis; it
/// turns anticlockwise, so a clockwise one is mirrored round the y axis.
/// </summary>
public class Circle
{
    /// <summary>
    /// Euler angles that put a dash's piece on the point, turning in direction.
    /// </summary>
    public Vector3 Rotate(int point, Direction direction)
    {
        float angle = Angle(point);

        if (direction == Direction.ClockWise)
        {
            // Mirrored round y, the piece sits at 180 minus the z angle.
            return new Vector3(0, 180, Mathf.Repeat(180 - angle, 360));
        }
        return new Vector3(0, 0, angle);
    }

    /// <summary>
    /// A dash spawned by a portal starts on the portal's point, like one spawned by the wave.
    /// </summary>
    public Vector3 RotateDashSpawned(int point, Direction direction)
    {
        return Rotate(point, direction);
    }

    /// <summary>
    /// A portal faces along an anticlockwise dash's way at its point (the caller turns a clockwise
    /// one round).
    /// </summary>
    public Vector3 RotatePortal(int point)
    {
        return new Vector3(0, 0, Mathf.Repeat(Angle(point) + 90, 360));
    }

    private float Angle(int point)
    {
        return Mathf.Repeat(270 - (point - 1) * 90, 360);
    }
}
