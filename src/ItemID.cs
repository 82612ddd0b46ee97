/// <summary>
/// Item ids (ItemInfo keys).
/// </summary>
public static class ItemID {
    // Inferred: EquipmentMakeHoleUI shows item 7 as the socket material.
    public const int Hole = 7;
}
