/*
 * Dialog for shortening a running timer. It shows the remaining time and the cash cost to finish
 * at once, and lists time-skip items with the counts the player owns. Finish, use and buy actions
 * go back to the caller through callbacks given to Show. Show must run first: it stores those
 * callbacks and makes this object the delegate of the FastUseTimeItemsUI on the same object. Item
 * counts are copied from the inventory on each Refresh and lowered locally by RefreshUsed. The
 * dialog closes itself when time runs out, except while an item use is in progress.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop item row; shopId is set per row, and the item it sells is read from Reward[0][1] of
/// that shop entry.
/// </summary>
public class SkipTimeItemRow : MonoBehaviour
{
    public int shopId;
    public Image itemIcon;
    public TextMeshProUGUI itemDesc;
    public TextMeshProUGUI itemAmount;
    public GameObject objBtnUse;
    public GameObject objBtnBuy;
    public TextMeshProUGUI cost;

    /// <summary>
    /// A count of 0 shows only the buy button and a positive count only the use button.
    /// </summary>
    public void RefreshInfo(int amount)
    {
        this.itemAmount.text = string.Format(TextData.getClientText(249), Utility.StringHelper.FormatNumberDecimal(amount));
        this.objBtnUse.SetActive(amount > 0);
        this.objBtnBuy.SetActive(amount == 0);
    }

    private void Awake()
    {
        // shopId must exist in ShopInfo.mapInfo before Awake, since the icon, name and price are
        // read once here.
        ShopInfo shopInfo = ShopInfo.mapInfo[this.shopId];
        this.itemIcon.sprite = UIHelper.GetItemIcon(shopInfo.Reward[0][1]);
        this.itemDesc.text = shopInfo.Name;
        this.cost.text = Utility.StringHelper.FormatNumberDecimal(shopInfo.Cash);
    }
}

public class SkipTimeItemUI : UIController, FastUseTimeItemsDelegate {
    public TextMeshProUGUI timer;
    public TextMeshProUGUI costFinish;
    public SkipTimeItemRow[] shopItems;
    DialogAnim dialogAnim;
    long _finishedAt;
    int preSec;

    System.Action _onFinishNow;
    /// <summary>
    /// Caller's use callback: item id, count, and a completion action that re-enables auto close.
    /// </summary>
    System.Action<int, int, System.Action> _onUseItem;
    System.Action<int> _onBuyItem;
    FastUseTimeItemsUI fastUseItemsUI;
    /// <summary>
    /// Local copy of item counts, so that RefreshUsed can lower counts without touching the client
    /// model.
    /// </summary>
    Dictionary<int, int> inventory;
    /// <summary>
    /// When true, the dialog closes once the remaining time reaches 0.
    /// </summary>
    bool autoClose;

    public void Show(long finishedAt, System.Action onFinishNow, System.Action<int, int, System.Action> onUseItem, System.Action<int> onBuyUtem, System.Action onClose)
    {
        this.dialogAnim.PlayShow(onClose);
        this._onFinishNow = onFinishNow;
        this._onUseItem = onUseItem;
        this._onBuyItem = onBuyUtem;
        this.fastUseItemsUI = base.GetComponent<FastUseTimeItemsUI>();
        this.fastUseItemsUI.SetDelegate(this);
        this.Refresh(finishedAt);

    }

    public void Close()
    {
        this.dialogAnim.Close();
    }


    public void Refresh(long finishedAt)
    {
        // A fresh copy replaces any counts lowered locally by RefreshUsed.
        inventory = new Dictionary<int, int>(GameFlow.Instance.ClientModel.Inventory.Items.Dictionary);
        this._finishedAt = finishedAt;
        autoClose = true;
        this.RefreshShop();
        this.RefreshTimer();
    }

    public void FinishNow()
    {
        this._onFinishNow();
    }

    public void BuyItem(SkipTimeItemRow item)
    {
        ShopInfo shopInfo = ShopInfo.mapInfo[item.shopId];
        ItemInfo itemInfo = ItemInfo.mapInfo[shopInfo.Reward[0][1]];
        // Asks for confirmation when the remaining time is under 70% of one item's seconds. For an
        // item worth 600 s, 300 s left is below 420 and asks first, while 500 s left buys
        // directly. Any confirmed action cancels the message and buys.
        if (CheckConfirmSkip(itemInfo.Params[0])){
            GameUI.Instance.ShowMessageAction(
                TextData.getClientText(77),
                TextData.getClientText(443),
                (MessageActionUI actionUI) => {
                    actionUI.SetNameActions(new string[] {TextData.getClientText(444)});
                    actionUI.SetNameCancel(TextData.getClientText(445));
                },
                (MessageActionUI actionUI, int idx) => {
                    actionUI.Cancel();
                    _onBuyItem(item.shopId);
                }
            );
        }
        else{
            _onBuyItem(item.shopId);
        }

    }

    void RefreshTimer()
    {
        int num = (int)Time.time;
        this.preSec = num;
        // Remaining seconds by server time. At 0 or less with autoClose on, the dialog closes.
        // With autoClose off the value is clamped to 0, so the display stays at zero instead of
        // going negative.
        int num2 = (int)(this._finishedAt - ClientModel.ServerNow);
        if (num2 <= 0 && autoClose)
        {
            this.dialogAnim.Close();
            return;
        }
        num2 = Mathf.Max(0, num2);
        this.timer.text = UIHelper.RunningTimer(num2);
        // The finish cost is recomputed from the remaining seconds at every timer update.
        this.costFinish.text = Utility.StringHelper.FormatNumberDecimal(DataHelper.CashToSkipUpgradeBuilding(num2));
    }

    void RefreshShop(){
        for (int i = 0; i < this.shopItems.Length; i++)
        {
            ShopInfo shopInfo = ShopInfo.mapInfo[this.shopItems[i].shopId];
            this.shopItems[i].RefreshInfo(this.GetItemCount(shopInfo.Reward[0][1]));
        }
    }

    private bool CheckConfirmSkip(int seconds)
    {
        int num2 = (int)(this._finishedAt - ClientModel.ServerNow);
        if (num2 < 0.7f * seconds)
        {
            return true;
        }
        return false;
    }

    public override void OnUIRefresh()
    {
        // preSec is set inside RefreshTimer, so the timer text changes at most once per whole
        // second of Time.time.
        int num = (int)Time.time;
        if (num != this.preSec)
        {
            this.RefreshTimer();
        }
    }

    public long FinishedAt
    {
        get
        {
            return this._finishedAt;
        }
    }

    public int GetItemCount(int itemId)
    {
        // Items missing from the copied inventory count as 0.
        if (this.inventory.ContainsKey(itemId))
        {
            return this.inventory[itemId];
        }
        return 0;
    }

    public int TimePerItem(int itemId)
    {
        return ItemInfo.mapInfo[itemId].Params[0];
    }

    public int StartUseItem(GameObject objItem)
    {
        // Stops auto close while an item use is in progress, so that reaching zero during the use
        // does not close the dialog.
        this.autoClose = false;
        SkipTimeItemRow timeItemRow = objItem.GetComponent<SkipTimeItemRow>();
        ShopInfo shopInfo = ShopInfo.mapInfo[timeItemRow.shopId];
        return shopInfo.Reward[0][1];
    }

    public void EndUseItem(int itemId, int itemCount)
    {
        // Auto close comes back only when the caller runs the completion action.
        this._onUseItem(itemId, itemCount, () => {
            this.autoClose = true;
        });
    }

    public void RefreshUsed(int itemId, int itemCount) {
        // itemId must already be a key in the copied inventory; the indexer throws
        // KeyNotFoundException otherwise.
        inventory[itemId] -= itemCount;
        this.RefreshShop();
    }

    public void RefreshShowTime(long finishedAt) {
        // Updates the end time after the caller has applied a skip; the close check in
        // RefreshTimer runs again right away.
        this._finishedAt = finishedAt;
        this.RefreshTimer();
    }

    private void Awake()
    {
        this.dialogAnim = base.GetComponent<DialogAnim>();
    }
}
