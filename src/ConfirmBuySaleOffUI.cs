/*
 * Purchase confirmation for a sale-off entry. The item cell shows the sale at the given price, the
 * text comes from the entry's first reward, and Buy forwards to the caller's callback.
 */
using System;
using TMPro;
using UnityEngine;

public class ConfirmBuySaleOffUI : UIController
{
    public SaleoffItemCell itemCell;
    public TextMeshProUGUI itemDescription;
    public TextMeshProUGUI itemName;

    DialogAnim dialogAnim;
    Action _onBuy;

    public void Show(int saleId, int offPrice, Action onBuy, Action onClose)
    {
        _onBuy = onBuy;
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
        itemCell.Show(saleId, offPrice, false);
        var info = SaleOffInfo.mapInfo[saleId];
        // Only the first reward's type is checked. An item reward gets its name and description;
        // any other type hides the description and shows a fixed client text as the name.
        var type = info.Reward[0][0];
        itemDescription.gameObject.SetActive(type == (int)DramaAward.RewardType.Items);
        if (type == (int)DramaAward.RewardType.Items)
        {
            UIHelper.SetItemInfo(info.Reward[0][1], itemName, itemDescription);
        }
        else
        {
            itemName.text = TextData.getClientText(202);
        }
    }

    public void Buy()
    {
        _onBuy();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
