/// <summary>
/// Six equipment slots 0–5, the same as ClothesGroup but without SEAL.
/// </summary>
public class ClothesType
{
	public const int HELMET = 0;
	public const int ARMOR = 1;	
	public const int WEAPON = 2;
	public const int RIDING = 3;
	public const int GLOVES = 4;
	public const int BOOTS = 5;
	
}
