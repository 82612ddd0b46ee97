using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Goal quest tab (quest line 3); finished goals come first, then ascending id.
/// </summary>
public class QuestTabGoal : UIGroup, IRefreshUIListener, Tacticsoft.ITableViewDataSource {
    public Tacticsoft.TableView m_tableView;
    public GoalQuestCell m_cellPrefab;

    public QuestUI questUI;

    //PRIVATE
    QuestLineModel goalQuests;

    List<QuestAction> listQuestActions;
    /// <summary>
    /// Goal values from the game model, handed to each cell to show progress.
    /// </summary>
    SyncMapPrimitive<int> listGoals;

    int versionQuests;
    
    //PUBLIC
    public void Clean() {
        goalQuests = null;
        listQuestActions = null;
        listGoals = null;
        versionQuests = 0;
        m_tableView.dataSource = null;
    }

    public void GetReward(GoalQuestCell cell) {
        QuestAction quest = listQuestActions[cell.Index];
        QuestInfo info = QuestInfo.mapInfo[quest.QuestId];
        GameFlow.Instance.NET_GetQuestReward(info.Line, info.Group, quest.QuestId, delegate(bool success) {
            if(success) {
                // Shows the rewards for the claimed quest, then reloads so the claimed row
                // updates.
                questUI.ShowGoalRewards(info.id);
                Reload();
            }
        });
    }

    public void Reload() {
        listGoals = GameFlow.Instance.ClientModel.GameModel.Goal;
        goalQuests = GameFlow.Instance.ClientModel.Activity.QuestLines[3];
        // Copied into a list so sorting leaves the model's dictionary untouched.
        listQuestActions = new List<QuestAction>(goalQuests.ActiveGroups.Dictionary.Values);
        listQuestActions.Sort(delegate(QuestAction x, QuestAction y) {
            bool isXFinished = x.Done >= x.Need;
            bool isYFinished = y.Done >= y.Need;
            if(isXFinished && !isYFinished) {
                return -1;
            } else if(!isXFinished && isYFinished) {
                return 1;
            }
            return x.QuestId.CompareTo(y.QuestId); 
        });
        
        versionQuests = goalQuests.Version;
        m_tableView.ReloadData();
    }

    //HOOKS
    protected override void OnSwitch(bool active) {
        m_tableView.Switch(active);
        if(active) {
            // A null dataSource means first use or after Clean, so a full load is needed; later
            // activations reload only when the version has changed.
            if(m_tableView.dataSource == null) {
                m_tableView.dataSource = this;
                Reload();
            } else {
                OnRefreshUI(null);
            }
        }
    }

    public void OnRefreshUI(UIController controller) {
        // Reload is skipped while the version is unchanged, so the list is rebuilt only after the
        // server changes it.
        if(versionQuests != goalQuests.Version) {
            Reload();
        }
    }

    /// <summary>
    /// Return the number of rows for a TableView
    /// </summary>
    /// <param name="tableView">A reference to the TableView object requesting the infomation</param>
    /// <returns>The number of rows for the TableView</returns>
    public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
    {
        return listQuestActions.Count;
    }

    /// <summary>
    /// Return the cell height for a particular row in a TableView
    /// </summary>
    /// <param name="tableView">A reference to the TableView object requesting the infomation</param>
    /// <returns>The cell height for the specified row</returns>
    public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        RectTransform rect = m_cellPrefab.transform as RectTransform;
        return rect.rect.height;
    }

    /// <summary>
    /// Return the cell for a particular row in a TableView
    /// </summary>
    /// <param name="tableView">A reference to the TableView object requesting the infomation</param>
    /// <returns>A TableViewCell that will be displayed fo  the specified row</returns>
    public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        GoalQuestCell cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as GoalQuestCell;
        if(cell == null) {
            cell = GameObject.Instantiate(m_cellPrefab) as GoalQuestCell;
            cell.gameObject.SetActive(true);
        }
        
        cell.Show(row, listQuestActions[row], listGoals);
        
        return cell;
    }
}
