/*
 * Standalone panel with the same equipment computation as SoldierDetailTabEquip: for each kind an
 * estimated stock, limit and safe amount, plus a section of producing castles. Refresh runs on
 * activation, refills equipCastlesData through five RefreshEquip calls and then runs
 * RefreshCastles. The data-source methods that rows call all index that dictionary, so they need a
 * completed Refresh. Clicking a castle opens one shared factory building UI for every kind.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Utility;

public class SoldierEquipDetailUI : UIGroup, SoldierEquipCastleDataSource 
{ 	
	/// <summary>
	/// Refresh binds entries 0 to 4 to Spear, Bow, Horse, Elephant and Seaship.
	/// </summary>
	public SoldierEquipCell[] equipCells;
	public SoldierEquipCastlesRow rowSample;
	public RectTransform content;
	public RectTransform contentCastles;

	private System.Collections.Generic.List<SoldierEquipCastlesRow> equipCastlesRows = new System.Collections.Generic.List<SoldierEquipCastlesRow>();
	private System.Collections.Generic.Dictionary<int, EquipCaslteData> equipCastlesData;	

	private const float contentMinHeight = 355;
	private const float rowMinHeight = 55;
	private const float castleCellHeight = 70;

	public void BuyEquipShop()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ShopUI>("UI/ShopUI", (shopUI) => { 
			shopUI.ShowTabResources(
				delegate {
					GameUI.Instance.ReleaseUI(shopUI, false);
				}); 
		});
	}
	
	protected override void OnSwitch (bool active)
	{
		if (active)
		{
			Refresh();
		}
	}

	private void Refresh()
	{
		// Rebuilt each time because RefreshEquip uses Add, which would throw on a key left over
		// from a previous refresh.
		equipCastlesData = new System.Collections.Generic.Dictionary<int, EquipCaslteData>();
		RefreshEquip(EquipType.Spear, equipCells[0]);
		RefreshEquip(EquipType.Bow, equipCells[1]);
		RefreshEquip(EquipType.Horse, equipCells[2]);
		RefreshEquip(EquipType.Elephant, equipCells[3]);
		RefreshEquip(EquipType.Seaship, equipCells[4]);		
		// Runs last, since rows and their heights read the data that the RefreshEquip calls just
		// stored.
		RefreshCastles();
	} 	

	/// <summary>
	/// Converts the summed warehouse capacity and safe amount of all occupied castles into
	/// equipment counts. It then advances the stored stock by each producing building's output
	/// since its last update, and records the producing castles for the rows.
	/// </summary>
	private void RefreshEquip(int type, SoldierEquipCell equipCell)
	{
		var client = GameFlow.Instance.ClientModel;

		var incData = new EquipCaslteData();
		incData.Castles = new System.Collections.Generic.List<CastleModel>();
		incData.IncCastles = new System.Collections.Generic.List<long>();

		// Set crapacity
		long capacity = 0;
		long safe = 0;
		foreach (var castle in client.UserCastles.OccupiedCastles.Dictionary.Values)
		{		
			capacity += DataHelper.WarehouseCapacityCastle(castle, client, 1);		
			safe += DataHelper.WarehouseSafeCastle(castle, client, 1);
		}
		long equips = DataHelper.EquipCount(type, capacity);

		// Set current quanity
		long currentEquip = client.GameModel.SoldierMaterials(type);

		// Update 
		long incTotal = 0;
		float hours = 0;
		long server = ClientModel.ServerNow;
		int buildingType = DataHelper.EquipBuildingByType(type);
		
		foreach (var castle in client.UserCastles.OccupiedCastles.Dictionary.Values)
		{
			if (castle.Buildings.Dictionary.ContainsKey(buildingType))
			{				
				var building = castle.Buildings[buildingType];
				long inc = DataHelper.EquipInc(type, castle, client);
				// Zero-output castles are left out of the row list but still added to incTotal.
				if (inc > 0)
				{
					incData.Castles.Add(castle);
					incData.IncCastles.Add(inc);
				}
				
				incTotal += inc;
				
				// Calculate
				if (currentEquip < equips)
				{
					// Dividing by 36 and then by 100 is the same as dividing by 3600. With 3600
					// elapsed and inc 40, hours is 100 and floor(100 * 40 / 100) adds 40.
					hours = (server - building.LastUpdateAt) / 36f;										
					currentEquip += (long)Mathf.Floor(hours * inc / 100);
					
					// Capped at the limit; once reached, the remaining castles add nothing.
					if (currentEquip > equips)
					{
						currentEquip = equips;
					}
				}
			}			
		}

		long equipSafe = DataHelper.EquipCount(type, safe);

		// The cell colours the stock against equips and equipSafe.
		equipCell.Show(currentEquip, equips, equipSafe);			
			
		incData.IncTotal = incTotal;				
		
		equipCastlesData.Add(type, incData);
	}	

	private void RefreshCastles()
	{
		float contentCastlesHeight = 0;
		
		// Show rows
		int[] soldierTypes = new int[] {EquipType.Spear, EquipType.Bow, EquipType.Horse, EquipType.Elephant, EquipType.Seaship};
		for (int i = 0; i < 5; i++)
		{
			var soldierType = soldierTypes[i];
			SoldierEquipCastlesRow row = null;
			if (i+1 > equipCastlesRows.Count)
			{
				row = (SoldierEquipCastlesRow)GameObject.Instantiate(rowSample);
				
				// Parent
				row.transform.SetParent(rowSample.transform.parent, false);
				
				// Active
				row.gameObject.SetActive(true);
				
				equipCastlesRows.Add(row);
			}
			else
			{
				row = equipCastlesRows[i];
			}		
			
			row.Show(soldierType, this);
			
			// sizes
			float rowHeight = rowMinHeight + castleCellHeight * Mathf.CeilToInt(this.CastlesCount(soldierType)/2.0f);
			var layout = row.GetComponent<LayoutElement>();
			layout.preferredHeight = rowHeight;
			contentCastlesHeight += rowHeight;
		}	
		
		contentCastlesHeight += 25;
		
		// Sizes		
		contentCastles.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentCastlesHeight);
		// The outer content is the fixed 355 plus the whole castles area.
		content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentMinHeight + contentCastlesHeight);
	}

	#region SoldierEquipCastleDataSource
	
	public string EquipNameInfo(int type)
	{
		string name = string.Empty;
		switch(type)
		{
		case EquipType.Spear:		
			name = ResourceTypeInfo.mapInfo[ResourceType.SPEAR_SUPPORT].Name;
			break;
		case EquipType.Bow:			
			name = ResourceTypeInfo.mapInfo[ResourceType.BOW_SUPPORT].Name;
			break;		
		case EquipType.Horse:		
			name = ResourceTypeInfo.mapInfo[ResourceType.HORSE_SUPPORT].Name;
			break;		
		case EquipType.Elephant:		
			name = ResourceTypeInfo.mapInfo[ResourceType.ELEPHANT_SUPPORT].Name;
			break;		
		case EquipType.Seaship:		
			name = ResourceTypeInfo.mapInfo[ResourceType.SEASHIP_SUPPORT].Name;
			break;				
		}
		// The name stays empty for a type not in the switch.
		return string.Format(TextData.getClientText(331), name);
	}
	
	public long EquipIncTotal(int type)
	{
		// This accessor and the three below it throw KeyNotFoundException for a type that Refresh
		// did not store. Castles and IncCastles share one index.
		return equipCastlesData[type].IncTotal;
	}
	
	public int CastlesCount(int type)
	{
		return equipCastlesData[type].Castles.Count;
	}
	
	public CastleModel CastleAtIndex(int type, int index)
	{
		return equipCastlesData[type].Castles[index];
	}
	
	public long EquipCastleInc(int type, int index)
	{
		return equipCastlesData[type].IncCastles[index];
	}
	
	public void ShowBuildingEquip(int type, int index)
	{
		int buildingType = 0;
		switch(type)
		{
		case EquipType.Spear:
			buildingType = BuildingType.Blacksmith;
			break;
		case EquipType.Bow:
			buildingType = BuildingType.BowFactory;
			break;
		case EquipType.Horse:
			buildingType = BuildingType.Stable;
			break;
		case EquipType.Elephant:
			buildingType = BuildingType.ElephantConstruction;
			break;
		case EquipType.Seaship:
			buildingType = BuildingType.Dockyard;
			break;
		default:
			// An unknown type returns before any UI is loaded.
			return;
		}

		// Taken before the async load, so the callback reads these lists even if the dictionary is
		// replaced meanwhile.
		var data = equipCastlesData[type];
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>("UI/FactoryEquipBuildingUI", (buildingUI) => { 
			buildingUI.Show(data.Castles[index], buildingType, GameFlow.Instance, 
			                () => {
				GameUI.Instance.ReleaseUI(buildingUI, false);
			}); 
		});
	}
	
	#endregion
}
