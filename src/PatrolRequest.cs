/// <summary>
/// Passes code 90 and the encoder to Request. BSK.HERO_ID maps to slot 0.
/// </summary>
public class PatrolRequest : Request
{
	public const int _HERO_ID = 0;

	public enum BSK
	{
		HERO_ID = _HERO_ID,
	}

	public PatrolRequest(FBEncode en)
		: base(90, en)
	{
	}
}
