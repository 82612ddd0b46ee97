/// <summary>
/// Tells the time-limited quest tab whether its list of a quest line is out of date.
/// </summary>
public interface QuestTabTimeLimitDataSource {
    bool ShouldReload(int version, int questLine);
}
