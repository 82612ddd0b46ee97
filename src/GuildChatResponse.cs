/// <summary>
/// On a successful base decode, builds ChatRecord anew and syncs it from binary slot 0. A failed
/// decode leaves it null.
/// </summary>
public class GuildChatResponse : MsgReceiveResponse
{
	public const int _CHAT_RECORD = 0;

	public ChatRecord ChatRecord
	{
		get;
		private set;
	}

	public GuildChatResponse()
	{
	}

	public override void DecodeMsg(MsgDecode de)
	{
		base.DecodeMsg(de);
		if (base.Success)
		{
			this.ChatRecord = new ChatRecord();
			this.ChatRecord.Sync(de.getBinary(0));
		}
	}
}
