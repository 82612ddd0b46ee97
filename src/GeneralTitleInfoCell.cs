/*
 * Fills one general-title row. The left value is Intelligence plus bonus when Strength is zero or
 * less, otherwise Strength plus bonus; the right value is Soldiers plus bonus. For example,
 * Strength 0, Intelligence 4 and bonus 2 shows +6.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GeneralTitleInfoCell : MonoBehaviour
{
    public TextMeshProUGUI titleName;
    public TextMeshProUGUI bonusLeft;
    public TextMeshProUGUI bonusRight;

    public void ShowTitleInfo(GeneralTitleInfo info, int bonus)
    {
        titleName.text = info.Name;
        var left = info.Strength <= 0 ? info.Intelligence + bonus : info.Strength + bonus;
        bonusLeft.text = string.Format("+{0}", left);
        var right = info.Soldiers + bonus;
        bonusRight.text = string.Format("+{0}", right);
    }
}
