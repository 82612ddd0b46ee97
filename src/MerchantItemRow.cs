/*
 * Table row for one trade record, showing an equipment overview, the formatted price and the
 * creation time in local time. Index is the row number passed in by the table.
 */
using UnityEngine;
using TMPro;

public class MerchantItemRow : Tacticsoft.TableViewCell {
	public EquipmentCellUI equipCellUI;
    public TextMeshProUGUI price;
    public TextMeshProUGUI sellDate;
	public int Index { get; private set; }

    public void Show(int row, TradeRecord record)
    {
		Index = row;
        equipCellUI.ShowEquipOverview(record.Equipment);
		this.price.text = Utility.StringHelper.FormatNumberDecimal(record.Price);
        this.sellDate.text = UIHelper.LocalTime(record.CreateAt).ToString("HH:mm:ss dd/MM/yyyy");
    }
}
