/*
 * Fills one market listing cell with the traded equipment, its formatted price, and the seller's
 * name above the listing time in local time.
 */
using UnityEngine;
using TMPro;

public class MarketItemCell : MonoBehaviour {
    public EquipmentCellUI equipCellUI;

    public TextMeshProUGUI cash;
    
    public TextMeshProUGUI seller;

	public int Index {get; private set;}

    public void ShowItem(int index, TradeRecord record) {
        Index = index;
		// A null record leaves the previous contents in place; only Index is updated.
		if(record != null) {
			this.equipCellUI.ShowEquipment(record.Equipment);
			this.cash.text = Utility.StringHelper.FormatNumberDecimal(record.Price);
            this.seller.text = string.Format("<b>{0}</b>\n<color=#7195B0FF><i>{1}</i></color>", record.OwnerName, UIHelper.LocalTime(record.CreateAt).ToString("HH:mm:ss dd/MM/yyyy"));
    	}
    }
}
