/*
 * Draws one shop slot for either arena or LM shop data: the cost against what the player holds,
 * the remaining purchase count when limited, and the reward. A null entry hides the slot.
 */
using UnityEngine.UI;
using UnityEngine;
using Tacticsoft;
using TMPro;

public class ArenaShopCell : MonoBehaviour
{
    public TextMeshProUGUI numPurchaseAvailable;
    public GiftResourceCell cost;
    public GiftItemCell giftCell;

    public int ShopId { get; private set; }

    public void Show(ArenaShopInfo shopInfo, int numBought, long available)
    {
        this.gameObject.SetActive(shopInfo != null);
        if(shopInfo != null)
        {
            this.ShopId = shopInfo.id;
            this.cost.ShowCost(shopInfo.NeedResType, shopInfo.NeedResQuantity, available);
            // A Max of 0 or less means no limit, so the count is hidden.
            this.numPurchaseAvailable.gameObject.SetActive(shopInfo.Max > 0);
            if(shopInfo.Max > 0)
            {
                // Shows what is left: Max 5 with 2 bought shows 3.
                this.numPurchaseAvailable.text = string.Format("{0} {1}",
                    TextData.getClientText((int)CaptionTextId.ClientText.AVAILABLE), shopInfo.Max - numBought);
            }
            this.giftCell.ShowGift(shopInfo.Reward);
        }
    }
    
    public void Show(LMShopInfo shopInfo, int numBought, long available)
    {
        this.gameObject.SetActive(shopInfo != null);
        if(shopInfo != null)
        {
            this.ShopId = shopInfo.id;
            // The cost resource type is fixed here, where the arena overload reads it from the
            // shop data.
            this.cost.ShowCost(41, shopInfo.NeedXu, available);
            this.numPurchaseAvailable.gameObject.SetActive(shopInfo.DailyLimit > 0);
            if(shopInfo.DailyLimit > 0)
            {
                this.numPurchaseAvailable.text = string.Format("{0} {1}",
                    TextData.getClientText((int)CaptionTextId.ClientText.AVAILABLE), shopInfo.DailyLimit - numBought);
            }
            this.giftCell.ShowGift(shopInfo.Reward);
        }
    }
}
