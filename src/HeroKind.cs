/// <summary>
/// Hero kind codes as int constants, numbered 1 to 4.
/// </summary>
public class HeroKind 
{
	public const int KIND_STRENGTH = 1; 
	public const int KIND_INTELLIGENCE = 2; 
	public const int KIND_AGILITY = 3; 
	public const int KIND_SOLDIER = 4; 
}
