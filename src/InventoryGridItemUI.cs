/*
 * Lists inventory items in a TableView with five slots per row and passes the chosen item id to a
 * callback. Reload rebuilds the id list from the client inventory, and the TableView then asks for
 * the row count and for cells. Each row gets five id/count pairs from the shared rowData buffer.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;

public class InventoryGridItemUI : MonoBehaviour, ITableViewDataSource 
{
    public const int ITEM_SLOTS_PER_ROW = 5;
    public InventoryItemRow m_cellPrefab;
    public TableView m_tableView;
	
    private InventoryModel inventory;
    private List<int> listItems;
    private Action<int> _onSelectItem;
    private DialogAnim dialogAnim;
    private int[] rowData = new int[(ITEM_SLOTS_PER_ROW * 2)];
	
    public void Show(Action<int> onSelectItem, Action onClose)
    {
        if (dialogAnim != null)
        {
            dialogAnim.PlayShow(onClose);
        }
        _onSelectItem = onSelectItem;
        this.m_tableView.dataSource = this;
        this.Reload(false);
    }
	
    public void Close()
    {
        dialogAnim.Close();
    }
	
    public void Clean()
    {
        this.inventory = null;
        this.listItems = null;
    }
	
    public void Reload(bool visible)
    {
        this.inventory = GameFlow.Instance.ClientModel.Inventory;
        this.listItems = new List<int>(this.inventory.Items.Dictionary.Keys);
        // Drops items with zero count and items whose ItemInfo has Slot 0; an id missing from
        // ItemInfo.mapInfo stays if its count is above zero.
        this.listItems.RemoveAll(delegate (int id) {
            ItemInfo outInfo = null;
            return (ItemInfo.mapInfo.TryGetValue(id, out outInfo) && (outInfo.Slot == 0)) || (this.inventory.GetItemCount(id) == 0);
        });
        if (visible)
        {
            this.m_tableView.ReloadVisible();
        }
        else
        {
            this.m_tableView.ReloadData();
        }
    }
	
    public void SelectGem(InventoryItemCell itemCell)
    {
        int index = itemCell.Index;
        // Padded slots have indexes past the end of the list and are ignored.
        if (index < this.listItems.Count)
        {
            _onSelectItem(this.listItems[index]);
        }
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

#region ITableViewDataSource implementation
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Rows follow the item capacity, and the 5 matches ITEM_SLOTS_PER_ROW: ItemSize 12 gives
        // ceil(2.4) = 3 rows.
        return Mathf.CeilToInt((float) (this.inventory.ItemSize / 5f));
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        InventoryItemRow cellObject = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as InventoryItemRow;
        if (cellObject == null)
        {
            cellObject = Instantiate(m_cellPrefab);
            cellObject.gameObject.SetActive(true);
        }

        int firstIndex = row * ITEM_SLOTS_PER_ROW;
        // Once the list runs out, the rest of the row gets id 0 and count 0; with 7 items, row 1
        // fills indexes 5 and 6 and pads three slots.
        bool offsetted = firstIndex > listItems.Count - 1;
        for (int i = 0; i < ITEM_SLOTS_PER_ROW; i++)
        {
            rowData[i * 2] = offsetted ? 0 : listItems[firstIndex + i];
            rowData[i * 2 + 1] = offsetted ? 0 : inventory.GetItemCount(listItems[firstIndex + i]);
            offsetted = offsetted || (firstIndex + i + 1) > listItems.Count - 1;
        }

        cellObject.Show(row, rowData, ITEM_SLOTS_PER_ROW);
        return cellObject;
    }
#endregion
}
