/*
 * Shows a hero's gold bonus percentage: the value after assignment, and an effective value for
 * before.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Security.Cryptography;

public class WorkshopAssignHeroUI : BuildingAssignHeroBase
{
    public TextMeshProUGUI effectBefore;
    public TextMeshProUGUI effectAfter;

    protected override void Refresh()
    {
        this.afterHero = assignUI.AfterHero;

        // Proficiency applies only when the after hero is the very object already assigned;
        // otherwise 0 is used.
        int blueSpirit = (this.afterHero != null && ReferenceEquals(this.afterHero, this.assignUI.BeforeHero)) ? this.afterHero.Func.Proficiency : 0;
        int goldBonus = DataHelper.GoldBaoPhoBonus(this.assignUI.AfterHero, 100);
        this.effectBefore.text = string.Format("+{0}%", DataHelper.RealFuncEffect(goldBonus, blueSpirit));
        this.effectAfter.text = string.Format("+{0}%", goldBonus);
    }
}
