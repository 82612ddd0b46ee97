/*
 * Table row for one VIP item: it shows the item's icon, description and owned count, and picks
 * which action button to show from the count and the price.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;
using Utility;

public class VipAddTimeCell : TableViewCell
{
	public Image itemIcon;
	public TextMeshProUGUI quanlity;
	public TextMeshProUGUI description;
	public TextMeshProUGUI cash;
	public GameObject objBtnBuy;
	public GameObject objBtnUse;

	public int Index { get; private set; }

	public void Show(int row, int itemId, int count, int costCash)
	{
		Index = row;
		itemIcon.sprite = UIHelper.GetItemIcon(itemId);
		UIHelper.SetItemDescription(description, itemId);
		quanlity.text = string.Format(TextData.getClientText(249), StringHelper.FormatNumberDecimal(count));
		// A negative price means the row can only be used: the buy button is hidden and the use
		// button is greyed out until at least one item is owned.
		if (costCash < 0) {
			objBtnBuy.SetActive(false);
			objBtnUse.SetActive(true);
			var btn = objBtnUse.GetComponent<GrayscaleButton>();
			btn.SetEnableButton(count > 0);
		}
		else {
			// With a price, exactly one button shows: use when items are owned, and buy when none
			// are. The price label is only written in the second case. For example, count 0 and
			// cost 500 shows buy with the formatted 500.
			objBtnUse.SetActive(count > 0);
			objBtnBuy.SetActive(count == 0);
			if (count == 0) {
				cash.text = StringHelper.FormatNumberDecimal(costCash);
			}
		}
	}
}
