/*
 * Table row that fills its gem cells from a flat array of id and count pairs, numbering each cell
 * row * numCells + column.
 */
using UnityEngine;
using Tacticsoft;
using System.Collections.Generic;

public class InventoryGemRow : TableViewCell
{
	public List<InventoryGemCell> cells;

	public int Index
	{ get; private set; }

	public void Show(int row, int[] gemData, int numCells)
	{
		Index = row;
		for (var i = 0; i < numCells; i++)
		{
			cells[i].ShowGem(gemData[i * 2], gemData[i * 2 + 1]);
			cells[i].Index = row * numCells + i;
		}
	}
}
