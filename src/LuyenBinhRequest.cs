/// <summary>
/// Request with command 15 keying a nhiet huyet increase and a staff.
/// </summary>
public class LuyenBinhRequest : Request
{
	public const int		INCREASE_NHIET_HUYET = 0;
	public const int		STAFF = 1;

	public LuyenBinhRequest (FBEncode en) : base (15, en)
	{
	}
}
