/// <summary>
/// Passes code 128 and the encoder to Request. _LIST_CLOTHES marks slot 0 and _HERO marks slot 1.
/// </summary>
public class FastPutOnClothesRequest : Request
{
	public const int _LIST_CLOTHES = 0;

	public const int _HERO = 1;

	public FastPutOnClothesRequest(FBEncode en)
		: base(128, en)
	{
	}
}
