/// <summary>
/// Sale state and prices of the sale-off groups for the shop rows.
/// </summary>
public interface SaleOffGroupPrice {
    bool IsSaleOffSold(int group, int saleId);
    int SaleOffPrice(int group, int index);
}
