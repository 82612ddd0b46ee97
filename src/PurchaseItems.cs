/// <summary>
/// Price ids of ClientModel.GetPrice.
/// </summary>
public static class PurchaseItems {
    // Joined to CostCashId.
    public const int RESET_ACCOUNT = CostCashId.CASH_RESET_ACCOUNT;
    public const int UNLOCK_SUB_1 = CostCashId.CASH_KEEP_SEAL_EXTRA_1;
    public const int UNLOCK_SUB_2 = CostCashId.CASH_KEEP_SEAL_EXTRA_2;
}
