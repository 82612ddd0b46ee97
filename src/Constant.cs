/// <summary>
/// Holds the building kind constants of the castle screens.
/// </summary>
public static class Constant {
    /// <summary>
    /// Building kinds, keys of CastleModel.Buildings.
    /// </summary>
    public static class Building {
        // Joined to BuildingType (each case reads that kind's info table).
        public const int HQ = BuildingType.Headquarters;
        public const int FARM = BuildingType.Farm;
        public const int WORKSHOP = BuildingType.Workshop;
        public const int HOUSE = BuildingType.President;
        public const int TRAINING_GROUND = BuildingType.TrainingGroup;
        public const int BARRACK = BuildingType.Barracks;
        public const int LAP = BuildingType.Lap;
        public const int WAREHOUSE = BuildingType.Warehouse;
        public const int SPY = BuildingType.SpyCenter;
        public const int SHIELD = BuildingType.ShieldFactory;
        public const int BOW = BuildingType.BowFactory;
        public const int ELEPHANT = BuildingType.ElephantFactory;
        public const int HORSE = BuildingType.HorseFactory;
        public const int SHIP = BuildingType.ShipFactory;
    }
}
