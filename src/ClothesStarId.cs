/// <summary>
/// Six star levels, STAR_0 to STAR_5, each valued at its number.
/// </summary>
public class ClothesStarId
{
	public const int STAR_0 = 0;
	public const int STAR_1 = 1;
	public const int STAR_2 = 2;
	public const int STAR_3 = 3;
	public const int STAR_4 = 4;
	public const int STAR_5 = 5;	
}
