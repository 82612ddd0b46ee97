/*
 * Lists guild war rooms one server page at a time in a TableView and lets the player act on them
 * according to their guild rank. Show resets to page 0 and passes the first page to RefreshList.
 * Every later change refetches the current page through NET_FetchGuildWarRooms and feeds the reply
 * back into RefreshList: paging, creating, accepting or destroying a room, or a new war end time
 * seen in OnUIRefresh. RefreshGuild caches the player's func value, which the buttons and idle
 * cells share. It also stores the versions that OnUIRefresh compares on each refresh to decide
 * when to rebuild the guild panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;
using System.Collections.Generic;

public class GuildWarRoomUI : UIController, ITableViewDataSource
{
    /// <summary>
    /// Page size sent with every room fetch, and the divisor that turns the server's total room
    /// count into a page count.
    /// </summary>
    public const int NUM_ROOMS_PER_PAGE = 7;

    public GameObject objGroupGuild;
    public Image guildIcon;
    public TextMeshProUGUI guildName;
    public TextMeshProUGUI guildPower;
    public GrayscaleButton objRegister;
    public GameObject objSetupTitle;
    public GameObject objSetupForces;
    public TableView m_tableView;
    public GuildWarRoomIdleCell m_cellPrefabIdle;
    public GuildWarRoomPlayingCell m_cellPrefabPlaying;
    public GameObject objNotifyForces;

    DialogAnim dialogAnim;

    /// <summary>
    /// Rooms of the current page only, as returned by the last fetch; table rows and cell Index
    /// values point into this list.
    /// </summary>
    List<GuildWarRoomModel> _roomList;
    /// <summary>
    /// At least 1 after any RefreshList, so the paging bounds hold even when there are no rooms.
    /// </summary>
    int numPages;
    int currentPage;
    /// <summary>
    /// Version snapshots taken in RefreshGuild; OnUIRefresh does nothing while versionGuild is 0
    /// and otherwise rebuilds the guild panel when either snapshot differs from the current model.
    /// </summary>
    int versionGuild;
    int versionForces;
    GuildModel _guildData;
    /// <summary>
    /// The player's func value: 0 with no guild, 1 with a guild whose data is not loaded, else what
    /// GetFuncOfMember returns; only 2 and 3 unlock the leader controls and idle-cell actions.
    /// </summary>
    int myFunc;

    /// <summary>
    /// Second entry of BattleData.GuildWarTime as last seen; a different value in OnUIRefresh
    /// triggers a room refetch.
    /// </summary>
    long battleStopAt;


    //----------------------------------------------------
    public void Show(List<GuildWarRoomModel> roomList, int roomCount, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        RefreshGuild();
        // Page 0 is set before RefreshList, whose clamp would otherwise refetch a page left over
        // from an earlier showing.
        currentPage = 0;
        // The data source must be set before RefreshList calls ReloadData, which asks this object
        // for rows.
        m_tableView.dataSource = this;

        RefreshList(roomList, roomCount);
    }

    /// <summary>
    /// Handles a tap on a room cell. In a room without an opponent (ClientId 0), the host guild's
    /// leader destroys it, and a leader of another guild may accept it after a power update; a
    /// player whose func is neither 2 nor 3 gets no action. In a room with an opponent, only
    /// members of either guild in it open the battle map.
    /// </summary>
    public void ActionRoom(TableViewCell cell)
    {
        // The cell type decides where the row index comes from; both cell types keep the row they
        // were shown for.
        int idx = 0;
        if (cell is GuildWarRoomPlayingCell)
            idx = (cell as GuildWarRoomPlayingCell).Index;
        else
            idx = (cell as GuildWarRoomIdleCell).Index;

        GuildWarRoomModel roomData = _roomList[idx];
        int guildId = GameFlow.Instance.ClientModel.CommunicationData.GuildId;
        // True when the player's guild is either side of the room.
        bool isInRoom = (guildId == roomData.HostId || guildId == roomData.ClientId);

        // auth is replaced by GetFuncOfMember when the player has a guild and its data is loaded;
        // only values 2 and 3 unlock the actions below.
        int auth = (guildId > 0)? 0 : 1;
        if (guildId > 0 && GameFlow.Instance.GuildData != null)
        {
            GuildModel _guildData = GameFlow.Instance.GuildData;
            auth = _guildData.GetFuncOfMember(GameFlow.Instance.ClientModel.IndexModel.UserId);
        }

        // Same test GetCellForRowInTableView uses to choose the idle cell.
        if (roomData.ClientId == 0) // chua co client
        {
            bool isLeader = auth == 3 || auth == 2;
            if (guildId == roomData.HostId && isLeader)
            {
                // A successful destroy refetches the current page; if that page no longer exists,
                // RefreshList moves back a page and fetches again.
                GameFlow.Instance.NET_DestroyGuildWarRoom(roomData.Id, success =>
                {
                    if (success)
                    {
                        GameFlow.Instance.NET_FetchGuildWarRooms(currentPage, NUM_ROOMS_PER_PAGE, response =>
                        {
                            if (response.Success)
                            {
                                RefreshList(response.ListRoom.OriginalValues, response.BoardSize);
                            }
                        });
                    }
                });
            }
            else if (isLeader)
            {
                // The accept dialog opens only after NET_LMCUpdatePower succeeds; a failure leaves
                // nothing on screen.
                GameFlow.Instance.NET_LMCUpdatePower(success =>
                {
                    if (success)
                    {
                        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<AcceptGuildWarRequestUI>("UI/AcceptGuildWarRequestUI", (acceptUI) =>
                        {
                            acceptUI.Show(roomData, (power) =>
                            {
                                // The dialog hands back the chosen power, which is sent with the
                                // room id; on failure the dialog is not closed, so the player can
                                // try again.
                                GameFlow.Instance.NET_AcceptGuildWarRequest(roomData.Id, power, success2 =>
                                {
                                    if (success2)
                                    {
                                        GameFlow.Instance.NET_FetchGuildWarRooms(currentPage, NUM_ROOMS_PER_PAGE, response =>
                                        {
                                            if (response.Success)
                                            {
                                                RefreshList(response.ListRoom.OriginalValues, response.BoardSize);
                                            }
                                        });
                                        // Close runs right after the refetch starts, not inside
                                        // its callback, so the dialog does not wait for the list.
                                        acceptUI.Close();
                                    }
                                });
                            }, () =>
                            {
                                // Dismiss callback: the unlock call runs before the dialog is
                                // released.
                                GameFlow.Instance.NET_LMCUnlockAction();
                                GameUI.Instance.ReleaseUI(acceptUI);
                            });
                        });
                    }
                });
            }
            
        }
        else
        {
            if (isInRoom)
            {
                // The map is fetched by BattleData.LMC_RoomId, not by the tapped room's id, and
                // the GuildWar state is pushed only after the map loads.
                GameFlow.Instance.NET_Get_LMCMap(GameFlow.Instance.ClientModel.BattleData.LMC_RoomId, 0, success =>
                {
                    if (success)
                    {
                        GameFlow.Instance.PushGameState(GameFlow.GameState.GuildWar);
                    }
                });
            }
        }

    }

    public void NextPage()
    {
        // Pages run from 0 to numPages - 1: 15 rooms give 3 pages, so NextPage stops at page 2.
        // The index moves before the fetch and stays moved if the fetch fails.
        if (currentPage < numPages - 1)
        {
            ++currentPage;

            GameFlow.Instance.NET_FetchGuildWarRooms(currentPage, NUM_ROOMS_PER_PAGE, response =>
            {
                if (response.Success)
                {
                    RefreshList(response.ListRoom.OriginalValues, response.BoardSize);
                }
            });
        }
    }

    public void PrevPage()
    {
        // Stops at page 0; as in NextPage, the index changes even if the fetch then fails.
        if (currentPage > 0)
        {
            --currentPage;
            GameFlow.Instance.NET_FetchGuildWarRooms(currentPage, NUM_ROOMS_PER_PAGE, response =>
            {
                if (response.Success)
                {
                    RefreshList(response.ListRoom.OriginalValues, response.BoardSize);
                }
            });
        }
    }

    public void Register()
    {
        // Follows the same flow as accepting a room. NET_LMCUpdatePower must succeed first. The
        // dialog then returns a start time and power for NET_CreateGuildWarRoom. Success refetches
        // the page and closes the dialog, failure leaves it open, and dismissal calls
        // NET_LMCUnlockAction before releasing it.
        GameFlow.Instance.NET_LMCUpdatePower(success =>
        {
            if (success)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<RegisterGuildWarUI>("UI/RegisterGuildWarUI", (registerUI) =>
                {
                    registerUI.Show((startAt, power) =>
                    {
                        GameFlow.Instance.NET_CreateGuildWarRoom(startAt, power, success2 =>
                        {
                            if (success2)
                            {
                                GameFlow.Instance.NET_FetchGuildWarRooms(currentPage, NUM_ROOMS_PER_PAGE, response =>
                                {
                                    if (response.Success)
                                    {
                                        RefreshList(response.ListRoom.OriginalValues, response.BoardSize);
                                    }
                                });
                                registerUI.Close();
                            }
                        });
                    }, () =>
                    {
                        GameFlow.Instance.NET_LMCUnlockAction();
                        GameUI.Instance.ReleaseUI(registerUI);
                    });
                });
                    
            }
        });

        
    }

    public void ShowHelp()
    {
        GameUI.Instance.ShowMessage(TextData.getClientText(61), TextData.getClientText(56));
    }

    public void ShowGuildWarForce()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SetupGuildWarUI>("UI/SetupGuildWarUI", (setupUI) =>
        {
            // The dialog edits the stored GuildWarForce; the result is sent with
            // Command.SETUP_LMC_FORCE_1, and the dialog closes only on success.
            setupUI.ShowSetup(GameFlow.Instance.ClientModel.BattleData.GuildWarForce,forcesData =>
            {
                GameFlow.Instance.NET_SetupGuildWarForce(forcesData, sucess => { if (sucess) setupUI.Close(); }, Command.SETUP_LMC_FORCE_1);
            }, () =>
            {
                GameUI.Instance.ReleaseUI(setupUI);
            });
        });
    }

    public void ShowSetupTitle()
    {
        // Guild data is fetched first so the title dialog opens on current data; if the fetch
        // fails, no dialog is shown.
        GameFlow.Instance.NET_FetchGuildData(success => 
        {
            if (success)
            {

                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarAssignTitleUI>("UI/GuildWarAssignTitleUI", (setupUI) =>
                {
                    setupUI.Show(() =>
                    {
                        // On close the dialog is released before NET_ListenGuildSync is called.
                        GameUI.Instance.ReleaseUI(setupUI);
                        GameFlow.Instance.NET_ListenGuildSync(1, false);
                    });

                });
            }
        
        });
    }
    //----------------------------------------------------
    void RefreshGuild()
    {
        int guildId = GameFlow.Instance.ClientModel.CommunicationData.GuildId;

        _guildData = GameFlow.Instance.GuildData;
        // A member of a guild whose data is not loaded gets myFunc 1, which hides the leader
        // controls; once the data loads, a func of 2 or 3 shows them.
        myFunc = (guildId <= 0) ? 0 : 1;
        if (_guildData != null)
        {
            myFunc = _guildData.GetFuncOfMember(GameFlow.Instance.ClientModel.IndexModel.UserId);
        }

        // Leader controls need both a guild and func 2 or 3; the forces button below needs only a
        // guild.
        bool isLeader = (guildId > 0 && (myFunc == 3 || myFunc == 2 ));
        objGroupGuild.SetActive(isLeader);
        objRegister.SetEnableButton(isLeader);
        objSetupTitle.gameObject.SetActive(isLeader);

        objSetupForces.SetActive(guildId > 0);


        // Version, icon, name and power are taken only when guild data exists, so OnUIRefresh
        // stays idle until a nonzero guild version has been stored.
        if (_guildData != null)
        {
            versionGuild = _guildData.Version;
            guildIcon.sprite = UIHelper.GetGuildIcon(_guildData.Icon);
            guildName.text = _guildData.Name;
            guildPower.text = Utility.StringHelper.FormatNumberDecimal(_guildData.Power);
        }

        var clientData = GameFlow.Instance.ClientModel;
        var battleData = clientData.BattleData;
        versionForces = battleData.Version;
        ArmyForceParams guildWarForces = battleData.GuildWarForce;
        int troopSize = battleData.TroopSize;

        int numHeroDeploy = DataHelper.NumDeployHeroes(guildWarForces, clientData);
        // The forces warning shows when the troop size exceeds the number of deployed heroes, e.g.
        // troop size 5 with 3 deployed.
        objNotifyForces.SetActive(troopSize > numHeroDeploy);

        battleStopAt = clientData.BattleData.GuildWarTime[1];
    }
    void RefreshList(List<GuildWarRoomModel> roomList, int roomCount)
    {
        _roomList = roomList;

        // Float division counts a partial page: 15 rooms / 7 = 2.14, rounded up to 3; 0 rooms give
        // 0 pages, which is raised to 1.
        numPages = Mathf.CeilToInt(roomCount / (float)NUM_ROOMS_PER_PAGE);
        if (numPages == 0)
            numPages = 1;

        // If the current page no longer exists, e.g. page 2 when the count drops to 14 (2 pages),
        // the page moves to 1 and is refetched. The reply re-enters RefreshList and needs no
        // further clamp.
        int clampedPage = Mathf.Min(currentPage, numPages - 1);
        if (clampedPage != currentPage)
        {
            currentPage = clampedPage;
            GameFlow.Instance.NET_FetchGuildWarRooms(currentPage, NUM_ROOMS_PER_PAGE, response =>
            {
                if (response.Success)
                {
                    RefreshList(response.ListRoom.OriginalValues, response.BoardSize);
                }
            });
        }

        

        // The table reloads with the list just received even when a refetch was started above; a
        // successful refetch reloads it again.
        m_tableView.ReloadData();
    }

    void RefreshGuildRoom()
    {
        var clientData = GameFlow.Instance.ClientModel;
        // Updating battleStopAt first keeps OnUIRefresh from starting another fetch while this one
        // is pending.
        battleStopAt = clientData.BattleData.GuildWarTime[1];

        GameFlow.Instance.NET_FetchGuildWarRooms(currentPage, NUM_ROOMS_PER_PAGE, response =>
        {
            if (response.Success)
            {
                RefreshList(response.ListRoom.OriginalValues, response.BoardSize);
            }
        });
    }
    
    #region Framework
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public override void OnUIRefresh()
    {
        // Skipped until RefreshGuild has stored a nonzero guild version.
        if (versionGuild > 0)
        {
            var clientData = GameFlow.Instance.ClientModel;
            int guildId = clientData.CommunicationData.GuildId;

            if (battleStopAt != clientData.BattleData.GuildWarTime[1])
            {
                RefreshGuildRoom();
            }

            _guildData = GameFlow.Instance.GuildData;
           
            // With no guild (id 0), RefreshGuild runs on every call; otherwise it runs only when
            // the guild version or the forces version has changed.
            if (guildId == 0 || versionGuild != _guildData.Version || versionForces != clientData.BattleData.Version)
            {
                RefreshGuild();
            }
        }
    }
    #endregion

    #region ITableViewDataSource
    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Row count is the size of the current page's list.
        return _roomList.Count;
    }
    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        // Every row uses the idle prefab's height, playing rows included.
        return (m_cellPrefabIdle.transform as RectTransform).rect.height;
    }
    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        GuildWarRoomModel roomData = _roomList[row];

        // A room with no opponent gets the idle cell, which is also told whether myFunc is 2 or 3;
        // other rooms get the playing cell. A new instance is created and activated only when the
        // table has no reusable cell with that identifier.
        if (roomData.ClientId == 0)
        {
            GuildWarRoomIdleCell cell = tableView.GetReusableCell(m_cellPrefabIdle.reuseIdentifier) as GuildWarRoomIdleCell;
            if (cell == null)
            {
                cell = Instantiate(m_cellPrefabIdle) as GuildWarRoomIdleCell;
                cell.gameObject.SetActive(true);
            }
            cell.Show(row, roomData, myFunc == 3 || myFunc == 2);

            return cell;
        }
        else
        {
            GuildWarRoomPlayingCell cell = tableView.GetReusableCell(m_cellPrefabPlaying.reuseIdentifier) as GuildWarRoomPlayingCell;
            if (cell == null)
            {
                cell = Instantiate(m_cellPrefabPlaying) as GuildWarRoomPlayingCell;
                cell.gameObject.SetActive(true);
            }
            cell.Show(row, roomData);

            return cell;
        }

    }
    #endregion
}
