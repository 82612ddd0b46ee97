using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class QuestTabDaily : UIGroup, IRefreshUIListener, Tacticsoft.ITableViewDataSource {
    public TextMeshProUGUI progress;
    public Slider progressBar;
    public Image reward1;
    public Image reward2;
    public TextMeshProUGUI refreshTimer;
    public GameObject objReward1Open;
    public GameObject objReward2Open;

    public Tacticsoft.TableView m_tableView;
    public DailyQuestCell m_cellPrefab;

    public QuestUI questUI;

    //PRIVATE
    QuestLineModel dailyQuests;
    /// <summary>
    /// Reward per quest id, read when a cell is filled.
    /// </summary>
    SyncMapModel<GiftPack> listQuestGifts;

    List<QuestAction> listQuestActions;
    /// <summary>
    /// Ids from FinishedDailyQuest. Their count drives the progress bar and both reward thresholds.
    /// </summary>
    HashSet<int> finishedQuests;

    /// <summary>
    /// The quest line version seen at the last Reload.
    /// </summary>
    int versionQuests;
    /// <summary>
    /// The whole second of Time.time at the last timer update.
    /// </summary>
    int prevSec;

    //PUBLIC
    public void Clean() {
        listQuestGifts = null;
        listQuestActions = null;
        finishedQuests = null;
        versionQuests = 0;
        // A null data source is what makes OnSwitch treat the next activation as the first and
        // load again.
        m_tableView.dataSource = null;
    }

    public void ShowReward1() {
        // Reward 1 passes 30 turns and needs 5 finished quests; reward 2 below passes 50 turns and
        // needs 10.
        ShowBonusRewards(1, 30, 5);
    }

    public void ShowReward2() {
        ShowBonusRewards(2, 50, 10);
    }

    public void GetReward(DailyQuestCell cell) {
        // cell.Index is the row in the sorted list, so it selects the same quest the cell
        // displays.
        QuestAction quest = listQuestActions[cell.Index];
        QuestInfo info = QuestInfo.mapInfo[quest.QuestId];
        GameFlow.Instance.NET_GetQuestReward2(info.Line, info.Group, quest.QuestId, delegate(GetQuestRewardResponse response) {
            if(response.Success) {
                questUI.ShowDailyRewardsBonus(response.Gift);
                // After a successful claim the lists are rebuilt so the table shows the new state.
                Reload();
            }
        });
    }

    public void Reload() {
        ClientModel clientData = GameFlow.Instance.ClientModel;
        dailyQuests = clientData.Activity.QuestLines[2];
        listQuestGifts = clientData.Activity.QuestLines[2].Rewards;
        finishedQuests = new HashSet<int>(clientData.Activity.FinishedDailyQuest.Values);
        listQuestActions = new List<QuestAction>(dailyQuests.ActiveGroups.Dictionary.Values);

        // Finished quests (Done >= Need) come first, then quests are ordered by ascending QuestId.
        // For example, unfinished 7, finished 9 and finished 3 sort as 3, 9, 7.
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

        versionQuests = dailyQuests.Version;

        progress.text = string.Format(TextData.getClientText(328) , finishedQuests.Count, 10);
        // 10 finished quests fill the bar; e.g. 4 gives 0.4.
        progressBar.value = (float)finishedQuests.Count / 10f;

        //check and show bonus rewards
        List<int> gotLargeDailyQuestRewards = GameFlow.Instance.ClientModel.Activity.GotLargeDailyQuestReward.CopyValues;
        
        bool isGotReward1 = gotLargeDailyQuestRewards.Contains(1);
        bool isGotReward2 = gotLargeDailyQuestRewards.Contains(2);
        
        // A claimed reward hides its icon and shows its opened object instead.
        reward1.gameObject.SetActive(!isGotReward1);
        reward2.gameObject.SetActive(!isGotReward2);
        objReward1Open.SetActive(isGotReward1);
        objReward2Open.SetActive(isGotReward2);
        
        if(!isGotReward1) {
            // Unclaimed rewards are greyed out below their threshold: 5 finished for reward 1, 10
            // for reward 2.
            reward1.material = finishedQuests.Count < 5 ? CaldaRenAssets.GrayscaleMaterial : CaldaRenAssets.UIDefaultMaterial;
        }		
        if(!isGotReward2) {
            reward2.material = finishedQuests.Count < 10 ? CaldaRenAssets.GrayscaleMaterial : CaldaRenAssets.UIDefaultMaterial;
        }

        m_tableView.ReloadData();
    }

    void ShowBonusRewards(System.Int32 rewardId, Int32 turns, Int32 needFinishedCount) {
        //check Completed Reward
        List<int> gotLargeDailyQuestRewards = GameFlow.Instance.ClientModel.Activity.GotLargeDailyQuestReward.CopyValues;
        // An already claimed reward opens nothing.
        if(gotLargeDailyQuestRewards.Contains(rewardId)) {
            return;
        }
        
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<DailyRewardBonusUI>("UI/DailyRewardBonusUI", delegate(DailyRewardBonusUI rewardUI) {
            // The third argument tells the dialog whether enough quests are finished. The first
            // callback claims the reward from the server; the second just closes the dialog.
            rewardUI.Show(turns, needFinishedCount, finishedQuests.Count >= needFinishedCount, delegate() {
                    GameFlow.Instance.NET_GetDailyQuestRewardsBonus(rewardId, delegate(GetDQLargeRewardResponse response) {
                    if(response.Success) {
                        // On success the dialog is released and the tab reloaded before the gift
                        // is shown; on failure the dialog stays open.
                        GameUI.Instance.ReleaseUI(rewardUI, true);
                        Reload();
                        questUI.ShowDailyRewardsBonus(response.Gift);
                    }
                });
            }, delegate() {
                    GameUI.Instance.ReleaseUI(rewardUI, true);
            });
        });
    }

    void RefreshTimer() {
        prevSec = (int)Time.time;
        // Counts down to the start of the next server day; a negative remainder is shown as 0.
        int dayOffset = DataHelper.findServerDay(ClientModel.ServerNow) + 1;
        long nextTime = DataHelper.secondsOfDay(dayOffset);
        int remainTimer = (int)(nextTime - ClientModel.ServerNow);
        if(remainTimer < 0) {
            remainTimer = 0;
        }
        refreshTimer.text = UIHelper.RunningTimer(remainTimer);
    }

    //HOOKS
    protected override void OnSwitch(bool active) {
        m_tableView.Switch(active);
        if(active) {
            // On the first activation, or the first after Clean, this sets the data source and
            // loads; otherwise it only runs the version check and timer update.
            if(m_tableView.dataSource == null) {
                m_tableView.dataSource = this;
                Reload();
                RefreshTimer();
            } else {
                OnRefreshUI(null);
            }
        }
    }

    public void OnRefreshUI(UIController controller) {
        if(versionQuests != dailyQuests.Version) {
            Reload();
        }
        // The timer text is rebuilt at most once per whole second of Time.time.
        int sec = (int)Time.time;
        if(sec != prevSec) {
            RefreshTimer();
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
    /// <returns>A TableViewCell that will be displayed for the specified row</returns>
    public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        DailyQuestCell cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as DailyQuestCell;
        if(cell == null) { //nếu cell == null => chưa có gì => tạo tạo mới
            cell = GameObject.Instantiate(m_cellPrefab) as DailyQuestCell;
            cell.gameObject.SetActive(true);
        }
		
        QuestAction quest = listQuestActions[row];
        // The gift is looked up by quest id, and the finished flag comes from the
        // FinishedDailyQuest set rather than from Done and Need.
        cell.Show(row, quest, listQuestGifts[quest.QuestId], finishedQuests.Contains(quest.QuestId));
		
        return cell;
    }
}
