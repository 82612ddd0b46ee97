/*
 * One research slot, drawn in one of three states: running (with name, level and countdown), empty
 * or disabled.
 */
using System;
using UnityEngine;

public class ResearchSlot : MonoBehaviour
{
    public TMPro.TextMeshProUGUI researchName;
    public ResearchProgressTimer progressTimer;
    public GameObject timer;
    public GameObject objEmpty;
    public GameObject objDisabled;
    public GameObject btnSkip;
    
    public void Show(int researchId, int timeFinished, Action onFinished = null)
    {
        // timeFinished > 0 means running; researchId 0 with timeFinished 0 means empty; researchId
        // -1 means disabled.
        this.researchName.gameObject.SetActive(timeFinished > 0);
        this.timer.SetActive(timeFinished > 0);
        this.objEmpty.SetActive(researchId == 0 && timeFinished == 0);
        this.objDisabled.SetActive(researchId == -1);
        this.btnSkip.SetActive(timeFinished > 0);
        if (timeFinished > 0)
        {
            ResearchInfo map = ResearchInfo.mapInfo[researchId];
            this.researchName.text = string.Format("{0} ({1})", map.Name, map.Level);
            this.progressTimer.researchId = researchId;
            this.progressTimer.Show(timeFinished, onFinished);
        }
    }

    public void RefreshProgressTimer()
    {
        // Only a running timer is ticked; after it ends, the label keeps its last text.
        if (this.progressTimer.RunningTimer)
        {
            this.progressTimer.RefreshTimer();
        }
    }
}
