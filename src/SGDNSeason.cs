/// <summary>
/// Season ids (SeasonInfo keys).
/// </summary>
public enum SGDNSeason {
    // Joined to Season.
    SPRING = Season.SEASON_SPRING,
    SUMMER = Season.SEASON_SUMMER,
    AUTUMN = Season.SEASON_AUTUMN,
    WINTER = Season.SEASON_WINTER
}
