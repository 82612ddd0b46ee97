/// <summary>
/// Equipment types (ClothesInfo.Type) of the market and merchant screens.
/// </summary>
public enum ItemType {
    // Inferred: the last of the six common slots; the seal (6) is sold apart.
    TYPE_MAX_COMMON_ITEM = ClothesType.BOOTS,
    // Inferred: EquipmentBreakUI leaves out Type == 6 in the same filter.
    GEME6 = ClothesGroup.SEAL
}
