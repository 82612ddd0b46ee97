/*
 * Fills one table row of shop slots from arrays that run parallel to cells.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class ArenaShopRow : TableViewCell
{
    public ArenaShopCell[] cells;
    public int Index { get; private set; }
    
    public void Show(int row, ArenaShopInfo[] rowShopData, int[] numBoughts, long[] available)
    {
        this.Index = row;
        // Each array needs at least cells.Length entries; a null shop entry hides that slot.
        for (int i = 0; i < this.cells.Length; i++)
        {
            this.cells[i].Show(rowShopData[i], numBoughts[i], available[i]);
        }
    }
    
    public void Show(int row, LMShopInfo[] rowShopData, int[] numBoughts, long[] available)
    {
        this.Index = row;
        for (int i = 0; i < this.cells.Length; i++)
        {
            this.cells[i].Show(rowShopData[i], numBoughts[i], available[i]);
        }
    }
}
