/// <summary>
/// Passes code 67 and the encoder to Request. BSK names PASSED for slot 0 and TUT_STATUS for slot
/// 1.
/// </summary>
public class GetTutorialRewardRequest : Request
{
	public const int _IS_PASS = 0;

	public const int _STATUS = 1;

	public enum BSK
	{
		PASSED = _IS_PASS,
		TUT_STATUS = _STATUS,
	}

	public GetTutorialRewardRequest(FBEncode en)
		: base(67, en)
	{
	}
}
