/*
 * Fills a resource cell with an icon and a formatted amount, and adds the resource name followed
 * by a colon when a name label is wired.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GiftResourceCell : MonoBehaviour
{
    public TextMeshProUGUI amount;
    public Image resourceIcon;
    public TextMeshProUGUI resourceName;

    public void Show(int type, long count, bool bounty = false)
    {
        resourceIcon.sprite = UIHelper.GetResourceIcon(type);
        amount.text = Utility.StringHelper.FormatNumber(count);
        // With bounty set, a positive count gets a leading plus before the formatted number. Zero
        // and negative counts are shown without it.
        if (count > 0 && bounty)
            amount.text = string.Format("+{0}", Utility.StringHelper.FormatNumber(count));
        else
            amount.text = string.Format("{0}", Utility.StringHelper.FormatNumber(count));

        if (resourceName != null)
        {
            var ct = ResourceTypeInfo.mapInfo[type];
            resourceName.text = ct.Name + ":";
        }

    }

    /// <summary>
    /// SetCost2 runs after Show, so it works on the amount label that Show has just written and
    /// compares count with available.
    /// </summary>
    public void ShowCost(int type, long count, long available)
    {
        Show(type, count);
        UIHelper.SetCost2(count, available, amount);
    }

    public void SetColorAmount(Color color)
    {
        amount.color = color;
    }
}
