/*
 * Table row for one guild member in the war roster. It shows name with id, glory, power, role
 * label, online status and a selection toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;
using Utility;

public class GuildWarMemberRowUI : TableViewCell
{
	public RawImage leaderImage;
	public TextMeshProUGUI memberName;
	public TextMeshProUGUI memberGlory;
	public TextMeshProUGUI memberPower;
	public TextMeshProUGUI memberFunc;
	public TextMeshProUGUI offTime;
	public Image status;
	public Toggle toggleSelected;
	public GameObject objPresident;

	public int Index
	{
		get; private set;
	}

	public void Show(int row, GuildMember member, int funcId, bool selected)
	{
		Index = row;
		leaderImage.texture = UIHelper.GetHeroIcon(member.Warlord);

		memberName.text = string.Format("{0}\n({1})", member.UserName, member.UserId);
		memberGlory.text = StringHelper.FormatNumberDecimal(member.Glory);
		memberPower.text = StringHelper.FormatNumberDecimal(member.Power);
		UIHelper.SetGuildFunc(memberFunc, funcId);
		// funcId 3 shows the objPresident marker and disables the toggle component, so that row's
		// toggle does not respond.
		objPresident.SetActive(funcId == 3);
		ShowSelected(selected);
		toggleSelected.enabled = funcId == 3 ? false : true;

		// status
		status.sprite = (member.Status == 0) ? CaldaRenAssets.OnlineIcon : CaldaRenAssets.OfflineIcon;
		offTime.gameObject.SetActive(member.Status != 0);
		// A nonzero Status is read as a server timestamp. With ServerNow 5000 and Status 4400, the
		// label gets 600 seconds.
		if(member.Status != 0)
		{
			int seconds = (int)(ClientModel.ServerNow - member.Status);
			offTime.text = UIHelper.OfflineTime(seconds);
		}
	}

	public void ShowSelected(bool selected)
	{
		toggleSelected.isOn = selected;
	}

}
