/// <summary>
/// Request with command 262 keying a single id at slot 0.
/// </summary>
public class TFlowerOpenTLGiftRequest : Request
{
	public const int	_ID = 0;

	public TFlowerOpenTLGiftRequest(FBEncode en) : base(262, en) {}
}
