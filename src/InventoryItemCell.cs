/*
 * Draws one inventory slot as an item icon plus a formatted count, with a + in front when bounty
 * is set.
 */
using System;
using Tacticsoft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemCell : MonoBehaviour 
{
	public int Index {get; set;}
	public TextMeshProUGUI amount;
	public Image itemIcon;
	public bool bounty;

    public void ShowItem(int itemId, int count, bool optionCount = false)
    {
        itemIcon.gameObject.SetActive(itemId > 0);
        if (itemId > 0)
        {
            itemIcon.sprite = UIHelper.GetItemIcon(itemId);
            // With optionCount true, the count shows only above 1, so a single item appears as
            // just its icon.
            bool showCount = !optionCount || count > 1;
            amount.gameObject.SetActive (showCount);
            if (showCount) {
                amount.text = !bounty ? Utility.StringHelper.FormatNumberDecimal(count) : string.Format("+{0}", Utility.StringHelper.FormatNumberDecimal(count));
            }
        }
    }
}
