/// <summary>
/// Holds the indexes of ActivityUI's locked-activity marks.
/// </summary>
public class ActivityLockedEnum {
    /// <summary>
    /// Indexes of ActivityUI.objLockedActivities.
    /// </summary>
    public enum ACTIVITY {
        // Inferred: indexes of objLockedActivities, in the order of GameFlow.GameState GuildWar..CoLoaWar.
        GUILDWAR = 0,
        THANHDAMWAR = 1,
        ARENA = 2,
        COLOAWAR = 3
    }
}
