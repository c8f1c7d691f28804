/// <summary>
/// Pairs portals: the two portals with the same number are siblings. Home portals pair among all the
/// portals of the scene, the others among their wave's.
/// </summary>
public enum PortalNumber
{
    Home,
    One,
    Two,
    Three,
    Four
}
