/// <summary>
/// Where a rewarded ad is offered: the win and lost panels, the arcade reward popup, the daily reward.
/// </summary>
public enum AdPlacement
{
    Win,
    Lost,
    ArcadeRwrdPopup,
    Daily
}
