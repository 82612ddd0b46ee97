/// <summary>
/// Maps five quality names, WHITE to VIOLET, to the integers 1 through 5.
/// </summary>
public class Quality
{
	public const int WHITE = 1;
	public const int GREEN = 2;
	public const int YELLOW = 3;
	public const int RED = 4;
	public const int VIOLET = 5;
}
