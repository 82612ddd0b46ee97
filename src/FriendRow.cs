/*
 * Two friend-list rows share the same layout: avatar, name, a "title(level)" string from the glory
 * level, and an online marker. Status 0 shows the online icon. Any other Status is treated as a
 * timestamp, and ServerNow minus it, cast to int, is shown as offline time; ServerNow 1000 and
 * Status 400 give 600. FriendRow shows the role label only for FriendType 2.
 */
using System;
using Tacticsoft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#region bang hang hien trong tableview ban be

public class FriendRow : TableViewCell
{
    public int Index
    {
        get;
        private set;
    }

    public RawImage friendAvatar;
    public TextMeshProUGUI friendName;
    public TextMeshProUGUI friendLevel;
    public TextMeshProUGUI friendRole;
    public TextMeshProUGUI lastOnline;
    public Image status;

    public void Show(int index, GuildMember data)
    {
        Index = index;
        friendAvatar.texture = UIHelper.GetHeroIcon(data.Warlord);
        friendName.text = data.UserName;

        int glorLevel = DataHelper.GloryLevel(data.Glory);
        friendLevel.text = string.Format("{0}({1})", WarlordTitleInfo.mapInfo[glorLevel].Name, glorLevel);

        friendRole.gameObject.SetActive(data.FriendType == 2);

        status.sprite = data.Status == 0 ? CaldaRenAssets.OnlineIcon : CaldaRenAssets.OfflineIcon;
        lastOnline.gameObject.SetActive(data.Status != 0);
        if (data.Status != 0)
        {
            int offlineTime = (int)(ClientModel.ServerNow - data.Status);
            lastOnline.text = UIHelper.OfflineTime(offlineTime);
        }
    }
}

public class FriendRowCash : TableViewCell
{
    public int Index
    {
        get;
        private set;
    }

    public RawImage friendAvatar;
    public TextMeshProUGUI friendName;
    public TextMeshProUGUI friendLevel;
    public TextMeshProUGUI cashBenefit;

    public TextMeshProUGUI lastOnline;
    public Image status;

    public GrayscaleButton btnGift;

    public void Show(int index, GuildMember data)
    {
        Index = index;
        friendAvatar.texture = UIHelper.GetHeroIcon(data.Warlord);
        friendName.text = data.UserName;

        int glorLevel = DataHelper.GloryLevel(data.Glory);
        friendLevel.text = string.Format("{0}({1})", WarlordTitleInfo.mapInfo[glorLevel].Name, glorLevel);

        // The cash benefit is shown with decimal formatting.
        cashBenefit.text = Utility.StringHelper.FormatNumberDecimal(data.FriendCash);
        // The gift button is enabled once server time reaches CanSendGiftToStudentAt; equal times
        // already enable it.
        btnGift.SetEnableButton(ClientModel.ServerNow >= data.CanSendGiftToStudentAt);

        status.sprite = data.Status == 0 ? CaldaRenAssets.OnlineIcon : CaldaRenAssets.OfflineIcon;
        lastOnline.gameObject.SetActive(data.Status != 0);
        if (data.Status != 0)
        {
            int offlineTime = (int)(ClientModel.ServerNow - data.Status);
            lastOnline.text = UIHelper.OfflineTime(offlineTime);
        }
    }
}

#endregion
