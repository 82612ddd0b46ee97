/*
 * Fills one table row with an item's icon and owned count, plus the name and description of the
 * tactic entry that the item refers to.
 */
using TMPro;
using Tacticsoft;
using UnityEngine.UI;

public class HeroLearnBinhPhapCell : TableViewCell
{
    public Image binhphapIcon;
    public TextMeshProUGUI binhphapName;
    public TextMeshProUGUI amount;
    public TextMeshProUGUI description;

    public int Index { get; private set; }

    public void Show(int row, int itemId, int count)
    {
        Index = row;

        binhphapIcon.sprite = UIHelper.GetItemIcon(itemId);
        amount.text = string.Format(TextData.getClientText(249), Utility.StringHelper.FormatNumberDecimal(count));
        // The first parameter of the item record is the key into ChienPhapInfo.mapInfo.
        var id = ItemInfo.mapInfo[itemId].Params[0];
        var info = ChienPhapInfo.mapInfo[id];
        binhphapName.text = info.Name;
        description.text = info.Description;
    }
}
