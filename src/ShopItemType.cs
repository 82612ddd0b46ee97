/// <summary>
/// Price ids of ClientModel.GetPrice.
/// </summary>
public static class ShopItemType {
    // Joined to CostCashId.
    public const int ChangeKingdomSeal = CostCashId.CASH_CHANGE_KINGDOM_OF_SEAL;
}
