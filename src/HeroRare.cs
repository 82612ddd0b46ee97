/// <summary>
/// Hero rarity (HeroInfo.Rare).
/// </summary>
public enum HeroRare {
    // Inferred: rarity 2 heroes are the special ones (gold name in UIHelper, never offered in GameFlow's hero selection).
    THAN = Rare.RARE_LEADER
}
