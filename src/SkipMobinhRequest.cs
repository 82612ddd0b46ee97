/// <summary>
/// Request with command 73 keying cash and soldier type.
/// </summary>
public class SkipMobinhRequest: Request
{
	public const int		_CASH = 0;
	public const int		_SOLDIER_TYPE = 1;
	
	public SkipMobinhRequest(FBEncode en) : base(73,en) {}

}
