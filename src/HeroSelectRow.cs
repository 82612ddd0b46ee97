/*
 * Shows one table row as two HeroSelectCells, hiding the right cell when it has no hero.
 */
using Tacticsoft;

public class HeroSelectRow : TableViewCell {

    public HeroSelectCell[] cells;

    public void Show(int idx, int statType, HeroModel left, bool busyLeft, HeroModel right, bool busyRight, bool removed = false) {
        cells[0].ShowHero(idx, left, statType, busyLeft, removed);
        if (right != null) {
            cells[1].gameObject.SetActive(true);
            // Right is non-null here, so the right cell always gets false and only the left cell
            // can show the remove marker.
            cells[1].ShowHero(idx + 1, right, statType, busyRight, right == null);
        } else {
            cells[1].gameObject.SetActive(false);
        }
    }
}
