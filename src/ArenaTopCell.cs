/*
 * Displays one leaderboard entry: the hero icon for the warlord id, the name with the user id in
 * parentheses on a second line, and a formatted number, such as a warrior's Power.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;
using Utility;

public class ArenaTopCell : TableViewCell
{
    public RawImage leaderImage;
    public TextMeshProUGUI leaderName;
    public TextMeshProUGUI winCount;

    public int Index { get; private set; }

    public void Show(int index, ArenaTopElement warrior)
    {
        Show(warrior.WarlordId, warrior.UserName, warrior.UserId, warrior.Power);
    }

    public void Show(int WarlordId, string UserName, string UserId, int numWin)
    {
        leaderImage.texture = UIHelper.GetHeroIcon(WarlordId);
        leaderName.text = string.Format("{0}\n({1})", UserName, UserId);
        winCount.text = Utility.StringHelper.FormatNumberDecimal(numWin);
    }
}
