/*
 * Breakdown dialog for one building value. It shows the base amount, each bonus source with its
 * percentage and resulting amount, the worker and population effects, and the total supplied by
 * the caller. Most labels hold a format template in their design-time text, which ShowInfo fills
 * and replaces. Rows other than the base, hero and total rows are checked for null or gated by
 * researchPosId, so one script can serve layouts that omit them.
 */
using System;
using TMPro;
using UnityEngine;
using Utility;

public class BuildingInfoDetailUI : UIController
{
    /// <summary>
    /// Research position for the research row; values of 0 or less leave that row unfilled.
    /// </summary>
    public int researchPosId;
    // Inspector params    
    public TextMeshProUGUI valBase;
    public TextMeshProUGUI tTongTran;
    public TextMeshProUGUI bonusTongTran;
    public TextMeshProUGUI tHero;
    public TextMeshProUGUI bonusHero;
    public TextMeshProUGUI buildingLevel;
    public TextMeshProUGUI bonusBuilding;
    public TextMeshProUGUI researchLevel;
    public TextMeshProUGUI bonusResearch;
    public TextMeshProUGUI workerEffect;
    public TextMeshProUGUI popEffect;
    public TextMeshProUGUI vipLevel;
    public TextMeshProUGUI bonusVip;
    public TextMeshProUGUI bonusOther;
    public TextMeshProUGUI valTotal;
   
    // member
    private DialogAnim dialogAnim;
    private string valFormatStr;

    private CastleModel _castleData;

    // getter
    public CastleModel CastleData 
    {
        get
        {
            return _castleData;
        }
    }


    public void ShowInfo(CastleModel castleData, long baseVal, int bTongTran, HeroInfo tongtran, int bHero, HeroInfo hero,
         int level, int bBuilding, int bResearch, int bVIP,  int bOther, int effectWorker, int effectPop, long total, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        _castleData = castleData;
        valBase.text = string.Format(valFormatStr, StringHelper.FormatNumber(baseVal));

        long val = 0;
        if (bonusTongTran != null)
        {
            // Each bonus amount is the percentage of the base, truncated: a base of 2000 at 15%
            // gives 300. The template takes the amount first, then the percentage.
            val = (long)(baseVal * bTongTran / 100f);
            bonusTongTran.text = string.Format(bonusTongTran.text, StringHelper.FormatNumber(val), bTongTran);
            tTongTran.text = string.Format(tTongTran.text, tongtran != null ? UIHelper.HeroName(tongtran) : UIHelper.FuncHeroNone());
        }
        
        val = (long)(baseVal * bHero / 100f);
        bonusHero.text = string.Format(bonusHero.text, StringHelper.FormatNumber(val), bHero);
        // A null hero shows the placeholder from FuncHeroNone instead of a name.
        tHero.text = string.Format(tHero.text, hero != null ? UIHelper.HeroName(hero) : UIHelper.FuncHeroNone());

        if (buildingLevel != null)
        {
            buildingLevel.text = string.Format(buildingLevel.text, level);
        }

        if (bonusBuilding != null)
        {
            val = (long)(baseVal * bBuilding / 100f);
            bonusBuilding.text = string.Format(bonusBuilding.text, StringHelper.FormatNumber(val), bBuilding);
        }



        if (researchPosId > 0)
        {
            // The research name and level are written only if the player has researched that
            // position; the bonus amount is filled either way.
            int rslevel = GameFlow.Instance.ClientModel.ResearchLevel(researchPosId);
            if (rslevel > 0)
            {
                ResearchPosInfo itemrs = ResearchPosInfo.mapInfo[researchPosId];
                researchLevel.text = string.Format("{0} <color=#7195B0FF>(Lv.{1})</color>", itemrs.Name, rslevel);
            }
            val = (long)(baseVal * bResearch / 100f);
            bonusResearch.text = string.Format(bonusResearch.text, StringHelper.FormatNumber(val), bResearch);
        }

        if (vipLevel != null)
        {
            // VIP level 0 shows the same placeholder text as a missing hero.
            int vlevel = GameFlow.Instance.ClientModel.GameModel.VipInfo.Level;
            vipLevel.text = string.Format(vipLevel.text, 
                        vlevel != 0 ? string.Format("<color=#7195B0FF>(Lv.{0})</color>", vlevel) : UIHelper.FuncHeroNone());
            val = (long)(baseVal * bVIP / 100f);
            bonusVip.text = string.Format(bonusVip.text, StringHelper.FormatNumber(val), bVIP);
        }

        if (bonusOther != null)
        {
            val = (long)(baseVal * bOther / 100f);
            bonusOther.text = string.Format(bonusOther.text, StringHelper.FormatNumber(val), bOther);
        }

        if (workerEffect != null)
        {
            workerEffect.text = string.Format("{0}%", effectWorker);
        }
        if (popEffect != null)
        {
            popEffect.text = string.Format("{0}%", effectPop);
        }

        // The total is the caller's value, not a sum of the amounts above.
        valTotal.text = string.Format(valFormatStr, StringHelper.FormatNumber(total));
    }

    public void Close()
    {
        dialogAnim.Close();
    }
    

    // unity message
    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        // The base label's template is kept so the total label can be formatted the same way.
        valFormatStr = valBase.text;
    }
}
