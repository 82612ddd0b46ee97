/// <summary>
/// Holds the locked-feature ids of the activities.
/// </summary>
public class GameFeatureLevel {
    /// <summary>
    /// Locked-feature ids (GameModel.LockedGameFeatures) of the activities.
    /// </summary>
    public enum GameFeatureEnum {
        // Inferred: after features 1-7 (UIHelper.GameFeatureName), in the order ActivityUI lists the activities.
        GUILD_WAR = 8,
        TDC = 9,
        // Inferred: HomeUI pauses the arena timer while feature 10 is locked.
        ARENA = 10,
        // Inferred: HomeUI pauses the co loa timer while feature 11 is locked.
        CO_LOA = 11
    }
}
