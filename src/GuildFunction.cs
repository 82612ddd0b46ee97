/// <summary>
/// Guild functions (GuildFuncId).
/// </summary>
public static class GuildFunction {
    // Joined to GuildFuncId (GuildWarRoomUI gives the same rights to 2 and 3).
    public const int GroupLeader = GuildFuncId.GUILD_VICE_PRESIDENT;
    public const int Owner = GuildFuncId.GUILD_PRESIDENT;
}
