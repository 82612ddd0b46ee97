/*
 * Shows how the hero picked in the assign dialog changes two warehouse bonuses, as a before and an
 * after percentage each.
 */
using TMPro;

public class WarehouseAssignHeroUI : BuildingAssignHeroBase
{
	public TextMeshProUGUI effectBefore;
	public TextMeshProUGUI effectAfter;
	public TextMeshProUGUI effectBefore2;
	public TextMeshProUGUI effectAfter2;

	protected override void Refresh()
	{
		afterHero = assignUI.AfterHero;
		// Proficiency counts only when the selected hero is the one already assigned. Otherwise
		// the before value uses proficiency 0.
		int oldProficient = afterHero == null || afterHero != assignUI.BeforeHero ? 0 : afterHero.Func.Proficiency;
		// Both effects are computed on a base of 100, so each result reads directly as a percent.
		int effect = DataHelper.CapacityGiamBaBonus(assignUI.AfterHero, 100);
		effectBefore.text = string.Format("+{0}%", 
			DataHelper.RealFuncEffect(effect, oldProficient)); 
		effectAfter.text = string.Format("+{0}%", effect);

		effect = DataHelper.SafeGiamBaBonus(assignUI.AfterHero, 100);
		effectBefore2.text = string.Format("+{0}%", 
			DataHelper.RealFuncEffect(effect, oldProficient)); 
		effectAfter2.text = string.Format("+{0}%", effect);
	}
}
