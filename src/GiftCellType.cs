/// <summary>
/// Cell kinds 0 to 10. GCELL_EMPTY is 0, so a default-initialised int field already reads as an
/// empty cell.
/// </summary>
public class GiftCellType
{
	public const int GCELL_EMPTY = 0;
	public const int GCELL_RESOURCE = 1;
	public const int GCELL_ITEM = 2;
	public const int GCELL_CLOTHES = 3;
	public const int GCELL_UPDATED_HERO = 4;
	public const int GCELL_GEM = 5;
	public const int GCELL_HERO = 6;
	public const int GCELL_RANDOM_HERO = 7;
	public const int GCELL_RANDOM_CLOTHES = 8;
	public const int GCELL_RANDOM_GEM = 9;
	public const int GCELL_RANDOM_SEAL = 10;
}
