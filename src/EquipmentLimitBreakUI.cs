/*
 * Lets the player raise an equipment's level cap by picking other equipment of the same kind as
 * material, with a live experience preview. Show binds this object as the TableView's data source
 * and calls Refresh. Refresh builds and sorts listFilter, clears the parallel listSelected flags
 * and reloads the table. Tapping a cell toggles its flag in ShowSelectedEquip, which redraws that
 * cell and recalculates the projected cap in RefreshProgress. Confirm passes the ids of the
 * selected items to the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Tacticsoft;

public class EquipmentLimitBreakUI : UIController, ITableViewDataSource
{
    /// <summary>
    /// Number of items per table row; the row and column maths in ShowSelectedEquip and
    /// GetCellForRowInTableView both depend on it.
    /// </summary>
    public const int EQUIP_PER_ROW = 4;
    public EquipmentCellUI equipmentCell;
    public Slider barExp;
    public Slider barExpBonus;
    public TextMeshProUGUI upgradedLevel;
    private Equipment equipment;
    private int heroId;
    /// <summary>
    /// Scratch buffers reused for each row handed to InventoryRow.Show, sized to one row.
    /// </summary>
    private Equipment[] cellData = new Equipment[EQUIP_PER_ROW];
    private bool[] cellSelected = new bool[EQUIP_PER_ROW];
    private List<Equipment> listFilter;
    /// <summary>
    /// Runs parallel to listFilter by index and is rebuilt on every Refresh, so any earlier
    /// selection is cleared.
    /// </summary>
    private bool[] listSelected;
    /// <summary>
    /// Set by RefreshProgress once the projected cap reaches 60, which blocks further selections.
    /// </summary>
    private bool isMaxLevelExceeded;
    private DialogAnim dialogAnim;
    private Action<int, int, List<int>, bool> _onLimitBreak;

    public InventoryRow m_cellPrefab;
    public TableView m_tableView;

    void Awake()
    {
        this.dialogAnim = base.GetComponent<DialogAnim>();
    }

    public void Show(Equipment equip, int ownerId, Action<int, int, List<int>, bool> onLimitBreak, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _onLimitBreak = onLimitBreak;
        this.equipment = equip;
        this.heroId = ownerId;
        this.m_tableView.dataSource = this;
        Refresh();
    }

    public void Confirm()
    {
        bool hasLevelRed = false;
        List<int> listEquipmentIds = new List<int>();
        // Collects the selected items and records whether any of them has Quality 5; that flag
        // goes to the callback along with the ids.
        for (int i = 0; i < listSelected.Length; i++)
        {
            if (listSelected[i])
            {
                listEquipmentIds.Add(listFilter[i].Id);
                hasLevelRed |= listFilter[i].Quality == 5;
            }
        }
        _onLimitBreak(equipment.Id, heroId, listEquipmentIds, hasLevelRed);
    }

    public void ShowHelp()
    {
        string msg = TextData.getClientText(365);
        GameUI.Instance.ShowMessage(TextData.getClientText(59), msg, TextAlignmentOptions.Left, 800);
    }

    

    public void ShowSelectedEquip(InventoryCell cellEquip)
    {
        int index = cellEquip.Index;

        if (index >= listFilter.Count)
            return;

        // The flag is flipped first and then flipped back if the cap is already projected at 60,
        // so deselecting still works at the cap.
        listSelected[index] = !listSelected[index];
        if (listSelected[index] && isMaxLevelExceeded)
        {
            listSelected[index] = false;
            string message = TextData.getClientText(170);
            GameUI.Instance.ShowMessage(TextData.getClientText(93), message);
            return;
        }
        // Maps a flat index to a table cell; for example index 5 with 4 per row gives row 1,
        // column 1.
        int row = index / EQUIP_PER_ROW;
        int col = index % EQUIP_PER_ROW;
        InventoryRow rowCell = this.m_tableView.GetCellAtRow(row) as InventoryRow;
        rowCell.cells[col].RefreshSelected(listSelected[index]);
        RefreshProgress();
    }

    public void Refresh()
    {
        // A cap of 60 is the ceiling, so the dialog closes instead of reading a row for level 61.
        if (DataHelper.EquipmentLevelMax(equipment) == 60)
        {
            this.dialogAnim.Close();
            return;
        }
        equipmentCell.ShowEquipOverview(equipment);

        // bar exp
        int currentMaxLevel = DataHelper.EquipmentLevelMax(equipment);
        BreakthroughInfo breakInfoCurr = BreakthroughInfo.mapInfo[currentMaxLevel];
        BreakthroughInfo breakInfoNext = BreakthroughInfo.mapInfo[currentMaxLevel + 1];
        // The bar shows progress inside the current cap band; for example, band rows at 100 and
        // 300 exp with TotalExp 150 give 50 / 200 = 0.25.
        int totalExpCurrent = equipment.TotalExp - breakInfoCurr.Exp;
        int totalExpNext = breakInfoNext.Exp - breakInfoCurr.Exp;
        this.barExp.value = totalExpCurrent / (float)totalExpNext;

        ClientModel clientMod = GameFlow.Instance.ClientModel;

        listFilter = new List<Equipment>(clientMod.Inventory.Equipments.Dictionary.Values);
        // Keeps only items of the same kind, with no gem in any of the three slots, and excludes
        // the equipment being upgraded.
        listFilter.RemoveAll((Equipment item) =>
        {
            return item.EquipmentInfo.Kind != equipment.EquipmentInfo.Kind ||
                   item.Geme1 > 0 ||
                   item.Geme2 > 0 ||
                   item.Geme3 > 0 ||
                   item == equipment;
        });
        // Orders items by quality, then level, then star, each descending; items equal on all
        // three compare as 0.
        listFilter.Sort((Equipment x, Equipment y) =>
        {
            if (x.Quality == y.Quality)
            {
                if (x.Level == y.Level)
                {
                    if (x.Star == y.Star)
                        return y.Level.CompareTo(x.Level);
                    else
                        return y.Star.CompareTo(x.Star);
                }
                else
                {
                    return y.Level.CompareTo(x.Level);
                }
            }
            return y.Quality.CompareTo(x.Quality);
        });
        this.listSelected = new bool[listFilter.Count];
        this.m_tableView.ReloadData();
        this.RefreshProgress();
    }

    private void RefreshProgress()
    {
        int storeExp = 0;
        int currentTotalExp = equipment.TotalExp;
        // Adds up the material exp of every selected item.
        for (int i = 0; i < listSelected.Length; i++)
        {
            if (listSelected[i])
            {
                storeExp += DataHelper.EquipLimitBreakMaterialExp(listFilter[i]);
            }
        }
        bool levelUp = false;
        int maxLevel = DataHelper.EquipmentLevelMax(equipment);
        int finalLevel = maxLevel;
        barExpBonus.gameObject.SetActive(storeExp > 0);
        if (storeExp > 0)
        {
            currentTotalExp += storeExp;

            // Walks the cap upward while the combined exp reaches the next row's threshold,
            // stopping at 60. For example, thresholds of 300 and 500 with 450 total exp stop one
            // step above the current cap.
            for (; finalLevel < 60; finalLevel++)
            {
                BreakthroughInfo nextLevelInfo = BreakthroughInfo.mapInfo[finalLevel + 1];
                if (currentTotalExp < nextLevelInfo.Exp)
                    break;
            }

            levelUp = finalLevel > maxLevel;
            if (finalLevel == 60)
            {
                barExpBonus.value = 1f;
            }
            else
            {
                BreakthroughInfo breakInfoCurr = BreakthroughInfo.mapInfo[finalLevel];
                BreakthroughInfo breakInfoNext = BreakthroughInfo.mapInfo[finalLevel + 1];
                // Same band fraction as in Refresh, but measured within the projected cap's band
                // and including the selected exp.
                int totalExpCurrent = storeExp + equipment.TotalExp - breakInfoCurr.Exp;
                int totalExpNext = breakInfoNext.Exp - breakInfoCurr.Exp;
                barExpBonus.value = totalExpCurrent / (float)totalExpNext;
            }
        }
        this.upgradedLevel.text = !levelUp ? finalLevel.ToString() : string.Format("<color=#00ff00>{0}</color>", finalLevel);
        // When the cap would rise, the base bar is hidden and the level is drawn in green, so only
        // the bonus bar is visible.
        this.barExp.gameObject.SetActive(!levelUp);
        this.isMaxLevelExceeded = finalLevel == 60;
    }

    #region Implement ITableViewDataSource
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Rounds up so that a partial last row still appears; 6 items give 2 rows.
        return Mathf.CeilToInt(listFilter.Count / (float)EQUIP_PER_ROW); ;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (this.m_cellPrefab.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        InventoryRow rowCell = tableView.GetReusableCell(this.m_cellPrefab.reuseIdentifier) as InventoryRow;
        if (rowCell == null)
        {
            rowCell = (UnityEngine.Object.Instantiate(this.m_cellPrefab));
            rowCell.gameObject.SetActive(true);
        }

        // Fills slot 0 unconditionally, clears slots 1 to 3, then fills later slots until the list
        // runs out. For example, with 6 items row 1 starts at 4 and fills slots 0 and 1, and slots
        // 2 and 3 stay empty.
        int startIdx = row * EQUIP_PER_ROW;
        cellData[0] = listFilter[startIdx];
        cellSelected[0] = listSelected[startIdx];
        Array.Clear(cellData, 1, 3);
        Array.Clear(cellSelected, 1, 3);
        bool isOutOfRange = (startIdx + 1 > listFilter.Count - 1);
        for (int i = 1; !isOutOfRange && i < EQUIP_PER_ROW; ++i)
        {
            cellData[i] = (isOutOfRange ? null : listFilter[startIdx + i]);
            cellSelected[i] = (isOutOfRange ? false : listSelected[startIdx + i]);
            isOutOfRange = isOutOfRange || (startIdx + i + 1 > listFilter.Count - 1);
        }

        rowCell.Show(row, cellData, cellSelected);
        return rowCell;
    }
    #endregion
}
