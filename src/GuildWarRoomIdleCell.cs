/*
 * Table row for a war room that shows only its host guild, the host's power, the start time and
 * one action button whose text and state depend on the viewer's guild and permission.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;


public class GuildWarRoomIdleCell : TableViewCell
{
	public Image guildIcon;
	public TextMeshProUGUI guildName;
	public TextMeshProUGUI guildPower;
	public TextMeshProUGUI guildTimer;
	public GrayscaleButton buttonAction;
	public TextMeshProUGUI buttonText;

	public int Index
	{
		get;
		private set;
	}

	/// <summary>
	/// A fixed identifier keeps these rows in a separate reuse pool from GuildWarRoomPlayingCell.
	/// </summary>
	public override string reuseIdentifier
	{
		get
		{
			return "IdleCell";
		}
	}

	public void Show(int index, GuildWarRoomModel room, bool permission)
	{
		Index = index;
		
		guildIcon.sprite = UIHelper.GetGuildIcon(room.HostIcon);
		guildName.text = room.HostName;
		guildPower.text = Utility.StringHelper.FormatNumberDecimal(room.HostPower);
		// StartAt is converted to local time and shown as 24-hour HH:mm.
		guildTimer.text = UIHelper.LocalTime(room.StartAt).ToString("HH:mm");

		
		int myGuild = GameFlow.Instance.ClientModel.CommunicationData.GuildId;
		bool isHost = (myGuild == room.HostId);
		
		// Shows cancel text when this player's guild hosts the room and accept text otherwise.
		// permission only greys out or enables the button.
		this.buttonText.text = (isHost) ? TextData.getClientText(TextID.GUILDWAR_ROOM_CANCEL) : TextData.getClientText(TextID.GUILDWAR_ROOM_ACCEPT);
		this.buttonAction.SetEnableButton(permission);
	}

}
