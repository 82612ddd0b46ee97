/// <summary>
/// Holds the arena coin resource id.
/// </summary>
public class GiftModel {
    /// <summary>
    /// Resource ids of arena rewards.
    /// </summary>
    public enum ItemEnum {
        // Joined to ResourceType (shown in a GiftResourceCell).
        COINARENA = ResourceType.RES_ARENA_COIN
    }
}
