/// <summary>
/// Locked-feature ids (GameModel.LockedGameFeatures).
/// </summary>
public enum GameFeatures {
    // Inferred: CastleBuildingsDetail greys the scout building while feature 6 is locked (UIHelper names it with the spy center text).
    SPY = 6
}
