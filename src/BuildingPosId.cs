/// <summary>
/// Building kinds, keys of CastleModel.Buildings.
/// </summary>
public enum BuildingPosId {
    // Joined by the bonus read beside it: the tong tran bonus comes from the headquarters.
    TownHall = BuildingType.Headquarters,
    // Joined by the bonus read beside it: the warehouse's level and giam ba bonus.
    Tree = BuildingType.Warehouse
}
