/*
 * Table row holding two player slots; the right slot is hidden when it has no warrior. Row 2, for
 * example, shows warriors 4 and 5.
 */
using Tacticsoft;
using UnityEngine;

public class CoLoaWarPlayerReadyRow : TableViewCell
{
    public CoLoaWarPlayerReadyCell[] cells;

    public void Show(int row, WarriorModel left, WarriorModel right)
    {
        cells[0].Show(row * 2, left);
        cells[1].gameObject.SetActive(right != null);
        if (right != null)
        {
            cells[1].Show(row * 2 + 1, right);
        }
    }

}
