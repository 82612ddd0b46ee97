/// <summary>
/// Passes code 89 and the encoder to Request. BSK gives HERO_ID slot 0 and TICKETS slot 1.
/// </summary>
public class SummonRequest : Request
{
	public const int _HERO_ID = 0;

	public const int _NEED_SUMMON_TICKET = 1;

	public enum BSK
	{
		HERO_ID = _HERO_ID,
		TICKETS = _NEED_SUMMON_TICKET,
	}

	public SummonRequest(FBEncode en)
		: base(89, en)
	{
	}
}
