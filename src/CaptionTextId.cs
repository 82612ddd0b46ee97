/// <summary>
/// Holds client text ids of the arena screens.
/// </summary>
public class CaptionTextId {
    /// <summary>
    /// Client text ids (TextData.getClientText).
    /// </summary>
    public enum ClientText {
        // Joined to ClientText.
        AVAILABLE = global::ClientText.TEXT_NUM_CAN_BUY,
        FORMAT_ARENA_PAIR_FIGHT = global::ClientText.TEXT_ARENA_DUEL_REPORT
    }
}
