/*
 * Shows one attribute row: the icon and name looked up by the type key, and the value formatted as
 * a number.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AttributeStat : MonoBehaviour
{

    public Image statIcon;
    public TextMeshProUGUI statType;
    public TextMeshProUGUI statValue;

    public void ShowStat(int type, int value)
    {
        statIcon.sprite = UIHelper.GetAttributeIcon(type);
        statType.text = string.Format("{0}:", AttibuteInfo.mapInfo[type].Name);
        statValue.text = Utility.StringHelper.FormatNumberDecimal(value);
    }
}
