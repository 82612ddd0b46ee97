/*
 * Fills the before and after research-time reduction labels for the hero chosen in the assignment
 * view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResearchAssignHeroUI : BuildingAssignHeroBase
{
    public TMPro.TextMeshProUGUI effectBefore;
    public TMPro.TextMeshProUGUI effectAfter;

    protected override void Refresh()
    {
        this.afterHero = this.assignUI.AfterHero;
        // Proficiency counts only when the chosen hero is the one already assigned; a different
        // hero starts from 0.
        int bfProf = this.afterHero != null && this.afterHero == this.assignUI.BeforeHero ? this.afterHero.Func.Proficiency : 0;
        float maxTime = DataHelper.ResearchTimeDaiHocSiBonus(this.assignUI.AfterHero, 100);
        this.effectBefore.text = string.Format("-{0}%", DataHelper.RealFuncEffect2(maxTime, bfProf));
        this.effectAfter.text = string.Format("-{0}%", maxTime);
    }
}
