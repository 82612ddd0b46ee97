/// <summary>
/// Holds the building kinds that produce resources.
/// </summary>
public class CastleBuilding {
    /// <summary>
    /// Producing building kinds, keys of CastleModel.Buildings.
    /// </summary>
    public enum EType {
        // Joined to BuildingType by the resource HomeUI adds for each (food, gold, peasants).
        Orchard = BuildingType.Farm,
        TradingHouse = BuildingType.Workshop,
        TrainingGround = BuildingType.TrainingGroup
    }
}
