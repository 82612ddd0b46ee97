/*
 * Fills the before and after effect percentages for the hero picked for a building, and shows the
 * building's resource icon and name in two identical slots.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using TMPro;

public class EquipmentAssignHeroUI : BuildingAssingHeroUI
{
    public TextMeshProUGUI effectBefore;
    public TextMeshProUGUI effectAfter;

    public Image[] imageMaterials;// in UI al same
    public TextMeshProUGUI[] nameMaterials;

    // refresh function effect of the new hero
    protected override void RefreshHeroAssigned()
    {
        // Proficiency counts only when the picked hero is the one already assigned; otherwise it
        // is 0. Both labels use AfterHero's bonus computed from base 100, and the before label is
        // adjusted by RealFuncEffect.
        int proficiency = AfterHero != null && AfterHero == BeforeHero ? AfterHero.Func.Proficiency : 0;
        int equipEffect = DataHelper.EquipmentCheSuBonus(AfterHero, 100);

        effectBefore.text = string.Format("+{0}%", DataHelper.RealFuncEffect(equipEffect, proficiency));
        effectAfter.text = string.Format("+{0}%", equipEffect);
    }

    public override void OnUIStart()
    {
        int type = UIHelper.FactoryResourceType(BuildingData.Id);

        Sprite sp = UIHelper.GetResourceIcon(type);
        imageMaterials[0].sprite = sp;
        imageMaterials[1].sprite = sp;

        string text = string.Format("{0}:", ResourceTypeInfo.mapInfo[type].Name);
        nameMaterials[0].text = text;
        nameMaterials[1].text = text;
    }
}
