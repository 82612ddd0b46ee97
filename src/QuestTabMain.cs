using Tacticsoft;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class QuestTabMain : UIGroup, IRefreshUIListener, ITableViewDataSource
{
	public TableView m_tableView;
	public MainQuestCell m_cellPrefab;
	public QuestUI questUI;

	public Toggle suggestQuest;
	
	private QuestLineModel mainQuests;
	private List<QuestAction> listQuestActions;
	private int versionQuests;
	/// <summary>
	/// Once the client model reports the newbie quests finished, this flag stays true until Clean,
	/// so the extra newbie row does not come back.
	/// </summary>
	private bool isFinishedNewbieQuest;

	public void Clean()
	{
		mainQuests = null;
		listQuestActions = null;
		versionQuests = 0;
		// Clearing the data source makes the next OnSwitch(true) bind this table again and run a
		// full Reload.
		m_tableView.dataSource = null;
		isFinishedNewbieQuest = false;
	}

	public void GetReward(MainQuestCell cell)
	{
		ClientModel clientModel = GameFlow.Instance.ClientModel;
		isFinishedNewbieQuest = isFinishedNewbieQuest || clientModel.IsFinshedNewBieQuests();
		
		int index = cell.Index;
		// Undoes the newbie-row offset: with the extra row present, cell 3 shows
		// listQuestActions[2], so index becomes 2.
		if (clientModel.IsTutorialFinished && !isFinishedNewbieQuest && index > 0)
		{
			index--;
		}
		
		// Only row 0 in the offset layout is the newbie quest; every other case claims a regular
		// quest reward.
		if (isFinishedNewbieQuest || !clientModel.IsTutorialFinished || cell.Index > 0)
		{
			QuestAction info2 = listQuestActions [index];
			QuestInfo info3 = QuestInfo.mapInfo [info2.QuestId];

			GameFlow.Instance.NET_GetQuestReward (info3.Line, info3.Group, info2.QuestId, delegate(bool success) {
				if (success) {
					questUI.ShowMainRewards (info3.id);
					Reload ();
				}
			});
		}
		else
		{
			int questId = clientModel.GetCurrentNewbieQuest ().QuestId;

			GameFlow.Instance.NET_NewBieQuestGetReward (questId, delegate(bool success) {
				if (success) {
					questUI.ShowNewBieQuestRewards(questId);
					Reload();
				}
			});
		}
	}

	public void ToggleQuestSuggestion (Toggle toggle) {
		GameFlow.Instance.SetShowQuestSuggestion (toggle.isOn);
	}

	public MainQuestCell GetQuestCell(int row)
	{
		return m_tableView.GetCellAtRow(row) as MainQuestCell;
	}

	public void Reload()
	{
		mainQuests = GameFlow.Instance.ClientModel.Activity.QuestLines[1];
		listQuestActions = new List<QuestAction>(mainQuests.ActiveGroups.Dictionary.Values);
		// Completed quests (Done at least Need) come first, and each group is ordered by ascending
		// QuestId; a done quest 7 precedes an unfinished quest 2.
		listQuestActions.Sort(delegate(QuestAction x, QuestAction y) {
			bool doneX = x.Done >= x.Need;
			bool doneY = y.Done >= y.Need;

			if (doneX && !doneY) 
				return -1;
			if (!doneX && doneY) 
				return 1;
			
			return x.QuestId.CompareTo(y.QuestId);
		});
		versionQuests = mainQuests.Version;
		m_tableView.ReloadData();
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

			suggestQuest.isOn = GameFlow.Instance.IsShowQuestSuggestion();
		}
	}

	public void OnRefreshUI(UIController controller)
	{
		if (versionQuests != mainQuests.Version)
		{
			Reload();
		}
	}

	#endregion

	#region ITableViewDataSource

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		ClientModel clientModel = GameFlow.Instance.ClientModel;
		isFinishedNewbieQuest = isFinishedNewbieQuest || clientModel.IsFinshedNewBieQuests();
		// Uses the same condition as GetReward and GetCellForRowInTableView; returning Count + 1
		// reserves row 0 for the newbie quest.
		if (isFinishedNewbieQuest || !clientModel.IsTutorialFinished)
		{
			return listQuestActions.Count;
		}
		
		return listQuestActions.Count + 1;
	}
	
	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		RectTransform rectTransform = m_cellPrefab.transform as RectTransform;
		return rectTransform.rect.height;
	}
	
	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		MainQuestCell cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as MainQuestCell;
		if (cell == null)
		{
			cell = Instantiate(m_cellPrefab);
			cell.gameObject.SetActive(true);
		}

		ClientModel clientModel = GameFlow.Instance.ClientModel;
		isFinishedNewbieQuest = isFinishedNewbieQuest || clientModel.IsFinshedNewBieQuests();
		if (isFinishedNewbieQuest || !clientModel.IsTutorialFinished) {
			cell.Show (row, listQuestActions [row]);
		}
		else
		{
			if (row == 0) {
				bool isFinished = clientModel.IsCurrentNewBiewQuestFinished();
				cell.Show(row, NewBieQuestInfo.mapInfo[clientModel.GetCurrentNewbieQuest().QuestId], isFinished);
			}
			else {
				cell.Show (row, listQuestActions [row - 1]);
			}
		}
		return cell;
	}
	#endregion
}
