/// <summary>
/// Zero-based slots 0 to 2, so Skill_Index_1 addresses the first array element.
/// </summary>
public class SkillOfHeroIndex
{
	public const int Skill_Index_1 = 0;
	public const int Skill_Index_2 = 1;
	public const int Skill_Index_3 = 2;
}
