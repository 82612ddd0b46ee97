/// <summary>
/// Soldier equipment kinds, by the soldier type they equip.
/// </summary>
public static class EquipType {
    // Joined to SoldierType: DataHelper.EquipCount/EquipInc/EquipBuildingByType take soldier types 2..6.
    public const int Spear = SoldierType.Infantry;
    public const int Bow = SoldierType.Archers;
    public const int Elephant = SoldierType.FlailElephant;
    public const int Horse = SoldierType.Cavalry;
    public const int Seaship = SoldierType.Navy;
}
