/*
 * Ready dialog that lists warriors two per table row and counts down to a stop time, with buttons
 * that report whether cash was chosen. Show stores the list and stop time, sets up the go button
 * and cost displays, then binds this object as the table's data source and reloads it. While the
 * countdown runs, OnUIRefresh calls RefreshTimer at most once per whole second of Time.time. When
 * server time passes the stop time, the timer hides and the go button appears. Go and RebornGold
 * both pass false to the confirm callback; RebornCash passes true.
 */
using System;
using TMPro;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Utility;

public class CoLoaWarPlayerReadyUI : UIController, ITableViewDataSource
{

    public TextMeshProUGUI numOfPlayers;
    public TextMeshProUGUI timerReborn;
    public TextMeshProUGUI timerRebornCost;
    public GiftResourceCell costResource;
 
    public TableView m_tableView;
    public CoLoaWarPlayerReadyRow m_cellPrefab;

    public GameObject objBtnGo;

    DialogAnim dialogAnim;
    System.Action<bool> _onConfirm;
    long stopAt;
    int preSec;
    bool isRunning;
    SyncArrayObject<WarriorModel> warriors;

    public void Show(long timer, long costGold, int cashAmount, SyncArrayObject<WarriorModel> listWarriors, bool showGo, Action<bool> onConfirm, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _onConfirm = onConfirm;
        warriors = listWarriors;
        stopAt = timer;
        // Not expired means server time has not yet passed the stop time. The go button appears at
        // once only when showGo is set and that time has already passed.
        var notExpried = timer >= ClientModel.ServerNow;
        objBtnGo.SetActive(showGo && !notExpried);
        if (showGo)
        {
            // The cost and countdown are set up only while time remains. Through RefreshTimer,
            // this also sets isRunning so OnUIRefresh keeps ticking.
            if(notExpried)
            {
                costResource.ShowCost((int)DramaAward.RewardType.Gold, costGold, GameFlow.Instance.ClientModel.RealGold());
                timerRebornCost.text = cashAmount.ToString();
                RefreshTimer();
            }
        }
        numOfPlayers.text = TextData.getClientText(520, listWarriors.Count);

        m_tableView.dataSource = this;
        m_tableView.ReloadData();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Go()
    {
        _onConfirm(false);
    }

    public void RebornGold()
    {
        _onConfirm(false);
    }

    public void RebornCash()
    {
        _onConfirm(true);
    }

    void RefreshTimer()
    {
        var sec = (int)Time.time;
        // Records the current whole second so OnUIRefresh can skip later frames within the same
        // second.
        preSec = sec;
        // Time remaining is the stop time minus server now. For example, a stop time of 1000 with
        // now at 940 gives 60.
        var seconds = (int)(stopAt - ClientModel.ServerNow);
        if(seconds >= 0)
        {
            timerReborn.text = TextData.getClientText(521, UIHelper.RunningTimer3(seconds));
            if(!isRunning)
            {
                timerReborn.gameObject.SetActive(true);
            }
        }
        else if(isRunning)
        {
            // Reached only on the first check after the countdown runs out. It swaps the timer
            // text for the go button once, because isRunning then becomes false.
            timerReborn.gameObject.SetActive(false);
            objBtnGo.SetActive(true);
        }
        // A remainder of exactly zero still counts as running; only a negative value stops the
        // countdown.
        isRunning = seconds >= 0;
    }

    public override void OnUIRefresh()
    {
        // Once stopped, the countdown does not resume until Show calls RefreshTimer again.
        if(isRunning)
        {
            var sec = (int)Time.time;
            if(sec != preSec)
            {
                RefreshTimer();
            }
        }
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Two warriors per row, rounded up; 5 warriors give ceil(2.5) = 3 rows.
        return Mathf.CeilToInt(warriors.Count / 2.0f);
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // Reuses a pooled row when one is free; otherwise it instantiates and activates the
        // prefab.
        var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CoLoaWarPlayerReadyRow;
        if(cell == null)
        {
            cell = Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }
        var valueLeft = warriors[row * 2];
        // Past the end of the list the right slot is null. With 5 warriors, row 2 reads index 4
        // and gets null for index 5.
        var valueRight = warriors.Count <= row * 2 + 1 ? null : warriors[row * 2 + 1];
        cell.Show(row, valueLeft, valueRight);
        return cell;
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
