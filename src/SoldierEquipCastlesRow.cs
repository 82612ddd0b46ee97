/*
 * Renders one equipment type's section: a header with name and total hourly rate, and a pooled
 * list of castle cells filled from a data source. Show stores the type and source and then
 * refreshes. ShowBuildingEquip sends a clicked cell's Index back to the source with this row's
 * type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SoldierEquipCastlesRow : MonoBehaviour
{	
	public TMPro.TextMeshProUGUI equipName;
	public TMPro.TextMeshProUGUI equipIncTotal;	
	public SoldierEquipCastleIncCell cellSample;

	private SoldierEquipCastleDataSource dataSource;
	private List<SoldierEquipCastleIncCell> listCastleCells = new List<SoldierEquipCastleIncCell>();
	
	public int EquipType
	{
		get; private set;
	}

	public void Show(int equipType, SoldierEquipCastleDataSource source)
	{
		EquipType = equipType;
		dataSource = source;
		this.Refresh();
	}

	public void ShowBuildingEquip(SoldierEquipCastleIncCell cell)
	{
		dataSource.ShowBuildingEquip(EquipType, cell.Index);
	}

	private void Refresh()
	{
		equipName.text = dataSource.EquipNameInfo(this.EquipType);
		equipIncTotal.text =  string.Format("+{0}/h", Utility.StringHelper.FormatNumber(dataSource.EquipIncTotal(this.EquipType)));

		// Creates cells only when the pool is too short, reactivates reused ones, and hides the
		// surplus after the loop. Cell i matches position i in the source's lists.
		int castlesCount = dataSource.CastlesCount(this.EquipType);
		for (int i = 0; i < castlesCount; i++)
		{
			SoldierEquipCastleIncCell cell = null;
			if (i+1 > listCastleCells.Count)
			{
				cell = (SoldierEquipCastleIncCell)GameObject.Instantiate(this.cellSample);
				
				// Parent
				cell.transform.SetParent(this.cellSample.transform.parent, false);
				
				// Active
				cell.gameObject.SetActive(true);
				
				listCastleCells.Add(cell);
			}
			else
			{
				cell = listCastleCells[i];
				cell.gameObject.SetActive(true);
			}

			var castle = dataSource.CastleAtIndex(this.EquipType, i);
			// The staff value comes from the castle's building for this type; a positive value
			// makes the cell show a hero icon.
			cell.Show(i, castle.CastleInfo.Name, dataSource.EquipCastleInc(this.EquipType, i), 
			          castle.Buildings[DataHelper.BuildingTypeFromSoldierType(EquipType)].Staff);
		}

		// Disable others
		for (int i = castlesCount; i < listCastleCells.Count; i++)
		{			
			listCastleCells[i].gameObject.SetActive(false);
		}
	}
}
