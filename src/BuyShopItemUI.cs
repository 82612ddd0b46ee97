/*
 * Purchase dialog with a quantity field and plus/minus buttons. The price list holds one price per
 * unit, read from a starting index, so the total can rise with each extra unit. On every count
 * change the total is recomputed and compared with the buyer's available amount of the cost
 * resource. When opened from a shop id, the dialog acts as its own BuyShopItemDataSource.
 * ConfirmBuy reports the count and the total to the caller.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class BuyShopItemUI : UIController, BuyShopItemDataSource
{
    // Inspector params
    public TextMeshProUGUI itemName;
    public Image cashImage;
    public TextMeshProUGUI itemCash;
    public GiftResourceCell resourceCell;
    public InventoryItemCell itemCell;
    public InventoryCell equipCell;
    public InventoryGemCell gemCell;
    public TMP_InputField inputCount;

    // member
    private bool validatedInputValue;

    // data
    private int[] cashPerUnit;
    private int currentCount;
    private int maxCount;
    private int startCash;
    private int _costType;

    private BuyShopItemDataSource _dataSource;
    private DialogAnim dialogAnim;
    private Action<int, int> _onBuyItem;

    public void ShowBuyItem(int shopId, Action<int, int> onBuyItem, System.Action onClose)
    {
        ShopInfo item = ShopInfo.mapInfo[shopId];
        // Shop ids use a single price, and the first reward entry supplies the gift type, resource
        // and amount.
        ShowBuyItem(item.Name, new int[] { item.Cash }, 0, item.Reward[0][0], item.Reward[0][1], item.Reward[0][2],
                5, 8, this, onBuyItem, onClose);
    }

    public void ShowBuyItem(string name, int[] unitCash, int startCashIdx, int giftType, int resType, int amount,
            int costType, int maxAmount, BuyShopItemDataSource source, Action<int, int> onBuyItem, System.Action onClose)
    {       
        dialogAnim.PlayShow(onClose);

        _onBuyItem = onBuyItem;
        _dataSource = source;

        itemName.text = name;
        cashPerUnit = unitCash;
        maxCount = maxAmount;
        startCash = startCashIdx;
        _costType = costType;

        cashImage.sprite = UIHelper.GetResourceIcon(costType);

        // Gift type 1 enables and fills the resource cell, while 2 and 5 fill the item and gem
        // cells; other types show no reward cell.
        switch (giftType)
        {
            case 1:
                this.resourceCell.gameObject.SetActive(true);
                resourceCell.Show(resType, amount, false);
                break;
            case 2:
                this.itemCell.ShowItem(resType, amount, true);
                break;
            case 5:
                this.gemCell.ShowGem(resType, amount, true);
                break;
        }

        validatedInputValue = true;
        currentCount = 1;
        RefreshCount();
    }

    public void ShowBuyEquipment(int[] args)
    {
        equipCell.gameObject.SetActive(true);
        ClothesInfo item = ClothesInfo.mapInfo[args[1]];
        if (item.Type == 6)
        {
            equipCell.ShowSealOverview(args[1], args[3], args[2], 0, args[4]);
        }
        else
        {
            equipCell.ShowEquipmentOverview(args[1], args[3], args[2], args[4], -1, -1, -1, 0, 0, 0);
        }        
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void ConfirmBuy()
    {
        _onBuyItem(currentCount, GetCostCash());
    }

    public void OnInputLandValueChanged()
    {
        if (validatedInputValue)
        {
            validatedInputValue = false;
            return;
        }
        // Set before RefreshCount rewrites the field, so the handler ignores the change that
        // rewrite causes.
        validatedInputValue = true;
        int value = 0;
        string text = this.inputCount.text.Replace(",", string.Empty);
        text = text.Replace(".", string.Empty);
        int.TryParse(text, out value);
        // A negative maxCount means no upper limit; a failed parse gives 0, which is raised to 1.
        if (maxCount >= 0)
        {
            currentCount = Mathf.Clamp(value, 1, maxCount);
        }
        else
        {
            currentCount = Mathf.Max(value, 1);
        }
        
        RefreshCount();
    }

    public void Increase()
    {
        // Only typed values are checked against maxCount; the buttons step by one with a floor of
        // 1.
        currentCount++;
        RefreshCount();
    }

    public void Descrease()
    {
        currentCount--;
        if (currentCount <= 0)
        {
            currentCount = 1;
        }
        RefreshCount();
    }

    public long GetAvailableCash(int costType)
    {
        return GameFlow.Instance.ClientModel.GetResourceAvailable(costType);
    }

    private int GetCostCash()
    {
        int cash = 0;
        for (int i = 0; i < currentCount; i++)
        {
            // Each unit uses the next price, and once the list runs out the last price repeats:
            // prices [10, 20, 30] from index 1 for 4 units give 20 + 30 + 30 + 30 = 110.
            int reIdx = startCash + i;
            if (reIdx >= cashPerUnit.Length)
            {
                reIdx = cashPerUnit.Length - 1;
            }
            cash += cashPerUnit[reIdx];
        }
        return cash;
    }
    

    private void RefreshCount()
    {
        long available = this._dataSource.GetAvailableCash(_costType);
        UIHelper.SetCost(GetCostCash(), available,  itemCash);
        inputCount.text = string.Format("{0}", StringHelper.FormatNumber(currentCount));
        // Cleared after writing the text, so only the event raised by that write is skipped.
        validatedInputValue = false;
    }

    // unity message
    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
