/*
 * Shows one friend request: an avatar from the Warlord value, the name, and the glory title
 * followed by its level in parentheses. It also shows a role label picked by FriendType, where 1
 * and 2 each get their own client text and any other value gets a third. Index records the row's
 * position.
 */
using System;
using Tacticsoft;
using TMPro;
using UnityEngine.UI;

public class FriendRequestRow : TableViewCell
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

    public void Show(int index, GuildMember request)
    {
        Index = index;
        friendAvatar.texture = UIHelper.GetHeroIcon(request.Warlord);
        friendName.text = request.UserName;
        int glo = DataHelper.GloryLevel(request.Glory);
        friendLevel.text = string.Format("{0}({1})", WarlordTitleInfo.mapInfo[glo].Name, glo);

        if (request.FriendType == 1)
        {
            friendRole.text = TextData.getClientText(238);
        }
        else if (request.FriendType == 2)
        {
            friendRole.text = TextData.getClientText(239);
        }
        else
        {
            friendRole.text = TextData.getClientText(240);
        }
    }
}
