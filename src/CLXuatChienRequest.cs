/// <summary>
/// Request with command 248 keying cell id, skip flag and skip cash.
/// </summary>
public class CLXuatChienRequest : Request
{
	public const int	_CELL_ID = 0;
	public const int	_IS_SKIP = 1;
	public const int	_SKIP_CASH = 2;
	
	public CLXuatChienRequest (FBEncode en) : base (248, en)
	{
	}
}
