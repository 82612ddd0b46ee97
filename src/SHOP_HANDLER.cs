/// <summary>
/// Shop handlers (ShopInfo.Handler).
/// </summary>
public enum SHOP_HANDLER {
    // Joined to ShopHanderId.
    UPGRADE = ShopHanderId.UpgradeShop,
    RESOURCE = ShopHanderId.RescourceShop,
    SPECIAL = ShopHanderId.SpecialShop
}
