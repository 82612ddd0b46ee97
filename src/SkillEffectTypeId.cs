/// <summary>
/// Four int codes, 1 through 4, for skill effect kinds.
/// </summary>
public class SkillEffectTypeId
{
	public const int REDUCE_DIFF = 1;
	public const int GAIN_DMG_FACTOR = 2;
	public const int GAIN_WIN_RATE = 3;
	public const int EFFECT_PERCENT = 4;
}
