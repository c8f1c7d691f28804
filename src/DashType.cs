/// <summary>
/// Kind of dash: a plain enemy, a copy spawned by a portal, or the secondary player's.
/// </summary>
public enum DashType
{
    Normal,
    Portal,
    SecondaryPlayer
}
