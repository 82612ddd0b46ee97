/*
 * Shows the guild research list and the guild's point and coin balances, acting as both the
 * table's data source and the delegate that each research cell calls back into. Show fixes the
 * research ids as 1 to 11, then Refresh copies the guild's experience and level maps and the point
 * balances. Cells query Level, LevelMax, ExpSum and ExpOfLevel and report spending through
 * StartUseItem, RefreshUsed and EndUseItem. The isUpgrading flag runs from StartUseItem until the
 * network reply and keeps OnUIRefresh from reloading server data meanwhile.
 */
using System;
using System.Collections.Generic;
using TMPro;
using Tacticsoft;
using UnityEngine;

public class LMResearchUI : UIController, ITableViewDataSource, LMResearchItemDelegate
{
    public TextMeshProUGUI guildPoints;
    public TextMeshProUGUI guildCoins;
    public TableView m_tableView;
    public LMResearchCell m_cellPrefab;
    DialogAnim dialogAnim;
    /// <summary>
    /// Version of the experience map at the last Refresh; OnUIRefresh compares against it so data
    /// is reloaded only after the map changes.
    /// </summary>
    int versionResearch;
    SyncMapPrimitive<int> researchExps;
    SyncMapPrimitive<int> researchLevels;
    List<int> researchIds;
    int availablePoints;
    int availableCoints;
    bool isUpgrading = false;

    public void Show(Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        researchIds = new List<int>();
        for (int i = 1; i <= 11; i++)
        {
            researchIds.Add(i);
        }
        m_tableView.dataSource = this;
        Refresh();
        RefreshPoints();
    }

    void RefreshPoints()
    {
        guildPoints.text = Utility.StringHelper.FormatNumberDecimal(availablePoints);
        guildCoins.text = Utility.StringHelper.FormatNumberDecimal(availableCoints);
    }

    void Refresh()
    {
        GuildModel guildData = GameFlow.Instance.GuildData;
        researchExps = guildData.ResearchExp;
        versionResearch = researchExps.Version;
        researchLevels = guildData.ResearchLevels;
        var guildPoint = GameFlow.Instance.ClientModel.CommunicationData.GuildPoints;
        availablePoints = guildPoint.Points;
        availableCoints = guildPoint.Coins;
        RefreshPoints();
        m_tableView.ReloadVisible();
    }

    public override void OnUIRefresh()
    {
        if (GameFlow.Instance.ClientModel.CommunicationData.GuildId == 0)
        {
            dialogAnim.Close();
            return;
        }
        // Skipped during an upgrade because Refresh would overwrite the locally adjusted
        // availablePoints and availableCoints with server values before the request completes.
        if (!isUpgrading && versionResearch != researchExps.Version)
        {
            Refresh();
        }
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public int Level(int index)
    {
        int research_id = researchIds[index];
        return researchLevels.Get(research_id);
    }

    public int LevelMax(int index)
    {
        int research_id = researchIds[index];
        if (research_id == 1) return 10;
        int max_level = researchLevels.Get(1);
        return max_level;
    }

    public long ExpSum(int index)
    {
        int research_id = researchIds[index];
        return researchExps.Get(research_id);
    }

    public int ExpOfLevel(int level, int index)
    {
        int research_id = researchIds[index];
        // The array is indexed by level; a level past its end, such as 10 in a ten-entry array,
        // yields 0.
        int[] needs = DataHelper.FindLMRExpTree(research_id);
        if (level < needs.Length)
            return needs[level];
        return 0;
    }

    public int GetPoints()
    {
        return availablePoints;
    }

    public int StartUseItem(int index)
    {
        isUpgrading = true;
        return 1;
    }

    public void EndUseItem(int amount, int index)
    {
        int research_id = researchIds[index];
        // The flag is cleared whatever the outcome, but only a failed reply calls Refresh to
        // resync the balances RefreshUsed changed locally.
        GameFlow.Instance.NET_LMResearch(research_id, amount, (bool success) => {                       
            isUpgrading = false;
            if (!success)
                Refresh();
        });
    }

    public void RefreshUsed(int amount)
    {
        // Points fall and coins rise by the same amount, so 50 points and 10 coins become 40 and
        // 20 after spending 10.
        availablePoints -= amount;
        availableCoints += amount;
        RefreshPoints();
    }

    #region TableView handlers
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return researchIds.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        LMResearchCell cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as LMResearchCell;

        // Only newly created cells get the delegate; reused cells keep the one set when they were
        // first built.
        if (cell == null)
        {
            cell = Instantiate(m_cellPrefab);
            cell.SetResearchDelegate(this);
            cell.gameObject.SetActive(true);
        }

        int research_id = researchIds[row];

        cell.Show(row, research_id, researchLevels.Get(research_id));

        return cell;
    }
    #endregion
}
