/*
 * Shows the delay quests of the quest line given to Init in a table view, with a countdown to the
 * next list refresh and the refresh cost. Reload filters the line's active groups to those with a
 * reward entry and sorts them. When the line is unlocked, Reload also rebuilds the table, the
 * timer and the cost labels. OnRefreshUI asks the injected data source whether to reload and
 * redraws the countdown once per second. The refresh, skip and hero-assignment actions go through
 * GameFlow network calls and Reload on success.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using Tacticsoft;

public class QuestTabTimeLimit : UIGroup, IRefreshUIListener, ITableViewDataSource
{
	public TextMeshProUGUI timeRefresh;

	public TextMeshProUGUI costFree;
	public TextMeshProUGUI costCash;

	public GameObject objContent;
	public GameObject objLockedNotify;

	public TableView m_tableView;
	public TimeLimitQuestCell m_cellPrefab;
	public QuestUI questUI;

	private QuestLineModel delayQuests;
	private List<QuestAction> listQuestActions;
	private SyncMapModel<GiftPack> listQuestGifts;
	private int versionQuests;
	private int prevSec;

	private int costRefresh;
	private int resetQuestItemId;
	private int questLineId;
	private bool isUnlocked;

	private QuestTabTimeLimitDataSource _dataSource;

	/// <summary>
	/// Must run before the tab is switched on: Reload reads questLineId, resetQuestItemId and
	/// costRefresh, and OnRefreshUI calls _dataSource.
	/// </summary>
	public void Init(QuestTabTimeLimitDataSource source, int refreshCost, int resetItem, int questLine) {
		_dataSource = source;
		costRefresh = refreshCost;
		resetQuestItemId = resetItem;
		questLineId = questLine;
	}

	public void Clean()
	{
		versionQuests = 0;
		delayQuests = null;
		listQuestActions = null;
		listQuestGifts = null;
		m_tableView.dataSource = null;
	}

	public void RefreshQuests()
	{
		int itemCount = 0;
		GameFlow.Instance.ClientModel.Inventory.Items.Dictionary.TryGetValue(resetQuestItemId, out itemCount);

		// Holding any reset item makes the request price 0; with none, it sends
		// GetPrice(costRefresh).
		GameFlow.Instance.NET_RefreshDelayQuest(itemCount <= 0 ? GameFlow.Instance.ClientModel.GetPrice(costRefresh) : 0, questLineId, delegate(bool success) {
			if (success)
			{
				Reload();
			}
		}, true);
	}

	public void SkipDelayTime()
	{
		// Seconds left until the delay ends; the cash quote is derived from this remaining time.
		int remain = (int)(delayQuests.FinishedDelayQuestAt - ClientModel.ServerNow);

		int cash = DataHelper.CashToSkipDelayQuest(remain);

		GameUI.Instance.ShowConfirmCash(TextData.getClientText(119), TextData.getClientText(121), cash, null, delegate(ConfirmCashUI confirmUI) {

			GameFlow.Instance.NET_SkipDelayQuest(cash, questLineId, delegate(bool success) {
				if (success)
				{
					Reload();
					confirmUI.Close();
				}
			}, true);
		});
	}

	public void DoQuest(TimeLimitQuestCell questCell)
	{
		// The cell's Index is a direct index into the sorted list, because cells are built from
		// listQuestActions[row].
		QuestAction questAction = listQuestActions[questCell.Index];

		List<HeroModel> listHeroes = new List<HeroModel>(GameFlow.Instance.ClientModel.UserHeroes.Heroes.Dictionary.Values);

		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<QuestAssignHeroUI>("UI/QuestAssignHeroUI", delegate(QuestAssignHeroUI questAssignUI) {
					
			questAssignUI.Show(questAction, listQuestGifts[questAction.QuestId], listHeroes, delegate(int heroId) {
						  
				GameFlow.Instance.NET_DoQuestDelay(heroId, QuestInfo.mapInfo[questAction.QuestId].Group, questLineId, delegate(DoDelayQuestResponse response) {
							  
					if (response.Success)
					{
						// The assign dialog is released only on success; on failure it stays open.
						GameUI.Instance.ReleaseUI(questAssignUI, true);
						Reload();

						questUI.ShowTimeLimitRewards(response.Reward);
					}
				});

			}, delegate { GameUI.Instance.ReleaseUI(questAssignUI, true); });
		});
	}

	public void Reload()
	{
		delayQuests = GameFlow.Instance.ClientModel.Activity.QuestLines[questLineId];
		listQuestGifts = delayQuests.Rewards;
		listQuestActions = new List<QuestAction>(delayQuests.ActiveGroups.Dictionary.Values);
		// Keeps only the actions that have an entry in the rewards map, which DoQuest and
		// GetCellForRowInTableView index by QuestId.
		listQuestActions.RemoveAll(delegate(QuestAction x) {
			return !listQuestGifts.Dictionary.ContainsKey(x.QuestId);
		});
		// Higher DelayType comes first, and rows with the same DelayType are ordered by ascending
		// QuestId; for example, DelayType 2 rows precede DelayType 1 rows.
		listQuestActions.Sort(delegate(QuestAction x, QuestAction y) {
			if (x.DelayType == y.DelayType)
			{
				return x.QuestId.CompareTo(y.QuestId);
			}
			else
			{
				return y.DelayType.CompareTo(x.DelayType);
			}
		});

		versionQuests = delayQuests.Version;
		
		isUnlocked = GameFlow.Instance.ClientModel.IsDelayQuestsUnlocked(questLineId);
		// objLockedNotify is toggled together with objContent, and only when objContent is
		// assigned.
		if (objContent != null)
		{
			objContent.SetActive(isUnlocked);
		
			objLockedNotify.SetActive(!isUnlocked);
		}
		
		// A locked line leaves the table, the timer and the cost labels as they were.
		if (isUnlocked)
		{
			m_tableView.ReloadData();

			RefreshTimer();
			int itemCount = 0;
			GameFlow.Instance.ClientModel.Inventory.Items.Dictionary.TryGetValue(resetQuestItemId, out itemCount);
			costFree.gameObject.SetActive(itemCount > 0);
			costCash.gameObject.SetActive(itemCount <= 0);
			if (itemCount > 0) {
				costFree.text = string.Format(TextData.getClientText(248), itemCount);
			}
			else {
				costCash.text = GameFlow.Instance.ClientModel.GetPrice(costRefresh).ToString();
			}
		}
	}

	private void RefreshTimer()
	{
		int remain = (int)(delayQuests.RefreshDelayQuestAt - ClientModel.ServerNow);

		// Clamps the value so an overdue refresh shows zero rather than a negative time.
		if (remain < 0)
			remain = 0;

		timeRefresh.text = UIHelper.RunningTimer(remain);
	}

	#region UI Callback

	protected override void OnSwitch(bool active)
	{
		m_tableView.Switch(active);
		if (active)
		{
			if (m_tableView.dataSource == null)
			{
				m_tableView.dataSource = this;
			
				Reload();
			}
			else
			{
				OnRefreshUI(null);
			}
		}
	}

	public void OnRefreshUI(UIController controller)
	{
		if (_dataSource.ShouldReload(versionQuests, questLineId)) {
			Reload();
		}
		if (isUnlocked)
		{
			// Time.time is truncated to whole seconds, and the timer text is rebuilt only when
			// that second changes, not on every refresh.
			int curSec = (int)Time.time;
			if (curSec != prevSec)
			{
				prevSec = curSec;
				RefreshTimer();
			}
		}
	}

	#endregion

	#region ITableViewDataSource
	
	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		return listQuestActions.Count;
	}
	
	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		RectTransform rectTransform = m_cellPrefab.transform as RectTransform;
		return rectTransform.rect.height;
	}
	
	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		TimeLimitQuestCell cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as TimeLimitQuestCell;
		if (cell == null)
		{
			cell = Instantiate(m_cellPrefab);
			cell.gameObject.SetActive(true);
		}

		QuestAction questAction = listQuestActions[row];
		cell.Show(row, questAction, listQuestGifts[questAction.QuestId], delayQuests.FinishedDelayQuestAt);

		return cell;
	}
	#endregion
}
