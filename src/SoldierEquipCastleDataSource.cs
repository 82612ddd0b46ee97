/// <summary>
/// Castles holding a kind of soldier equipment building, with the increase each gives, for the
/// castle rows of the soldier equipment screens.
/// </summary>
public interface SoldierEquipCastleDataSource {
    int CastlesCount(int type);
    CastleModel CastleAtIndex(int type, int index);
    long EquipCastleInc(int type, int index);
    long EquipIncTotal(int type);
    string EquipNameInfo(int type);
    void ShowBuildingEquip(int type, int index);
}
