/*
 * Drives the arena battle tab, where a row of toggles either shows the result panel (the first
 * toggle) or lists one round's duels in a table view, with vote and report actions on each duel.
 * ShowLatestResult rebuilds the warrior lookup when the session id changes, syncs the running
 * round, then selects that round's toggle. OnTabChanged then routes through RefreshRound into
 * RefreshCurrentRound, which refills the table. Each frame, OnRefreshUI compares the session id,
 * the selected round's Version and the current whole second to choose between a full reshow, a
 * visible-row redraw or a timer update. The table view reads the cached duel list and warrior
 * dictionary back through the data source methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Utility;

public class ArenaTabBattle : UIGroup, Tacticsoft.ITableViewDataSource, IRefreshUIListener
{
    public UnityEngine.UI.Toggle[] toggles;
    public TextMeshProUGUI[] timers;
    public Color colorOn;
    public Color colorOff;
    public Color colorDisabled;
    public Tacticsoft.TableView m_tableView;
    public ArenaDuelRow m_cellPrefab;
    public UIGroup tabRound;
    public ArenaBattleResult tabResult;

    /// <summary>
    /// The panel that the selected toggle switched on, either tabRound or tabResult; while it is
    /// null, OnSwitch(true) falls back to ShowLatestResult.
    /// </summary>
    UIGroup activeGroup;
    int selectedRoundId;
    /// <summary>
    /// The selected round's Version when it was last rendered; OnRefreshUI redraws when the live
    /// Version differs.
    /// </summary>
    int selectedRoundVersion;
    SyncMapModel<ArenaDuel> selectedRound;
    /// <summary>
    /// Snapshot of the selected round's duels; a table row index, and so ArenaDuelRow.Index, is an
    /// index into this list.
    /// </summary>
    List<ArenaDuel> listSelectedArenaDuels;
    /// <summary>
    /// Warriors of the current session keyed by UserId, used to resolve a duel's TeamA and TeamB
    /// ids.
    /// </summary>
    Dictionary<string, WarriorModel> listWarriors;
    int arenaSessionId;
    /// <summary>
    /// Id of the running round from RunningRound(); toggle latestRoundId - 1 belongs to it, so
    /// round 1 maps to toggle 0, the result tab.
    /// </summary>
    int latestRoundId;
    /// <summary>
    /// Whole second of Time.time at the last timer refresh, used to limit timer updates to one per
    /// second.
    /// </summary>
    int preSec;
    /// <summary>
    /// Server time seen at the previous timer refresh, paired with the current time to detect the
    /// moment StopVoteTime is crossed.
    /// </summary>
    long preServerTime;

    /// <summary>
    /// Resets every cache so the next activation goes through ShowLatestResult again; the lists are
    /// emptied in place rather than dropped.
    /// </summary>
    public void Clean()
    {
        selectedRoundId = 0;
        selectedRoundVersion = 0;
        selectedRound = null;
        if(listSelectedArenaDuels != null)
        {
            listSelectedArenaDuels.Clear();
        }
        if(listWarriors != null)
        {
            listWarriors.Clear();
        }
        arenaSessionId = 0;
        latestRoundId = 0;
        activeGroup = null;
    }

    /// <summary>
    /// Finds the duel by the row's index and opens the report dialog with both teams' names; both
    /// TeamA and TeamB are read with the dictionary indexer, so both must be keys in listWarriors.
    /// Closing the dialog releases it.
    /// </summary>
    public void ShowBattleReports(ArenaDuelRow duelRow)
    {
        ArenaDuel duel = listSelectedArenaDuels[duelRow.Index];
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ArenaDuelReportUI>("UI/ArenaDuelReportUI", (reportUI) =>
        {
            reportUI.Show(duel.Id, listWarriors[duel.TeamA].UserName, listWarriors[duel.TeamB].UserName, () =>
            {
                GameUI.Instance.ReleaseUI(reportUI);
            });
        });
    }

    /// <summary>
    /// Returns silently when ArenaModel.CanVote rejects TeamA; otherwise asks for confirmation and
    /// sends the vote. The round is redrawn and the dialog closed only on success, so a failed vote
    /// leaves the confirmation open.
    /// </summary>
    public void VoteA(ArenaDuelRow duelRow)
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        ArenaModel arenaData = clientModel.BattleData.ArenaData;
        ArenaDuel duel = listSelectedArenaDuels[duelRow.Index];
        if (!arenaData.CanVote(duel.TeamA))
        {
            return;
        }
        // A nonzero DailyVote makes this vote cost 25, shown against ArenaCoin; with DailyVote 0
        // it is free.
        int cost = arenaData.DailyVote != 0 ? 25 : 0;
        var teamPlayer = listWarriors[duel.TeamA];
        var playerName = teamPlayer.UserName;
        var title = TextData.getClientText(510);
        var body = TextData.getClientText(511, playerName);
        GameUI.Instance.ShowConfirmCashCost(title, body, 42, cost, clientModel.GameModel.ArenaCoin, (voteUI) =>
        {
            voteUI.SetActionName(TextData.getClientText(510));
        },
        (voteUI) =>
        {
            GameFlow.Instance.NET_ArenaVote(duel.TeamA, selectedRoundId, duel.Id, cost, (success)=>
            {
                if(success)
                {
                    RefreshCurrentRound();
                    voteUI.Close();
                }
            });
        });
    }

    /// <summary>
    /// Same flow as VoteA, applied to the duel's TeamB.
    /// </summary>
    public void VoteB(ArenaDuelRow duelRow)
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        ArenaModel arenaData = clientModel.BattleData.ArenaData;
        ArenaDuel duel = listSelectedArenaDuels[duelRow.Index];
        if (!arenaData.CanVote(duel.TeamB))
        {
            return;
        }
        int cost = arenaData.DailyVote != 0 ? 25 : 0;
        var teamPlayer = listWarriors[duel.TeamB];
        var playerName = teamPlayer.UserName;
        var title = TextData.getClientText(510);
        var body = TextData.getClientText(511, playerName);
        GameUI.Instance.ShowConfirmCashCost(title, body, 42, cost, clientModel.GameModel.ArenaCoin, (voteUI) =>
        {
            voteUI.SetActionName(TextData.getClientText(510));
        },
        (voteUI) =>
        {
            GameFlow.Instance.NET_ArenaVote(duel.TeamB, selectedRoundId, duel.Id, cost, (success) =>
            {
                if (success)
                {
                    RefreshCurrentRound();
                    voteUI.Close();
                }
            });
        });
    }

    /// <summary>
    /// Setting isOn on a toggle that is already on raises no change, so that case calls
    /// OnTabChanged directly to still refresh the content.
    /// </summary>
    void ShowLatestResult()
    {
        ArenaSessionModel arenaSession = GameFlow.Instance.ArenaSession;
        if(arenaSessionId != arenaSession.Id)
        {
            arenaSessionId = arenaSession.Id;
            listWarriors = new Dictionary<string, WarriorModel>();
            foreach(var w in arenaSession.ListWarriors.Dictionary.Values)
            {
                listWarriors.Add(w.UserId, w);
            }
        }
        RefreshRunningRoundTimer();
        // Relies on latestRoundId being between 1 and toggles.Length, which
        // RefreshRunningRoundTimer has just set.
        var toggle = toggles[latestRoundId - 1];
        if (toggle.isOn)
        {
            OnTabChanged(toggle);
        }
        else
        {
            toggle.isOn = true;
        }
    }

    /// <summary>
    /// Toggles before the running round are locked and tinted colorDisabled; the running round and
    /// later ones stay interactable. Only the running round's timer shows, never toggle 0's.
    /// Example: latestRoundId 3 locks toggles 0 and 1 and shows timers[2].
    /// </summary>
    void RefreshRoundsStatus()
    {
        for (int i=0; i<toggles.Length; i++)
        {
            toggles[i].interactable = (i >= latestRoundId - 1);
            var label = toggles[i].GetComponentInChildren<TextMeshProUGUI>();
            label.color = i < latestRoundId - 1 ? colorDisabled : colorOff;
            timers[i].gameObject.SetActive(i == latestRoundId - 1 && i > 0);
        }
    }

    /// <summary>
    /// Updates the round locks when the running round changes, redraws the open round once its
    /// voting closes, and writes the countdown to the running round's StartTime.
    /// </summary>
    void RefreshRunningRoundTimer()
    {
        int currentSec = (int)Time.time;
        preSec = currentSec;
        ArenaSessionModel arenaSession = GameFlow.Instance.ArenaSession;
        int runningRoundId = arenaSession.RunningRound();
        if (latestRoundId != runningRoundId)
        {
            latestRoundId = runningRoundId;
            RefreshRoundsStatus();
        }
        long serverNow = ClientModel.ServerNow;
        // True only on the single refresh where server time moves from at or before StopVoteTime
        // to past it. Example: with a stop time of 100, a previous time of 100 and a current time
        // of 101 the round redraws once; the next call sees a previous time of 101 and skips.
        if (selectedRoundId > 0 && preServerTime <= arenaSession.StopVoteTime[selectedRoundId] && serverNow > arenaSession.StopVoteTime[selectedRoundId])
        {
            RefreshCurrentRound();
        }
        preServerTime = serverNow;
        // Round 1 has no visible timer, so it needs no StartTime lookup.
        if (runningRoundId == 1) return;
        // Example: StartTime 1000 and server time 940 give 60, which RunningTimer formats; once
        // the start has passed the value is negative and the timer is hidden instead.
        var remain = (int)(arenaSession.StartTime[runningRoundId] - preServerTime);
        if (remain < 0)
        {
            timers[runningRoundId - 1].gameObject.SetActive(false);
            return;
        }
        timers[runningRoundId - 1].text = UIHelper.RunningTimer(remain);
    }

    /// <summary>
    /// A different round can have entirely different rows, so this takes a fresh snapshot and asks
    /// for a full reload instead of a visible-only redraw.
    /// </summary>
    void RefreshRound(int round)
    {
        selectedRoundId = round;
        ArenaSessionModel arenaSession = GameFlow.Instance.ArenaSession;
        selectedRound = arenaSession.GetRound(selectedRoundId);
        // GetRound may give null, which leaves the list null and the table with zero rows.
        listSelectedArenaDuels = selectedRound != null ? new List<ArenaDuel>(selectedRound.Dictionary.Values) : null;
        RefreshCurrentRound(true);
    }

    /// <summary>
    /// Records the Version first so OnRefreshUI stops firing for this change. The duel and warrior
    /// caches are rebuilt only when their counts differ from the session's. reload picks
    /// ReloadData, which rebuilds every row, over ReloadVisible, which redraws only the cells on
    /// screen.
    /// </summary>
    void RefreshCurrentRound(bool reload = false)
    {
        selectedRoundVersion = selectedRound == null ? 0 : selectedRound.Version;
        if (listSelectedArenaDuels == null || listSelectedArenaDuels.Count != selectedRound.Dictionary.Count)
        {
            listSelectedArenaDuels = selectedRound != null ? new List<ArenaDuel>(selectedRound.Dictionary.Values) : null;
        }
        if(listWarriors.Count != GameFlow.Instance.ArenaSession.ListWarriors.Count)
        {
            listWarriors = new Dictionary<string, WarriorModel>();
            foreach(var w in GameFlow.Instance.ArenaSession.ListWarriors.Dictionary.Values)
            {
                listWarriors.Add(w.UserId, w);
            }
        }
        m_tableView.dataSource = this;
        if (reload)
        {
            m_tableView.ReloadData();
        }
        else
        {
            m_tableView.ReloadVisible();
        }
    }

    #region IRefreshUIListener

    /// <summary>
    /// A session change wins and returns early. Round data changes are ignored while the result
    /// panel is open. The timer runs at most once per whole second, and not at all while round 1 is
    /// running.
    /// </summary>
    public void OnRefreshUI(UIController controller)
    {
        if(arenaSessionId != GameFlow.Instance.ArenaSession.Id)
        {
            ShowLatestResult();
            return;
        }
        if (selectedRound != null && selectedRoundVersion != selectedRound.Version && activeGroup != tabResult)
        {
            RefreshCurrentRound();
        }
        if (latestRoundId != 1)
        {
            var currentSec = (int)Time.time;
            if (currentSec != preSec)
            {
                RefreshRunningRoundTimer();
            }
        }
    }

    #endregion

    #region UIGroup

    /// <summary>
    /// The first activation shows the latest round; later ones reopen the remembered panel, keeping
    /// the round the player had selected.
    /// </summary>
    protected override void OnSwitch(bool active)
    {
        if (active)
        {
            if(activeGroup == null)
            {
                ShowLatestResult();
            }
            else
            {
                activeGroup.Switch(true);
            }
        }
        else if(activeGroup != null)
        {
            activeGroup.Switch(false);
        }
    }

    #endregion

    #region Toggle

    /// <summary>
    /// Turning a toggle on highlights it, switches on exactly one of the two panels, and fills it:
    /// toggle 0 fills the result panel, and toggle i loads round i + 1 (toggles[2] loads round 3).
    /// Turning it off restores the plain look.
    /// </summary>
    public void OnTabChanged(UnityEngine.UI.Toggle toggle)
    {
        if (toggle.isOn)
        {
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            var label = toggle.GetComponentInChildren<TextMeshProUGUI>();
            label.color = colorOn;

            tabRound.Switch(toggle != toggles[0]);
            tabResult.Switch(toggle == toggles[0]);
            if (toggle == toggles[0])
            {
                activeGroup = tabResult;
                tabResult.Refresh(GameFlow.Instance.ArenaSession, listWarriors, GameFlow.Instance.ClientModel.BattleData.ArenaData);
            }
            else
            {
                activeGroup = tabRound;
                for (int i = 0; i < toggles.Length; i++)
                {
                    if (toggle == toggles[i])
                    {
                        RefreshRound(i + 1);
                        break;
                    }
                }
            }
        }
        else
        {
            toggle.image.sprite = toggle.spriteState.disabledSprite;

            var label = toggle.GetComponentInChildren<TextMeshProUGUI>();
            label.color = colorOff;
        }
    }

    /// <summary>
    /// Locked toggles keep their colorDisabled label on hover.
    /// </summary>
    public void OnTogglePointerEnter(UnityEngine.UI.Toggle toggle)
    {
        if (!toggle.interactable)
        {
            return;
        }

        var label = toggle.GetComponentInChildren<TextMeshProUGUI>();
        label.color = colorOn;
    }

    public void OnTogglePointerExit(UnityEngine.UI.Toggle toggle)
    {
        if (!toggle.interactable)
        {
            return;
        }

        var label = toggle.GetComponentInChildren<TextMeshProUGUI>();
        label.color = toggle.isOn ? colorOn : colorOff;
    }

    #endregion

    #region ITableViewDataSource

    /// <summary>
    /// Zero rows while no round is loaded.
    /// </summary>
    public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
    {
        return listSelectedArenaDuels == null ? 0 : listSelectedArenaDuels.Count;
    }

    /// <summary>
    /// Every row takes the prefab's height.
    /// </summary>
    public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        Rect rect = m_cellPrefab.transform.AsRectTransform().rect;
        return rect.height;
    }

    public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        // Try to reuse a cell
        ArenaDuelRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as ArenaDuelRow;
        // Otherwise create new one
        if (cell == null)
        {
            cell = GameObject.Instantiate<ArenaDuelRow>(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }
        var duel = listSelectedArenaDuels[row];
        // A team id missing from listWarriors, or an empty TeamB, becomes null, which the row
        // receives in place of that warrior.
        var leftWarrior = listWarriors.ContainsKey(duel.TeamA) ? listWarriors[duel.TeamA] : null;
        var rightWarrior = string.IsNullOrEmpty(duel.TeamB) || !listWarriors.ContainsKey(duel.TeamB) ? null : listWarriors[duel.TeamB];
        var session = GameFlow.Instance.ArenaSession;
        var arenaData = GameFlow.Instance.ClientModel.BattleData.ArenaData;
        // The boolean is true once the selected round's StopVoteTime is earlier than server time,
        // meaning voting has closed for that round.
        cell.Show(row, listSelectedArenaDuels[row], leftWarrior, rightWarrior, session.StopVoteTime[selectedRoundId] < ClientModel.ServerNow, selectedRoundId, arenaData);
        return cell;
    }

    #endregion
}
