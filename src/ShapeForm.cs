/// <summary>
/// Form of a shape line: a square (4 corners) or a triangle (3 corners).
/// </summary>
public enum ShapeForm
{
    Square,
    Triangle
}
