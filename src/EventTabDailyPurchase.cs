/*
 * Tab for a daily purchase event with two fixed gifts. Awake draws the first reward row of reward
 * ids 49 and 50 into the two cells once. Refresh shows the purchased cash and either the claim
 * button or a status text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EventTabDailyPurchase : UIGroup
{
    public GiftItemCell cellPurchase1;
    public GiftItemCell cellPurchase2;
    public TextMeshProUGUI statusEvent;
    public GameObject objButton;
    public TextMeshProUGUI statusReward;

    public void Refresh()
    {
        var d = GameFlow.Instance.ClientModel.Activity;
        statusEvent.text = string.Format(TextData.getClientText(209), d.EventQuaNapNgayData.PurchasedCash);
        var canReceive = d.EventQuaNapNgayData.CanGetReward();
        objButton.SetActive(canReceive);
        statusReward.gameObject.SetActive(!canReceive);
        if (!canReceive) {
            // Text 217 is shown while either gift is still unclaimed, and 207 once both are got.
            statusReward.text = !d.EventQuaNapNgayData.IsGot1 || !d.EventQuaNapNgayData.IsGot2 ?
                TextData.getClientText(217) : TextData.getClientText(207);
        }
    }

    void Awake()
    {
        var rewardInfo = EventRewardInfo.mapInfo[49];
        // Only the first three values of the first reward row are passed.
        cellPurchase1.ShowGift(new int[]{rewardInfo.Reward[0][0], rewardInfo.Reward[0][1], rewardInfo.Reward[0][2]});
        rewardInfo = EventRewardInfo.mapInfo[50];
        cellPurchase2.ShowGift(new int[]{rewardInfo.Reward[0][0], rewardInfo.Reward[0][1], rewardInfo.Reward[0][2]});
    }
}
