/*
 * Dialog that shows the player's VIP level, exp progress and remaining VIP time above a table of
 * shop entries that add VIP time or exp. Show stores the shop ids, caches the inventory, binds
 * this object as the table's data source and fills the header through Refresh. Each row's item id
 * is taken from the entry's first reward row, and its price is the shop price or, when that is
 * zero or less, an amount derived from the exp still needed for the next level. Use and buy
 * requests go to GameFlow, and on success the header is refreshed and visible rows are reloaded so
 * that counts and buttons update. OnUIRefresh reruns RefreshTimer once per whole second while the
 * timer runs.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;

public class VipAddTimeUI : UIController, ITableViewDataSource
{
	public TextMeshProUGUI vipLevel;
	public Image vipImage;
	public TextMeshProUGUI vipTimer;
	public GameObject objVipDisable;
	public Slider vipBar;
	public TextMeshProUGUI vipExp;

	public TableView m_tableView;
	public VipAddTimeCell m_cellPrefab;
	/// <summary>
	/// Shop ids in row order. Show replaces this list with the caller's list rather than copying
	/// it.
	/// </summary>
	List<int> listShopItems = new List<int>();

	InventoryModel inventory;
	bool runningTimer;
	int prevSec;
	bool _isItemExp;

	public void Show(bool isExpItem, List<int> items, Action onClose)
	{
		dialogAnim.PlayShow(onClose);
		_isItemExp = isExpItem;
		listShopItems = items;
		// GetCellForRowInTableView reads counts from this inventory, so it is set before the table
		// gets this object as its data source.
		inventory = GameFlow.Instance.ClientModel.Inventory;
		m_tableView.dataSource = this;
		Refresh();
	}

	public void Close()
	{
		dialogAnim.Close();
	}

	public void UseVip(VipAddTimeCell cell)
	{
		int shop_id = listShopItems[cell.Index];
		// The item id is the second value of the first reward row, the same one the row reads its
		// count from.
		int t_itemId = ShopInfo.mapInfo[shop_id].Reward[0][1];
		GameFlow.Instance.NET_UseItem(t_itemId, 1, delegate(UseItemResponse response) {
			if (response.Success) {
				Refresh();
				m_tableView.ReloadVisible();
			}
		});
	}

	public void BuyVip(VipAddTimeCell cell)
	{
		int shopId = listShopItems[cell.Index];
		ShopInfo info = ShopInfo.mapInfo[shopId];
		// A shop price of zero or less means the cost is derived from the exp still needed for the
		// next VIP level, matching the price the row shows.
		int cash = info.Cash <= 0 ? DataHelper.CashFromVIPExp(GameFlow.Instance.ClientModel.VipExpToNextLevel) : info.Cash;
		GameFlow.Instance.NET_BuyShopVipItem(shopId, cash, delegate(bool success) {
			if (success) {
				Refresh();
				m_tableView.ReloadVisible();
			}
		}, true);
	}

	void Refresh()
	{
		var gameModel = GameFlow.Instance.ClientModel.GameModel;
		vipExp.gameObject.SetActive(gameModel.VipInfo.Level < 15);
		if (gameModel.VipInfo.Level < 15) {
			vipExp.text = string.Format("{0}/{1}",
				StringHelper.FormatNumberDecimal(gameModel.VipInfo.Exp),
				StringHelper.FormatNumberDecimal(gameModel.VipInfo.ExpUp));
		}
		// At level 15 the bar is full; otherwise it is exp over the amount needed, for example
		// 250/1000 gives 0.25.
		vipBar.value = (gameModel.VipInfo.Level == 15) ? 1 : ((float)gameModel.VipInfo.Exp / gameModel.VipInfo.ExpUp);

		// Time left until expiry. A result of zero or less hides the timer and shows the disabled
		// marker.
		int runningSec = (int)(gameModel.VipInfo.ExpiredAt - ClientModel.ServerNow);
		bool _runningTimer = runningSec > 0;
		vipTimer.gameObject.SetActive(_runningTimer);
		objVipDisable.SetActive(!_runningTimer);
		if (_runningTimer) {
			RefreshTimer();
		}
		vipImage.material = _runningTimer ? CaldaRenAssets.UIDefaultMaterial : CaldaRenAssets.GrayscaleMaterial;

		vipLevel.text = string.Format("<color=#{0}>VIP {1}</color>", 
			_runningTimer ? "FFD409FF" : "D6D6D8FF",
			gameModel.VipInfo.Level);

		// Exp dialogs close themselves once level 15 is reached, including right after a
		// successful use or purchase.
		if (_isItemExp && gameModel.VipInfo.Level == 15) {
			Close();
		}
	}

	void RefreshTimer()
	{
		// Stores the whole second of this update so that OnUIRefresh skips RefreshTimer until the
		// second changes.
		prevSec = (int)Time.time;
		var gameModel = GameFlow.Instance.ClientModel.GameModel;
		int runningSec = (int)(gameModel.VipInfo.ExpiredAt - ClientModel.ServerNow);
		var prevRunning = runningTimer;
		runningTimer = (runningSec > 0);
		if (runningTimer) {
			vipTimer.text = UIHelper.RunningTimer2(runningSec);
		}
		else {
			// The panels are only switched on the update where the timer runs out. Once
			// runningTimer is false, OnUIRefresh stops calling this method.
			if (prevRunning) {
				vipTimer.gameObject.SetActive(false);
				objVipDisable.SetActive(true);
			}
		}
	}

	DialogAnim dialogAnim;
	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}

	public override void OnUIRefresh()
	{
		if (runningTimer) {
			int sec = (int)Time.time;
			if (sec != prevSec) {
				RefreshTimer();
			}
		}
	}

	#region ITableViewDataSource

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		return listShopItems.Count;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		// Every row uses the prefab's height.
		return (m_cellPrefab.transform as RectTransform).rect.height;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as VipAddTimeCell;
		if (cell == null)
		{
			// No free cell was available, so a new copy of the prefab is made and activated
			// explicitly.
			cell = Instantiate(m_cellPrefab);
			cell.gameObject.SetActive(true);
		}
		int shopId = listShopItems[row];
		ShopInfo info = ShopInfo.mapInfo[shopId];
		int count = inventory.GetItemCount(info.Reward[0][1]);
		cell.Show(row, info.Reward[0][1], count, info.Cash <= 0 ? DataHelper.CashFromVIPExp(GameFlow.Instance.ClientModel.VipExpToNextLevel) : info.Cash);
		return cell;
	}
	#endregion
}
