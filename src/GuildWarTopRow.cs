/*
 * Draws one ranking row, either from a GuildMember (Show) or from an ArenaTopElement (ShowTop).
 * Both turn the row index into a rank, pick that rank's background from CaldaRenAssets and color
 * the number with a rich-text color tag. Ranks 1, 2 and 3 each get their own color, and all other
 * ranks share one.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;

public class GuildWarTopRow : TableViewCell
{
    public RawImage heroIcon;
    public TextMeshProUGUI memberName;
    public TextMeshProUGUI memberTitle;
    public TextMeshProUGUI memberPower;
    public TextMeshProUGUI memberPoint;
    public Image rankBG;
    public TextMeshProUGUI rank;
    public GameObject objBgNormal;
    public GameObject objBgMyRow;
    public int Index { get; private set; }

    public void Show(int index, GuildMember memberData)
    {
        
        heroIcon.texture = UIHelper.GetHeroIcon(memberData.Warlord);
        memberName.text = $"{memberData.UserName}";
        // The member's Title must be a key of LMCTitleInfo.mapInfo.
        memberTitle.text = LMCTitleInfo.mapInfo[memberData.Title].Name;
        memberPower.text = Utility.StringHelper.FormatNumberDecimal(memberData.Power);
        memberPoint.text = Utility.StringHelper.FormatNumberDecimal(memberData.Points);

        // Converts the zero-based row to a one-based rank: row 0 is rank 1.
        int rankNumber = index + 1;
        rankBG.sprite = CaldaRenAssets.GetGuildRankBG(rankNumber);

        string textColor = "E8D18EFF";
        if (rankNumber == 1) textColor = "FFD409FF";
        else if (rankNumber == 2) textColor = "18D6FBFF";
        else if (rankNumber == 3) textColor = "D6D6D8FF";
        rank.text = string.Format("<color=#{0}>{1}</color>", textColor, rankNumber);
    }

    public void ShowTop(int index, ArenaTopElement topData, string myRoleId)
    {
        int rankNumber = index + 1;
        rankBG.sprite = CaldaRenAssets.GetGuildRankBG(rankNumber);

        string textColor = "E8D18EFF";
        if (rankNumber == 1) textColor = "FFD409FF";
        else if (rankNumber == 2) textColor = "18D6FBFF";
        else if (rankNumber == 3) textColor = "D6D6D8FF";
        rank.text = string.Format("<color=#{0}>{1}</color>", textColor, rankNumber);

        heroIcon.texture = UIHelper.GetHeroIcon(topData.WarlordId);
        memberName.text = $"{topData.UserName}\n({topData.UserId})";
        memberPower.text = Utility.StringHelper.FormatNumberDecimal(topData.KingdomId);
        memberPoint.text = Utility.StringHelper.FormatNumberDecimal(topData.Power);

        // The player's own row is found by comparing myRoleId with UserName and gets the alternate
        // background; every other row gets the normal one.
        bool isMyRow = (myRoleId == topData.UserName);
        objBgNormal.SetActive(!isMyRow);
        objBgMyRow.SetActive(isMyRow);
    }
}
