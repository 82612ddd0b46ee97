/// <summary>
/// Passes code 129 and the encoder to Request. STUDENT marks slot 0 and GIFT_ID marks slot 1.
/// </summary>
public class GiftToStudentRequest : Request
{
	public const int STUDENT = 0;

	public const int GIFT_ID = 1;

	public GiftToStudentRequest(FBEncode en)
		: base(129, en)
	{
	}
}
