/*
 * Holds a channel id, name, version, creation value and chat records.
 */
using System;
using System.Collections.Generic;

public class PrivateChatChannel
{
	public int	createAt;
	public int	Version;
	public string	ChannelId;
	public string	ChannelName;
	public List<ChatRecord>	ChatRecords;
}
