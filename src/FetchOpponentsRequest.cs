/// <summary>
/// Request with command 31 whose keys skip 1 and 2, running 0, 3, 4 and 5.
/// </summary>
public class FetchOpponentsRequest : Request
{
	public const int		_PIVOT = 0;
	public const int		_KEEP_PIVOT = 3;
	public const int		_HIGHER_SIZE = 4;
	public const int		_LOWER_SIZE = 5;
	
	public FetchOpponentsRequest (FBEncode en) : base (31, en)
	{
	}
}
