/// <summary>
/// Decodes a world chat reply. Once the base decode succeeds, LockTo is read as a long from slot 0
/// and a new ChatRecord is synced from binary slot 1; on failure LockTo stays 0 and ChatRecord
/// stays null.
/// </summary>
public class WorldChatResponse : MsgReceiveResponse
{
	public const int _LOCK_TO = 0;

	public const int _CHAT_RECORD = 1;

	public long LockTo
	{
		get;
		private set;
	}

	public ChatRecord ChatRecord
	{
		get;
		private set;
	}

	public WorldChatResponse()
	{
	}

	public override void DecodeMsg(MsgDecode de)
	{
		base.DecodeMsg(de);
		if (base.Success)
		{
			this.LockTo = de.getLong(0);
			this.ChatRecord = new ChatRecord();
			this.ChatRecord.Sync(de.getBinary(1));
		}
	}
}
