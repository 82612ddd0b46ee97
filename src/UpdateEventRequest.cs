/// <summary>
/// Passes code 64 and the encoder to Request. _EVENT_ID marks slot 0, and no BSK enum is declared.
/// </summary>
public class UpdateEventRequest : Request
{
	public const int _EVENT_ID = 0;

	public UpdateEventRequest(FBEncode en)
		: base(64, en)
	{
	}
}
