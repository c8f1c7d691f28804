/// <summary>
/// Reward of an arcade popup slot. Values start at 1: value - 1 is the slot's badge index.
/// </summary>
public enum RewardBadge
{
    Life = 1,
    Slowdown,
    Explosion,
    Shield
}
