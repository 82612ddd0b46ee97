/// <summary>
/// Holds one integer id constant, BAO_TRI_LONG_VAN, equal to 1.
/// </summary>
public class QuaDenBuId
{
	public const int BAO_TRI_LONG_VAN = 1;
}
