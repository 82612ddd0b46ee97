/*
 * After the base decode, a successful reply yields a synced room list from slot 0 and the board
 * size from slot 1; on failure ListRoom stays null and BoardSize stays 0.
 */
using UnityEngine;


public class FetchListRoomResponse : MsgReceiveResponse
{	
	public const int	_LIST_ROOM 	= 0;
	public const int	_BOARD_SIZE = 1;
	
	public FetchListRoomResponse () : base () {}
	
	public SyncArrayObject<GuildWarRoomModel> ListRoom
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
			ListRoom = new SyncArrayObject<GuildWarRoomModel>();
			ListRoom.Sync(de.getArrayBinary(_LIST_ROOM));
			BoardSize = de.getInt(_BOARD_SIZE);
		}
	}
}
