/// <summary>
/// Building kinds, keys of CastleModel.Buildings.
/// </summary>
public enum CONSTRUCT {
    // Joined to BuildingType by the info table and bonus each use reads (farm food, workshop gold, president pop, training group peasants, lap research).
    HEADQUARTER = BuildingType.Headquarters,
    FARM = BuildingType.Farm,
    PLANTATION = BuildingType.Workshop,
    MANUVER_CENTER = BuildingType.President,
    EXPLORATION_TEAM = BuildingType.TrainingGroup,
    BARRACKS = BuildingType.Barracks,
    LIBRARY = BuildingType.Lap,
    WAREHOUSE = BuildingType.Warehouse,
    SPY_CENTER = BuildingType.SpyCenter,
    SWORD_FORGE = BuildingType.ShieldFactory,
    ARROW_FORGE = BuildingType.BowFactory,
    ELEPHANT_DOCK = BuildingType.ElephantFactory,
    HORSE_DOCK = BuildingType.HorseFactory,
    SHIP_DOCK = BuildingType.ShipFactory
}
