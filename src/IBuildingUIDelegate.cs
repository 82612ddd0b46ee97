/// <summary>
/// What a building screen asks of the game: the building's headline numbers and the sub-screens
/// its buttons open.
/// </summary>
public interface IBuildingUIDelegate {
    float EffectIncVal(CastleModel castleData, int buildingType);
    long BuildingWorkers(CastleModel castleData, int buildingType);
    long BuildingLands(CastleModel castleData, int buildingType);
    void ShowInfoDetail(CastleModel castleData, int buildingType, BuildingUI buildingUI);
    void ShowDeployWorkers(CastleModel castleData, int buildingType, BuildingUI buildingUI);
    void ShowExploreLand(CastleModel castleData, int buildingType, BuildingUI buildingUI);
    void ShowUpgradeBuilding(CastleModel castleData, int buildingType, BuildingUI buildingUI);
    void ShowAssignHero(CastleModel castleData, int buildingType, BuildingUI buildingUI);
}
