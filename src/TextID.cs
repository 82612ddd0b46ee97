/// <summary>
/// Client text ids (TextData.getClientText).
/// </summary>
public static class TextID {
    // Joined to ClientText by the text the same message shows elsewhere (title 63, invalid user id 104, remove 306).
    public const int Error = ClientText.TEXT_TITLE_POPUP;
    public const int MessageQAlliance = ClientText.TEXT_TITLE_BLACKLIST;
    public const int MyBlacklistTitle = ClientText.TEXT_TITLE_BLACKLIST;
    public const int MyBlacklistMaxText = ClientText.TEXT_BLACKLIST_MAX;
    public const int MyBlacklistErrText = ClientText.TEXT_INVALID_USER_ID;
    public const int MyBlacklistText = ClientText.TEXT_CONFIRM_REMOVE_BLACKLIST;
    public const int AllianceMemCountText = ClientText.TEXT_CURRENT_COUNT;
    public const int Leave = ClientText.TEXT_TITLE_REMOVE;
    public const int GUILDWAR_ROOM_CANCEL = ClientText.TEXT_TITLE_CANCEL;
    public const int GUILDWAR_ROOM_ACCEPT = ClientText.TEXT_TITLE_GUILD_WAR_ACCEPT;
}
