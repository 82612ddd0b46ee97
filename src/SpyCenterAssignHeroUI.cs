/*
 * Shows the spy point bonus before and after an assignment. The after value is the raw bonus. The
 * before value passes it through RealFuncEffect with the hero's proficiency, used only when the
 * same hero stays assigned and otherwise 0.
 */
using UnityEngine;

public class SpyCenterAssignHeroUI : BuildingAssignHeroBase {

	public TMPro.TextMeshProUGUI effectBefore;
	public TMPro.TextMeshProUGUI effectAfter;

	protected override void Refresh () 
	{
		afterHero = assignUI.AfterHero;

		int proficiency = (afterHero != null && afterHero == assignUI.BeforeHero) ? 
			afterHero.Func.Proficiency : 0;

		int kml = DataHelper.SpyPointKhuMatSuBonus(assignUI.AfterHero, AVLBuilding.SPY_BASE_POINT_POINT);		

		effectBefore.text = string.Format("+{0}%", DataHelper.RealFuncEffect(kml, proficiency));
		effectAfter.text = string.Format("+{0}%", kml);
	}
}
