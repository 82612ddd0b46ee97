/*
 * Seal fusion dialog that lists every other inventory seal with the target's level and quality and
 * lets the player pick exactly two. After a confirmation prompt it hands their ids to the caller.
 * A TableView pulls rows of seven cells from this class as its data source, reading listSeals and
 * listSelected. Picks are stored as indices into listSeals, so every Refresh rebuilds both lists
 * and clears the picks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class SealFusionUI : UIController, ITableViewDataSource
{
    public const int EQUIP_PER_ROW = 7;

    public EquipmentCellUI equipmentCell;
    public Image qualityFrom;
    public Image qualityTo;
    public Image sealBorderQualityTo; 
    public TMPro.TextMeshProUGUI sealLevelTo;
    public TMPro.TextMeshProUGUI sealEnchantLevelTo;
    public TMPro.TextMeshProUGUI numMaterials;

    public InventorySealRow m_cellPrefab;
    public TableView m_tableView;

    /// <summary>
    /// Scratch buffers reused for each row built in GetCellForRowInTableView and passed to that
    /// row's Show.
    /// </summary>
    Equipment[] cellData = new Equipment[EQUIP_PER_ROW];
    bool[] cellSelected = new bool[EQUIP_PER_ROW];

    Equipment equipment;
    int heroId;
    List<Equipment> listSeals;
    /// <summary>
    /// Indices into listSeals, not seal ids; it holds at most two entries.
    /// </summary>
    HashSet<int> listSelected;

    DialogAnim dialogAnim;

    System.Action<int[]> _onConfirm;

    public void Show(Equipment equip, System.Action<int[]> onConfirm, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        this._onConfirm = onConfirm;
        // Set before Refresh so that the ReloadData it triggers queries this instance.
        m_tableView.dataSource = this;
        Refresh(equip);
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Confirm()
    {
        // With fewer than two picks nothing happens; ShowSelectedEquip never allows more than two,
        // so past this check the set holds exactly two.
        if (listSelected.Count < 2)
        {
            return;
        }

        GameUI.Instance.ShowMessageAction(
            TextData.getClientText(496),
            TextData.getClientText(497),
            confirmUI =>
            {
                confirmUI.SetNameActions(new string[] { TextData.getClientText(496) });
                confirmUI.SetNameCancel(TextData.getClientText(308));
                confirmUI.SetMessageAlignment(TMPro.TextAlignmentOptions.Left);
            },
            (confirmUI, idx) =>
            {
                // The chosen action's index is not read: any action closes the prompt and
                // proceeds.
                confirmUI.Cancel();
                int[] selectedSeals = new int[2];
                // Copies the two indices in the set's enumeration order, then overwrites each one
                // with the id of the seal at that index.
                listSelected.CopyTo(selectedSeals);
                selectedSeals[0] = listSeals[selectedSeals[0]].Id;
                selectedSeals[1] = listSeals[selectedSeals[1]].Id;
                _onConfirm(selectedSeals);
            });
    }

    public void ShowSelectedEquip(InventorySealCell cellEquip)
    {
        int item = cellEquip.Index;
        if (item >= listSeals.Count)
            return;

        // Clicking a picked seal unpicks it; a third pick is refused with a message and changes
        // nothing.
        if (listSelected.Contains(item))
        {
            listSelected.Remove(item);
        }
        else if (listSelected.Count < 2)
        {
            listSelected.Add(item);
        }
        else
        {
            string mess = TextData.getClientText(498);
            GameUI.Instance.ShowMessage(TextData.getClientText(496), mess, null);
            return;
        }

        // Only the touched cell is redrawn: with seven per row, index 9 is row 1, column 2.
        int row = item / EQUIP_PER_ROW;
        int collum = item % EQUIP_PER_ROW;
        InventorySealRow cellRow = m_tableView.GetCellAtRow(row) as InventorySealRow;
        cellRow.cells[collum].RefreshSelected(listSelected.Contains(item));
        RefreshSelected();
    }

    public void Refresh(Equipment equip)
    {
        equipment = equip;

        // At quality 5 the dialog closes instead of previewing quality 6.
        if (equipment.Quality == 5)
        {
            dialogAnim.Close();
            return;
        }

        qualityFrom.sprite = UIHelper.GetEquipmentQuality(equipment.Quality);
        equipmentCell.ShowSealOverview(equipment);

        // Sealed success
        qualityTo.sprite = UIHelper.GetEquipmentQuality(equipment.Quality + 1);
        sealBorderQualityTo.sprite = UIHelper.GetSealBorder(equipment.Quality + 1);
        sealLevelTo.text = equipment.Level.ToString();

        sealEnchantLevelTo.transform.parent.gameObject.SetActive(equipment.SealEnchantLevel > 0);
        if (equipment.SealEnchantLevel > 0)
        {
            sealEnchantLevelTo.text = string.Format("+{0}", equipment.SealEnchantLevel);
        }

        ClientModel ClientData = GameFlow.Instance.ClientModel;
        listSeals = new List<Equipment>(ClientData.Inventory.Equipments.Dictionary.Values);
        // Candidates are seals with the target's level and quality, excluding the target itself.
        listSeals.RemoveAll(item => item.EquipmentInfo.Type != (int)EquipmentType.Seal 
            || item.Level != equipment.Level
            || item.Quality != equipment.Quality
            || item == equipment);

        // Orders by quality, then level, then enchant level, each highest first; after the filter
        // above only the enchant level can differ, so the list runs from the highest enchant level
        // down.
        listSeals.Sort((Equipment x, Equipment y) =>
            x.Quality == y.Quality ?
                (x.Level == y.Level ? (x.SealEnchantLevel == y.SealEnchantLevel ? y.Level.CompareTo(x.Level) : y.SealEnchantLevel.CompareTo(x.SealEnchantLevel))
                    : y.Level.CompareTo(x.Level))
                : y.Quality.CompareTo(x.Quality));

        listSelected = new HashSet<int>();
        m_tableView.ReloadData();
        RefreshSelected();
    }

    void RefreshSelected()
    {
        // The count text shows the picks against the two that fusion needs.
        string accept = UIHelper.RequireMaterialCount(2, listSelected.Count);

        numMaterials.text = string.Format(TextData.getClientText(495), accept);
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Rows of seven, rounded up: 10 seals give 2 rows.
        return Mathf.CeilToInt((float)listSeals.Count / EQUIP_PER_ROW);
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        float height = (m_cellPrefab.transform as RectTransform).rect.height;
        return height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as InventorySealRow;

        if (cell == null)
        {
            cell = Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }

        // Fills the row's first slot, clears the rest, then fills further slots until the list
        // ends; with 10 seals, row 1 starts at index 7 and gets 7, 8 and 9, leaving four empty
        // slots.
        int item = row * EQUIP_PER_ROW;
        cellData[0] = listSeals[item];
        cellSelected[0] = listSelected.Contains(item);
        System.Array.Clear(cellData, 1, EQUIP_PER_ROW - 1);
        System.Array.Clear(cellSelected, 1, EQUIP_PER_ROW - 1);

        bool isEnd = (item + 1) > listSeals.Count - 1;
        for (int i = 1; !isEnd && i < EQUIP_PER_ROW; i++)
        {
            cellData[i] = isEnd ? null : listSeals[item + i];
            cellSelected[i] = isEnd ? false : listSelected.Contains(item + i);

            isEnd = isEnd || ((item + i + 1) > listSeals.Count - 1);
        }

        cell.Show(row, cellData, cellSelected);
        return cell;
    }
}
