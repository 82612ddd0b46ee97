/// <summary>
/// Names the three seal extra rows with the codes 1, 2 and 3.
/// </summary>
public class SealExtraRowId
{
	public const int ROW_1 = 1;
	
	public const int ROW_2 = 2;
	
	public const int ROW_3 = 3;
}
