/*
 * Fills a table view with one event's reward list, headed by a title cell chosen by event id, and
 * switches between a claim button and a status label using the client's activity data. ShowTab
 * stores the event id, builds the row list with a leading 0 for the title row, makes this object
 * the table's data source and reloads it, then refreshes the claim state. The table then calls
 * back the data source methods, where row 0 maps to the title cell and every later row to a pooled
 * reward cell.
 */
using UnityEngine;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;

public class EventTabRewards : UIGroup, ITableViewDataSource {
	public TableView m_tableView;
	public EventRewardsCell m_cellPrefab;
	public TableViewCell m_cellTitleVip;
	public TableViewCell m_cellTitleLogin;
	public EventNewbieTitleCell m_cellTitleNewbie;
	public TableViewCell m_cellTitleUseCash;
	public TableViewCell m_cellWeekLogin;

	public GameObject btnReceive;
	public TextMeshProUGUI receiveStatus;

	/// <summary>
	/// Reward ids by row: index 0 holds a 0 that occupies the title row, so row n shows
	/// rewardIds[n].
	/// </summary>
	List<int> rewardIds;
	int _eventId;

	public void Clean() {
	}

	public void ShowTab(int eventId) {
		// _eventId must be set before GetListRewards, which reads it, and before the reload, whose
		// row callbacks pick the title cell from it.
		_eventId = eventId;
		rewardIds = GetListRewards();

		// The data source is assigned before ReloadData so the reload asks this object for row
		// counts, heights and cells.
		m_tableView.dataSource = this;
		m_tableView.ReloadData();

		RefreshStatus(_eventId);
	}

	public void RefreshStatus(int eventId) {
		ActivityModel activity = GameFlow.Instance.ClientModel.Activity;
		// Each handled event shows exactly one of the claim button or the status label, and the
		// label says whether the reward was taken or why it cannot be claimed. Event ids outside
		// these cases leave both untouched.
		switch (eventId) {
		case EventInfo.EVENT_VIP:
			bool canReceive = !activity.EventVipData.IsGotReward && activity.EventVipData.Enable;
			btnReceive.SetActive(canReceive);
			receiveStatus.gameObject.SetActive(!canReceive);
			if (!canReceive) {
				receiveStatus.text = activity.EventVipData.Enable ? 
					TextData.getClientText(TDConstKey.Received) : TextData.getClientText(230);
			}
			break;
		case EventInfo.EVENT_H_NAP_TOI:
			// Claimable only if not taken and at least one login has been counted; a count of 0
			// picks the not-eligible text over the received text. This case also writes the login
			// count into the title cell's first child text.
			bool canReceive2 = !activity.EventLoginData.IsGotReward && activity.EventLoginData.LoginSequenceCount > 0;
			btnReceive.SetActive(canReceive2);
			receiveStatus.gameObject.SetActive(!canReceive2);
			if (!canReceive2) {
				receiveStatus.text = activity.EventLoginData.LoginSequenceCount <= 0 ? TextData.getClientText(231) : TextData.getClientText(TDConstKey.Received);
			}
			(m_cellTitleLogin.transform.GetChild(0)).GetComponent<TextMeshProUGUI>().text = string.Format(TextData.getClientText(TDConstKey.EventReceiveLoginReward)
				, activity.EventLoginData.LoginSequenceCount);
			break;
		case EventInfo.EVENT_HO_TRO_TAN_THU:
			// Eligibility is left to the event data's CanGetReward, checked against the server's
			// current time.
			bool canReceive3 = GameFlow.Instance.ClientModel.Activity.EventHoTroTanThuData.CanGetReward(ClientModel.ServerNow);
			btnReceive.SetActive(canReceive3);
			receiveStatus.gameObject.SetActive(!canReceive3);
			if (!canReceive3) {
				receiveStatus.text = activity.EventHoTroTanThuData.IsDeactived() ? TextData.getClientText(TDConstKey.EventDeactivated) : TextData.getClientText(234);
			}
			// The newbie title cell redraws itself in the same refresh.
			m_cellTitleNewbie.Refresh();
			break;
		case EventInfo.EVENT_THAN_GIA_TIEU_NGOC:
			bool canReceive4 = GameFlow.Instance.ClientModel.Activity.EventTieuNgocData.CanGetReward(ClientModel.ServerNow);
			btnReceive.SetActive(canReceive4);
			receiveStatus.gameObject.SetActive(!canReceive4);
			if (!canReceive4) {
				receiveStatus.text = activity.EventTieuNgocData.IsRewardTaken() ? TextData.getClientText(TDConstKey.Received) : TextData.getClientText(235);
			}
			break;
		case EventInfo.EVENT_DIEM_DANH_TUAN:
			// Weekly attendance depends only on whether the reward was taken, so the label can
			// only show the received text.
			bool canReceive5 = !GameFlow.Instance.ClientModel.Activity.EventDiemDanhTuanData.GotReward;
			btnReceive.SetActive(canReceive5);
			receiveStatus.gameObject.SetActive(!canReceive5);
			if (!canReceive5) {
				receiveStatus.text = TextData.getClientText(TDConstKey.Received);
			}
			break;
		}
	}

