/*
 * Shows two castles per row, at indices row*2 and row*2+1, and hides the right cell when rightData
 * is null.
 */
using Tacticsoft;

public class FoodCastleRow : TableViewCell
{
    public FoodCastleCell[] cells;

    public void Show(int row, CastleModel leftData, CastleModel rightData)
    {
        cells[0].Show(row * 2, leftData);

        cells[1].gameObject.SetActive(rightData != null);
        if (rightData != null)
        {
            cells[1].Show(row * 2 + 1, rightData);
        }
    }
}
