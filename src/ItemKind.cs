/// <summary>
/// Resource ids of a shop reward of type 1 (ShopItemRow).
/// </summary>
public enum ItemKind {
    // Joined to ResourceType.
    TURN = ResourceType.RES_TURN,
    FOOD = ResourceType.RES_FOOD,
    GOLD = ResourceType.RES_GOLD,
    RECRUIT = ResourceType.RES_PEASANT,
    SHIELD = ResourceType.RES_SHIELD,
    BOW = ResourceType.RES_BOW,
    ELEPHANT = ResourceType.RES_ELEPHANT,
    HORSE = ResourceType.RES_HORSE,
    SHIP = ResourceType.RES_SHIP
}
