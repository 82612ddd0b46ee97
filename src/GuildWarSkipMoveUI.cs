/*
 * Counts down to stopAt against server time and offers a resource or cash choice, closing itself
 * when the time runs out. OnUIRefresh redraws at most once per whole second of Time.time. For
 * gold, each redraw recalculates the costs from diedAt minus startAt. The choice goes to
 * onConfirm, and confirming does not close the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class GuildWarSkipMoveUI : UIController
{
    public TextMeshProUGUI textTimer;
    public GiftResourceCell costResource;
    public TextMeshProUGUI costCash;

    long stopAt;
    private long startAt;
    private long diedAt;
    /// <summary>
    /// Whole second of Time.time at the last redraw, compared by OnUIRefresh.
    /// </summary>
    int preSec;
    int resourceType;
    Action<bool> _onConfirm;
    
    DialogAnim dialogAnim;

    public void Show(long timer, long died, long start,int resource, int resAmout, int cashAmount, Action<bool> onConfirm, Action onClose)
    {
        stopAt = timer;
        startAt = start;
        diedAt = died;
        resourceType = resource;
        costResource.Show(resourceType, resAmout, false);
        costCash.text = cashAmount.ToString();
        _onConfirm = onConfirm;
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);

        RefreshTimer();


    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Confirm(bool isCash)
    {
        _onConfirm(isCash);
    }

    void RefreshTimer()
    {
        int sec = (int)Time.time;
        preSec = sec;
        // Seconds left: stopAt 1000 with ServerNow 940 gives 60. A negative value closes the
        // dialog.
        int n = (int)(stopAt - ClientModel.ServerNow);

        if (n >= 0)
        {
            textTimer.text = UIHelper.RunningTimer3(n);
            if (resourceType == (int)GResourceType.Gold)
            {
                // For gold, e.g. a death 300 s after the start, both costs come from the
                // LMC_CostReborn helpers with 300, replacing the amounts passed to Show.
                int time = (int)(diedAt - startAt);
                int costCash = DataHelper.LMC_CostRebornCash(time);
                int costGold = DataHelper.LMC_CostRebornGold(time);
                costResource.Show(resourceType, costGold, false);
                this.costCash.text = costCash.ToString();
            }
        }
        else
        {
            Close();
        }
    }

    public override void OnUIRefresh ()
    {
        int sec = (int)Time.time;
        if (preSec != sec)
        {
            RefreshTimer();
        }
    }

    #region Framework
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
    #endregion
}
