/// <summary>
/// Holds the server message ids of the guild war and TDC requests.
/// </summary>
public class GlobalServer {
    /// <summary>
    /// Server message ids (Command) sent by the shared guild war / TDC requests.
    /// </summary>
    public enum Mid {
        // Joined to Command (LMCBattleDataSource and GuildWarRoomUI pass the same numbers).
        LMC_SETUP_FORCE = Command.SETUP_LMC_FORCE_1,
        LMC_MAP = Command.GET_LMC_MAP,
        LMC_GET_TILE = Command.GET_LMC_TILE,
        LMC_MOVE = Command.LMC_MOVE,
        LMC_BUY_ITEM = Command.LMC_BUY_ITEM,
        LMC_USE_ITEM = Command.LMC_USE_ITEM,
        LMC_MAKE_MISSION = Command.LMC_MAKE_MISSION,
        LMC_PULLSCRIPT = Command.LMC_PULL_FIGHTING_SCRIPT,
        LMC_PULL_TOP = Command.LMC_TOP,
        TDC_SETUP_FORCE = Command.TDC_SETUP_FORCE,
        TDC_MAP = Command.TDC_GET_MAP
    }
}
