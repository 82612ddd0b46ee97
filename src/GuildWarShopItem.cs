/*
 * Fills one shop entry from LMCShopInfo by shopId: name, description, icon, purchase limit, both
 * prices and whether the resource buy button is enabled. Prices step up with the purchase counts
 * passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GuildWarShopItem : MonoBehaviour
{
    public int shopId;
    public Image itemImage;
    public TextMeshProUGUI itemName;
    public TextMeshProUGUI itemDescription;
    public TextMeshProUGUI limitBuyTimes;
    public GiftResourceCell resourceCost;
    public TextMeshProUGUI cashCost;
    public GrayscaleButton btnBuyResource;
    public void Show(int resBoughtTimes, int cashBoughtTimes, GuildWarShopDataSource dataSource)
    {
        // shopId must be a key of LMCShopInfo.mapInfo.
        LMCShopInfo info = LMCShopInfo.mapInfo[shopId];
        itemName.text = info.Name;
        itemDescription.text = info.Des;


        int itemId = info.Reward[1];
        itemImage.sprite = UIHelper.GetItemIcon(itemId);

        // Max 0 means no limit: the label is hidden and the button stays enabled.
        limitBuyTimes.gameObject.SetActive(info.Max > 0);
        if (info.Max > 0)
        {
            limitBuyTimes.text = string.Format(TextData.getClientText(375), resBoughtTimes < info.Max? "00ff00" : "ff0000" , resBoughtTimes, info.Max);
        }

        // Price arrays are indexed by purchases so far and stop at the last entry: 5 purchases
        // with 3 prices use index 2.
        int cashIdx = Mathf.Min(cashBoughtTimes, info.CashPrice.Length - 1);
        cashCost.text = Utility.StringHelper.FormatNumberDecimal(info.CashPrice[cashIdx]);

        int resIdx = Mathf.Min(resBoughtTimes, info.NeedResQuantity.Length - 1);
        resourceCost.Show(info.NeedResType, info.NeedResQuantity[resIdx], false);
        
        
        var ClientModel = GameFlow.Instance.ClientModel;
        long availableRes = 0;
        // The balance depends on the resource type: 4 reads gold, 3 reads food, and 39 reads
        // dataSource.CongHuan. Any other type leaves the balance at 0, so any positive cost shows
        // red.
        if (info.NeedResType == 4)
        {
            availableRes = ClientModel.RealGold();
        }
        else if (info.NeedResType == 3)
        {
            availableRes = ClientModel.RealFood();
        }
        else if (info.NeedResType == 39)
        {
            availableRes = dataSource.CongHuan;
        }
        if (availableRes < info.NeedResQuantity[resIdx])
        {
            resourceCost.SetColorAmount(Color.red);
        }

        btnBuyResource.SetEnableButton(info.Max == 0 || resBoughtTimes < info.Max);
    }
}
