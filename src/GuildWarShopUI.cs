/*
 * Shows the guild war shop: the player's gold, food, CongHuan points and cash, plus each
 * GuildWarShopItem. Both buy methods open BuyShopItemUI with a price list and an index taken from
 * earlier purchases. On a successful dataSource.BuyItem they show the rewards, refresh every label
 * and item, then close the dialog. The class also answers GetAvailableCash and passes itself to
 * the dialog as `this`.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class GuildWarShopUI : UIController, BuyShopItemDataSource
{
    public GuildWarShopItem[] shopItems;
    public TextMeshProUGUI gold;
    public TextMeshProUGUI food;
    public TextMeshProUGUI point;
    public TextMeshProUGUI cash;

    DialogAnim dialogAnim;

    /// <summary>
    /// Set by Show and read by Refresh, both buy methods and GetAvailableCash, so Show must run
    /// before any of them.
    /// </summary>
    GuildWarShopDataSource dataSource;
    
    public void Show(GuildWarShopDataSource source, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        dataSource = source;
        Refresh();
    }

    public void BuyShopItemLimit(GuildWarShopItem shopItem)
    {
        var shopInfo = LMCShopInfo.mapInfo[shopItem.shopId];
        int boughtCount = DataHelper.GetBoughtItemResCount(shopItem.shopId, dataSource);
        // Same clamped-index rule as GuildWarShopItem: purchase counts past the last price reuse
        // the last one.
        int costIdx = Mathf.Min(boughtCount, shopInfo.NeedResQuantity.Length - 1);
        // Always at least 1: Max 5 with 2 bought gives 3, and Max 0 gives 1.
        int remainCount = Mathf.Max(1, shopInfo.Max - boughtCount);
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuyShopItemUI>("UI/BuyShopItemUI", (buyItemUI) =>
        {

            buyItemUI.ShowBuyItem(shopInfo.Name, shopInfo.NeedResQuantity, costIdx, shopInfo.Reward[0], shopInfo.Reward[1],
                    shopInfo.Reward[2], shopInfo.NeedResType, remainCount, this, (count, cost) =>
            {
                // Each resource type has its own affordability check; a failed check returns and
                // leaves the dialog open. A zero cost, or a type not listed here, goes straight to
                // purchase.
                if (cost > 0 && shopInfo.NeedResType == (int)GResourceType.Gold)
                {
                    if (!UIHelper.CheckRequireGold(cost, GameFlow.Instance.ClientModel.RealGold()))
                        return;
                }

                if (cost > 0 && shopInfo.NeedResType == (int)GResourceType.Food)
                {
                    if (!UIHelper.CheckRequireFood(cost, GameFlow.Instance.ClientModel.RealFood()))
                        return;
                }

                if (cost > 0 && shopInfo.NeedResType == 39)
                {
                    if (!UIHelper.CheckRequireResources(cost, dataSource.CongHuan, ResourceTypeInfo.mapInfo[39].Name))
                        return;
                }

                // The resource path sends 0 as the cash amount; the cash path below sends the
                // amount chosen in the dialog.
                dataSource.BuyItem(shopItem.shopId, count, 0, response =>
                {
                    if (response.Success)
                    {
                        GameUI.Instance.ShowGiftRewards(response.Reward);
                        Refresh();
                        buyItemUI.Close();
                    }
                });
            }, () =>
            {
                GameUI.Instance.ReleaseUI(buyItemUI);
            });
        });
    }

    public void BuyShopItemCash(GuildWarShopItem shopItem)
    {
        var shopInfo = LMCShopInfo.mapInfo[shopItem.shopId];
        int boughtCount = DataHelper.GetBoughtItemCashCount(shopItem.shopId, dataSource);
        int costIdx = Mathf.Min(boughtCount, shopInfo.CashPrice.Length - 1);

        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuyShopItemUI>("UI/BuyShopItemUI", (buyItemUI) =>
        {

            // Cash purchases pass cost type 5, which GetAvailableCash maps to GameModel.Cash, and
            // go straight to BuyItem with no local check.
            buyItemUI.ShowBuyItem(shopInfo.Name, shopInfo.CashPrice, costIdx, shopInfo.Reward[0], shopInfo.Reward[1],
                    shopInfo.Reward[2], 5, 10, this, (count, cash) =>
            {
                dataSource.BuyItem(shopItem.shopId, count, cash, response =>
                {
                    if (response.Success)
                    {
                        GameUI.Instance.ShowGiftRewards(response.Reward);
                        Refresh();
                        buyItemUI.Close();
                    }
                });
            }, () =>
            {
                GameUI.Instance.ReleaseUI(buyItemUI);
            });
        });
    }

    /// <summary>
    /// Maps a cost type code to the matching balance; codes other than 5, 4, 3 and 39 give 0.
    /// </summary>
    public long GetAvailableCash(int costType)
    {
        var ClientModel = GameFlow.Instance.ClientModel;

        switch (costType)
        {
            case 5:
                return ClientModel.GameModel.Cash;

            case 4:
                return ClientModel.RealGold();

            case 3:
                return ClientModel.RealFood();

            case 39:
                return dataSource.CongHuan;
        }

        return 0;
    }

    void Refresh()
    {
        var ClientModel = GameFlow.Instance.ClientModel;

        gold.text = Utility.StringHelper.FormatNumberDecimal(ClientModel.RealGold());
        food.text = Utility.StringHelper.FormatNumberDecimal(ClientModel.RealFood());
        point.text = Utility.StringHelper.FormatNumberDecimal(dataSource.CongHuan);
        cash.text = Utility.StringHelper.FormatNumberDecimal(ClientModel.GameModel.Cash);

        // Each item gets both purchase counts, so its label, prices and button match the latest
        // state.
        foreach (var item in shopItems)
        {
            item.Show(DataHelper.GetBoughtItemResCount(item.shopId, dataSource), DataHelper.GetBoughtItemCashCount(item.shopId, dataSource), dataSource);
        }
    }

    #region Framework
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
    #endregion
}
