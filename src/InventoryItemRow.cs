/*
 * Fills a row's item cells from a flat array of id/count pairs.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;

public class InventoryItemRow : TableViewCell 
{
    public List<InventoryItemCell> cells;
	
    public int Index {get; private set;}

    public void Show(int row, int[] itemData, int numCells)
    {
        this.Index = row;
        for (int i = 0; i < numCells; i++)
        {
            cells[i].ShowItem(itemData[i * 2], itemData[i * 2 + 1]);
            // Row 2 with 5 cells gives cell 3 index 13, the list position that
            // InventoryGridItemUI.SelectGem reads back.
            cells[i].Index = row * numCells + i;
        }
    }
}
