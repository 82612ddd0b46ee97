/// <summary>
/// Equipment slots (ClothesInfo.Type).
/// </summary>
public enum EquipmentType {
    // Joined to ClothesType/ClothesGroup.
    Helmet = ClothesType.HELMET,
    Clothes = ClothesType.ARMOR,
    Weapon = ClothesType.WEAPON,
    Separated = ClothesType.RIDING,
    Glove = ClothesType.GLOVES,
    Shoes = ClothesType.BOOTS,
    Seal = ClothesGroup.SEAL,
    Talisman = ClothesGroup.SEAL
}
