/*
 * Shows two barrack bonus pairs for the hero chosen in the assign dialog: the full bonus as
 * "after" and the bonus scaled by proficiency through RealFuncEffect as "before".
 */
using TMPro;
using UnityEngine;

public class BarrackAssignHeroUI : BuildingAssignHeroBase
{
    public TextMeshProUGUI effectBefore;
    public TextMeshProUGUI effectAfter;
    public TextMeshProUGUI effectBefore2;
    public TextMeshProUGUI effectAfter2;

	protected override void Refresh()
    {
        afterHero = assignUI.AfterHero;
        // Proficiency counts only when the chosen hero is the one already assigned; any other
        // choice, or no hero, uses 0.
        var refProficiency = (afterHero == null || afterHero != assignUI.BeforeHero)? 0 : afterHero.Func.Proficiency;

		var effectNumber = DataHelper.MoBinhDoUyBonus(assignUI.AfterHero, 100);
        effectBefore.text = string.Format("+{0}%", DataHelper.RealFuncEffect(effectNumber, refProficiency));
        effectAfter.text = string.Format("+{0}%", effectNumber);

        effectNumber = DataHelper.LuyenBinhDoUyBonus(assignUI.AfterHero, 100);
        effectBefore2.text = string.Format("+{0}%", DataHelper.RealFuncEffect(effectNumber, refProficiency));
        effectAfter2.text = string.Format("+{0}%", effectNumber);
	}         
}
