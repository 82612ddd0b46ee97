/// <summary>
/// Passes code 127 and the encoder to Request. HERO_ID marks slot 0.
/// </summary>
public class TakeOffAllClothesRequest : Request
{
	public const int HERO_ID = 0;

	public TakeOffAllClothesRequest(FBEncode en)
		: base(127, en)
	{
	}
}