	private List<int> GetListRewards() {
		// A 0 is inserted at the front of the list from DataHelper, so the row count is the reward
		// count plus one; three rewards give four rows.
		List<int> rewardIds = DataHelper.EventRewards(_eventId);
		rewardIds.Insert(0, 0);
		return rewardIds;
	}

	/// <summary>
	/// Returns the prebuilt title cell for the current event id, or null for any id not listed.
	/// </summary>
	TableViewCell GetTitleCell() {
		switch (_eventId) {
		case EventInfo.EVENT_VIP:
			return m_cellTitleVip;
		case EventInfo.EVENT_H_NAP_TOI:
			return m_cellTitleLogin;
		case EventInfo.EVENT_HO_TRO_TAN_THU:
			return m_cellTitleNewbie;
		case EventInfo.EVENT_THAN_GIA_TIEU_NGOC:
			return m_cellTitleUseCash;
		case EventInfo.EVENT_DIEM_DANH_TUAN:
			return m_cellWeekLogin;
		}
		return null;
	}


	/// <summary>
	/// Passes the group's active state through to the table view.
	/// </summary>
	protected override void OnSwitch (bool active) {
		m_tableView.Switch(active);
	}
    
    #region ITableViewDataSource
    public int GetNumberOfRowsForTableView(TableView tableView) {
		return rewardIds.Count;
	}

	/// <summary>
	/// Row 0 takes its height from the current title cell's RectTransform; every other row uses the
	/// reward prefab's height.
	/// </summary>
	public float GetHeightForRowInTableView(TableView tableView, int row) {
		if (row == 0) {
			TableViewCell cell = GetTitleCell();
			Rect rect = (cell.transform as RectTransform).rect;
			return rect.height;
		}
		return (m_cellPrefab.transform as RectTransform).rect.height;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row) {
		if (row == 0) {
			TableViewCell cell = GetTitleCell();
			// The title cell is a fixed scene object, not a pooled one, so it is activated and
			// returned as is.
			cell.gameObject.SetActive(true);
			return cell;
		}

		int rewardId = rewardIds[row];
		// Reuses a cell from the table's pool by the prefab's reuse identifier and instantiates a
		// new copy only when none is free.
		EventRewardsCell rewardCell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as EventRewardsCell;
		if (rewardCell == null) {
			rewardCell = Instantiate(m_cellPrefab);
			rewardCell.gameObject.SetActive(true);
		}
        // ShowReward gets both the row index and the reward id; rows here start at 1 because row 0
        // is the title.
        rewardCell.ShowReward(row, rewardId);

        return rewardCell;
	}
	#endregion
}
