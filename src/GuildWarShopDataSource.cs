using System;

/// <summary>
/// What the war shop asks of its battle: the points to spend, the items held and bought, and the
/// purchase.
/// </summary>
public interface GuildWarShopDataSource {
    int CongHuan { get; }
    SyncMapPrimitive<int> Items { get; }
    SyncMapPrimitive<int> DelayItems { get; }
    SyncMapPrimitive<int> CashBoughtItems { get; }
    SyncMapPrimitive<int> ResBoughtItems { get; }
    void BuyItem(int shopId, int quantity, int cash, Action<BuyLMCItemResponse> onResponse);
}
