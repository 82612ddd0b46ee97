/*
 * Fills one player slot in the ready list with its position, hero icon, name with the user id on a
 * second line, and formatted power.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class CoLoaWarPlayerReadyCell : MonoBehaviour
{
    public TextMeshProUGUI number;
    public RawImage leaderImage;
    public TextMeshProUGUI leaderName;
    public TextMeshProUGUI power;

    public void Show(int index, WarriorModel warrior)
    {
        // The index is zero-based, so slot index 0 displays as 1.
        number.text = (index + 1).ToString();
        leaderImage.texture = UIHelper.GetHeroIcon(warrior.WarlordId);
        leaderName.text = string.Format("{0}\n({1})", warrior.UserName, warrior.UserId);
        power.text = StringHelper.FormatNumberDecimal(warrior.Power);
    }
}
