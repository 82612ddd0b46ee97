/// <summary>
/// Guild war titles (LMCTitleInfo keys).
/// </summary>
public enum GuildTitles {
    // Joined to LMCTitleId: GuildModel.GetTileOfMember gives 8 to a member without a title.
    TITLE_MEMBER = LMCTitleId.TUONG
}
