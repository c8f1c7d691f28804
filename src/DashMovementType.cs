/// <summary>
/// How a dash moves on its line: around a shape's corners, along a straight line, or round a circle.
/// </summary>
public enum DashMovementType
{
    Shape,
    Linear,
    Circle
}
