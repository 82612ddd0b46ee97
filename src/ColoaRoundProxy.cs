/// <summary>
/// Holds the co loa top list kinds.
/// </summary>
public class ColoaRoundProxy {
    /// <summary>
    /// Top list kinds sent in CLPullTopRequest._TOP_ID.
    /// </summary>
    public enum CLPullTopType {
        // Joined to CLDefine (the guild list is CL_TOP_ATTACK_GUILDS, 10).
        TopMemberAtk = CLDefine.CL_TOP_ATTACK_MEMBERS,
        TopMemberDef = CLDefine.CL_TOP_DEFEND_MEMBERS
    }
}
