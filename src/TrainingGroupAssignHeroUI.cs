/*
 * Shows the peasant bonus of the chosen hero on a base of 100. The before value passes that bonus
 * through RealFuncEffect with the hero's proficiency, but only when the chosen hero is the one
 * already assigned.
 */
using UnityEngine;
using TMPro;

public class TrainingGroupAssignHeroUI : BuildingAssignHeroBase {
	public TextMeshProUGUI effectBefore;
	public TextMeshProUGUI effectAfter;
	
	protected override void Refresh() {
		afterHero = assignUI.AfterHero;
		
		//neu la hero cu, thi bonus se bi tru real fun
		int oldFunc = afterHero != null && afterHero == assignUI.BeforeHero ? afterHero.Func.Proficiency : 0;

		int percentBonus = DataHelper.PeasantPhuUyBonus(assignUI.AfterHero, 100);
		effectBefore.text = string.Format("+{0}%", DataHelper.RealFuncEffect(percentBonus, oldFunc));
		effectAfter.text = string.Format("+{0}%", percentBonus);
	}
}
