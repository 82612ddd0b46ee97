/*
 * Fills one row of the donation ranking with the hero icon, the name with the user id, the
 * formatted guild points, the role, and a rank badge whose rank is the row index plus one.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;

public class GuildMemberDonateCell : TableViewCell
{
	public RawImage leaderImage;
	public TMPro.TextMeshProUGUI memberName;
	public TMPro.TextMeshProUGUI memberGlory;
	public TMPro.TextMeshProUGUI memberFunc;
	public GameObject objPresident;
	public Image rankBg;
	public TMPro.TextMeshProUGUI memberRank;

	public void Show(int index, GuildMember member, int funcId)
	{
		this.leaderImage.texture = UIHelper.GetHeroIcon (member.Warlord);
		this.memberName.text = string.Format ("{0}\n({1})", member.UserName, member.UserId);
		this.memberGlory.text = Utility.StringHelper.FormatNumberDecimal(member.GuildPoints);
		UIHelper.SetGuildFunc (memberFunc, funcId);
		objPresident.SetActive (funcId == 3);

		int rank = index + 1;
		rankBg.sprite = CaldaRenAssets.GetGuildRankBG (rank);

		// Ranks 1 to 3 each get their own color. Any other rank keeps the default; for example,
		// row index 5 gives rank 6.
		string color = "E8D18EFF";
		if (rank == 1){
			color = "FFD409FF";
		}else if (rank == 2){
			color = "18D6FBFF";
		}else if (rank == 3){
			color = "D6D6D8FF";
		}

		memberRank.text = string.Format ("<color=#{0}>{1}</color>", color, rank);
	}
}
