/// <summary>
/// On a successful base decode, creates ChatRecords as a new SyncArrayObject of ChatRecord filled
/// from the binary array in slot 0. If the decode fails, ChatRecords stays null.
/// </summary>
public class FetchWChatHistoryResponse : MsgReceiveResponse
{
	public const int _RECORDS = 0;

	public SyncArrayObject<ChatRecord> ChatRecords
	{
		get;
		private set;
	}

	public FetchWChatHistoryResponse()
	{
	}

	public override void DecodeMsg(MsgDecode de)
	{
		base.DecodeMsg(de);
		if (base.Success)
		{
			this.ChatRecords = new SyncArrayObject<ChatRecord>();
			this.ChatRecords.Sync(de.getArrayBinary(0));
		}
	}
}
