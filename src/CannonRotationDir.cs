/// <summary>
/// Way a cannon's howitzer first turns.
/// </summary>
public enum CannonRotationDir
{
    Right,
    Left
}
