/*
 * After the base decode, a successful reply yields a synced guild list from slot 0 and the board
 * size from slot 1; on failure ListGuild stays null and BoardSize stays 0.
 */
using UnityEngine;

public class FetchListGuildResponse : MsgReceiveResponse
{	
	public const int	_LIST_GUILD = 0;
	public const int	_BOARD_SIZE = 1;
	
	public FetchListGuildResponse () : base () {}
	
	public SyncArrayObject<GuildModel> ListGuild
	{
		get;
		private set;
	}
	
	public int	BoardSize
	{
		get;
		private set;	
	}
	
	public override void DecodeMsg (MsgDecode de)
	{
		base.DecodeMsg (de);
		if(Success)
		{
			ListGuild = new SyncArrayObject<GuildModel>();
			ListGuild.Sync(de.getArrayBinary(_LIST_GUILD));
			BoardSize = de.getInt(_BOARD_SIZE);
		}
	}
}
