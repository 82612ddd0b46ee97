/// <summary>
/// Building kinds, keys of CastleModel.Buildings.
/// </summary>
public enum XBuildingType {
    // Joined to BuildingType.
    Warehouse = BuildingType.Warehouse
}
