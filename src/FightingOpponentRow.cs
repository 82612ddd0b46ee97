/*
 * Table row of four opponent cells; cell i in row r gets index r * 4 + i (row 2, cell 1 gives 9),
 * and cells past the end of opponents show empty.
 */
using UnityEngine;
using Tacticsoft;

public class FightingOpponentRow : TableViewCell
{
    public const int CELLS_PER_ROW = 4;

    public FightingOpponentCell[] cells;

    public void ShowOpponents(int row, IndexModel[] opponents)
    {
        for (int i = 0; i < 4; i++)
        {
            cells[i].Show(row * 4 + i, (i >= opponents.Length) ? null : opponents[i]);
        }
    }

    /// <summary>
    /// Enables or disables each cell, which starts or stops its per-frame countdown in Update.
    /// </summary>
    public override void OnCellActive(bool active)
    {
        FightingOpponentCell[] array = cells;
        foreach (FightingOpponentCell fightingOpponentCell in array)
        {
            if (fightingOpponentCell.enabled != active)
            {
                fightingOpponentCell.enabled = active;
            }
        }
    }
}
