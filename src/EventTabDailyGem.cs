/*
 * Tab for a daily purchase event. Each Refresh reads EventBaoNgocHangNgayData to show the
 * purchased cash, the purchases still left to claim, and either the claim button or a status text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EventTabDailyGem : UIGroup
{
    public TextMeshProUGUI statusEvent;
    public TextMeshProUGUI numPurchases;
    public GameObject objButton;
    public TextMeshProUGUI statusReward;

    public void Refresh()
    {
        var d = GameFlow.Instance.ClientModel.Activity;
        statusEvent.text = string.Format(TextData.getClientText(209), d.EventBaoNgocHangNgayData.PurchaseCash);
        // Purchases left are PurchaseNum minus PurchasGot, e.g. 5 and 2 show 3 of 5.
        var num = d.EventBaoNgocHangNgayData.PurchaseNum - d.EventBaoNgocHangNgayData.PurchasGot;
        numPurchases.text = string.Format(TextData.getClientText(210), num, d.EventBaoNgocHangNgayData.PurchaseNum);
        var canReceive = d.EventBaoNgocHangNgayData.CanGetReward();
        objButton.SetActive(canReceive);
        statusReward.gameObject.SetActive(!canReceive);
        if (!canReceive) {
            statusReward.text = TextData.getClientText(211);
        }
    }

}
