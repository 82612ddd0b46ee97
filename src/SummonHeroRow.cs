using Tacticsoft;

/// <summary>
/// Row of the summon list; RecruitHeroTabSummon fills its five cells.
/// </summary>
public class SummonHeroRow : TableViewCell
{
    public SummonHeroSelectCell[] cells;
}
