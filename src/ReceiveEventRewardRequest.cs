/// <summary>
/// Passes code 59 and the encoder to Request. BSK.EVENT_ID maps to slot 0.
/// </summary>
public class ReceiveEventRewardRequest : Request
{
	public const int _EVENT_ID = 0;

	public enum BSK
	{
		EVENT_ID = _EVENT_ID,
	}

	public ReceiveEventRewardRequest(FBEncode en)
		: base(59, en)
	{
	}
}
