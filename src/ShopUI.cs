/*
 * Controls the shop dialog, which has six tabs driven by toggles. Three of them (special, upgrade,
 * resource) share one table view fed from item lists that are loaded when the dialog is shown. The
 * market, sell-to-market and sale-off tabs are separate UIGroup panels. A tab change switches
 * which panel is visible and moves the refresh-listener registration to the new active group.
 * Buying an item or a sale-off opens an asynchronously loaded confirm dialog, sends a network
 * request and shows the rewards on success. The Show methods must come first, since they load the
 * lists and set the table's data source.
 */
using System;
using System.Collections.Generic;
using TMPro;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : UIController, ITableViewDataSource
{
    public TextMeshProUGUI title;
    public ShopTabMarket tabMarket;
    public ShopTabMerchant tabMerhant;
    public ShopTabSaleOff tabSaleOff;
    public TableView m_tableView;
    public ShopItemRow m_cellPrefab;
    public Toggle toggleSaleOff;
    public Toggle toggleSpecial;
    public Toggle toggleUpgrade;
    public Toggle toggleResource;
    public Toggle toggleMarket;
    public Toggle toggleSellToMarket;
    public Color colorTabOn;
    public Color colorTabOff;

    private DialogAnim dialogAnim;
    /// <summary>
    /// Points at whichever of the three lists below belongs to the selected table tab; the table
    /// data-source methods and BuyItemCell read it.
    /// </summary>
    private List<int> listShopItems;
    private List<int> listShopSpecial;
    private List<int> listShopUpgrade;
    private List<int> listShopResource;
    /// <summary>
    /// Panel currently shown; when it implements IRefreshUIListener it is registered for UI refresh
    /// callbacks until another tab replaces it or the UI is removed.
    /// </summary>
    private UIGroup activeGroup = null;

    /// <summary>
    /// Opens on the sale-off tab.
    /// </summary>
    public void Show(System.Action onClose)
    {
        ShowTab(this.toggleSaleOff, onClose);
    }

    public void ShowTabResources(System.Action onClose)
    {
        ShowTab(this.toggleResource, onClose);
    }

    public void ShowTabSpecial(System.Action onClose)
    {
        ShowTab(this.toggleSpecial, onClose);
    }

    /// <summary>
    /// itemCell.Index is the table row, so it indexes the list loaded for the current tab. The
    /// dialog closes only on a successful purchase and is released in its close callback.
    /// </summary>
    public void BuyItemCell(ShopItemRow itemCell)
    {
        int shopId = this.listShopItems[itemCell.Index];
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuyShopItemUI>(
            "UI/BuyShopItemUI",
            (BuyShopItemUI buyItemUI) => {
                buyItemUI.ShowBuyItem(
                    shopId, 
                    delegate(int count, int cash) {
                        GameFlow.Instance.NET_BuyShopItem(shopId, count, cash, (BuyCommomShopResponse response) => {
                            if (response.Success)
                            {
                                GameUI.Instance.ShowGiftRewards(response.Reward);
                                buyItemUI.Close();
                            }
                        });
                    },
                    () => {
                        GameUI.Instance.ReleaseUI(buyItemUI, true);
                    }
                );
            }
        );
    }

    /// <summary>
    /// Group 0 takes the id and price from the hourly slot lists, while groups 1 and 2 take only
    /// the id and keep offCash at 0. An id already bought returns early, in which case onResponse
    /// is never called.
    /// </summary>
    public void BuySaleOff(int group, int index, System.Action<bool> onResponse)
    {
        ActivityModel activityModel = GameFlow.Instance.ClientModel.Activity;
        int saleId = 0;
        int offCash = 0;
        List<int> arrIds;
        if (group == 0){
            arrIds = activityModel.HourlySaleOff.SaleOffListIds.OriginalValues;
            saleId = arrIds[index];
            if (activityModel.HourlySaleOff.BoughtList.OriginalValues.Contains(saleId))
            {
                return;
            }
            offCash = activityModel.HourlySaleOff.SaleOffListPrices[index];
        }
        else if (group == 1){
            saleId = activityModel.DailySaleOff.SaleOffList[index];
            if (activityModel.DailySaleOff.BoughtList.OriginalValues.Contains(saleId))
            {
                return;
            }
        }
        else if (group == 2){
            saleId = activityModel.WeeklySaleOff.SaleOffList[index];
            if (activityModel.WeeklySaleOff.BoughtList.OriginalValues.Contains(saleId))
            {
                return;
            }
        }

        int cashBuy, price;
        // The price produced here is the value shown in the confirm dialog and sent with the
        // network request.
        DataHelper.GetSaleOffInfo(saleId, offCash, out cashBuy, out price);

        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ConfirmBuySaleOffUI>(
            "UI/ConfirmBuySaleOffUI",
            (ConfirmBuySaleOffUI buySaleUI) => {
                buySaleUI.Show(
                    saleId, 
                    price, 
                    delegate {
                        GameFlow.Instance.NET_BuySaleOff(saleId, price, (BuySaleOffResponse response) => {
                            if (response.Success)
                            {
                                GameUI.Instance.ShowGiftRewards(response.Reward);
                                buySaleUI.Close();
                            }
                            // Called after the response for success and failure alike, after the
                            // rewards are shown and the dialog is closed on success.
                            onResponse(response.Success);
                        });
                    },
                    () => {
                        GameUI.Instance.ReleaseUI(buySaleUI, true);
                    }
                );
            }
        );
    }

    /// <summary>
    /// Handles both turning a tab on and turning it off. Turning on restyles the toggle, switches
    /// the visible panel, loads the table when needed and sets the title. It also moves the
    /// listener registration from the old active group to the new one.
    /// </summary>
    public void OnTabChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            toggle.image.SetNativeSize();
            toggle.GetComponentInChildren<TextMeshProUGUI>().color = this.colorTabOn;

            // The table is visible only for the special, upgrade and resource tabs.
            bool isTableActive = toggle != this.toggleMarket && toggle != this.toggleSellToMarket && toggle != this.toggleSaleOff;
            this.m_tableView.Switch(isTableActive);
            this.tabMarket.Switch(toggle == this.toggleMarket);
            this.tabMerhant.Switch(toggle == this.toggleSellToMarket);
            this.tabSaleOff.Switch(toggle == this.toggleSaleOff);

            // The old group must be unregistered before activeGroup is reassigned below; otherwise
            // it would be lost while still registered.
            if (this.activeGroup != null && this.activeGroup is IRefreshUIListener)
            {
                this.UnregisterRefreshListener(this.activeGroup as IRefreshUIListener);
            }

            if (toggle == this.toggleSaleOff)
            {
                this.title.text = TextData.getClientText(202);
                // Refresh (not CheckRefresh) is what draws the sale-off groups for the first time.
                this.tabSaleOff.Refresh();
                this.activeGroup = this.tabSaleOff;
            }
            else if (toggle == this.toggleSpecial)
            {
                this.listShopItems = this.listShopSpecial;
                // ReloadData must follow the list swap, since the row count and cells are read
                // from listShopItems.
                this.m_tableView.ReloadData();
                this.title.text = TextData.getClientText(273);
                this.activeGroup = this.m_tableView;
            }
            else if (toggle == this.toggleUpgrade)
            {
                this.listShopItems = this.listShopUpgrade;
                this.m_tableView.ReloadData();
                this.title.text = TextData.getClientText(89);
                this.activeGroup = this.m_tableView;
            }
            else if (toggle == this.toggleResource)
            {
                this.listShopItems = this.listShopResource;
                this.m_tableView.ReloadData();
                this.title.text = TextData.getClientText(274);
                this.activeGroup = this.m_tableView;
            }
            else if (toggle == this.toggleMarket)
            {
                this.title.text = TextData.getClientText(81);
                this.tabMarket.RefreshCurrent();
                this.activeGroup = this.tabMarket;
            }
            else if (toggle == this.toggleSellToMarket)
            {
                this.title.text = TextData.getClientText(275);
                // The sell-to-market panel gets no refresh call here, unlike the market tab.
                this.activeGroup = this.tabMerhant;
            }

            if (this.activeGroup != null && this.activeGroup is IRefreshUIListener)
            {
                this.RegisterRefreshListener(this.activeGroup as IRefreshUIListener);
            }
        }
        else
        {
            // Turning off only restyles the toggle; the panel switching is done by the handler of
            // the toggle that turns on.
            toggle.image.sprite = toggle.spriteState.disabledSprite;
            toggle.image.SetNativeSize();
            toggle.GetComponentInChildren<TextMeshProUGUI>().color = this.colorTabOff;
        }
    }

    public void OnTogglePointerEnter(Toggle toggle){
        toggle.GetComponentInChildren<TextMeshProUGUI>().color = this.colorTabOn;
    }

    public void OnTogglePointerExit(Toggle toggle){
        // Restores the text color that matches whether the toggle is on.
        toggle.GetComponentInChildren<TextMeshProUGUI>().color = !toggle.isOn ? this.colorTabOff : this.colorTabOn;
    }

    /// <summary>
    /// The lists are loaded before the tab is activated, so the ReloadData in OnTabChanged sees
    /// current data.
    /// </summary>
    private void ShowTab(Toggle activeToggle, System.Action onClose)
    {
        this.dialogAnim.PlayShow(onClose);
        this.listShopSpecial = DataHelper.ShopSpecialItems();
        this.listShopUpgrade = DataHelper.ShopUpgradeItems();
        this.listShopResource = DataHelper.ShopResourceItems();
        this.m_tableView.dataSource = this;
        // Setting isOn to true on a toggle that is already on raises no value-changed event in
        // Unity UI, so the handler is called directly; otherwise turning it on is left to the
        // toggle's change event.
        if (activeToggle.isOn)
        {
            this.OnTabChanged(activeToggle);
        }
        else
        {
            activeToggle.isOn = true;
        }
    }

    private void Awake()
    {
        // Cached here because ShowTab plays the animation through it.
        this.dialogAnim = base.GetComponent<DialogAnim>();
    }

    public override void OnUIActive()
    {
        // Redisplays the panel that was active before the UI was deactivated, if a tab has been
        // selected.
        if (this.activeGroup != null)
        {
            this.activeGroup.Switch(true);
        }
    }
    
    public override void OnUIDeactive()
    {
        this.activeGroup.Switch(false);
    }

    /// <summary>
    /// Cleans the three tab panels, which for the sale-off tab resets its versions so the next
    /// opening redraws it. It also drops the listener registration and clears activeGroup, so the
    /// next ShowTab starts with no previous group.
    /// </summary>
    public override void OnUIRemoved()
    {
        this.tabMarket.Clean();
        this.tabMerhant.Clean();
        this.tabSaleOff.Clean();
        if (this.activeGroup != null && this.activeGroup is IRefreshUIListener)
        {
            this.UnregisterRefreshListener(this.activeGroup as IRefreshUIListener);
        }
        this.activeGroup = null;
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Row count comes from the list chosen by the current tab.
        return this.listShopItems.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row uses the prefab's height.
        return ((RectTransform)this.m_cellPrefab.transform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // Reuses an off-screen cell when the table has one; new copies are activated in case the
        // prefab is inactive.
        ShopItemRow shopItemRow = tableView.GetReusableCell(this.m_cellPrefab.reuseIdentifier) as ShopItemRow;
        if (shopItemRow == null)
        {
            shopItemRow = UnityEngine.Object.Instantiate<ShopItemRow>(this.m_cellPrefab);
            shopItemRow.gameObject.SetActive(true);
        }

        // The row passed here is the index that BuyItemCell later uses with listShopItems.
        shopItemRow.ShowItemShop(row, this.listShopItems[row]);
        return shopItemRow;
    }
}
