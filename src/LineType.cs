/// <summary>
/// Movement of an enemy line: moving, rotating, rotating half a turn, or moving on the home screen.
/// </summary>
public enum LineType
{
    Mobile,
    Rotating,
    HalfRotating,
    HomeMobile
}
