/// <summary>
/// Passes code 132 and the encoder to Request. ROOM_ID marks slot 0.
/// </summary>
public class TDCRegisterRequest : Request
{
	public const int ROOM_ID = 0;

	public TDCRegisterRequest(FBEncode en)
		: base(132, en)
	{
	}
}
