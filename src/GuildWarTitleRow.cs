/*
 * Shows one guild member for title assignment: hero icon, name with user id below, power, func
 * label and upper-case title name. The edit button is enabled only when the viewer's func is 2 or
 * 3, the same test GuildWarRoomUI uses for leader actions.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;

public class GuildWarTitleRow : TableViewCell
{
    public RawImage leaderImage;
    public TextMeshProUGUI memberName;
    public TextMeshProUGUI memberPower;
    public TextMeshProUGUI memberFunc;
    public TextMeshProUGUI memberTitle;
	public GrayscaleButton buttonEdit;
	public int Index { get; private set; }

    public void Show(int row, GuildMember member, int funcId, int titleId, int myFunc)
    {
        Index = row;
        leaderImage.texture = UIHelper.GetHeroIcon(member.Warlord);
        memberName.text =  $"{member.UserName}\n({member.UserId})";
        memberPower.text = Utility.StringHelper.FormatNumberDecimal(member.Power);

        UIHelper.SetGuildFunc(memberFunc, funcId);
		// titleId must be a key of LMCTitleInfo.mapInfo.
		memberTitle.text = LMCTitleInfo.mapInfo [titleId].Name.ToUpper();
		buttonEdit.SetEnableButton (myFunc == 3 || myFunc == 2);
    }
}
