/*
 * Shows one page of guilds in a TableView and lets the player page through them, create a guild,
 * or send and cancel join requests. Show, or a page fetch, hands a list to RefreshList, which
 * stores it in _guildList, recomputes numPages from the total count and reloads the table. The
 * table then pulls its rows back through the ITableViewDataSource methods. NextPage and PrevPage
 * move currentPage first and then request that page from the server, six guilds per page. Row
 * buttons pass their GuildRow, whose Index selects the entry in _guildList.
 */
using UnityEngine;
using System.Collections.Generic;
using Tacticsoft;

public class GuildListUI : UIGroup, ITableViewDataSource
{
    /// <summary>
    /// Page size sent with every page request, and also the divisor used to compute numPages.
    /// </summary>
    public const int NUM_GUILDS_PER_PAGE = 6;

    public TableView m_tableView;
    public GuildRow m_cellPrefab;

    /// <summary>
    /// When true, every row is drawn as if no request had been sent, whatever CommunicationData
    /// holds.
    /// </summary>
    public bool viewOnly;

    private List<GuildModel> _guildList;

    int numPages;
    int currentPage;

    public void Clean()
    {
        _guildList = null;
    }

    public void Show(List<GuildModel> listGuilds, int guildCount)
    {
        _guildList = listGuilds;
        currentPage = 0;

        // The data source is set before RefreshList so that its ReloadData reads this object's
        // list.
        m_tableView.dataSource = this;
        RefreshList(listGuilds, guildCount);
    }

    public void Search()
    {

    }

    public void CreateNew()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<CreateGuildUI>("UI/CreateGuildUI", (createUI) => {
            createUI.Show((guildName, guildType) => {
                // The create dialog is released and the guild screen shown only on success; on
                // failure the dialog stays open.
                GameFlow.Instance.NET_CreateGuild(guildName, guildType, (success) => {
                    if (success) {
                        GameUI.Instance.ReleaseUI(createUI, true);
                        GameFlow.Instance.ShowGuildUI();
                    }
                });

            }, () => {
                GameUI.Instance.ReleaseUI(createUI, true);
            });
        });
    }

    public void NextPage()
    {
        // currentPage is zero-based, so the last page is numPages - 1.
        if (currentPage < numPages - 1)
        {
            currentPage ++;

            GameFlow.Instance.NET_FetchGuildList(currentPage, NUM_GUILDS_PER_PAGE, (response) => {
                if (response.Success) {
                    RefreshList(response.ListGuild.OriginalValues, response.BoardSize);
                }
            });
        }
    }

    public void PrevPage()
    {
        if (currentPage > 0)
        {
            currentPage --;

            GameFlow.Instance.NET_FetchGuildList(currentPage, NUM_GUILDS_PER_PAGE, (response) => {
                if (response.Success) {
                    RefreshList(response.ListGuild.OriginalValues, response.BoardSize);
                }
            });
        }
    }

    public void JoinGuild(GuildRow cell)
    {
        // The same button toggles: an existing request is cancelled, otherwise a join request is
        // sent. ReloadVisible then redraws the rows so their join state is read again.
        bool requestSent = GameFlow.Instance.ClientModel.CommunicationData.IsSentRequest(_guildList[cell.Index].Id);
        if (requestSent)
        {
            GameFlow.Instance.NET_CancelRequestGuild(_guildList[cell.Index].Id, (success) => {
                if (success) {
                    m_tableView.ReloadVisible();
                }
            });
        }
        else 
        {
            GameFlow.Instance.NET_JoinGuild(_guildList[cell.Index].Id, (succes) => {
                if (succes)
                {
                    m_tableView.ReloadVisible();
                }
            });
        }
    }

    public void RefreshList(List<GuildModel> guildList, int guildCount)
    {
        _guildList = guildList;
        // Rounds up, so 13 guilds give 13 / 6 = 2.17 and therefore 3 pages. The clamp keeps
        // currentPage in range when the total shrinks. With a count of 0 it becomes -1, and then
        // neither NextPage nor PrevPage fetches.
        numPages = Mathf.CeilToInt(guildCount / (float)NUM_GUILDS_PER_PAGE);
        currentPage = Mathf.Min(currentPage, numPages - 1);
        m_tableView.ReloadData();
    }

    #region ITableViewDataSource

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return _guildList.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row uses the prefab's height.
        RectTransform rowTransform = m_cellPrefab.transform as RectTransform;
        return rowTransform.rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // A recycled cell is reused when the table has one; otherwise a new copy of the prefab is
        // made and activated.
        GuildRow cell = tableView.GetReusableCell (m_cellPrefab.reuseIdentifier) as GuildRow;
        if (cell == null)
        {
            cell = GameObject.Instantiate (m_cellPrefab);
            cell.gameObject.SetActive(true);
        }
        cell.Show (row, _guildList[row], !viewOnly ? GameFlow.Instance.ClientModel.CommunicationData.IsSentRequest(_guildList[row].Id) : false);
        return cell;
    }

    #endregion
}
