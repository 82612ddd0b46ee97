/*
 * Fills one guild shop entry: stores its id, shows its cost against the given coin balance, the
 * daily limit minus purchases made, and its reward.
 */
using TMPro;
using UnityEngine;

public class LMShopItem : MonoBehaviour
{
    public TextMeshProUGUI numPurchaseAvailable;
    public TextMeshProUGUI cost;
    public GiftItemCell giftCell;

    public int ShopId
    {
        get;
        private set;
    }

    public void Show(int id, int numBought, int coins)
    {
        ShopId = id;
        LMShopInfo info = LMShopInfo.mapInfo[id];
        UIHelper.SetCost2(info.NeedXu, coins, new TextMeshProUGUI[] { cost });
        numPurchaseAvailable.text = string.Format("{0} {1}", TextData.getClientText(479), info.DailyLimit - numBought);
        giftCell.ShowGift(info.Reward);
    }    
}
