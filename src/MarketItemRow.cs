/*
 * Table row of two market cells with indices row*2 and row*2+1, so row 3 shows items 6 and 7.
 */
using UnityEngine;

public class MarketItemRow : Tacticsoft.TableViewCell
{
    public MarketItemCell[] itemCells;
    
    public void ShowItems(int row, TradeRecord left, TradeRecord right)
    {
        itemCells[0].ShowItem(row * 2, left);
        // The right cell hides when there is no second record.
        itemCells[1].gameObject.SetActive(right != null);
        if (right != null)
        {
            itemCells[1].ShowItem(row * 2 + 1, right);
        }
    }
}
