/*
 * Fills two percentage labels from the house bonus for the hero picked in the assign dialog: one
 * label shows it passed through RealFuncEffect with proficiency, the other shows it raw.
 */
using UnityEngine;
using TMPro;

public class HouseAssignHeroUI : BuildingAssignHeroBase
{
	public TextMeshProUGUI effectBefore;
	public TextMeshProUGUI effectAfter;

	protected override void Refresh()
	{
		afterHero = assignUI.AfterHero;
		// Proficiency counts only when the picked hero is the one already assigned; otherwise it
		// is 0.
		var proficiency = afterHero == null || afterHero != assignUI.BeforeHero ? 0 : afterHero.Func.Proficiency;
		var popChuSuBonus = DataHelper.PopChuSuBonus(assignUI.AfterHero, 100);
		effectBefore.text = string.Format("+{0}%", DataHelper.RealFuncEffect(popChuSuBonus, proficiency));
		effectAfter.text = string.Format("+{0}%", popChuSuBonus);
	}
}
