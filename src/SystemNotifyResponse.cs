/// <summary>
/// Decodes a system notice. After the base decode reports Success, it reads Message as a string
/// from slot 0, then Color and Count as integers from slots 1 and 2; otherwise Message stays null
/// and Color and Count stay 0.
/// </summary>
public class SystemNotifyResponse : MsgReceiveResponse
{
	public const int PROPERTY_MSG = 0;

	public const int PROPERTY_COLOR = 1;

	public const int PROPERTY_COUNT = 2;

	public string Message
	{
		get;
		private set;
	}

	public int Color
	{
		get;
		private set;
	}

	public int Count
	{
		get;
		private set;
	}

	public SystemNotifyResponse()
	{
	}

	public override void DecodeMsg(MsgDecode de)
	{
		base.DecodeMsg(de);
		if (base.Success)
		{
			this.Message = de.getString(0);
			this.Color = de.getInt(1);
			this.Count = de.getInt(2);
		}
	}
}
