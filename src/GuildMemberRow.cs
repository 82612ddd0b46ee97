/*
 * Fills one member row with the icon, the name with the user id, glory, power and role, plus the
 * online state and the edit, message and chat buttons.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;

public class GuildMemberRow : TableViewCell
{
	public RawImage leaderImage;
	public TMPro.TextMeshProUGUI memberName;
	public TMPro.TextMeshProUGUI memberGlory;
	public TMPro.TextMeshProUGUI memberPower;
	public TMPro.TextMeshProUGUI memberFunc;
	public GameObject objEditFunc;
	public TMPro.TextMeshProUGUI offTime;
	public Image status;
	public GameObject objPresident;
	public GameObject objSendMsg;
	public GameObject objPrivateChat;

	/// <summary>
	/// Row position in the owner's sorted list, read back by the button handlers.
	/// </summary>
	public int Index { get; private set; }

	public void Show(int row, GuildMember member, int funcId, int myFunc, bool showButtons)
	{
		Index = row;
		this.leaderImage.texture = UIHelper.GetHeroIcon (member.Warlord);
		this.memberName.text = string.Format ("{0}\n({1})", member.UserName, member.UserId);
		this.memberGlory.text = Utility.StringHelper.FormatNumberDecimal(member.Glory);
		this.memberPower.text = Utility.StringHelper.FormatNumberDecimal(member.Power);
		UIHelper.SetGuildFunc (memberFunc, funcId);
		objPresident.SetActive (funcId == 3);
		// The edit button shows only when the viewer's role value is 3 and this row's role differs
		// from it.
		objEditFunc.SetActive (myFunc == 3 && myFunc != funcId);
		status.sprite = member.Status == 0 ? CaldaRenAssets.OnlineIcon : CaldaRenAssets.OfflineIcon;
		offTime.gameObject.SetActive (member.Status != 0);
		if (member.Status != 0) {
			// A nonzero Status is subtracted from ClientModel.ServerNow to get how long the member
			// has been offline, which UIHelper.OfflineTime then formats.
			int offlineTime = (int)(ClientModel.ServerNow - member.Status);
			offTime.text = UIHelper.OfflineTime (offlineTime);
		}
		objSendMsg.SetActive (showButtons);
		objPrivateChat.SetActive (showButtons);
	}
}
