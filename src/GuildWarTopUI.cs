/*
 * Shows the points ranking of the player's guild or the enemy guild in a guild war battle,
 * switched by two toggles. The caller supplies the cached member lists and their versions, keyed
 * by guild id. Each tab first shows the cached list, then calls dataSource.PullTop with the stored
 * version. A successful reply that carries data writes the new list and version back into the
 * caller's dictionaries. The table always reads listMembers, which the tabs swap.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Tacticsoft;
using System.Collections.Generic;

public class GuildWarTopUI : UIController, ITableViewDataSource
{
    public Image guildIcon;
    public Image enemyIcon;
    public TableView m_tableView;
    public GuildWarTopRow m_cellPrefab;
    public Toggle toogleMyGuild;
    public Toggle toggleEnemyGuild;
    
    
    DialogAnim dialogAnim;
    List<GuildMember> listMembers;
    /// <summary>
    /// True when the player is on team A; MyGuildId and EnemyGuildId turn this into the battle's
    /// TeamA or TeamB id.
    /// </summary>
    bool _isTeamA;

    int _battleId;
    GuildWarMapModel _battleData;
    Dictionary<int, int> _topVersion;
    Dictionary<int, SyncArrayObject<GuildMember>> _topData;
    GuildWarBattleDataSource dataSource;
    /// <summary>
    /// Starts false and is set at the end of Show; the my-guild tab pulls only while it is true.
    /// </summary>
    bool needLoadMyGuild;
    
    private int MyGuildId
    {
        get { return _isTeamA ? _battleData.TeamA : _battleData.TeamB; }
    }
    private int EnemyGuildId
    {
        get { return _isTeamA ? _battleData.TeamB : _battleData.TeamA ; }
    }

    public void Show(bool playerIsTeamA, int battleId, GuildWarMapModel battleData
                    , GuildWarBattleDataSource source, Dictionary<int,int> version
                    , Dictionary<int, SyncArrayObject<GuildMember>> topData, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _isTeamA = playerIsTeamA;
        _battleData = battleData;
        _topVersion = version;
        _topData = topData;
        _battleId = battleId;
        dataSource = source;

        // _topData must already hold an entry for the player's guild id.
        listMembers = _topData[MyGuildId].OriginalValues;
        m_tableView.dataSource = this;
        m_tableView.ReloadData();

        guildIcon.sprite = _isTeamA ? dataSource.GetTeamAIcon(_battleData) : dataSource.GetTeamBIcon(_battleData);
        enemyIcon.sprite = !_isTeamA ? dataSource.GetTeamAIcon(_battleData) : dataSource.GetTeamBIcon(_battleData);
        // This call runs before needLoadMyGuild is set, so on the first Show it only styles the
        // tab and icons without pulling; pulls for the player's guild come from later tab changes.
        if (toogleMyGuild.isOn) OnTabChanged(toogleMyGuild);
        needLoadMyGuild = true;

    }

    /// <summary>
    /// Called for each toggle as it changes. The toggle turned on gets its highlighted sprite and
    /// the one turned off gets its disabled sprite, each resized to its sprite.
    /// </summary>
    public void OnTabChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            toggle.image.SetNativeSize();

            // The selected guild's icon keeps the default material, and the other icon turns
            // grayscale.
            if (toggle == toogleMyGuild)
            {
                guildIcon.material = CaldaRenAssets.UIDefaultMaterial;
                enemyIcon.material = CaldaRenAssets.GrayscaleMaterial;
                if (needLoadMyGuild)
                {
                    int guildId = MyGuildId;
                    listMembers = _topData[guildId].OriginalValues;
                    m_tableView.ReloadData();
                    // _topVersion needs an entry for both guild ids, since the pull sends the
                    // stored version.
                    dataSource.PullTop(_battleId, guildId, _topVersion[guildId], response =>
                    {
                        if (response.Success)
                        {
                            if (response.TopData != null)
                            {
                                _topData[guildId] = response.TopData;
                                _topVersion[guildId] = response.Version;
                                // A late reply still updates the cache but replaces the shown list
                                // only if this tab is still selected, so it cannot overwrite the
                                // other tab's rows.
                                if (toggle.isOn)
                                {
                                    listMembers = response.TopData.OriginalValues;
                                }
                            }
                            // A successful reply without data keeps the cached list and still
                            // reloads the table.
                            m_tableView.ReloadData();
                        }
                    });
                }
            }
            else if (toggle == toggleEnemyGuild)
            {
                enemyIcon.material = CaldaRenAssets.UIDefaultMaterial;
                guildIcon.material = CaldaRenAssets.GrayscaleMaterial;
                int guildId = EnemyGuildId;
                // With no cached entry for the enemy, the tab shows an empty list until the pull
                // answers.
                if (!_topData.ContainsKey(guildId) || _topData[guildId] == null)
                {
                    listMembers = new List<GuildMember>();
                }
                else
                {
                    listMembers = _topData[guildId].OriginalValues;
                }

                m_tableView.ReloadData();
                dataSource.PullTop(_battleId, guildId, _topVersion[guildId], response =>
                {
                    if (response.Success)
                    {
                        
                        if (response.TopData != null)
                        {
                            _topData[guildId] = response.TopData;
                            _topVersion[guildId] = response.Version;
                            if (toggle.isOn)
                            {
                                listMembers = response.TopData.OriginalValues;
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
            toggle.image.SetNativeSize();
        }
    }

    public void OnTogglePointerEnter(Toggle toggle)
    {
        
    }

    public void OnTogglePointerExit(Toggle toggle)
    {
        
    }

    #region Framework
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
    #endregion

    #region ITableViewDataSource
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return listMembers.Count;
    }
    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row shares the prefab's height.
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }
    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        // Reuses a cell with the prefab's identifier, or creates and activates a new one.
        GuildWarTopRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as GuildWarTopRow;
        if (cell == null)
        {
            cell = Instantiate(m_cellPrefab) as GuildWarTopRow;
            cell.gameObject.SetActive(true);
        }
        cell.Show(row, listMembers[row]);

        return cell;
    }
    #endregion
}
