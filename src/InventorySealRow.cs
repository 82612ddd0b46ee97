/*
 * Fills one row of seal cells from an equipment array and numbers each cell as row times cell
 * count plus its column.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;

public class InventorySealRow : TableViewCell 
{
	public List<InventorySealCell> cells;
	
	public int Index {get; private set;}
	
	public void Show(int row, Equipment[] equips)
	{
		this.Index = row;
		for (int i = 0; i < this.cells.Count; i++)
		{
			// Without flags, every cell is drawn unselected through the default argument.
			this.cells[i].Show (equips[i]);
			this.cells[i].Index = row * this.cells.Count + i;
		}
	}
	
	public void Show(int row, Equipment[] equips, bool[] cellSelected)
	{
		this.Index = row;
		for (int i = 0; i < this.cells.Count; i++)
		{
			this.cells[i].Show(equips[i], cellSelected[i]);	
			this.cells[i].Index = row * this.cells.Count + i;
		}
	}
}
