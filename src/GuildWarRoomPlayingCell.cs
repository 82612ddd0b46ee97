/*
 * Table row for a war room with both a host and a client guild. It shows the viewer count, both
 * guilds, the start time and a status sprite, plus the button that fits the viewer's guild.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;


public class GuildWarRoomPlayingCell : TableViewCell
{
	public TextMeshProUGUI numOfViewers;
	public TextMeshProUGUI hostName;
	public Image hostIcon;
	public TextMeshProUGUI clientName;
	public Image clientIcon;
	public TextMeshProUGUI matchTimer;
	public Image matchStatus;
	public GameObject buttonEnter;
	public GameObject buttonView;

	public int Index
	{
		get;
		private set;
	}

	public override string reuseIdentifier
	{
		get
		{
			return "PlayingCell";
		}
	}

	public void Show(int index, GuildWarRoomModel room)
	{
		Index = index;
		
		// The viewer count is shown over a fixed 30, for example "12/30" with 12 in green.
		numOfViewers.text = string.Format("<color=#00ff00>{0}</color>/30", room.NumberOfViewers);
		hostName.text = room.HostName;
		hostIcon.sprite = UIHelper.GetGuildIcon(room.HostIcon);
		clientName.text = room.ClientName;
		clientIcon.sprite = UIHelper.GetGuildIcon(room.ClientIcon);
		matchTimer.text = UIHelper.LocalTime(room.StartAt).ToString("HH:mm");
		// Uses status sprite index 0 once StartAt is at or before server now, and 1 before that.
		matchStatus.sprite = CaldaRenAssets.GetMatchStatusSprite(room.StartAt <= ClientModel.ServerNow ? 0 : 1);

		int myGuild = GameFlow.Instance.ClientModel.CommunicationData.GuildId;
		bool isSomeoneGuild = (room.HostId == myGuild || room.ClientId == myGuild) ;	
		// Enter shows only for the host or client guild, and every other guild gets View.
		buttonEnter.SetActive(isSomeoneGuild);
		buttonView.SetActive(!isSomeoneGuild);
	}

}
