/*
 * Pairs two castle cells per table row: row 3 gives the cells indices 6 and 7, and a null right
 * castle hides the second cell.
 */
using UnityEngine;

public class GoldCastleRow : Tacticsoft.TableViewCell
{
    public GoldCastleCell[] cells;

    public void Show(int row, CastleModel leftData, CastleModel rightData)
    {
        cells[0].Show(row * 2, leftData);
        cells[1].gameObject.SetActive(rightData != null);
        if (rightData != null)
            cells[1].Show(row * 2 + 1, rightData);
    }
}
