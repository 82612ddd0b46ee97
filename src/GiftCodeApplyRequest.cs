/// <summary>
/// Passes code 79 and the encoder to Request. BSK.HASH names the same slot 0 as _GCODE.
/// </summary>
public class GiftCodeApplyRequest : Request
{
	public const int _GCODE = 0;

	public enum BSK
	{
		HASH = _GCODE,
	}

	public GiftCodeApplyRequest(FBEncode en)
		: base(79, en)
	{
	}
}
