/*
 * Shows the player's gems in a TableView grid with a caller-chosen number of slots per row, and
 * passes the picked gem id to a callback. Show stores the callbacks and layout, then Reload reads
 * the client inventory, drops gems with zero count and sorts them. The TableView then calls the
 * data source methods, which pack each row into id/count pairs. When Show gets a gem id above 0, a
 * -1 placeholder is kept at list index 0. activeFilter carries over between Sort, Reload and
 * SelectFilter.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;
using UnityEngine;

public class InventoryGridGemUI : UIController, ITableViewDataSource 
{
    public InventoryGemRow m_cellPrefab;
    public TableView m_tableView;
    public TMP_Dropdown filter;
    public GameObject objUpgrade;
	
   private InventoryModel inventory;
    private List<int> listGems;
    private int gemSlotsPerRow;
    private int[] rowData;
    private int activeFilter;
    private bool filterUpdated;
    /// <summary>
    /// Above 0, this turns on the upgrade button and keeps the -1 placeholder at the head of
    /// listGems.
    /// </summary>
    private int attachedGemId;
    private Action<int> _onSelectGem;
    private Action _onUpgradeGem;
    private DialogAnim dialogAnim;
	
   /// <summary>
   /// dialogAnim is null when this object has no DialogAnim component; then PlayShow is skipped and
   /// onClose is never registered. The filter goes back to 0 on every call.
   /// </summary>
   public void Show(int gemId, int numSlots, Action<int> onSelectGem, Action onUpgradeGem, Action onClose)
    {
        if (dialogAnim != null)
        {
            dialogAnim.PlayShow(onClose);
        }
        _onSelectGem = onSelectGem;
        _onUpgradeGem = onUpgradeGem;
        this.attachedGemId = gemId;
        if (gemId > 0)
        {
            this.objUpgrade.SetActive(true);
        }
        else
        {
            this.objUpgrade.SetActive(false);
        }
        this.m_tableView.dataSource = this;
        this.gemSlotsPerRow = numSlots;
        // Two ints per slot, id then count; for example, 5 slots need 10.
        this.rowData = new int[(this.gemSlotsPerRow * 2)];
        this.activeFilter = 0;
        this.Reload(false);
    }
	
   public void Close()
    {
        dialogAnim.Close();
    }
	
   public void UpgradeGem()
    {
        _onUpgradeGem();
    }

	public void Clean()
    {
        this.inventory = null;
        this.listGems = null;
    }
	
   public void Reload(bool visible)
    {
        this.inventory = GameFlow.Instance.ClientModel.Inventory;
        this.listGems = new List<int>(this.inventory.Gems.Dictionary.Keys);
        listGems.RemoveAll(delegate (int gem)
		{
            return this.inventory.GetGemCount(gem) == 0;
        });
        this.Sort(this.activeFilter);
        if (visible)
        {
            this.m_tableView.ReloadVisible();
        }
        else
        {
            this.m_tableView.ReloadData();
        }
    }
	
   public void SelectFilter(int filter)
    {
        if (this.activeFilter != filter)
        {
            this.activeFilter = filter;
            this.Sort(filter);
            this.m_tableView.ReloadData();
        }
    }

   public void OnFilterChanged()
    {
        // A set flag swallows exactly one change event and is cleared, so that event does not
        // refilter.
        if (this.filterUpdated)
        {
            this.filterUpdated = false;
        }
        else
        {
            this.SelectFilter(this.filter.value);
        }
    }

	public void SelectGem(InventoryGemCell gemCell)
    {
        int index = gemCell.Index;
        // Indexes past the list belong to padded empty slots and are ignored; with an attached
        // gem, index 0 passes -1.
        if (index < this.listGems.Count)
        {
            this._onSelectGem(this.listGems[index]);
        }
    }
	
   private void Sort(int mode)
    {
        activeFilter = mode;
        // The placeholder is pulled out before sorting so the comparers only look up real gem ids,
        // then it is put back at the front below.
        if (this.attachedGemId > 0)
        {
            this.listGems.Remove(-1);
        }
        if (activeFilter == 0)
        {
            // Higher level comes first and ties go by type ascending: Lv3 type2 sorts before Lv2
            // type1, and Lv2 type1 before Lv2 type3.
            this.listGems.Sort(delegate (int x, int y)
			{
                GemInfo info = GemInfo.mapInfo[x];
                GemInfo info2 = GemInfo.mapInfo[y];
                if (info.Lv == info2.Lv)
                {
                    return info.Type.CompareTo(info2.Type);
                }
                return info2.Lv.CompareTo(info.Lv);
            });
        }
        else
        {
            this.listGems.Sort(delegate (int x, int y)
			{
                GemInfo info = GemInfo.mapInfo[x];
                GemInfo info2 = GemInfo.mapInfo[y];
                // Gems of the filtered type map to -1 so they sort ahead of all others. Filter 2
                // with types 1,2,3 gives keys 1,-1,3 and the order 2,1,3, each group highest level
                // first.
                int num = (info.Type != this.activeFilter) ? info.Type : -1;
                int num2 = (info2.Type != this.activeFilter) ? info2.Type : -1;
                if (num == num2)
                {
                    return info2.Lv.CompareTo(info.Lv);
                }
                return num.CompareTo(num2);
            });
        }
        if (this.attachedGemId > 0)
        {
            listGems.Insert(0, -1);
        }
    }

    private void Awake()
    {
        dialogAnim = base.GetComponent<DialogAnim>();
    }

	#region ITableViewDataSource implementation
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Rows cover the whole gem capacity, not just owned gems: GemSize 23 at 5 per row gives
        // ceil(4.6) = 5 rows, with the extra slots filled by zeros.
        return Mathf.CeilToInt(((float) inventory.GemSize) / ((float) gemSlotsPerRow));
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        InventoryGemRow cellObject = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as InventoryGemRow;
        if (cellObject == null)
        {
            cellObject = Instantiate(m_cellPrefab);
            cellObject.gameObject.SetActive(true);
        }

        int firstIndex = row * gemSlotsPerRow;
        // offsetted turns true once the list runs out, and every later slot gets id 0 and count 0.
        // With 5 slots and 7 gems, row 1 starts at 5, fills indexes 5 and 6, then pads three
        // slots.
        bool offsetted = firstIndex > listGems.Count - 1;
        for (int i = 0; i < gemSlotsPerRow; i++)
        {
            rowData[i * 2] = offsetted ? 0 : listGems[firstIndex + i];
            // The -1 placeholder gets count 0 instead of an inventory lookup.
            rowData[i * 2 + 1] = (offsetted || rowData[i * 2] < 0) ? 0 : inventory.GetGemCount(listGems[firstIndex + i]);
            offsetted = offsetted || (firstIndex + i + 1) > listGems.Count - 1;
        }

        // rowData is one shared buffer, overwritten on every call.
        cellObject.Show(row, rowData, gemSlotsPerRow);
        return cellObject;
    }
	#endregion
}
