/*
 * Shows a farm's food bonus before and after a hero assignment.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FarmAssignHeroUI : BuildingAssignHeroBase {
	public TextMeshProUGUI effectBefore;
	public TextMeshProUGUI effectAfter;

	protected override void Refresh () {
		afterHero = assignUI.AfterHero;
		// Proficiency counts only when the chosen hero is the one already assigned; otherwise 0
		// goes to RealFuncEffect for the before figure.
		int proficiency = (afterHero == null || afterHero != assignUI.BeforeHero) ? 0 : afterHero.Func.Proficiency;

		int _food = DataHelper.FoodDienSoBonus(assignUI.AfterHero, 100);

		effectBefore.text = string.Format("+{0}%", DataHelper.RealFuncEffect(_food, proficiency));
		effectAfter.text = string.Format("+{0}%", _food);
	}
}
