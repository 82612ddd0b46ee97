/// <summary>
/// Two int codes, 1 and 2, for strength and intelligence skill kinds.
/// </summary>
public class SkillOfHeroKind
{
	public const int STRENGTH_SKILL = 1;
	public const int INTELLIGENCE_SKILL = 2;
}
