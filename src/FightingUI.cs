/*
 * Runs the PvP opponent screen. It shows a table of opponents, four per row, paged by anchor user
 * IDs. It also shows a panel with the newest combat or scout report, and the chain of dialogs that
 * leads from an opponent to an attack and back. ShowFighting must run first, since it wires the
 * table's data source and sets listOpponents, which the data-source methods read. Next, Prev,
 * FocusMe and the post-battle callback all end in RefreshList, which resets both anchors from the
 * list ends and reloads the table. Entering and leaving a battle both run inside fade transitions,
 * with UI interaction disabled until the fade back in finishes.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;
using UnityEngine;

public class FightingUI : UIController, ITableViewDataSource
{
    /// <summary>
    /// Maps a flat opponent index to its row and slot, four opponents per row; for example index 9
    /// gives row 2, slot 1.
    /// </summary>
    public FightingOpponentCell GetOpponentCell(int index)
    {
        int rowIndex = index / 4;
        FightingOpponentRow row = m_tableView.GetCellAtRow(rowIndex) as FightingOpponentRow;
        return row.cells[index % 4];
    }

    /// <summary>
    /// Latest-report panel: Refresh toggles objReportNone and objLatestReport opposite each other,
    /// and when a report exists it activates exactly one of the three type markers.
    /// </summary>
    public GameObject objReportNone;
    public GameObject objLatestReport;
    public GameObject reportTypeAtk;
    public GameObject reportTypeDef;
    public GameObject reportTypeScout;
    public TextMeshProUGUI reportText;
    public TextMeshProUGUI reportTime;

    /// <summary>
    /// The data source is assigned before RefreshList because RefreshList calls ReloadData, which
    /// pulls rows through this class's data-source methods.
    /// </summary>
    public void ShowFighting(List<IndexModel> opponents, Action onClose)
    {
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
        Refresh();
        m_tableView.dataSource = this;
        RefreshList(opponents);
    }

    /// <summary>
    /// Keeps the list by reference, so later Next and Prev edits act on the same list the table
    /// reads. The anchors are the first and last UserId. An empty list puts both anchors at the
    /// player's own UserId.
    /// </summary>
    public void RefreshList(List<IndexModel> opponents)
    {
        listOpponents = opponents;
        if (listOpponents.Count == 0)
            upperAnchor = lowerAnchor = GameFlow.Instance.ClientModel.IndexModel.UserId;
        else
        {
            upperAnchor = listOpponents[0].UserId;
            lowerAnchor = listOpponents[listOpponents.Count - 1].UserId;
        }
        m_tableView.ReloadData();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    /// <summary>
    /// Fetches opponents after lowerAnchor, passing 0 then the page size (the reverse of Prev), and
    /// appends them. A failed or empty response leaves the list untouched.
    /// </summary>
    public void Next()
    {
        GameFlow.Instance.NET_FetchOpponents(lowerAnchor, 0, CaldaRenSettings.PVPOpponentsPerPage, false, true, delegate (FetchOpponentsResponse response)
        {
            if (response.Success && response.Opponents.Count > 0)
            {
                foreach (IndexModel opp in response.Opponents.OriginalValues)
                {
                    // An opponent already in the list is moved, not duplicated: its old entry is
                    // removed before the fresh one is added at the end.
                    int oldInd = listOpponents.FindIndex(m => m.UserId == opp.UserId);
                    if (oldInd >= 0)
                        listOpponents.RemoveAt(oldInd);
                    listOpponents.Add(opp);
                }
                // Keeps at most one page by dropping entries from the front. With a page size of
                // 20, a list of 20 plus 5 new entries becomes 25, and entries 0 to 4 are removed.
                if (listOpponents.Count > CaldaRenSettings.PVPOpponentsPerPage)
                    listOpponents.RemoveRange(0, listOpponents.Count - CaldaRenSettings.PVPOpponentsPerPage);
                RefreshList(listOpponents);
            }
        }
        );
    }

    /// <summary>
    /// Fetches opponents before upperAnchor, with the two count arguments swapped relative to Next,
    /// and prepends them.
    /// </summary>
    public void Prev()
    {
        GameFlow.Instance.NET_FetchOpponents(upperAnchor, CaldaRenSettings.PVPOpponentsPerPage, 0, false, true, delegate (FetchOpponentsResponse response)
        {
            if (response.Success && response.Opponents.Count > 0)
            {
                var opponents = response.Opponents.OriginalValues;
                // Walks the response backwards and inserts each entry at index 0, so the fetched
                // entries end up at the front in their response order.
                for (int i = opponents.Count - 1; i >= 0; --i)
                {
                    int oldInd = listOpponents.FindIndex(m => m.UserId == opponents[i].UserId);
                    if (oldInd >= 0)
                        listOpponents.RemoveAt(oldInd);
                    listOpponents.Insert(0, opponents[i]);
                }
                // Trims from the end this time, keeping the first PVPOpponentsPerPage entries,
                // which include the newly prepended ones.
                if (listOpponents.Count > CaldaRenSettings.PVPOpponentsPerPage)
                    listOpponents.RemoveRange(CaldaRenSettings.PVPOpponentsPerPage, listOpponents.Count - CaldaRenSettings.PVPOpponentsPerPage);
                RefreshList(listOpponents);
            }
        }
        );
    }

    /// <summary>
    /// cell.Index is a flat opponent index. The bounds check covers empty slots in the last row,
    /// and tapping the player's own entry does nothing.
    /// </summary>
    public void ShowOpponentInfo(FightingOpponentCell cell)
    {
        selectedOpponentIdx = cell.Index;
        if (selectedOpponentIdx < listOpponents.Count)
        {
            var opponent = listOpponents[selectedOpponentIdx];
            if (opponent.UserId == GameFlow.Instance.ClientModel.IndexModel.UserId)
                return;
            ShowOpponentDetail(opponent);
        }
    }

    public void SetupDefense()
    {
        // The defense dialog's confirm callback submits the chosen forces through NET_BoPhong. The
        // dialog closes only after a successful reply, and its close callback releases the UI.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SetupDefenseUI>("UI/SetupDefenseUI", delegate (SetupDefenseUI setupDefenseUI)
        {
            setupDefenseUI.ShowDefense(delegate (ArmyForceParams forcesData)
            {
                GameFlow.Instance.NET_BoPhong(forcesData, delegate (bool sucess)
                {
                    if (sucess) setupDefenseUI.Close();
                }
                );
            }, delegate
            {
                GameUI.Instance.ReleaseUI(setupDefenseUI);
            });
        });
    }

    public void ShowBattleHistory()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<FightingReportsUI>("UI/FightingReportsUI", delegate (FightingReportsUI reportsUI)
        {
            reportsUI.ShowReports(delegate ()
            {
                GameUI.Instance.ReleaseUI(reportsUI, true);
            });
        });
    }

    public void SearchOpponent()
    {
        // The search dialog hands over a user ID, the opponent's info is fetched, and the detail
        // dialog opens on success. Closing that detail dialog also closes the search dialog. A
        // failed fetch leaves the search dialog open.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<FindOpponentUI>("UI/FindOpponentUI", delegate (FindOpponentUI searchUI)
        {
            searchUI.Show(delegate (string userId)
            {
                GameFlow.Instance.NET_FetchOpponentInfo(userId, delegate (FetchOppInfoResponse response)
                {
                    if (response.Success)
                    {
                        ShowOpponentDetail(response.Opponent, delegate ()
                        {
                            searchUI.Close();
                        });
                    }
                }
                );
            },
            delegate ()
            {
                GameUI.Instance.ReleaseUI(searchUI, true);
            });
        });
    }

    /// <summary>
    /// Replaces the list with the one the server returns. A null result leaves the current list and
    /// anchors unchanged.
    /// </summary>
    public void FocusMe()
    {
        GameFlow.Instance.NET_FetchOpponentsFocusMe(delegate (List<IndexModel> Opponents)
        {
            if (Opponents != null)
            {
                RefreshList(Opponents);
            }
        });
    }

    /// <summary>
    /// The detail dialog's attack callback starts DoAttack with the map of the opponent's kingdom
    /// and the player's troop size. It passes the dialog along so it can be released after the
    /// battle. The close callback releases the dialog and then runs cb if one was given.
    /// </summary>
    private void ShowOpponentDetail(IndexModel opponent, Action cb = null)
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<OpponentInfoUI>("UI/OpponentInfoUI", delegate (OpponentInfoUI opponentUI)
        {
            opponentUI.Show(opponent, delegate ()
            {
                DoAttack(opponent.UserId, KingdomInfo.mapInfo[opponent.KingdomId].Map, GameFlow.Instance.ClientModel.BattleData.TroopSize, opponentUI);
            }, delegate ()
            {
                GameUI.Instance.ReleaseUI(opponentUI, true);
                if (cb != null) cb();
            }
            );
        });
    }

    /// <summary>
    /// On a successful PvP reply, interaction is disabled and the sound fades before a 0.5 s fade.
    /// At the faded-out point the setup dialog is swapped for the battle UI, and interaction and
    /// battle music return once the fade in ends. A failed reply keeps the setup dialog open.
    /// </summary>
    private void DoAttack(string opponentId, int mapId, int numBases, UIController objUI)
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SetupAttackUI>("UI/SetupAttackUI", delegate (SetupAttackUI setupAttackUI)
        {
            setupAttackUI.ShowAttack(mapId, numBases, delegate (ArmyForceParams forcesData)
            {
                GameFlow.Instance.NET_PVP(opponentId, forcesData, 0, delegate (PvPResponse response)
                {
                    if (response.Success)
                    {
                        GameUI.Instance.SetActiveInteraction(false);
                        GameFlow.Instance.FadeOutSound();
                        SceneDirector.Instance.Transtion(new TransitionFade()
                        {
                            duration = 0.5f,
                            tweenIn = TweenFunc.TweenType.Cubic_EaseOut,
                            tweenOut = TweenFunc.TweenType.Cubic_EaseOut,
                            onStepOutDidFinish = delegate ()
                            {
                                GameUI.Instance.ReleaseUI(setupAttackUI);
                                BattleUI battleUI = GameUI.Instance.ShowUIOnTop<BattleUI>("UI/BattleUI");
                                // When the battle UI asks to be released, ExitBattle tears it down
                                // along with the opponent dialog. The list is then re-fetched
                                // through NET_FetchOpponentsFocus for the attacked opponent.
                                battleUI.Setup(false, response.Script, canRevenge: false, releaseCallback: delegate (UIController[] releaseUIs)
                                {
                                    ExitBattle(battleUI, releaseUIs, objUI, delegate ()
                                    {
                                        GameFlow.Instance.NET_FetchOpponentsFocus(opponentId, delegate (List<IndexModel> Opponents)
                                        {
                                            if (Opponents != null)
                                            {
                                                RefreshList(Opponents);
                                            }
                                        });
                                    }
                                    );
                                });
                            },
                            onStepInDidFinish = delegate ()
                            {
                                GameUI.Instance.SetActiveInteraction(true);
                                GameFlow.Instance.PlaySoundBattle();
                            }
                        }
                        );
                    }
                }
                );
            }, delegate ()
            {
                GameUI.Instance.ReleaseUI(setupAttackUI);
            });
        });
    }

    /// <summary>
    /// Records the battle data version so OnUIRefresh can skip this work while it is unchanged.
    /// </summary>
    private void Refresh()
    {
        var battleData = GameFlow.Instance.ClientModel.BattleData;
        _versionBattle = battleData.Version;
        bool anyReport = battleData.CombatReports.Dictionary.Count > 0 || battleData.ScoutReports.Dictionary.Count > 0;
        objReportNone.SetActive(!anyReport);
        objLatestReport.SetActive(anyReport);
        if (anyReport)
        {
            List<CombatReport> combatReports = new List<CombatReport>(battleData.CombatReports.Dictionary.Values);
            // Both lists are sorted newest first, so index 0 holds the latest report of each kind.
            combatReports.Sort((CombatReport x, CombatReport y) => y.CreateAt.CompareTo(x.CreateAt));

            List<ScoutReport> scoutReports = new List<ScoutReport>(battleData.ScoutReports.Dictionary.Values);
            scoutReports.Sort((ScoutReport x, ScoutReport y) => y.CreateAt.CompareTo(x.CreateAt));

            // The scout report is shown only when there are no combat reports or it is strictly
            // newer. On equal CreateAt the combat report wins.
            if (combatReports.Count == 0 || (scoutReports.Count > 0 && scoutReports[0].CreateAt > combatReports[0].CreateAt))
            {
                var scoutReport = scoutReports[0];
                reportTypeAtk.SetActive(false);
                reportTypeDef.SetActive(false);
                reportTypeScout.SetActive(true);
                UIHelper.SetScoutReport(reportText, scoutReport);
                // The format puts the time on the first line and the date on the second.
                reportTime.text = UIHelper.LocalTime(scoutReport.CreateAt).ToString("HH:mm:ss\ndd/MM/yyyy");
            }
            else
            {
                var combatReport = combatReports[0];
                // A combat report counts as the player's attack when AttackerName equals the
                // player's RoleId; otherwise it is shown as a defense.
                bool isAtk = combatReport.AttackerName == GameFlow.Instance.ClientModel.IndexModel.RoleId;
                reportTypeAtk.SetActive(isAtk);
                reportTypeDef.SetActive(!isAtk);
                reportTypeScout.SetActive(false);
                UIHelper.SetCombatReport(reportText, combatReport, isAtk);
                reportTime.text = UIHelper.LocalTime(combatReport.CreateAt).ToString("HH:mm:ss\ndd/MM/yyyy");
            }
        }
    }

    /// <summary>
    /// All releases and cb run while the screen is faded out. Interaction and home music come back
    /// after the fade in. releaseUIs may be null, but cb is invoked unconditionally and must be
    /// given.
    /// </summary>
    private void ExitBattle(UIController battleUI, UIController[] releaseUIs, UIController opponentInfoUI, Action cb)
    {
        GameFlow.Instance.FadeOutSound();
        GameUI.Instance.SetActiveInteraction(false);
        SceneDirector.Instance.Transtion(new TransitionFade()
        {
            duration = 0.5f,
            tweenIn = TweenFunc.TweenType.Cubic_EaseOut,
            tweenOut = TweenFunc.TweenType.Cubic_EaseOut,
            onStepOutDidFinish = delegate ()
            {
                if (releaseUIs != null)
                {
                    foreach (var u in releaseUIs)
                        GameUI.Instance.ReleaseUI(u, true);
                }

                GameUI.Instance.ReleaseUI(battleUI, true);
                GameUI.Instance.ReleaseUI(opponentInfoUI, true);
                cb();
            },
            onStepInDidFinish = delegate ()
            {
                GameUI.Instance.SetActiveInteraction(true);
                GameFlow.Instance.PlaySoundHome();
            }
        }
        );
    }

    /// <summary>
    /// Table updates follow the UI's active state.
    /// </summary>
    public override void OnUIActive()
    {
        m_tableView.Switch(true);
    }

    public override void OnUIDeactive()
    {
        m_tableView.Switch(false);
    }

    /// <summary>
    /// The report panel is rebuilt only when the battle data version differs from the one Refresh
    /// recorded.
    /// </summary>
    public override void OnUIRefresh()
    {
        var battleData = GameFlow.Instance.ClientModel.BattleData;
        if (_versionBattle != battleData.Version)
            Refresh();
    }

    /// <summary>
    /// Resetting the version to 0 makes the next OnUIRefresh rebuild unless the battle data version
    /// is itself 0. The list is dropped, so ShowFighting must run before the table is used again.
    /// </summary>
    public override void OnUIRemoved()
    {
        _versionBattle = 0;
        listOpponents = null;
    }

    #region variables

    private DialogAnim dialogAnim;

    /// <summary>
    /// Four-slot scratch buffer shared by every GetCellForRowInTableView call and refilled on each
    /// one.
    /// </summary>
    private IndexModel[] rowData = new IndexModel[4];
    private int _versionBattle;
    private List<IndexModel> listOpponents;
    public TableView m_tableView;
    public FightingOpponentRow m_cellPrefab;

    private int selectedOpponentIdx;
    /// <summary>
    /// UserIds of the first and last listed opponents; Prev fetches before upperAnchor and Next
    /// after lowerAnchor.
    /// </summary>
    private string upperAnchor;
    private string lowerAnchor;

    #endregion

    #region UI event handlers

    /// <summary>
    /// dialogAnim is resolved once here, and every show and close goes through it.
    /// </summary>
    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    #region TableView dataSource

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Four opponents per row, rounding up: 9 opponents give ceil(2.25) = 3 rows.
        int rows = Mathf.CeilToInt(listOpponents.Count / 4f);
        return rows;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row uses the prefab's height.
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    /// <summary>
    /// Reuses a pooled row when one is available; otherwise it instantiates the prefab and
    /// activates it.
    /// </summary>
    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        FightingOpponentRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as FightingOpponentRow;
        if (cell == null)
        {
            cell = UnityEngine.Object.Instantiate(m_cellPrefab) as FightingOpponentRow;
            cell.gameObject.SetActive(true);
        }
        Array.Clear(rowData, 0, 4);
        // Row r covers flat indices r*4 to r*4+3, and slots past the list end are null. For
        // example, with 9 opponents row 2 gets one opponent and three nulls.
        int nIndex = row * 4;
        for (int i = 0; i < 4; i++)
        {
            if (nIndex + i < listOpponents.Count)
                rowData[i] = listOpponents[nIndex + i];
            else
                rowData[i] = null;
        }
        cell.ShowOpponents(row, rowData);
        return cell;
    }

    #endregion

    #endregion
}
