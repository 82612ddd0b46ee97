/// <summary>
/// Guild functions (GuildFuncId) as GuildUI and the kick request use them.
/// </summary>
public enum GuildFunc {
    // Inferred: kicking sets the member's function to none through the edit-function request.
    TYPE_KICKMEMBER = GuildFuncId.GUILD_NOT_A_MEMBER,
    // Inferred: only the president edits the guild (GuildMemberRow).
    Intendant = GuildFuncId.GUILD_PRESIDENT
}
