/// <summary>
/// Research effect ids, keys of GameModel.CommonResearchEffects.
/// </summary>
public static class RESEARCH {
    // Joined to ResearchEff by the bonus each DataHelper use applies.
    public const int COPPER = ResearchEff.R_REDUCE_UPGRADE_GOLD_OF_CLOTHES;
    /// <summary>
    /// Each id takes its ResearchEff value, so GameModel.CommonResearchEffects gives the same entry
    /// whichever name is used.
    /// </summary>
    public const int WORKSHOP = ResearchEff.R_GAIN_WORKSHOP_PROFIT;
    public const int FARM = ResearchEff.R_GAIN_FARM_PROFIT;
    public const int PRESIDENT_PALACE = ResearchEff.R_GAIN_RESIDENT_PROFIT;
    public const int TRAINING_GROUP = ResearchEff.R_GAIN_TRAININGGROUP_PROFIT;
    public const int HORSE_DOCK = ResearchEff.R_GAIN_HORSE_FACTORY_PROFIT;
    public const int ELEPHANT_DOCK = ResearchEff.R_GAIN_ELEPHANT_FACTORY_PROFIT;
    /// <summary>
    /// These names differ from their effects: ARROW_FORGE keys the bow factory profit and
    /// SWORD_FORGE the shield factory profit.
    /// </summary>
    public const int ARROW_FORGE = ResearchEff.R_GAIN_BOW_FACTORY_PROFIT;
    public const int SWORD_FORGE = ResearchEff.R_GAIN_SHIELD_FACTORY_PROFIT;
    public const int SHIP_DOCK = ResearchEff.R_GAIN_SHIP_FACTORY_PROFIT;
    /// <summary>
    /// STOREHOUSE is the warehouse capacity effect; DEPOT is the warehouse safe effect.
    /// </summary>
    public const int STOREHOUSE = ResearchEff.R_WAREHOUSE_CAPACITY;
    public const int DEPOT = ResearchEff.R_WAREHOUSE_SAFE;
    public const int LIBRARY = ResearchEff.R_REDUCE_RESEARCH_TIME;
    public const int SPY_CENTER = ResearchEff.R_GAIN_THAM_BAO_KHU_MAT_VIEN;
    /// <summary>
    /// STATE_FARM and QUARRY are building-wide upgrade reductions of gold and of time, not profits
    /// of a farm or a quarry.
    /// </summary>
    public const int STATE_FARM = ResearchEff.R_REDUCE_UPGRADE_GOLD_BUILDING;
    public const int QUARRY = ResearchEff.R_REDUCE_UPGRADE_TIME_BUILDING;
}
