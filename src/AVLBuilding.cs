/// <summary>
/// Fixed arguments of the building bonus helpers.
/// </summary>
public static class AVLBuilding {
    // Inferred: every other assign screen previews the hero bonus at proficiency 100.
    public const int SPY_BASE_POINT_POINT = 100;
}
