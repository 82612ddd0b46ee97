/// <summary>
/// Guild id states.
/// </summary>
public enum Guild {
    // Inferred: guild ids above 0 are a guild (GuildWarRoomUI).
    NotInGuild = 0
}
