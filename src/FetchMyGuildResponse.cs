/*
 * After the base decode, slot 0 of a successful reply is kept undecoded in GuildData.
 */
using UnityEngine;

public class FetchMyGuildResponse : MsgReceiveResponse
{
	public const int	_GUILD = 0;
	
	public FetchMyGuildResponse () : base ()
	{
	}
	
	public MsgDecode GuildData
	{
		get;
		private set;
	}
	
	public override void DecodeMsg (MsgDecode de)
	{
		base.DecodeMsg (de);
		if(Success)
		{
			GuildData = de.getBinary(_GUILD);
		}
	}
}
