/// <summary>
/// What a watched ad gives: gold or a life.
/// </summary>
public enum RewardType
{
    Gold,
    Life
}
