/// <summary>
/// Numbers seven equipment slots 0–6; SEAL is the one ClothesType lacks.
/// </summary>
public class ClothesGroup
{
	public const int HELMET = 0;
	public const int ARMOR = 1;	
	public const int WEAPON = 2;
	public const int RIDING = 3;
	public const int GLOVES = 4;
	public const int BOOTS = 5;
	public const int SEAL = 6;
	
}
