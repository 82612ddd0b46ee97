/*
 * Draws one research node from its static info: name, icon, level over level count, a grayscale
 * icon when the level is -1, an optional countdown for the level in progress and a kingdom badge.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ResearchCell : MonoBehaviour
{
    public int cellId;
    public Image icon;
    public TextMeshProUGUI progress;
    public TextMeshProUGUI researchName;
    public Image kingdomBenefit;
    public int kingdomId;
    public ResearchProgressTimer progressTimer;

    public void ShowCell(int type, int level, int sec, Action onFinished)
    {
        ResearchPosInfo map = ResearchPosInfo.mapInfo[this.cellId];
        this.researchName.text = map.Name;
        string researchName = string.Format("{0}{1}{2}", type, map.Column, map.Row);
        this.icon.sprite = UIHelper.GetResearchIcon(researchName);
        // A negative level is shown as 0, e.g. -1 with 5 levels reads 0/5.
        this.progress.text = string.Format("{0}/{1}", level >= 0 ? level : 0, map.Child.Length);

        this.icon.material = (level > -1 ? CaldaRenAssets.UIDefaultMaterial : CaldaRenAssets.GrayscaleMaterial);

        this.progressTimer.gameObject.SetActive(sec > 0);
        if (sec > 0)
        {
            // The timer's research id is the child at the current level, which is the level being
            // researched.
            this.progressTimer.researchId = map.Child[level];
            this.progressTimer.Show(sec, onFinished);
        }
        int kingDomId = GameFlow.Instance.ClientModel.KingdomInfo.id;
        // With kingdomId at 0 or less, the badge is left as it is.
        if (this.kingdomId > 0)
        {
            this.kingdomBenefit.gameObject.SetActive(this.kingdomId == kingDomId);
            if (this.kingdomId == kingDomId)
            {
                this.kingdomBenefit.sprite = UIHelper.GetKingdomIcon(this.kingdomId);
            }
        }
    }

    public void RefreshTimer()
    {
        if (this.progressTimer.RunningTimer)
        {
            this.progressTimer.RefreshTimer();
        }
    }
}
