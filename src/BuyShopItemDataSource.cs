/// <summary>
/// Reports the cash available for a given cost type, as a long.
/// </summary>
public interface BuyShopItemDataSource
{
    long GetAvailableCash(int costType);
}
