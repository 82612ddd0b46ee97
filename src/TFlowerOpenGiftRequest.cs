/// <summary>
/// Request with command 261 that defines no keys of its own.
/// </summary>
public class TFlowerOpenGiftRequest : Request
{
	public TFlowerOpenGiftRequest(FBEncode en) : base(261, en) {}
}
