/// <summary>
/// Owner of the guild research cells: levels and experience of each research, the points held,
/// and the use of points on a research.
/// </summary>
public interface LMResearchItemDelegate {
    int Level(int index);
    int LevelMax(int index);
    long ExpSum(int index);
    int ExpOfLevel(int level, int index);
    int GetPoints();
    int StartUseItem(int index);
    void EndUseItem(int amount, int index);
    void RefreshUsed(int amount);
}
