/// <summary>
/// Request with command 72; BSK renames its keys, e.g. _STAFF, which is 2, as HERO_ID.
/// </summary>
public class PhatChuanRequest : Request
{
	public const int		_CASTLE = 0;
	public const int		_POPULARITY = 1;
	public const int		_STAFF = 2;

	public enum BSK
	{
		CASTLE_ID = _CASTLE,
		COST_POPULARITY = _POPULARITY,
		HERO_ID = _STAFF,
	}
	
	public PhatChuanRequest (FBEncode en) : base (72, en)
	{
	}
}
