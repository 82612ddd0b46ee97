/*
 * Fills one guild row, either from a GuildModel through Show or from an ArenaTopElement through
 * ShowTop. Show takes the rank from the model and sets the join button and its label from
 * requestSent. ShowTop takes the rank from the row index plus one.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;

public class GuildRow : TableViewCell
{
    public Image icon;
    public Image rankBg;
    public TMPro.TextMeshProUGUI rank;
    public TMPro.TextMeshProUGUI guildName;
    public TMPro.TextMeshProUGUI glory;
    public TMPro.TextMeshProUGUI numMembers;
    public GrayscaleButton btnJoin;
    public TMPro.TextMeshProUGUI joinStatus;

    public int Index { get; private set; }

    public void Show(int index, GuildModel guildData, bool requestSent)
    {
        Index = index;
        this.icon.sprite = UIHelper.GetGuildIcon (guildData.Icon);
        rankBg.sprite = CaldaRenAssets.GetGuildRankBG (guildData.Rank);

        // Ranks 1 to 3 each get their own color in the rank label; any other rank keeps the
        // default.
        string color = "E8D18EFF";
        if (guildData.Rank == 1){
            color = "FFD409FF";
        }else if (guildData.Rank == 2){
            color = "18D6FBFF";
        }else if (guildData.Rank == 3){
            color = "D6D6D8FF";
        }
        rank.text = string.Format ("<color=#{0}>{1}</color>", color, guildData.Rank);
        this.guildName.text = string.Format ("《{0}》", guildData.Name);
        this.glory.text = Utility.StringHelper.FormatNumberDecimal(guildData.Glory);
        this.numMembers.text = string.Format ("{0}/{1}", guildData.NumOfMembers, guildData.MaxMembers);

        // Rows without a join button skip this step. Otherwise a sent request disables the button
        // and switches its label text.
        if(btnJoin!=null)
        {
            btnJoin.SetEnableButton(!requestSent);
            joinStatus.text = !requestSent ? TextData.getClientText(245) : TextData.getClientText(244);
        }
    }

    public void ShowTop(int index, ArenaTopElement topData)
    {
        Index = index;
        int rank = index + 1;
        // ShowTop reuses the guild fields: WarlordId picks the icon, UserName fills the name,
        // KingdomId fills the glory label and Power fills the member count label.
        this.icon.sprite = UIHelper.GetGuildIcon (topData.WarlordId) ;
        rankBg.sprite = CaldaRenAssets.GetGuildRankBG (rank);

        string color = "E8D18EFF";
        if (rank == 1){
            color = "FFD409FF";
        }else if (rank == 2){
            color = "18D6FBFF";
        }else if (rank == 3){
            color = "D6D6D8FF";
        }
        this.rank.text = string.Format ("<color=#{0}>{1}</color>", color, rank);
        this.guildName.text = string.Format ("《{0}》", topData.UserName);
        this.glory.text = Utility.StringHelper.FormatNumberDecimal(topData.KingdomId);
        this.numMembers.text = Utility.StringHelper.FormatNumberDecimal(topData.Power);

    }
}
