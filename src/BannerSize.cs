/// <summary>
/// Banner sizes that GoogleAds maps to its ad sizes.
/// </summary>
public enum BannerSize
{
    Banner, IABBanner, Leaderboard, MediumRectangle, SmartBanner
}
