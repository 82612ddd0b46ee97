/*
 * Fills one row of equipment cells, optionally with per-cell selection flags, and gives each cell
 * its index in the whole list.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;

public class InventoryRow : TableViewCell 
{
    public const int EQUIP_PER_ROW = 5;
    public List<InventoryCell> cells;
	
    public int Index {get; private set;}
	
    public void Show(int row, Equipment[] equips)
    {
        this.Index = row;
        // The loop runs over cells.Count, not EQUIP_PER_ROW, so equips and cellSelected need at
        // least as many entries as there are cells.
        for (int i = 0; i < this.cells.Count; i++)
        {
            this.cells[i].Show(equips[i], false, 0);
            this.cells[i].Index = (row * this.cells.Count) + i;
        }
    }
	
    public void Show(int row, Equipment[] equips, bool[] cellSelected)
    {
        this.Index = row;
        for (int i = 0; i < this.cells.Count; i++)
        {
            this.cells[i].Show(equips[i], cellSelected[i], 0);
            this.cells[i].Index = (row * this.cells.Count) + i;
        }
    }
}
