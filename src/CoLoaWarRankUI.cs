/*
 * Ranking dialog with three tabs: top guilds, top attacking members and top defending members.
 * Each tab caches its own list and version, and listElements points at whichever list the table
 * currently renders. Switching tabs shows the cached list at once, then pulls fresh data. A
 * successful reply with data replaces that tab's cache and version, and becomes the displayed list
 * only if the same tab is still selected. CellPrefab and GetCellForRowInTableView both branch on
 * selectedToggle, so row height and cell type always match the active tab.
 */
using Tacticsoft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Utility;

public class CoLoaWarRankUI : UIController, ITableViewDataSource
{
    public Toggle toggleTopGuild;
    public Toggle toggleTopMemberAtk;
    public Toggle toggleTopMemberDef;

    public TableView m_tableView;
    public GuildRow m_cellPrefabGuild;
    public GuildWarTopRow m_cellPrefabMember;

    DialogAnim dialogAnim;

    /// <summary>
    /// Per-tab caches. listElements aliases one of them and is the only list the table reads.
    /// </summary>
    SyncArrayObject<ArenaTopElement> listGuilds;
    SyncArrayObject<ArenaTopElement> listAtkMembers;
    SyncArrayObject<ArenaTopElement> listDefMembers;
    SyncArrayObject<ArenaTopElement> listElements;

    /// <summary>
    /// Last version received for each tab, passed back with the next pull request.
    /// </summary>
    int versionGuilds;
    int versionAtkMembers;
    int versionDefMembers;
    /// <summary>
    /// Gates the guild pull in OnTabChanged. It starts false and is set true at the end of Show.
    /// </summary>
    bool needLoadGuilds;
    int battleId;
    Toggle selectedToggle;

    /// <summary>
    /// Prefab used to measure row height: the guild row for the guild tab, and the member row for
    /// either member tab.
    /// </summary>
    TableViewCell CellPrefab
    {
        get
        {
            if(selectedToggle == toggleTopGuild)
            {
                return m_cellPrefabGuild;
            }
            return m_cellPrefabMember;
        }
    }

    public void Show(int roomId,SyncArrayObject<ArenaTopElement> guilds, int version, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        battleId = roomId;
        // The guild list passed in is shown immediately; both member caches start empty for this
        // room.
        listElements = listGuilds = guilds;
        versionGuilds = version;
        listAtkMembers = new SyncArrayObject<ArenaTopElement>();
        listDefMembers = new SyncArrayObject<ArenaTopElement>();
        m_tableView.dataSource = this;
        // This runs before needLoadGuilds is set in this call. The guild pull therefore depends on
        // the flag's value left by an earlier Show, and on the first Show this call only selects
        // the tab.
        if(toggleTopGuild.isOn)
        {
            OnTabChanged(toggleTopGuild);
        }
        needLoadGuilds = true;
        m_tableView.ReloadData();
    }

    public void OnTabChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            selectedToggle = toggle;
            // The selected tab uses its highlighted sprite, and deselected tabs switch to the
            // disabled sprite in the else branch.
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            if(toggle == toggleTopGuild && needLoadGuilds)
            {
                // Get from cache or REST
                listElements = listGuilds;
                m_tableView.ReloadData();
                // The reply lands asynchronously. Until then the cached guild list stays visible.
                GameFlow.Instance.NET_COLOA_PullTop(battleId, 10, versionGuilds, (response) =>
                {
                    if(response.Success)
                    {
                        // A successful reply without TopData keeps the cached list and version and
                        // only reloads the table.
                        if(response.TopData != null)
                        {
                            listGuilds = response.TopData;
                            // The user may have switched tabs while the request was pending; the
                            // cache still updates, but the displayed list stays unchanged.
                            if(selectedToggle == toggle)
                            {
                                listElements = listGuilds;
                            }
                            versionGuilds = response.Version;
                        }
                        m_tableView.ReloadData();
                    }
                });
            }
            else if(toggle == toggleTopMemberAtk || toggle == toggleTopMemberDef)
            {
                // Get from cache or REST
                var isAtk = toggle == toggleTopMemberAtk;
                // Shows the cached member list for this side right away, which is empty on the
                // first visit after Show.
                listElements = isAtk ? listAtkMembers : listDefMembers;
                m_tableView.ReloadData();
                // The pull type and the cached version are chosen per side, and isAtk is captured
                // so the reply updates the matching cache.
                var roundType = isAtk ? (int)ColoaRoundProxy.CLPullTopType.TopMemberAtk : (int)ColoaRoundProxy.CLPullTopType.TopMemberDef;
                var version = isAtk ? versionAtkMembers : versionDefMembers;
                GameFlow.Instance.NET_COLOA_PullTop(battleId, roundType, version, (response) =>
                {
                    if(response.Success)
                    {
                        if(response.TopData != null)
                        {
                            if(isAtk)
                            {
                                listAtkMembers = response.TopData;
                                // Applied to the display only if this member tab is still selected
                                // when the reply arrives.
                                if(selectedToggle == toggle)
                                {
                                    listElements = listAtkMembers;
                                }
                                versionAtkMembers = response.Version;
                            }
                            else
                            {
                                listDefMembers = response.TopData;
                                if(selectedToggle == toggle)
                                {
                                    listElements = listDefMembers;
                                }
                                versionDefMembers = response.Version;
                            }
                        }
                        m_tableView.ReloadData();
                    }
                });
            }
        }
        else
        {
            toggle.image.sprite = toggle.spriteState.disabledSprite;
        }
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    #region ListView Delegate
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // A null list yields zero rows instead of throwing.
        return listElements != null ? listElements.Count : 0;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (CellPrefab.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // The guild tab uses guild rows; any other selection, including none yet, uses member
        // rows.
        if (selectedToggle == toggleTopGuild)
        {
            var cell = tableView.GetReusableCell(m_cellPrefabGuild.reuseIdentifier) as GuildRow;
            if (cell == null)
            {
                cell = Instantiate(m_cellPrefabGuild);
                cell.gameObject.SetActive(true);
            }
            cell.ShowTop(row, listElements[row]);
            return cell;
        }
        else
        {
            var cell = tableView.GetReusableCell(m_cellPrefabMember.reuseIdentifier) as GuildWarTopRow;
            if (cell == null)
            {
                cell = Instantiate(m_cellPrefabMember);
                cell.gameObject.SetActive(true);
            }
            // The current player's role id is passed so the member row can compare entries against
            // it.
            cell.ShowTop(row, listElements[row], GameFlow.Instance.ClientModel.IndexModel.RoleId);
            return cell;
        }
    }

    #endregion


}
