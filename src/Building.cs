/// <summary>
/// Resource-producing building kinds, keys of CastleModel.Buildings.
/// </summary>
public static class Building {
    // Joined to BuildingType by the resource ClientModel adds for each (food, gold, peasants).
    public const int MineFood = BuildingType.Farm;
    public const int MineGold = BuildingType.Workshop;
    public const int BirthPeasant = BuildingType.TrainingGroup;
}
