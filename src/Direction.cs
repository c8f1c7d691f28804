/// <summary>
/// Way a dash travels between spawn points: to the next corner clockwise or anticlockwise, or to the
/// other end of a line.
/// </summary>
public enum Direction
{
    ClockWise,
    AntiClockWise,
    Linear
}
