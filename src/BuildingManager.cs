/// <summary>
/// Building kinds, keys of CastleModel.Buildings.
/// </summary>
public static class BuildingManager {
    // Joined to BuildingType (GameFlow shows each kind's own info screen).
    public const int HEAD_QUARTER_TYPE = BuildingType.Headquarters;
    /// <summary>
    /// Each constant takes its BuildingType value, so a key written with either class finds the
    /// same CastleModel.Buildings entry, and the keys are only as distinct as the BuildingType
    /// values are.
    /// </summary>
    public const int FARM_TYPE = BuildingType.Farm;
    public const int WORKSHOP_TYPE = BuildingType.Workshop;
    /// <summary>
    /// HOUSE_TYPE takes BuildingType.President's value, so the house and President are one key
    /// here.
    /// </summary>
    public const int HOUSE_TYPE = BuildingType.President;
    public const int TRAINING_GROUND_TYPE = BuildingType.TrainingGroup;
    public const int BARRACKS_TYPE = BuildingType.Barracks;
    public const int LAP_TYPE = BuildingType.Lap;
    public const int WAREHOUSE_TYPE = BuildingType.Warehouse;
    public const int SPY_CENTER_TYPE = BuildingType.SpyCenter;
    public const int SHIELD_FACTORY_TYPE = BuildingType.ShieldFactory;
    public const int BOW_FACTORY_TYPE = BuildingType.BowFactory;
    public const int ELEPHANT_FACTORY_TYPE = BuildingType.ElephantFactory;
    public const int HORSE_FACTORY_TYPE = BuildingType.HorseFactory;
    public const int SHIP_FACTORY_TYPE = BuildingType.ShipFactory;
}
