/// <summary>
/// Building kinds, keys of CastleModel.Buildings.
/// </summary>
public enum ConstructionPos {
    // Joined by the bonus read beside it: research time comes from the lap (CONSTRUCT.LIBRARY).
    DaiHoc = BuildingType.Lap
}
