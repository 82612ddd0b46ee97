/*
 * Seal level-up dialog in which the player picks inventory items to feed into a seal while it
 * previews the resulting level, experience bars and gold cost. Refresh closes the dialog at the
 * seal's maximum level. Otherwise it draws the current bar, rebuilds the candidate list with a
 * cleared selection and reloads the four-per-row TableView. Each pick or unpick reruns
 * RefreshProgress, which also sets the flag that blocks new picks once the preview reaches the
 * maximum level. Confirm sends the ids of the picked items and whether any of them is Mythic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class SealUpgradeLevelUI : UIController, ITableViewDataSource
{
    public const int EQUIP_PER_ROW = 4;

    public EquipmentCellUI equipmentCell;
    public Slider barExp;
    public Slider barExpBonus;
    public TMPro.TextMeshProUGUI upgradedLevel;
    public TMPro.TextMeshProUGUI costGold;

    public InventoryRow m_cellPrefab;
    public TableView m_tableView;
    Equipment[] cellData = new Equipment[EQUIP_PER_ROW];
    bool[] cellSelected = new bool[EQUIP_PER_ROW];

    Equipment equipment;
    int heroId;
    int heroKingdomId;
    List<Equipment> listFilter;
    /// <summary>
    /// Parallel to listFilter: entry i marks whether listFilter[i] is picked.
    /// </summary>
    bool[] listSelected;
    /// <summary>
    /// Set by RefreshProgress when the previewed level equals the seal's maximum level.
    /// </summary>
    bool isMaxLevelExceeded;

    DialogAnim dialogAnim;

    System.Action<List<int>, bool> _onUpgradeLevel;

    /// <summary>
    /// Without an owning hero, heroKingdomId is 0.
    /// </summary>
    public void Show(Equipment equip, int ownerId, System.Action<List<int>, bool> onLimitBreak, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        this._onUpgradeLevel = onLimitBreak;
        this.equipment = equip;
        this.heroId = ownerId;
        heroKingdomId = 0;
        if (heroId > 0)
        {
            heroKingdomId = HeroInfo.mapInfo[heroId].Kingdom;
        }
        m_tableView.dataSource = this;
        Refresh();
    }

    public void Confirm()
    {
        bool isSealRare = false;
        List<int> equips = new List<int>();
        for (int i = 0; i < listSelected.Length; i++)
        {
            if (listSelected[i])
            {
                equips.Add(listFilter[i].Id);
                isSealRare |= listFilter[i].Quality == (int)EquipmentQuality.Mythic;
            }
        }
        _onUpgradeLevel(equips, isSealRare);
    }

    public void ShowSelectedEquip(InventoryCell cellEquip)
    {
        int item = cellEquip.Index;
        if (item >= listFilter.Count)
            return;

        // Toggles first, then reverts a new pick while the preview is at the maximum level, so
        // unpicking always goes through.
        listSelected[item] = !listSelected[item];
        if (listSelected[item] && isMaxLevelExceeded)
        {
            listSelected[item] = false;
            string mess = TextData.getClientText(170);
            GameUI.Instance.ShowMessage(TextData.getClientText(89), mess, null);
            return;
        }

        int row = item / EQUIP_PER_ROW;
        int collum = item % EQUIP_PER_ROW;
        InventoryRow cellRow = m_tableView.GetCellAtRow(row) as InventoryRow;
        cellRow.cells[collum].RefreshSelected(listSelected[item]);
        RefreshProgress();
    }

    public void Refresh()
    {
        // At or above the maximum level the dialog closes instead of drawing the bars.
        if (equipment.Level >= DataHelper.SealLevelMax(equipment))
        {
            dialogAnim.Close();
            return;
        }

        int level = equipment.Level;
        SealExpTreeInfo sealExpTreeInfo = SealExpTreeInfo.mapInfo[level];
        SealExpTreeInfo sealExpTreeInfoNext = SealExpTreeInfo.mapInfo[level + 1];


        // Progress within the current level: with thresholds of 100 at this level and 250 at the
        // next and a TotalExp of 160, the bar shows 60 / 150 = 0.4.
        int currentExp = equipment.TotalExp - sealExpTreeInfo.Exp;
        int needExp = sealExpTreeInfoNext.Exp - sealExpTreeInfo.Exp;
        barExp.value = (float)currentExp / needExp;

        ClientModel ClientData = GameFlow.Instance.ClientModel;
        listFilter = new List<Equipment>(ClientData.Inventory.Equipments.Dictionary.Values);
        // Candidates are every inventory item except the seal itself and any item with a nonzero
        // Geme1, Geme2 or Geme3; non-seal equipment stays in and is valued by a different formula
        // in RefreshProgress.
        listFilter.RemoveAll(item => item.Geme1 > 0 || item.Geme2 > 0 || item.Geme3 > 0 || item == equipment);

        // Orders by quality, then level, then star, each highest first.
        listFilter.Sort((Equipment x, Equipment y) =>
            x.Quality == y.Quality ?
                (x.Level == y.Level ? (x.Star == y.Star ? y.Level.CompareTo(x.Level) : y.Star.CompareTo(x.Star))
                    : y.Level.CompareTo(x.Level))
                : y.Quality.CompareTo(x.Quality));

        // A fresh array clears all picks, because indices shift with the rebuilt list.
        listSelected = new bool[listFilter.Count];

        m_tableView.ReloadData();
        RefreshProgress();
    }

    void RefreshProgress()
    {
        int addExp = 0;
        int toExp = equipment.TotalExp;
        for (int i = 0; i < listSelected.Length; i++)
        {
            if (listSelected[i])
            {
                if (listFilter[i].EquipmentInfo.Type == (int)EquipmentType.Seal)
                {
                    addExp += DataHelper.SealUpgradeLevelMaterialSealExp(listFilter[i]);
                }
                else
                {
                    addExp += DataHelper.SealUpgradeLevelMaterialEquipExp(listFilter[i]);
                }
            }
        }

        bool isWillLevelUp = false;
        int levelOld = equipment.Level;
        int maxLevelExp = DataHelper.SealLevelMax(equipment);
        int level = levelOld;
        barExpBonus.gameObject.SetActive(addExp > 0);
        if (addExp > 0)
        {
            toExp += addExp;
            // Experience is capped at the threshold of the maximum level, so surplus from extra
            // materials neither raises the level nor adds to the gold cost below.
            toExp = Mathf.Min(toExp, SealExpTreeInfo.mapInfo[maxLevelExp].Exp);
            // Walks up while the capped total reaches the next threshold: at level 3 with
            // thresholds of 250 for level 4, 400 for level 5 and 500 for level 6 and a total of
            // 420, it stops at level 5.
            for (; level < maxLevelExp; level++)
            {
                SealExpTreeInfo nextLevelInfo = SealExpTreeInfo.mapInfo[level + 1];
                if (toExp < nextLevelInfo.Exp)
                {
                    break;
                }
            }

            isWillLevelUp = level > levelOld;

            // At level 50 the bonus bar is set full without reading a next row.
            if (level == 50)
            {
                barExpBonus.value = 1;
            }
            else
            {
                SealExpTreeInfo currentLevelInfo = SealExpTreeInfo.mapInfo[level];
                SealExpTreeInfo nextLevelInfo = SealExpTreeInfo.mapInfo[level + 1];
                int currentExp = toExp - currentLevelInfo.Exp;
                int needExp = nextLevelInfo.Exp - currentLevelInfo.Exp;
                barExpBonus.value = (float)currentExp / needExp;
            }
        }

        upgradedLevel.text = !isWillLevelUp ? level.ToString() : string.Format("<color=#00ff00>{0}</color>", level);
        // When the level would rise, the current-level bar is hidden and only the bonus bar,
        // measured within the new level, remains.
        barExp.gameObject.SetActive(!isWillLevelUp);
        isMaxLevelExceeded = level == maxLevelExp;

        ClothesStarInfo starInfo = DataHelper.GetEquipStarInfo(equipment);
        SealQualityInfo sealQualityInfo = SealQualityInfo.mapInfo[equipment.Quality];
        // The cell previews the seal at the reached level; the last argument is true only when the
        // owner's kingdom matches the seal's kingdom.
        equipmentCell.ShowSeal(equipment.EquipmentInfo, starInfo, level, equipment.SealEnchantLevel,
            sealQualityInfo, false, heroKingdomId == equipment.SealKingdom);

        int diffExp = toExp - equipment.TotalExp;
        // Gold is charged only for experience gained after the cap; with nothing picked the cost
        // is 0.
        long needGold = diffExp <= 0 ? 0 : DataHelper.CostGoldUpgradeSeal(diffExp, GameFlow.Instance.ClientModel);
        UIHelper.SetCost(needGold, GameFlow.Instance.ClientModel.RealGold(), costGold);
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Rows of four, rounded up: 10 items give 3 rows.
        return Mathf.CeilToInt((float)listFilter.Count / EQUIP_PER_ROW);
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        float height = (m_cellPrefab.transform as RectTransform).rect.height;
        return height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as InventoryRow;

        if (cell == null)
        {
            cell = Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }

        // Fills the row's first slot, clears the rest, then fills further slots until the list
        // ends; with 10 items, row 2 starts at index 8 and gets 8 and 9, leaving two empty slots.
        int item = row * EQUIP_PER_ROW;
        cellData[0] = listFilter[item];
        cellSelected[0] = listSelected[item];
        System.Array.Clear(cellData, 1, EQUIP_PER_ROW - 1);
        System.Array.Clear(cellSelected, 1, EQUIP_PER_ROW - 1);

        bool isEnd = (item + 1) > listFilter.Count - 1;
        for (int i = 1; !isEnd && i < EQUIP_PER_ROW; i++)
        {
            cellData[i] = isEnd ? null : listFilter[item + i];
            cellSelected[i] = isEnd ? false : listSelected[item + i];

            isEnd = isEnd || ((item + i + 1) > listFilter.Count - 1);
        }

        cell.Show(row, cellData, cellSelected);
        return cell;
    }
}
