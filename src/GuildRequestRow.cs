/*
 * Fills one join-request row with the hero icon, the name with the user id and the glory. The
 * approve and reject buttons show only when showActions is true, and Index keeps the row position
 * for callers.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;

public class GuildRequestRow : TableViewCell
{
	public RawImage leaderImage;
	public TMPro.TextMeshProUGUI memberName;
	public TMPro.TextMeshProUGUI memberGlory;
	public GameObject objApprove;
	public GameObject objectReject;

	public int Index { get; private set; }

	public void Show(int row, GuildMember member, bool showActions)
	{
		Index = row;
		this.leaderImage.texture = UIHelper.GetHeroIcon (member.Warlord);
		this.memberName.text = string.Format ("{0}\n({1})", member.UserName, member.UserId);
		this.memberGlory.text =  Utility.StringHelper.FormatNumberDecimal(member.Glory);
		objApprove.SetActive (showActions);
		objectReject.SetActive (showActions);
	}
}
