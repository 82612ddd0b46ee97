/// <summary>
/// Request with command 258 keying a single cell id at 0.
/// </summary>
public class CLListDuPhongRequest : Request
{
	public const int	_CELL_ID = 0;
	
	public CLListDuPhongRequest (FBEncode en) : base (258, en)
	{
	}
}
