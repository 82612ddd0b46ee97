/*
 * Drives the Tet flower event dialog. Show plays the DialogAnim opening, then draws the counts,
 * the next timeline reward, the flower-giving actions and the remaining time. After that, each
 * OnUIRefresh call redraws everything only when the inventory or the claimed-rewards list reports
 * a new Version, and redraws the timer once per second. The two gift buttons send a request
 * through GameFlow. On success they show the rewards through GameUI and redraw. All counts are
 * read from GameFlow.Instance.ClientModel, so the dialog keeps nothing of its own beyond those
 * versions, the second last drawn and the chosen next reward.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;

/// <summary>
/// Tet flower event: 25 flowers (item 88) open a gift, and the total collected (item 89) unlocks
/// the timeline rewards in order of their threshold. The actions that give flowers are listed
/// with the event's remaining time.
/// </summary>
public class Tet2018UI : UIController
{
    public TextMeshProUGUI numFlowers;
    public GameObject objOpenGift;
    public TextMeshProUGUI totalFlowers;
    public GameObject objTimeLine;
    public TextMeshProUGUI timeLineNeed;
    public GameObject objOpenTimeLineGift;
    public TextMeshProUGUI actions;
    public TextMeshProUGUI timer;

    /// <summary>
    /// Set by Refresh. It is null when every timeline reward is claimed. OpenTimeLineGift reads its
    /// id, so it needs Refresh to have found one.
    /// </summary>
    private TFlowerTimeLineReward nextTimeLine;
    /// <summary>
    /// Versions seen at the last Refresh. OnUIRefresh compares against them to skip redraws when
    /// nothing changed.
    /// </summary>
    private int versionInventory;
    private int versionGotRewards;
    private int preSec;
    private DialogAnim dialogAnim;

    public void Show(Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        Refresh();
        RefreshTimer();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void OpenGift()
    {
        GameFlow.Instance.NET_TFlowerOpenGift(response =>
        {
            if (response.Success)
            {
                GameUI.Instance.ShowGiftRewards(response.Reward);
                // Redrawn only on success; a failed response leaves the screen as it was.
                Refresh();
            }
        });
    }

    public void OpenTimeLineGift()
    {
        GameFlow.Instance.NET_TFlowerOpenTLGift(nextTimeLine.id, response =>
        {
            if (response.Success)
            {
                GameUI.Instance.ShowGiftRewards(response.Reward);
                Refresh();
            }
        });
    }

    private void Refresh()
    {
        ClientModel client = GameFlow.Instance.ClientModel;
        versionInventory = client.Inventory.Version;
        versionGotRewards = client.Activity.TetFlowerGotRewards.Version;

        // Example: 30 flowers shows "30/25" and shows the open button; 24 shows "24/25" and hides
        // it.
        int flowers = client.Inventory.GetItemCount(88);
        numFlowers.text = string.Format("{0}/25", flowers);
        objOpenGift.SetActive(flowers >= 25);

        // The next timeline reward is the unclaimed one with the lowest threshold.
        int total = client.Inventory.GetItemCount(89);
        totalFlowers.text = total.ToString();
        List<int> lsGot = client.Activity.TetFlowerGotRewards.CopyValues;
        nextTimeLine = null;
        foreach (var config in TFlowerTimeLineReward.mapInfo.Values)
        {
            // Example: with id 1 claimed and thresholds 1:50, 2:100, 3:200, id 2 is chosen; a
            // total of 120 then shows "120/100" and the open button. Because the test is strict,
            // among equal thresholds the first met in dictionary order stays.
            if (!lsGot.Contains(config.id) && (nextTimeLine == null || config.NeedTFlower < nextTimeLine.NeedTFlower))
            {
                nextTimeLine = config;
            }
        }
        objTimeLine.SetActive(nextTimeLine != null);
        if (nextTimeLine != null)
        {
            timeLineNeed.text = string.Format("{0}/{1}", total, nextTimeLine.NeedTFlower);
            objOpenTimeLineGift.SetActive(total >= nextTimeLine.NeedTFlower);
        }

        StringBuilder sb = new StringBuilder();
        // Sorted so the lines follow action id order rather than dictionary order.
        List<int> actionIds = new List<int>(TetFlowerActionInfo.mapInfo.Keys);
        actionIds.Sort();
        foreach (int id in actionIds)
        {
            TetFlowerActionInfo info = TetFlowerActionInfo.mapInfo[id];
            sb.AppendLine(string.Format("{0}: +{1} ({2})", info.Name, info.Flower, info.Max));
        }
        actions.text = sb.ToString();
    }

    private void RefreshTimer()
    {
        preSec = (int)Time.time;
        // Seconds left: event expiry minus server time. Mathf.Max shows zero once the event has
        // ended instead of a negative time.
        int remain = GameFlow.Instance.ClientModel.EventExpiredTime(DataHelper.HmTetFlowerEvent) - (int)ClientModel.ServerNow;
        timer.text = UIHelper.RunningTimer(Mathf.Max(0, remain));
    }

    public override void OnUIRefresh()
    {
        ClientModel client = GameFlow.Instance.ClientModel;
        if (versionInventory != client.Inventory.Version || versionGotRewards != client.Activity.TetFlowerGotRewards.Version)
        {
            Refresh();
        }
        // The timer is redrawn at most once per whole second of game time.
        if ((int)Time.time != preSec)
        {
            RefreshTimer();
        }
    }

    void Awake()
    {
        // Show and Close use this, so a DialogAnim must sit on the same object.
        dialogAnim = GetComponent<DialogAnim>();
    }
}
