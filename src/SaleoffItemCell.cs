/*
 * Fills one sale-off shop cell from SaleOffInfo: the first reward entry picks a resource cell or
 * an item cell, the original price appears in parentheses, and DataHelper computes the discount
 * percent and sale price.
 */
using TMPro;
using UnityEngine;

public class SaleoffItemCell : MonoBehaviour
{
    public GiftResourceCell resourceCell;
    public InventoryItemCell itemCell;

    public TextMeshProUGUI basePrice;
    public TextMeshProUGUI saleoffPrice;
    public TextMeshProUGUI saleoffPercent;

    public GameObject objSold;

    public void Show(int saleId, int priceOff, bool isSold)
    {
        SaleOffInfo info = SaleOffInfo.mapInfo[saleId];

        // Reward[0] holds a type at [0] and two values at [1] and [2]; type 1 goes to the resource
        // cell and any other type goes to the item cell.
        int type = info.Reward[0][0];
        resourceCell.gameObject.SetActive(type == 1);
        itemCell.gameObject.SetActive(type != 1);

        if (type == 1)
        {
            resourceCell.Show(info.Reward[0][1], info.Reward[0][2], false);
        }
        else
        {
            itemCell.ShowItem(info.Reward[0][1], info.Reward[0][2], false);
        }

        basePrice.text = string.Format("({0})", info.OriginalCash);

        int percent; int priceOff2;
        // The percent and the displayed sale price come from DataHelper for this sale and
        // priceOff, not from OriginalCash here.
        DataHelper.GetSaleOffInfo(saleId, priceOff, out percent, out priceOff2);

        saleoffPrice.text = priceOff2.ToString();
        saleoffPercent.text = string.Format("-{0}%", percent);

        objSold.SetActive(isSold);
    }
}
