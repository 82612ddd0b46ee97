/*
 * Sell tab that pairs a grid of the player's sellable equipment with a table of their current
 * market listings. The inventory and trade model versions are stored when each list is built. On
 * reactivation only the list whose model version changed is rebuilt. The first activation, found
 * by the table's dataSource still being null, builds both lists and hooks the table. Picking
 * equipment opens a view, then a price dialog, then a server add.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Tacticsoft;

public partial class ShopTabMerchant : UIGroup, ITableViewDataSource
{
	public TMPro.TextMeshProUGUI currentSellingCount;
	public TableView m_tableView;
	public MerchantItemRow m_cellPrefab;
	public InventoryGridEquipmentUI gridInventory;
	private List<TradeRecord> merchantItems;

	/// <summary>
	/// Trade model version when merchantItems was last built.
	/// </summary>
	private int versionTradeData;
	#region TAB INVENTORY
	private List<Equipment> listEquipments;
	/// <summary>
	/// Inventory model version when listEquipments was last built.
	/// </summary>
	private int versionInventory;
	#endregion

	#region HELPER
	/// <summary>
	/// Clears lists and versions; the table's dataSource stays set, so the next activation takes
	/// the version-compare path.
	/// </summary>
	public void Clean()
	{
		listEquipments = null;
		merchantItems = null;
		versionTradeData = 0;
		versionInventory = 0;
		listEquipments = null;
	}


	public void ShowHelp()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<MarketHelpUI>("UI/MarketHelpUI", (MarketHelpUI helpUI) =>
		{
			helpUI.Show(()=>{
				GameUI.Instance.ReleaseUI(helpUI, true);
			});
		});
	}
	#endregion
	#region LISTENER
	private void ShowSelectEquip(Equipment equip)
	{
		if (equip == null)
			return;

		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentViewUI>("UI/EquipmentViewUI", (EquipmentViewUI equipViewUI) =>
		{
			HeroAttributes attrs = GameFlow.Instance.ClientModel.Inventory.GetEquipAttributes(equip.Id);
			equipViewUI.ShowMarketSell(equip, attrs, delegate
				{
					GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ConfirmSellToMarketUI>("UI/ConfirmSellToMarketUI", (ConfirmSellToMarketUI sellToMarketUI) =>
					{
						sellToMarketUI.Show(equip,
							delegate (int price)
							{
								GameFlow.Instance.NET_AddToMarket(equip.Id, price,
									(bool success) =>
									{
										if (success)
										{
											GameUI.Instance.ReleaseUI(sellToMarketUI, true);
											GameUI.Instance.ReleaseUI(equipViewUI, false);
											// Only the inventory grid is rebuilt here after a
											// listing is added.
											RefreshInventory();
										}
									});
							},
							delegate()
							{
								GameUI.Instance.ReleaseUI(sellToMarketUI, true);
							});
					});
				},
				delegate
				{
					GameUI.Instance.ReleaseUI(equipViewUI, false);
				});
		});
	}
	#endregion
	#region helper
	private void RefreshInventory()
	{
		InventoryModel inventoryModel = GameFlow.Instance.ClientModel.Inventory;
		versionInventory = inventoryModel.Version;
		listEquipments = new List<Equipment>(inventoryModel.Equipments.Dictionary.Values);
		// Drops equipment with any Geme slot filled or of type GEME6; OnSwitch repeats the same
		// filter.
		listEquipments.RemoveAll((Equipment equip) => { return equip.Geme1 > 0 || equip.Geme2 > 0 || equip.Geme3 > 0 || equip.EquipmentInfo.Type == (int)ItemType.GEME6; });
		gridInventory.Reload(listEquipments, true, true);
	}

	private void RefreshMerchant()
	{
		TradeModel newtrade = GameFlow.Instance.ClientModel.TradeData;
		versionTradeData = newtrade.Version;
		merchantItems = new List<TradeRecord>(newtrade.Records.Dictionary.Values);
		m_tableView.ReloadData();
		// Shows the listing count against a fixed limit of 5 through client text 272.
		currentSellingCount.text = string.Format(TextData.getClientText(272), newtrade.Records.Count, 5);
	}
	#endregion
	#region OVERRIDE
	protected override void OnSwitch(bool active)
	{
		m_tableView.Switch(active);
		if (active)
		{
			InventoryModel inventoryModel = GameFlow.Instance.ClientModel.Inventory;
			TradeModel tradeModel = GameFlow.Instance.ClientModel.TradeData;
			// A null dataSource marks the first activation.
			if (m_tableView.dataSource == null)
			{
				// Show inventory
				versionInventory = inventoryModel.Version;
				listEquipments = new List<Equipment>(inventoryModel.Equipments.Dictionary.Values);
				listEquipments.RemoveAll((Equipment equip) => { return equip.Geme1 > 0 || equip.Geme2 > 0 || equip.Geme3 > 0 || equip.EquipmentInfo.Type == (int)ItemType.GEME6; });
				gridInventory.Show(listEquipments, ShowSelectEquip, null);

				// Show merchant
				versionTradeData = tradeModel.Version;
				merchantItems = new List<TradeRecord>(tradeModel.Records.Dictionary.Values);
				m_tableView.dataSource = this;
				m_tableView.ReloadData();
				currentSellingCount.text = string.Format(TextData.getClientText(272), tradeModel.Records.Count, 5);
			}
			else
			{
				// Each list is rebuilt only if its model version differs from the one stored at
				// the last build.
				if (versionInventory != inventoryModel.Version)
					RefreshInventory();
				if (versionTradeData != tradeModel.Version)
					RefreshMerchant();
			}
		}
	}
	#endregion
	#region ITableViewDataSource implementation
	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		// One row per listing.
		return merchantItems.Count;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		return (m_cellPrefab.transform as RectTransform).rect.height;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		MerchantItemRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as MerchantItemRow;
		if (cell == null)
		{
			cell = GameObject.Instantiate<MerchantItemRow>(m_cellPrefab);
			cell.gameObject.SetActive(true);
		}
		
		cell.Show(row, merchantItems[row]);
		return cell;
	}
	#endregion
}
