/*
 * Shows five equipment kinds, each with an estimated current stock, a limit and a safe amount
 * taken from the warehouses, plus one section per kind that lists the castles producing it.
 * Activating the tab runs Refresh. Refresh rebuilds equipCastlesData through five RefreshEquip
 * calls in a fixed order, then RefreshCastles fills and sizes the rows. Each row reads its data
 * back through the SoldierEquipCastleDataSource methods, and all of them index equipCastlesData.
 * They are usable only between a Refresh and the next Clean, which sets it to null.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoldierDetailTabEquip : UIGroup, SoldierEquipCastleDataSource 
{
	/// <summary>
	/// Refresh binds indices 0 to 4 to Spear, Bow, Horse, Elephant and Seaship, so the array needs
	/// at least five cells in that order.
	/// </summary>
	public SoldierEquipCell[] equipCells;
	public SoldierEquipCastlesRow rowSample;
	public RectTransform content;
	public RectTransform contentCastles; 

	/// <summary>
	/// RefreshCastles grows this row pool on demand and reuses it on later refreshes.
	/// </summary>
	private System.Collections.Generic.List<SoldierEquipCastlesRow> equipCastlesRows = new System.Collections.Generic.List<SoldierEquipCastlesRow>();
	private System.Collections.Generic.Dictionary<int, EquipCaslteData> equipCastlesData;

	private const float contentMinHeight = 355;
	private const float rowMinHeight = 55;
	private const float castleCellHeight = 70;

	public void Clean()
	{
		equipCastlesData = null;
	}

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
		// A fresh dictionary is needed each time because RefreshEquip uses Add, which throws on a
		// key that is already present.
		equipCastlesData = new System.Collections.Generic.Dictionary<int, EquipCaslteData>();
		RefreshEquip(EquipType.Spear, equipCells[0]);
		RefreshEquip(EquipType.Bow, equipCells[1]);
		RefreshEquip(EquipType.Horse, equipCells[2]);
		RefreshEquip(EquipType.Elephant, equipCells[3]);
		RefreshEquip(EquipType.Seaship, equipCells[4]);						
		// Must come after the five RefreshEquip calls, because row contents and heights are read
		// from equipCastlesData.
		RefreshCastles();
	}

	/// <summary>
	/// Sums capacity and safe amount over all occupied castles and converts them to equipment
	/// counts. It then advances the stored stock castle by castle with the production since each
	/// building's last update, stopping at the limit.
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
				// Castles producing nothing stay out of the list but still count toward incTotal.
				if (inc > 0)
				{
					incData.Castles.Add(castle);
					incData.IncCastles.Add(inc);
				}

				incTotal += inc;

				// Calculate
				if (currentEquip < equips)
				{
					// Dividing by 36 and then by 100 divides the elapsed time by 3600. With 7200
					// elapsed and inc 50, hours is 200 and floor(200 * 50 / 100) adds 100.
					hours = (server - building.LastUpdateAt) / 36f;										
					currentEquip += (long)Mathf.Floor(hours * inc / 100);

					// The clamp means later castles in the loop skip the update once the limit is
					// reached.
					if (currentEquip > equips)
					{
						currentEquip = equips;
					}
				}
			}			
		}

		long equipSafe = DataHelper.EquipCount(type, safe);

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
		// A type outside the switch leaves name empty before formatting.
		return string.Format(TextData.getClientText(331), name);
	}

	public long EquipIncTotal(int type)
	{
		// This accessor and the three below it throw KeyNotFoundException for a type the last
		// Refresh did not fill. Castles and IncCastles are parallel lists sharing one index.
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
		string uiPath = string.Empty;
		int buildingType = 0;
		switch(type)
		{
		case EquipType.Spear:
			uiPath = "UI/BlackSmithUI";
			buildingType = BuildingType.Blacksmith;
			break;
		case EquipType.Bow:
			uiPath = "UI/BowFactoryUI";
			buildingType = BuildingType.BowFactory;
			break;
		case EquipType.Horse:
			uiPath = "UI/StableUI";
			buildingType = BuildingType.Stable;
			break;
		case EquipType.Elephant:
			uiPath = "UI/ElephantFactoryUI";
			buildingType = BuildingType.ElephantConstruction;
			break;
		case EquipType.Seaship:
			uiPath = "UI/ShipFactoryUI";
			buildingType = BuildingType.Dockyard;
			break;
		// An unknown type opens nothing.
		default:
			return;
		}

		// Captured before the async load, so the callback uses these lists even if a later Refresh
		// replaces the dictionary.
		var data = equipCastlesData[type];
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>(uiPath, (buildingUI) => { 
			buildingUI.Show(data.Castles[index], buildingType, GameFlow.Instance, 
			            () => {
				GameUI.Instance.ReleaseUI(buildingUI, false);
			}); 
		});
	}

	#endregion
}
