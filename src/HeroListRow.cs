/*
 * Places two HeroListCells in each table row and ties their enabled state to the row's.
 */
using Tacticsoft;

public class HeroListRow : TableViewCell
{
    public HeroListCell leftCell;
    public HeroListCell rightCell;

    public void Show(int row, int type, HeroModel left, HeroModel right, int viewMode)
    {
        // Row r holds heroes 2r and 2r+1, so row 3 shows heroes 6 and 7.
        leftCell.Show(row * 2, left, type, viewMode);
        rightCell.gameObject.SetActive(right != null);
        if (right != null)
            rightCell.Show(row * 2 + 1, right, type, viewMode);
    }

    public override void OnCellActive(bool active)
    {
        // Toggling enabled starts or stops each cell's Update and fires its OnEnable or OnDisable.
        if (leftCell.enabled != active)
        {
            leftCell.enabled = active;
        }
        if (rightCell.enabled != active)
        {
            rightCell.enabled = active;
        }
    }
}
