/*
 * Lists a given set of item ids in a table that recycles its cells, shows each one with the
 * player's owned count, and passes the chosen id to a callback supplied by the caller. Show must
 * run first, because it stores the list, the inventory and the callback and then registers this
 * object as the table's data source. The data-source methods below, and UseItem, all read that
 * stored state.
 */
using System.Collections.Generic;
using TMPro;
using Tacticsoft;

public class HeroLearnBinhPhapUI : UIController, ITableViewDataSource
{
    public TextMeshProUGUI title;
    
    public TableView m_tableView;
    public HeroLearnBinhPhapCell m_cellPrefab;
    public UnityEngine.GameObject inventoryEmpty;
    public UnityEngine.GameObject objTableItems;

    List<int> listItems;
    InventoryModel inventory;

    System.Action<int> _onLearnBinhPhap;

    DialogAnim dialogAnim;
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public void Show(int cpType, HeroModel hero, List<int> items, System.Action<int> onLearnBPhap, System.Action onClose)
    {
        // A cpType of 1 selects one title text, and any other value selects the other.
        title.text = (cpType == 1)? TextData.getClientText(250) : TextData.getClientText(251);

        dialogAnim.PlayShow(onClose);

        _onLearnBinhPhap = onLearnBPhap;

        listItems = items;
        inventory = GameFlow.Instance.ClientModel.Inventory;
        // From here on the table calls the data-source methods, which read listItems and
        // inventory, so both are assigned first.
        m_tableView.dataSource = this;
        
        // An empty list shows the empty-inventory object in place of the table.
        inventoryEmpty.SetActive(listItems.Count == 0);
        objTableItems.SetActive(listItems.Count > 0);
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void UseItem(HeroLearnBinhPhapCell cell)
    {
        // cell.Index is the row number stored by HeroLearnBinhPhapCell.Show, so it indexes
        // listItems directly.
        var itemId = listItems[cell.Index];
        _onLearnBinhPhap(itemId);
    }

    // TableView

    #region TableView - DataSource

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return listItems.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row takes the prefab's rect height, so all rows are the same height.
        return (m_cellPrefab.transform as UnityEngine.RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        HeroLearnBinhPhapCell cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as HeroLearnBinhPhapCell;
        if (cell == null)
        {
            // No reusable cell was available, so we instantiate a cell from the prefab.
            cell = UnityEngine.Object.Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }
        var itemId = listItems[row];
        // The count is read from the live inventory each time a cell is built or reused.
        var count = inventory.GetItemCount(itemId);
        // A recycled cell still holds an earlier row's data, so it is always re-filled here,
        // including its Index.
        cell.Show(row, itemId, count);
        return cell;
    }

    #endregion
}
