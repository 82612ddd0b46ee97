/*
 * Runs the in-battle screen of a castle siege: a 57-cell map with pooled soldier figures, castle
 * HP, the top two guilds, timers, usable items, the latest log and chat line, and buttons that
 * open shop, rank, help, chat, log and deploy dialogs. Show stores the session, player and room
 * data, then Init builds the object pools and draws everything once. After that, OnUIRefresh
 * compares stored version counters with the shared models and redraws only the parts that changed.
 * Map changes arrive as numbered move steps; SyncMap turns them into coroutine animations that
 * remove their entries from _lastMove or _nextMove when done, and the Finished coroutines wait for
 * those dictionaries to empty before clearing the waiting flags. The class also answers queries
 * from the notify, shop and log widgets through its data-source members.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using DragonBones;
using System;
using System.Collections.Generic;

/// <summary>
/// Implements four data-source interfaces so that notifyMsg, the shop UI and the logs UI can pull
/// messages, item counts and log text back from this controller. Awake must run before Show,
/// because Show uses the cached DialogAnim.
/// </summary>
public class CoLoaWarBattleUI : UIController, BattleNotifyMsgDataSource, GuildWarLogsDataSource, GuildWarShopDataSource, LMCLogDataSource
{
    /// <summary>
    /// The four top-guild fields are filled by RefreshBattle2TopPoints; each icon's parent object
    /// is hidden when Top2Guilds has too few entries to fill that place.
    /// </summary>
    public UnityEngine.UI.Image _1stGuildIcon;
    public TMPro.TextMeshProUGUI _1stGuildPoints;
    public UnityEngine.UI.Image _2ndGuildIcon;
    public TMPro.TextMeshProUGUI _2ndGuildPoints;

    /// <summary>
    /// Both texts show a "current/peak" pair, written by RefreshPlayerInfo whenever the player
    /// model's Version changes.
    /// </summary>
    public TMPro.TextMeshProUGUI battlePoints;
    public TMPro.TextMeshProUGUI battleStrength;

    /// <summary>
    /// Indexes 0 and 1 are both read, so the array needs at least two images; both get the owner
    /// guild's icon, and both are hidden when OwnerGuildId is not positive.
    /// </summary>
    public UnityEngine.UI.Image[] defGuildIcon;
    public UnityEngine.UI.Slider defHPBar;
    public TMPro.TextMeshProUGUI defHP;
    /// <summary>
    /// Only one of the two reborn timers is used, picked by side through the RebornTimer property;
    /// RefreshWaitingReborn toggles the parent object of the chosen one.
    /// </summary>
    public TMPro.TextMeshProUGUI rebornTimerDef;
    public TMPro.TextMeshProUGUI rebornTimerAtk;

    /// <summary>
    /// Filled by RefreshGame from the client game model, either when its Version changes or when
    /// the periodic refresh time passes.
    /// </summary>
    public TMPro.TextMeshProUGUI cash;
    public TMPro.TextMeshProUGUI turn;
    public TMPro.TextMeshProUGUI gold;
    public TMPro.TextMeshProUGUI food;

    /// <summary>
    /// startingCountdown counts down to StarTime[0] and remainingTime counts down to StarTime[1];
    /// both are written by RefreshTimer and RefreshCountDownStart.
    /// </summary>
    public TMPro.TextMeshProUGUI startingCountdown;
    public TMPro.TextMeshProUGUI remainingTime;

    public TMPro.TextMeshProUGUI latestChatLine;
    /// <summary>
    /// UpdateLatestChat redraws this line whenever GameFlow's chat version moves on.
    /// </summary>
    public ChatLine latestChat;
    /// <summary>
    /// Shows only the newest log entry, picked by the highest Id in RefreshLog.
    /// </summary>
    public LMCLogText battleLog;

    /// <summary>
    /// Exactly one of the two team-setup buttons is active, set in Init from playerIsDef.
    /// </summary>
    public UnityEngine.GameObject objBtnSetupTeamDef;
    public UnityEngine.GameObject objBtnSetupTeamAtk;

    /// <summary>
    /// After Init calls SetDataSource(this), this widget pulls its messages through
    /// PopBattleNotifyMsg.
    /// </summary>
    public GuildBattleNotifyMsg notifyMsg;
    /// <summary>
    /// Accessed through HintMoveStartObject, which picks the hint for the player's side;
    /// UpdatePlayerPos shows it once the battle has started while the player's position is
    /// negative.
    /// </summary>
    public UnityEngine.GameObject objHintMoveStartDef;
    public UnityEngine.GameObject objHintMoveStartAtk;
    /// <summary>
    /// Indexed by cell id from 0 to CELL_NUM - 1, so it must hold at least 57 entries; cells 0, 18,
    /// 19, 37, 38 and 56 are redrawn by RefreshReadyCells.
    /// </summary>
    public System.Collections.Generic.List<CoLoaBattleCell> cells;

    /// <summary>
    /// These scene objects act as templates: Init hands each one to its own ObjectPool, and every
    /// figure or effect on the map comes from those pools.
    /// </summary>
    public CoLoaBattlePlayer battlePlayer;
    public CoLoaCastleLostHpEffect lostHpEffect;
    public DragonBones.UnityArmatureComponent appearEffect;
    public DragonBones.UnityArmatureComponent hitEffect;
    public CoLoaArrowEffect arrowEffect;
    public DragonBones.UnityArmatureComponent defendAuraEffect;
    public DragonBones.UnityArmatureComponent selectedEffect;

    /// <summary>
    /// A marker that SelectItem moves over the icon of the selected targeted item and hides when no
    /// item is selected.
    /// </summary>
    public GameObject objSelectedItem;
    /// <summary>
    /// Item 87 shows in itemNhanSam and item 86 in itemCoVu; the matching buttons are enabled only
    /// while the count is above zero.
    /// </summary>
    public InventoryItemCell itemNhanSam;
    public InventoryItemCell itemCoVu;
    /// <summary>
    /// Show sets these images to the icons of items 84 and 85, the two items that are cast on a
    /// chosen player.
    /// </summary>
    public UnityEngine.UI.Image itemXaTien;
    public UnityEngine.UI.Image itemBaoHo;
    public GrayscaleButton btnNhanSam;
    public GrayscaleButton btnCoVu;

    /// <summary>
    /// itemTimers are refreshed once per second in RefreshTimer; itemReadyTimers are refreshed on
    /// every OnUIRefresh call and are also given the item's two Params values.
    /// </summary>
    public RunningTimerGroup[] itemTimers;
    public RunningReadyItemTimer[] itemReadyTimers;

    /// <summary>
    /// SelectItem reads only the world positions of these objects to place objSelectedItem.
    /// </summary>
    public UnityEngine.GameObject objItemXaTien;
    public UnityEngine.GameObject objItemBaoHo;

    DialogAnim dialogAnim;

    /// <summary>
    /// The shared session model; its per-collection Version values are compared with the counters
    /// below to decide what to redraw.
    /// </summary>
    CoLoaSessionModel _battleData;

    /// <summary>
    /// _playingMap is a clone of _battleData.Cells taken by ApplyMapUpdate. Animations and cell
    /// drawing read this snapshot, which holds still while the live model changes; _battleCellsData
    /// lists its values and is indexed by cell id throughout.
    /// </summary>
    SyncMapModel<ColoaCellModel> _playingMap;
    List<ColoaCellModel> _battleCellsData;
    /// <summary>
    /// A FIFO of castle HP losses: SyncMap appends the step's DecHpOfCastle values, and each player
    /// who reaches home (status 3, or status 4 after its walk) takes the first entry and subtracts
    /// it from hpOfCastle.
    /// </summary>
    readonly List<int> _decHpOfCastle = new List<int>();
    /// <summary>
    /// The move response applied most recently; MoveNextCell reads its NextStepAt to time walks.
    /// </summary>
    CLGetMapResponse _moveInfo = null;
    /// <summary>
    /// _lastMove and _nextMove hold this step's moves keyed by move id. Each animation removes its
    /// own key when it finishes, and FinishedPlayLastMove and FinishedPlayNextMove wait until their
    /// dictionary is empty.
    /// </summary>
    Dictionary<int, CLMoveInfo> _lastMove;
    Dictionary<int, CLMoveInfo> _nextMove;
    TDCModel _playerData;
    int _battleId;
    /// <summary>
    /// These three maps track effects attached to player figures, so that RemovePlayerEffect can
    /// return them to their pools when a figure is stored.
    /// </summary>
    Dictionary<CoLoaBattlePlayer, DragonBones.UnityArmatureComponent> activeSelectedPlayers = new Dictionary<CoLoaBattlePlayer, DragonBones.UnityArmatureComponent>();
    Dictionary<CoLoaBattlePlayer, List<CoLoaArrowEffect>> activeArrowEffects = new Dictionary<CoLoaBattlePlayer, List<CoLoaArrowEffect>>();
    Dictionary<CoLoaBattlePlayer, DragonBones.UnityArmatureComponent> activeAuraEffects = new Dictionary<CoLoaBattlePlayer, DragonBones.UnityArmatureComponent>();
    /// <summary>
    /// Stays null until RefreshDefenseAuraEffects first runs; RefreshTimer reads its Count, so Init
    /// calls RefreshDefenseAuraEffects before RefreshTimer.
    /// </summary>
    List<int> activeBuffPlayers = null;

    private GameObject HintMoveStartObject
    {
        get
        {
            return playerIsDef ? objHintMoveStartDef : objHintMoveStartAtk;
        }
    }

    private TextMeshProUGUI RebornTimer
    {
        get
        {
            return playerIsDef ? rebornTimerDef : rebornTimerAtk;
        }
    }

    /// <summary>
    /// DialogAnim is shown before the fields are set, and onClose is handed over to run on close.
    /// Init must come last because it reads _battleData, _playerData and _battleId.
    /// </summary>
    public void Show(CoLoaSessionModel battleData, TDCModel playerData, int battleId, Action onClose)
    {
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);

        _battleData = battleData;
        _playerData = playerData;
        _battleId = battleId;

        itemXaTien.sprite = UIHelper.GetItemIcon(84);
        itemBaoHo.sprite = UIHelper.GetItemIcon(85);

        Init();
    }

    /// <summary>
    /// Closing goes through DialogAnim, which then runs the onClose handed to Show.
    /// </summary>
    public void Close()
    {
        dialogAnim.Close();
    }

    // For data source
    public int PopBattleNotifyMsg(out string msg)
    {
        // Each call hands over one pending siege notify message through msg.
        return GameFlow.Instance.PopCoLoaWarNotifyMessage(out msg);
    }

    public void StoreLostHpEffect(CoLoaCastleLostHpEffect objEffect)
    {
        // Lost-HP effects return themselves to the pool through this method once their display is
        // over.
        poolLostHpEffect.Store(objEffect);
    }

    private ObjectPool<CoLoaBattlePlayer> poolBattlePlayers;
    private ObjectPool<CoLoaCastleLostHpEffect> poolLostHpEffect;
    private ObjectPool<DragonBones.UnityArmatureComponent> poolAppearEffect;
    private ObjectPool<DragonBones.UnityArmatureComponent> poolHitEffect;
    private ObjectPool<CoLoaArrowEffect> poolArrowEffect;
    private ObjectPool<DragonBones.UnityArmatureComponent> poolDefenseAuraEffect;
    private ObjectPool<DragonBones.UnityArmatureComponent> poolSelectedEffects;

    /// <summary>
    /// Pools are built first because the tile updates below take figures and effects from them.
    /// RefreshDefenseAuraEffects must come before RefreshTimer, which reads activeBuffPlayers.
    /// initialized is set last, so the spawn log in UpdateTitle stays silent during this first
    /// build.
    /// </summary>
    private void Init()
    {
        poolBattlePlayers = new ObjectPool<CoLoaBattlePlayer>(battlePlayer);
        poolLostHpEffect = new ObjectPool<CoLoaCastleLostHpEffect>(lostHpEffect);
        poolAppearEffect = new ObjectPool<DragonBones.UnityArmatureComponent>(appearEffect);
        poolHitEffect = new ObjectPool<DragonBones.UnityArmatureComponent>(hitEffect);
        poolArrowEffect = new ObjectPool<CoLoaArrowEffect>(arrowEffect);
        poolDefenseAuraEffect = new ObjectPool<DragonBones.UnityArmatureComponent>(defendAuraEffect);
        poolSelectedEffects = new ObjectPool<DragonBones.UnityArmatureComponent>(selectedEffect);

        int guildId = GameFlow.Instance.ClientModel.CommunicationData.GuildId;
        // The player is on the defending side only when their guild owns the battle; playerIsDef
        // drives every ally and enemy colour choice.
        playerIsDef = guildId == _battleData.OwnerGuildId;
        // RoleId is passed to every cell's Show as myPlayerName.
        myPlayerName = GameFlow.Instance.ClientModel.IndexModel.RoleId;
        notifyMsg.SetDataSource(this);
        defGuildIcon[0].gameObject.SetActive(_battleData.OwnerGuildId > 0);
        defGuildIcon[1].gameObject.SetActive(_battleData.OwnerGuildId > 0);
        if (_battleData.OwnerGuildId > 0)
        {
            Sprite icon = UIHelper.GetGuildIcon(_battleData.OwnerGuildIcon);
            defGuildIcon[1].sprite = defGuildIcon[0].sprite = icon;
        }
        objBtnSetupTeamDef.SetActive(playerIsDef);
        objBtnSetupTeamAtk.SetActive(!playerIsDef);

        CLGetMapResponse moveInfo = GameFlow.Instance.CoLoaMoveInfo;
        // Clears the HP-decrease list on the shared move response before the first sync.
        moveInfo.DecHpOfCastle.OriginalValues.Clear();

        RefreshUsableItems();
        RefreshPlayerInfo();
        RefreshBattle2TopPoints();
        ApplyMapUpdate();
        UpdatePlayerPos();
        // playMove is false, so tiles are drawn directly without replaying the last step's moves.
        SyncMap(false);
        RefreshDefenseAuraEffects();
        RefreshLog();
        UpdateHpOfCastle();
        // init true forces RefreshCountDownStart to run once, even when the countdown is already
        // over.
        RefreshTimer(true);
        initialized = true;
    }

    void ApplyMapUpdate()
    {
        // Clones the live cells so that animations work against a fixed snapshot while the server
        // keeps updating _battleData.Cells.
        _playingMap = _battleData.Cells.Clone();
        _battleCellsData = new List<ColoaCellModel>(_playingMap.Dictionary.Values);
    }

    /// <summary>
    /// Number of map cells; every loop over cells and every index into cells and _battleCellsData
    /// relies on it.
    /// </summary>
    const int CELL_NUM = 57;
    /// <summary>
    /// Position value that SetupForces requires and that Go passes to the ready dialog.
    /// </summary>
    const int POS_REVIVE = -1;

    /// <summary>
    /// playMove selects between animating the received step and redrawing the tiles directly. The
    /// early returns below leave the snapshot alone; only the later paths clone the cells and start
    /// animations.
    /// </summary>
    private void SyncMap(bool playMove)
    {
        CLGetMapResponse moveInfo = GameFlow.Instance.CoLoaMoveInfo;
        // The step was already applied: only the ready cells and position are redrawn. Recording
        // the cells Version here is what lets OnUIRefresh stop calling SyncMap for this step.
        if (moveInfo.MoveStep == playMoveStep && playMoveStep > 0)
        {
            LogTagManager.Log("CL-SyncMap", "Same move step!");
            tilesVersion = _battleData.Cells.Version;
            RefreshReadyCells();
            UpdatePlayerPos();
            return;
        }
        // Step 0 has no moves to play, so it gets the same light refresh as a repeated step.
        if (moveInfo.MoveStep == 0)
        {
            LogTagManager.Log("CL-SyncMap", "MoveStep == 0!");
            tilesVersion = _battleData.Cells.Version;
            RefreshReadyCells();
            UpdatePlayerPos();
            return;
        }

        // Animations of the previous step are still running. The new step is left for a later
        // call, which comes because tilesVersion and playMoveStep still differ from the model.
        if (waitingPlayMoveCells || waitingPlayMoveNextCells)
        {
            // Continue to play
            RefreshReadyCells();
            return;
        }

        ApplyMapUpdate();

        _moveInfo = moveInfo;
        _nextMove = new Dictionary<int, CLMoveInfo>(_moveInfo.NextMoveInfo.Dictionary);

        // Decrease castle's Hp => Add to UI directly!
        if (playMove)
        {
            // HP losses are queued only when animating, because the home-arrival animations are
            // what consume them.
            _decHpOfCastle.AddRange(_moveInfo.DecHpOfCastle.OriginalValues);
        }

        // If is lost a move step => Refresh all
        if (playMove && playMoveStep > 0 && _moveInfo.MoveStep - playMoveStep != 1)
        {
            playMove = false;
            playMoveStep = _moveInfo.MoveStep;
            LogTagManager.Log("CL-SyncMap", "Move step is lost synced => Force refresh all tiles!!");
        }

        // Check move animations
        if (!playMove
            || (_moveInfo.MoveInfo.Dictionary.Count == 0
                && _moveInfo.NextMoveInfo.Dictionary.Count == 0))
        {
            // This path covers both a forced redraw and a step with no moves. _lastMove is emptied
            // and only next moves may start animating.
            UpdateTiles();
            playMoveStep = _moveInfo.MoveStep;
            UpdatePlayerPos();
            _lastMove = new Dictionary<int, CLMoveInfo>();
            RefreshDefenseAuraEffects();
            PlayNextMove();
        }
        else if (playMove)
        {
            // Wait until all last animations is finished!
            playMoveStep = _moveInfo.MoveStep;
            // The last moves are replayed first to bring figures to this step's positions, and
            // PlayNextMove then starts the walks toward the following step.
            _lastMove = new Dictionary<int, CLMoveInfo>(_moveInfo.MoveInfo.Dictionary);
            PlayLastMove();
            PlayNextMove();
        }
    }

    #region USER ACTIONS
    public void ShowHelp()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<UIController>("UI/CoLoaWarBattleHelpUI", (UIController helpUI) =>
        {
            DialogAnim dialogAnim = helpUI.GetComponent<DialogAnim>();
            // The help dialog is released once its show callback runs.
            dialogAnim.PlayShow(() =>
            {
                GameUI.Instance.ReleaseUI(helpUI);
            });
        });
    }

    public void ShowShop()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarShopUI>("UI/CoLoaWarShopUI", (GuildWarShopUI shopUI) =>
        {
            shopUI.Show(this, () =>
            {
                // Purchases may change item counts, so the item panel is redrawn before the shop
                // is released.
                RefreshUsableItems();
                GameUI.Instance.ReleaseUI(shopUI);
            });
        });
    }

    public void ShowChat()
    {
        // Opening chat without a chat connection only shows a message.
        if (!GameFlow.Instance.NetChatClient.Connected)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(69), null);

            return;
        }

        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ChatUI>("UI/ChatUI", (ChatUI chatUI) =>
        {
            chatUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(chatUI);
            });
        });
    }

    public void ShowRank()
    {
        // The rank UI opens only when the request succeeds; a failed response does nothing here.
        GameFlow.Instance.NET_COLOA_PullTop(_battleId, 10, 0, response =>
        {
            if (response.Success)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<CoLoaWarRankUI>("UI/CoLoaWarRankUI", (CoLoaWarRankUI topUI) =>
                {
                    topUI.Show(_battleId, response.TopData, response.Version, () =>
                    {
                        GameUI.Instance.ReleaseUI(topUI);
                    });
                });
            }
        });
    }

    public void PullScript(int scriptId, int roomId, System.Action<FightingScript> onResponse)
    {
        GameFlow.Instance.NET_COLOA_PullScript(scriptId, roomId, onResponse);
    }

    // For data source - Start
    public int TeamId
    {
        get
        {
            // The shop data source uses the player's guild id as the team id.
            return GameFlow.Instance.ClientModel.CommunicationData.GuildId;
        }
    }

    public SyncMapPrimitive<int> ResBoughtItems
    {
        get
        {
            return _playerData.ResBoughtItems;
        }
    }

    public SyncMapPrimitive<int> CashBoughtItems
    {
        get
        {
            return _playerData.CashBoughtItems;
        }
    }

    public SyncMapPrimitive<int> DelayItems
    {
        get
        {
            return _playerData.DelayItems;
        }
    }

    public SyncMapPrimitive<int> Items
    {
        get
        {
            return _playerData.Items;
        }
    }

    public int CongHuan
    {
        get
        {
            return _playerData.CongHuan;
        }
    }

    public void BuyItem(int shopId, int quantity, int cash, Action<BuyLMCItemResponse> onResponse)
    {
        // Passes the purchase straight to the siege buy request; the caller's callback receives
        // the response.
        GameFlow.Instance.NET_COLOA_BuyItem(shopId, quantity, cash, onResponse);
    }
    // For data source - Ends

    // For log data source - Start
    public Sprite LogIcon(int myGuildId, LMCLog logData)
    {
        return UIHelper.CLLogIcon(myGuildId, logData);
    }

    public string LogText(int myGuildId, LMCLog logData)
    {
        return UIHelper.CLLogText(myGuildId, logData);
    }

    public void ShowLog()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarLogsUI>("UI/GuildWarLogsUI", (GuildWarLogsUI logsUI) =>
        {
            // Passes this controller as both data sources, along with the session's logs.
            logsUI.ShowLogs(_battleId, this, this, _battleData.Logs, true, () =>
            {
                GameUI.Instance.ReleaseUI(logsUI);
            });
        });
    }
    // For log data source - Ends

    public void Go(int id)
    {
        // No deployment is possible before the battle starts.
        if (isCountDownStart)
        {
            return;
        }

        ColoaCellModel destCell = _battleData.Cells[id];
        // Owner 1 belongs to the defender and Owner 2 to the attacker, so each side may only
        // deploy to cells its enemy does not hold.
        if (destCell.Owner == 2 && playerIsDef)
        {
            return;
        }
        if (destCell.Owner == 1 && !playerIsDef)
        {
            return;
        }

        // The cell's reserve is fetched first; the deploy dialog opens only on success.
        GameFlow.Instance.NET_COLOA_FetchDuPhong(id, response =>
        {
            if (response.Success)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<CoLoaWarPlayerReadyUI>("UI/CoLoaWarPlayerReadyUI", (CoLoaWarPlayerReadyUI readyUI) =>
                {
                    // The player still counts as dead while LockTo has not passed; only then is a
                    // reborn cost charged.
                    bool playerIsDied = _playerData.LockTo >= ClientModel.ServerNow;
                    int costCash = 0;
                    int costGold = 0;

                    if (playerIsDied)
                    {
                        // The cost depends on how many seconds after the battle start the player
                        // died, as given by DataHelper.
                        int timeDied = (int)(_playerData.DiedAt - _battleData.StarTime[0]);
                        costCash = DataHelper.CoLoa_CostRebornCash(timeDied);
                        costGold = DataHelper.CoLoa_CostRebornGold(timeDied);
                    }

                    readyUI.Show(_playerData.LockTo, costGold, costCash, response.ListWarriors, _playerData.Position == POS_REVIVE, usedCash =>
                    {
                        // Death status is checked again on confirm, since time has passed while
                        // the dialog was open; cash is charged only when the player chose to pay
                        // with it.
                        bool isReborn = _playerData.LockTo >= ClientModel.ServerNow;
                        GameFlow.Instance.NET_COLOA_XuatChien(id, isReborn, usedCash ? costCash : 0, success =>
                        {
                            if (success)
                            {
                                readyUI.Close();
                                // On success the dialog closes and the position hint is refreshed.
                                UpdatePlayerPos();
                            }
                        });
                    }, () =>
                    {
                        GameUI.Instance.ReleaseUI(readyUI);
                    });
                });
            }
        });
    }

    public void UseItem(int itemId)
    {
        int itemCount = DataHelper.GetItemCount(itemId, this);
        // With no items left, a click either shows a message or, when a targeted item is selected,
        // clears that selection.
        if (itemCount == 0)
        {
            if (!isItemSelected)
            {
                GameUI.Instance.ShowMessage(TextData.getClientText(106), TextData.getClientText(137), null);
            }
            else
            {
                CancelUseItem(itemId);
            }

            return;
        }

        if (isCountDownStart)
        {
            return;
        }

        // Items 87 and 86 are used at once with no target, and only when nothing is selected and
        // their delay has passed. CancelUseItem runs afterwards in every case, so clicking one of
        // them while a targeted item is selected just clears that selection.
        if (itemId == 87 || itemId == 86) // Nhân sâm & Cỏ vu
        {
            if (!isItemSelected)
            {
                if (!CheckCanUseItem(itemId))
                {
                    return;
                }

                GameFlow.Instance.NET_COLOA_UseItem(itemId, null, success =>
                {
                    if (success)
                    {
                        RefreshUsableItems();
                        RefreshPlayerInfo();
                    }
                });
            }

            CancelUseItem(itemId);
        }
        else
        {
            if (!isItemSelected)
            {
                // The cooldown is checked only when nothing is selected, so clicking the selected
                // item again can still deselect it during cooldown.
                if (!CheckCanUseReadyItem(itemId))
                {
                    return;
                }
            }

            // SelectItem toggles the selection, then the matching highlight is drawn: allies for
            // 85, enemies for 84; if the click deselected, all highlights are removed.
            SelectItem(itemId);
            if (isItemSelected)
            {
                if (itemId == 85)  // Bao ho
                {
                    HighLightAllies();
                }
                else if (itemId == 84)  // Xa tien
                {
                    HighLightEnemies();
                }
            }
            else
            {
                HideHighLightPlayers();
            }
        }
    }

    /// <summary>
    /// itemId is not read; every selection and highlight is cleared.
    /// </summary>
    void CancelUseItem(int itemId)
    {
        isItemSelected = false;
        selectedItemId = 0;
        objSelectedItem.SetActive(false);

        HideHighLightPlayers();
    }

    void HighLightAllies()
    {
        // Runs HightLightPlayerAtCell over every cell with enemy false, which marks allied
        // figures.
        for (int cell = 0; cell < CELL_NUM; cell++)
        {
            int j = cell;
            HightLightPlayerAtCell(j, false);
        }
    }

    void HighLightEnemies()
    {
        // Runs HightLightPlayerAtCell over every cell with enemy true, which marks enemy figures.
        for (int cell = 0; cell < CELL_NUM; cell++)
        {
            int j = cell;
            HightLightPlayerAtCell(j, true);
        }
    }

    void HightLightPlayerAtCell(int cellId, bool enemy)
    {
        ColoaCellModel cellModel = _battleCellsData[cellId];
        CoLoaBattleCell cellBattle = cells[cellId];
        // Only map cells holding a live, identified figure are marked; ready cells and empty cells
        // are skipped.
        if (cellModel.NumOfWarriors > 0 && !cellBattle.isReadyCell && cellBattle.Player != null && cellBattle.Player.PlayerId > 0)
        {
            // Owner 1 is the defender side and Owner 2 the attacker side, judged from the player's
            // guild; cells with other owner values count as neither.
            bool isEnemy = (cellModel.Owner == 2 && playerIsDef) || (cellModel.Owner == 1 && !playerIsDef);
            if (!enemy)
            {
                // With enemy false the meaning is flipped, so the same test picks allies; isEnemy
                // then means "should be highlighted".
                isEnemy = !isEnemy;
            }

            if (isEnemy)
            {
                // A figure already marked gets its old effect returned to the pool first, so
                // repeated highlighting never stacks effects.
                if (activeSelectedPlayers.ContainsKey(cellBattle.Player))
                {
                    DragonBones.UnityArmatureComponent existEffect = activeSelectedPlayers[cellBattle.Player];
                    poolSelectedEffects.Store(existEffect);
                }

                DragonBones.UnityArmatureComponent effectSelected = poolSelectedEffects.Get();
                effectSelected.transform.SetParent(cellBattle.Player.transform, false);
                effectSelected.transform.SetAsFirstSibling();
                effectSelected.transform.localPosition = Vector3.zero;
                // Enemies get the "red" animation and allies the "green" one.
                effectSelected.animation.Play(enemy ? "red" : "green", -1);

                activeSelectedPlayers[cellBattle.Player] = effectSelected;
            }
        }
    }

    void HideHighLightPlayers()
    {
        // Every marker goes back to the pool, then the map is cleared, so each figure holds at
        // most one marker.
        foreach (DragonBones.UnityArmatureComponent effectSelected in activeSelectedPlayers.Values)
        {
            poolSelectedEffects.Store(effectSelected);
        }

        activeSelectedPlayers.Clear();
    }

    public void CastItemOnPlayer(CoLoaBattlePlayer player)
    {
        // Does nothing unless a targeted item is selected.
        if (selectedItemId <= 0)
        {
            return;
        }

        int playerId = player.PlayerId;
        GameFlow.Instance.NET_COLOA_UseItem(selectedItemId, new int[] { playerId }, success =>
        {
            if (success)
            {
                RefreshUsableItems();
                // After a successful cast of item 84, the arrow effect plays only if the figure is
                // still active in the hierarchy, since a coroutine cannot start on it otherwise.
                if (selectedItemId == 84)
                {
                    // Show arrow effect
                    if (player.gameObject.activeInHierarchy)
                    {
                        StartCoroutine(ShowArrowEffect(player));
                    }
                }
                else if (selectedItemId == 85)
                {

                }
            }
        });
    }

    public void SetupForces()
    {
        int position = _playerData.Position;
        bool isAtRevivePos = position == POS_REVIVE;
        // Forces can be changed only while the player sits at POS_REVIVE.
        if (!isAtRevivePos)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(107), TextData.getClientText(138), null);

            return;
        }

        ClientModel clientModel = GameFlow.Instance.ClientModel;
        PackSoldierLevel soldierLevel = clientModel.BattleData.SoldierLevel;
        // Every soldier type with a level above zero gets 99999 available, so soldier count is no
        // limit in the setup dialog.
        SyncArrayPrimive<long> remainSoldiers = new SyncArrayPrimive<long>(soldierLevel.Count);
        for (int i = 0; i < soldierLevel.Count; i++)
        {
            if (soldierLevel[i] > 0)
            {
                remainSoldiers[i] = 99999L;
            }
        }

        int troopSize = clientModel.BattleData.TroopSize;
        ArmyForceParams forcesData = _playerData.WarForce;
        List<HeroModel> listHeroes = new List<HeroModel>(_playerData.WarHeroes.OriginalValues);
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SetupFightingBaseUI>("UI/SetupFightingBaseUI", (SetupFightingBaseUI setupUI) =>
        {
            setupUI.ShowSetup(12, 0, remainSoldiers, troopSize, forcesData, listHeroes, (ArmyForceParams newForcesData) =>
            {
                // Copies the edited hero, tactic, soldier and count into the player's existing
                // troops by key, then sends the whole force; the dialog closes only when the
                // server accepts it.
                foreach (KeyValuePair<int, PackTroopParams> troop in newForcesData.Dictionary)
                {
                    PackTroopParams currentTroop = forcesData.GetTroop(troop.Key);
                    currentTroop.HeroId = troop.Value.HeroId;
                    currentTroop.ChienPhapId = troop.Value.ChienPhapId;
                    currentTroop.SoldierId = troop.Value.SoldierId;
                    currentTroop.DeployedNumber = troop.Value.DeployedNumber;
                }

                GameFlow.Instance.NET_COLOA_SetupCombatForces(forcesData, success =>
                {
                    if (success)
                    {
                        setupUI.Close();
                    }
                });
            }, () =>
            {
                GameUI.Instance.ReleaseUI(setupUI);
            });
        });
    }

    /// <summary>
    /// Clicking the selected item deselects it, clicking another item switches to it, and clicking
    /// with nothing selected selects it. The marker goes over item 84's or item 85's icon; any
    /// other id puts it at the world origin.
    /// </summary>
    void SelectItem(int itemId)
    {
        if (isItemSelected && itemId == selectedItemId)
        {
            selectedItemId = 0;
            isItemSelected = false;
        }
        else if (isItemSelected)
        {
            selectedItemId = itemId;
        }
        else
        {
            selectedItemId = itemId;
            isItemSelected = true;
        }

        objSelectedItem.SetActive(isItemSelected);
        if (isItemSelected)
        {
            Vector3 pos = Vector3.zero;
            if (itemId == 84)
            {
                pos = objItemXaTien.transform.position;
            }
            else if (itemId == 85)
            {
                pos = objItemBaoHo.transform.position;
            }
            objSelectedItem.transform.position = pos;
        }
    }

    void UpdatePlayerPos()
    {
        currentPlayerPos = _playerData.Position;
        // The hint shows once StarTime[0] has passed while the player has no cell, that is, while
        // the position is negative.
        HintMoveStartObject.SetActive(_battleData.StarTime[0] < ClientModel.ServerNow && currentPlayerPos < 0);
    }

    /// <summary>
    /// Each counter holds the last Version drawn from a model; OnUIRefresh compares them with the
    /// live values.
    /// </summary>
    int tilesVersion = 0;
    int logsVersion = 0;
    int chatVersion = 0;
    int delayItemVersion = 0;
    int inventoryVersion = 0;
    int playerVersion = 0;
    int topVersion = 0;
    int versionGame = 0;
    int versionBuffProtect = 0;
    /// <summary>
    /// Compared with Time.time; RefreshGame pushes it forward by the refresh rate.
    /// </summary>
    float nextRefreshDataTime = 0;
    int currentPlayerPos = POS_REVIVE;
    bool isWaitingReborn = false;
    bool isItemSelected = false;
    bool playerIsDef = false;
    bool isCountDownStart = false;
    bool isRunningBattle = false;
    /// <summary>
    /// Set while last-move and next-move animations run; SyncMap will not apply a new step while
    /// either is set.
    /// </summary>
    bool waitingPlayMoveCells = false;
    bool waitingPlayMoveNextCells = false;
    /// <summary>
    /// Server move step last applied; SyncMap uses it to spot repeated or missed steps.
    /// </summary>
    int playMoveStep = 0;
    int selectedItemId = 0;
    int hpOfCastle = 0;
    /// <summary>
    /// Whole second of Time.time at the last RefreshTimer call; OnUIRefresh runs RefreshTimer again
    /// only when that second changes.
    /// </summary>
    int preSec = 0;
    string myPlayerName;
    private bool initialized;

    #endregion

    #region REFRESH UI
    void RefreshWaitingReborn()
    {
        // A time left of zero or more means LockTo has not yet passed. The timer's parent object
        // is toggled only on a change of state, while the text updates on every call during the
        // wait.
        int rebornTime = (int)(_playerData.LockTo - ClientModel.ServerNow);
        bool rebornBefore = isWaitingReborn;
        isWaitingReborn = rebornTime >= 0;
        if (isWaitingReborn)
        {
            RebornTimer.text = UIHelper.RunningTimer3(rebornTime);

            if (!rebornBefore)
            {
                RebornTimer.transform.parent.gameObject.SetActive(true);
            }
        }
        else if (rebornBefore)
        {
            RebornTimer.transform.parent.gameObject.SetActive(false);
        }
    }

    void RefreshCountDownStart()
    {
        // Seconds until StarTime[0]; the countdown turns green at 300 seconds or less.
        int timeRemainToStart = (int)(_battleData.StarTime[0] - ClientModel.ServerNow);
        isCountDownStart = timeRemainToStart >= 0;
        if (isCountDownStart)
        {
            startingCountdown.text = UIHelper.RunningTimer(timeRemainToStart);
            startingCountdown.color = timeRemainToStart <= 300 ? Color.green : Color.white;
        }
        else
        {
            // Reached once after the start time passes, since RefreshTimer only calls this method
            // while counting down or on init; it hides the countdown and redraws the hint and
            // items, whose timers show only after the start.
            startingCountdown.transform.parent.gameObject.SetActive(false);
            UpdatePlayerPos();
            RefreshUsableItems();
        }
    }

    bool RefreshTimer(bool init)
    {
        // The screen closes as soon as the client's current siege room differs from the one it was
        // opened for.
        if (_battleId != GameFlow.Instance.ClientModel.BattleData.CoLoaData.RoomId)
        {
            Close();
            return false;
        }

        long now = ClientModel.ServerNow;
        int sec = (int)Time.time;
        preSec = sec;
        // Clamped at zero; the battle counts as running only while StarTime[1] is still ahead, and
        // the screen closes once it is not.
        int timeRemain = (int)(_battleData.StarTime[1] - now);
        if (timeRemain < 0)
        {
            timeRemain = 0;
        }
        isRunningBattle = timeRemain > 0;
        remainingTime.text = UIHelper.RunningTimer(timeRemain);

        RefreshWaitingReborn();

        if (init || isCountDownStart)
        {
            RefreshCountDownStart();
        }

        if (!isCountDownStart)
        {
            // Show item timers
            foreach (RunningTimerGroup itemTimer in itemTimers)
            {
                if (itemTimer.RunningTimer)
                {
                    itemTimer.RefreshTimer(false);
                }
            }

            // Update defensive aura effect
            int numPlayers = activeBuffPlayers.Count;
            // Walks backwards so RemoveAt leaves the unvisited indexes intact. A player missing
            // from BuffProtect gets stop time 0, which is always in the past, so their aura is
            // removed.
            for (int i = numPlayers - 1; i >= 0; i--)
            {
                int buffPlayerId = activeBuffPlayers[i];
                int buffStopAt = !_battleData.BuffProtect.Dictionary.ContainsKey(buffPlayerId) ? 0 : _battleData.BuffProtect[buffPlayerId];
                if (buffStopAt < now)
                {
                    activeBuffPlayers.RemoveAt(i);
                    StartCoroutine(RemoveDefensAuraOfPlayer(buffPlayerId));
                }
            }
        }

        if (!isRunningBattle)
        {
            Close();
        }

        // OnUIRefresh stops its work for this call when this returns false.
        return isRunningBattle;
    }

    void RefreshGame()
    {
        // Resource texts also redraw every RefreshDataRate seconds, even with no version change.
        nextRefreshDataTime = Time.time + CaldaRenSettings.RefreshDataRate;

        ClientModel clientModel = GameFlow.Instance.ClientModel;
        versionGame = clientModel.GameModel.Version;

        cash.text = Utility.StringHelper.FormatNumberDecimal(clientModel.GameModel.Cash);
        gold.text = Utility.StringHelper.FormatNumberDecimal(clientModel.RealGold());
        food.text = Utility.StringHelper.FormatNumberDecimal(clientModel.RealFood());
        turn.text = clientModel.RealTurns().ToString();
    }

    void RefreshLog()
    {
        logsVersion = _battleData.Logs.Version;
        battleLog.gameObject.SetActive(_battleData.Logs.Count > 0);
        if (_battleData.Logs.Count > 0)
        {
            List<LMCLog> lstLogs = new List<LMCLog>(_battleData.Logs.Dictionary.Values);
            // Sorted by descending Id, so index 0 is the newest entry.
            lstLogs.Sort((x, y) => y.Id.CompareTo(x.Id));
            battleLog.Show(lstLogs[0], GameFlow.Instance.ClientModel.CommunicationData.GuildId, this);
        }
    }

    void RefreshPlayerInfo()
    {
        playerVersion = _playerData.Version;
        // For example CongHuan 1200 and PeakCongHuan 5000 show as "1,200/5,000", subject to
        // FormatNumberDecimal's formatting.
        battlePoints.text = string.Format("{0}/{1}", Utility.StringHelper.FormatNumberDecimal(_playerData.CongHuan), Utility.StringHelper.FormatNumberDecimal(_playerData.PeakCongHuan));
        battleStrength.text = string.Format("{0}/{1}", Utility.StringHelper.FormatNumberDecimal(_playerData.Strong), Utility.StringHelper.FormatNumberDecimal(_playerData.MaxStrong));
    }

    void RefreshBattle2TopPoints()
    {
        topVersion = _battleData.Top2Guilds.Version;
        _1stGuildIcon.transform.parent.gameObject.SetActive(_battleData.Top2Guilds.Count > 0);
        if (_battleData.Top2Guilds.Count > 0)
        {
            _1stGuildIcon.sprite = UIHelper.GetGuildIcon(_battleData.Top2Guilds[0].WarlordId);
            _1stGuildPoints.text = Utility.StringHelper.FormatNumberDecimal(_battleData.Top2Guilds[0].Power);
        }
        _2ndGuildIcon.transform.parent.gameObject.SetActive(_battleData.Top2Guilds.Count > 1);
        if (_battleData.Top2Guilds.Count > 1)
        {
            _2ndGuildIcon.sprite = UIHelper.GetGuildIcon(_battleData.Top2Guilds[1].WarlordId);
            _2ndGuildPoints.text = Utility.StringHelper.FormatNumberDecimal(_battleData.Top2Guilds[1].Power);
        }
    }

    // Responsed
    bool CheckCanUseItem(int itemId)
    {
        int delayItemTime = DataHelper.GetDelayItemTime(itemId, this);
        int timeDelay = (int)(delayItemTime - ClientModel.ServerNow);
        // Blocked while the delay time is now or later; for example, with a delay time of 500 and
        // now 480 the message counts down to 500 and false is returned.
        if (timeDelay >= 0)
        {
            GameUI.Instance.ShowMessageTimer(TextData.getClientText(106), TextData.getClientText(142), delayItemTime);

            return false;
        }

        return true;
    }

    bool CheckCanUseReadyItem(int itemId)
    {
        // The delay time starts a repeating cycle of Params[0] + Params[1] seconds, and use is
        // allowed only in the first Params[1] seconds of a cycle. With delay 1000, Params 50 and
        // 10, and now 1125: the cycle count is 2, the start moves to 1120, 1130 is not below 1125,
        // so use is allowed. At now 1135 the window has closed, the time moves on to 1180, and a
        // 45-second wait is shown.
        int delayItemTime = DataHelper.GetDelayItemTime(itemId, this);
        long now = ClientModel.ServerNow;
        bool isDelay = delayItemTime > now;
        if (!isDelay)
        {
            ItemInfo info = ItemInfo.mapInfo[itemId];
            int itemCoolDown = info.Params[0] + info.Params[1];
            int coeff = Mathf.FloorToInt((now - delayItemTime) / itemCoolDown);
            delayItemTime += coeff * itemCoolDown;
            isDelay = delayItemTime + info.Params[1] < now;
            if (isDelay)
            {
                delayItemTime += info.Params[0] + info.Params[1];
            }
        }

        if (isDelay)
        {
            int timeDelay = (int)(delayItemTime - now);
            if (timeDelay >= 0)
            {
                GameUI.Instance.ShowMessageTimer(TextData.getClientText(106), TextData.getClientText(142), delayItemTime);

                return false;
            }
        }

        return true;
    }

    void RefreshUsableItems()
    {
        inventoryVersion = _playerData.Items.Version;
        delayItemVersion = _playerData.DelayItems.Version;

        // Only items 87 and 86 have counters and buttons here; timed items are drawn through the
        // timer components below.
        int itemCount = DataHelper.GetItemCount(87, this);
        itemNhanSam.ShowItem(87, itemCount);
        btnNhanSam.SetEnableButton(itemCount > 0);

        itemCount = DataHelper.GetItemCount(86, this);
        itemCoVu.ShowItem(86, itemCount);
        btnCoVu.SetEnableButton(itemCount > 0);

        // Item timers are drawn only after the start countdown ends; RefreshCountDownStart calls
        // this again at that moment.
        if (!isCountDownStart)
        {
            foreach (RunningTimerGroup itemTimer in itemTimers)
            {
                itemTimer.ShowTimer(DataHelper.GetDelayItemTime(itemTimer.TimerId, this));
            }
            foreach (RunningReadyItemTimer itemTimer in itemReadyTimers)
            {
                ItemInfo ii = ItemInfo.mapInfo[itemTimer.TimerId];
                itemTimer.ShowTimer(DataHelper.GetDelayItemTime(itemTimer.TimerId, this), ii.Params[0], ii.Params[1]);
            }
        }
    }

    void UpdateLatestChat()
    {
        ChatRecord record = GameFlow.Instance.LatestChat;
        if (record != null)
        {
            // Own messages are drawn differently, decided by comparing the record's user id with
            // the client's.
            bool IsMyChat = GameFlow.Instance.ClientModel.IndexModel.UserId.Equals(record.UserId);
            latestChat.Show(0, 40f, UIHelper.ChatLineContent(record, false, IsMyChat), null);
        }
        else
        {
            latestChat.Show(0, 40f, string.Empty, null);
        }

        chatVersion = GameFlow.Instance.ChatVersion;
    }

    /// <summary>
    /// These six cells are drawn from the live model rather than the snapshot, so they update even
    /// while a move animation holds the snapshot.
    /// </summary>
    void RefreshReadyCells()
    {
        RefreshReadyCell(0);
        RefreshReadyCell(18);
        RefreshReadyCell(19);
        RefreshReadyCell(37);
        RefreshReadyCell(38);
        RefreshReadyCell(56);
    }

    void RefreshReadyCell(int cellId)
    {
        CoLoaBattleCell cellBattle = cells[cellId];
        ColoaCellModel cellModel = _battleData.Cells[cellId];
        cellBattle.Show(cellModel, myPlayerName);
    }

    private void StorePlayer(CoLoaBattlePlayer Player)
    {
        LogTagManager.Log("CL-SyncMap", "StorePlayer: " + Player.PlayerId);
        // Effects come off first, so none of them stays attached to a pooled figure.
        RemovePlayerEffect(Player);
        poolBattlePlayers.Store(Player);
    }

    private void RemovePlayerEffect(CoLoaBattlePlayer Player)
    {
        if (Player == null)
        {
            return;
        }

        if (activeSelectedPlayers.ContainsKey(Player))
        {
            DragonBones.UnityArmatureComponent existEffect = activeSelectedPlayers[Player];
            poolSelectedEffects.Store(existEffect);
            activeSelectedPlayers.Remove(Player);
        }

        if (activeAuraEffects.ContainsKey(Player))
        {
            DragonBones.UnityArmatureComponent existEffect = activeAuraEffects[Player];
            poolDefenseAuraEffect.Store(existEffect);
            activeAuraEffects.Remove(Player);
            // Dropping the id from activeBuffPlayers stops RefreshTimer from later starting a
            // removal for a figure that is gone.
            activeBuffPlayers.RemoveAll(p => Player.PlayerId == p);
        }

        if (activeArrowEffects.ContainsKey(Player))
        {
            List<CoLoaArrowEffect> listArrowEffect = activeArrowEffects[Player];
            foreach (CoLoaArrowEffect arrowEffect in listArrowEffect)
            {
                poolArrowEffect.Store(arrowEffect);
            }
            // The list is emptied but kept in the map for the same figure's next arrow.
            listArrowEffect.Clear();
        }
    }

    void UpdateTiles()
    {
        for (int cell = 0; cell < CELL_NUM; cell++)
        {
            UpdateTitle(cell);
        }

        // Redrawing all tiles also resets the HP display to the server value, discarding local
        // subtractions.
        UpdateHpOfCastle();
    }

    void UpdateTitle(int cellId)
    {
        CoLoaBattleCell cellBattle = cells[cellId];
        ColoaCellModel cellModel = _battleCellsData[cellId];
        // Ready cells never get figures here; for other cells a figure is taken from the pool when
        // warriors appear and returned when the count drops to zero.
        if (!cellBattle.isReadyCell)
        {
            if (cellModel.NumOfWarriors > 0 && cellBattle.Player == null)
            {
                CoLoaBattlePlayer objPlayer = poolBattlePlayers.Get();
                objPlayer.PlayerId = cellModel.OwnerId;
                cellBattle.SetPlayer(objPlayer);

                if (initialized)
                {
                    LogTagManager.LogD("Spawn new player: " + cellId + "(" + cellModel.CurWarrior + ")");
                }
            }
            else if (cellModel.NumOfWarriors == 0)
            {
                if (cellBattle.Player != null)
                {
                    StorePlayer(cellBattle.Player);
                }
                cellBattle.SetPlayer(null);
            }
        }
        cells[cellId].Show(cellModel, myPlayerName);

        if (cells[cellId].Player != null)
        {
            UpdatePlayerStandAnim(cellId);
        }
    }

    void UpdateHpOfCastle()
    {
        hpOfCastle = _battleData.HealOfCastle;
        RefreshHpCastle();
    }

    void RefreshHpCastle()
    {
        defHP.text = Utility.StringHelper.FormatNumberDecimal(hpOfCastle);
        // Fill is the HP share of the maximum, for example 750 of 1000 gives 0.75.
        defHPBar.value = hpOfCastle * 1.0f / _battleData.MaxHp;
    }

    void PlayLastMove()
    {
        // Cells touched by this step's or the next step's moves are drawn by the animations, so
        // FinishedPlayLastMove skips them when redrawing the rest.
        HashSet<int> updatedCells = new HashSet<int>();
        foreach (CLMoveInfo moveInfo in _nextMove.Values)
        {
            // Avoid update title cell later
            if (!updatedCells.Contains(moveInfo.DefCell))
            {
                updatedCells.Add(moveInfo.DefCell);
            }

            if (!updatedCells.Contains(moveInfo.AttCell))
            {
                updatedCells.Add(moveInfo.AttCell);
            }
        }

        if (_lastMove.Count > 0)
        {
            List<int> lstMoveId = new List<int>(_lastMove.Keys);
            // When x moves toward lower ids, lower attacker cells come first; otherwise higher
            // ones come first. For example, x from 5 to 4 and y from 7 sorts x before y, while x
            // from 5 to 6 sorts y first. The attacker farthest along its direction is handled
            // first.
            lstMoveId.Sort((x, y) =>
            {
                CLMoveInfo moveX = _lastMove[x];
                CLMoveInfo moveY = _lastMove[y];
                int temp = moveX.AttCell > moveX.DefCell ? moveX.AttCell.CompareTo(moveY.AttCell) : moveY.AttCell.CompareTo(moveX.AttCell);
                return temp;
            });

            HashSet<int> hashShowingPlayer = new HashSet<int>();
            foreach (int key in lstMoveId)
            {
                CLMoveInfo moveInfo = _lastMove[key];
                // Status 2 walks visibly only when its DefCell is not a key of _nextMove; status 4
                // always walks.
                if (moveInfo.AttStatus == 2)
                {
                    int defCell = moveInfo.DefCell;
                    if (!_nextMove.ContainsKey(defCell))
                    {
                        hashShowingPlayer.Add(moveInfo.AttCell);
                    }
                }
                else if (moveInfo.AttStatus == 4)
                {
                    hashShowingPlayer.Add(moveInfo.AttCell);
                }

                // Avoid update title cell later
                if (!updatedCells.Contains(moveInfo.DefCell))
                {
                    updatedCells.Add(moveInfo.DefCell);
                }

                if (!updatedCells.Contains(moveInfo.AttCell))
                {
                    updatedCells.Add(moveInfo.AttCell);
                }
            }

            foreach (int key in lstMoveId)
            {
                // Script
                CLMoveInfo moveInfo = _lastMove[key];
                int from = moveInfo.AttCell;
                int to = moveInfo.DefCell;
                int atk_status = moveInfo.AttStatus;

                MoveLastCell(key, from, to, atk_status, hashShowingPlayer.Contains(from));
            }

            // The flag is set before the wait starts, so SyncMap and the aura coroutines hold off
            // until every last move has removed its key.
            waitingPlayMoveCells = true;
            StartCoroutine(FinishedPlayLastMove(updatedCells));
        }
    }

    void PlayNextMove()
    {
        if (_nextMove.Count > 0)
        {
            List<int> lstMoveId = new List<int>(_nextMove.Keys);
            lstMoveId.Sort((x, y) =>
            {
                CLMoveInfo moveX = _nextMove[x];
                CLMoveInfo moveY = _nextMove[y];
                int temp = moveX.AttCell > moveX.DefCell ? moveX.AttCell.CompareTo(moveY.AttCell) : moveY.AttCell.CompareTo(moveX.AttCell);
                return temp;
            });

            foreach (int key in lstMoveId)
            {
                CLMoveInfo moveInfo = _nextMove[key];
                int from = moveInfo.AttCell;
                int to = moveInfo.DefCell;
                int atk_status = moveInfo.AttStatus;

                StartCoroutine(MoveNextCell(key, from, to, atk_status));
            }

            // Set after all next-move coroutines start; FinishedPlayNextMove clears it once every
            // one has removed its key.
            waitingPlayMoveNextCells = true;
            StartCoroutine(FinishedPlayNextMove());
        }
    }

    IEnumerator FinishedPlayLastMove(HashSet<int> updatedCells)
    {
        // Wait until all move animation is completed
        while (_lastMove.Count > 0)
        {
            yield return null;
        }

        waitingPlayMoveCells = false;

        // Refresh all title that not updated
        for (int cell = 0; cell < CELL_NUM; cell++)
        {
            // Check if is updated
            int cellId = cell;
            // Cells skipped here were already drawn by the animations.
            if (!updatedCells.Contains(cellId))
            {
                UpdateTitle(cellId);
            }
        }
        // Auras, hint and HP are redrawn after the figures settle, because figure placement may
        // have changed during the moves.
        RefreshDefenseAuraEffects();
        UpdatePlayerPos();
        UpdateHpOfCastle();
    }

    IEnumerator FinishedPlayNextMove()
    {
        while (_nextMove.Count > 0)
        {
            yield return null;
        }

        waitingPlayMoveNextCells = false;
    }

    void UpdatePlayerStandAnim(int to, bool winCell = false)
    {
        ColoaCellModel toCell = _battleCellsData[to];
        bool isEnemy = toCell.Owner == 2 && playerIsDef || toCell.Owner == 1 && !playerIsDef;
        CoLoaBattleCell toCellBattle = cells[to];
        // Own-side figures, or any figure that has just won the cell, stand in blue; enemy figures
        // stand in red.
        toCellBattle.Player.PlayAnimState(!isEnemy || winCell ? "standing_blue" : "standing_red");
        cells[to].Show(toCell, myPlayerName);
    }

    void ShowPlayerStandAnim(int to)
    {
        ColoaCellModel toCell = _battleCellsData[to];
        CoLoaBattleCell toCellBattle = cells[to];
        if (toCellBattle.Player == null)
        {
            return;
        }
        bool isEnemy = toCell.Owner == 2 && playerIsDef || toCell.Owner == 1 && !playerIsDef;
        // Same colour rule as UpdatePlayerStandAnim, but with no win override and no redraw of the
        // cell.
        toCellBattle.Player.PlayAnimState(!isEnemy ? "standing_blue" : "standing_red");
    }

    void UpdatePlayerWalkAnim(int from, bool winCell = false)
    {
        ColoaCellModel fromCell = _battleCellsData[from];
        bool isEnemy = fromCell.Owner == 2 && playerIsDef || fromCell.Owner == 1 && !playerIsDef;
        CoLoaBattleCell fromCellBattle = cells[from];
        fromCellBattle.Player.PlayAnimState(!isEnemy || winCell ? "walking_blue" : "walking_red");
        cells[from].Show(fromCell, myPlayerName);
    }

    void UpdatePlayerAtkAnim(int from)
    {
        ColoaCellModel fromCell = _battleCellsData[from];
        bool isEnemy = fromCell.Owner == 2 && playerIsDef || fromCell.Owner == 1 && !playerIsDef;
        CoLoaBattleCell fromCellBattle = cells[from];
        if (fromCellBattle.Player == null)
        {
            return;
        }
        // An attacker takes the attack animation of its own side's colour.
        fromCellBattle.Player.PlayAnimState(!isEnemy ? "walking_blue_attack" : "walking_red_attack");
        cells[from].Show(fromCell, myPlayerName);
    }

    void MoveLastCell(int moveId, int from, int to, int atk_status, bool playMoveToDst)
    {
        LogTagManager.Log("CL-MoveLast", "[" + Time.frameCount + "] from: " + from + " to: " + to + ", atk_status: " + atk_status);
        CoLoaBattleCell cellFrom = cells[from];
        CoLoaBattlePlayer playerFrom = cellFrom.Player;
        CoLoaBattleCell cellTo = cells[to];
        switch (atk_status)
        {
            // Spawn: the figure is reused if one is present, otherwise taken from the pool. When
            // it came from a ready cell, the appear effect plays and any active 84 or 85 selection
            // is reapplied so the new figure is marked too.
            case 1:     // SPAWN_NEW_PLAYER
                {
                    // Reset cell first
                    cellFrom.SetPlayer(null);

                    // Add another cell
                    if (playerFrom == null)
                    {
                        playerFrom = poolBattlePlayers.Get();
                    }
                    cellTo.SetPlayer(playerFrom);
                    playerFrom.PlayerId = _battleCellsData[to].OwnerId;
                    cellTo.Show(_battleCellsData[to], myPlayerName);
                    UpdatePlayerStandAnim(to);

                    if (cellFrom.isReadyCell)
                    {
                        RefreshReadyCell(from);
                        StartCoroutine(ShowPlayerAppearEffect(cellTo));

                        if (selectedItemId != 0 && selectedItemId == 85)  // Bao ho
                        {
                            HightLightPlayerAtCell(to, false);
                        }
                        else if (selectedItemId != 0 && selectedItemId == 84)  // Xa tien
                        {
                            HightLightPlayerAtCell(to, true);
                        }
                    }
                    _lastMove.Remove(moveId);
                }
                break;
            // Move: the figure in the target cell is returned to the pool, then the attacker
            // either walks 0.5 seconds and removes the move id on arrival, or is placed and
            // removed at once.
            case 2:     // PLAYER_MOVE
                {
                    // Reset cell first
                    cellFrom.SetPlayer(null);
                    CoLoaBattlePlayer deadPlayer = cellTo.Player;
                    HideDeadPlayer(deadPlayer);

                    // Add another cell
                    playerFrom.PlayerId = _battleCellsData[to].OwnerId;
                    cellTo.SetPlayer(playerFrom, playMoveToDst);

                    if (playMoveToDst)
                    {
                        Vector3 posFrom = playerFrom.transform.position;
                        Vector3 posTo = cellTo.transform.position;
                        float time = 0.5f;
                        StartCoroutine(MovePlayer(to, time, posFrom, posTo, playerFrom, () =>
                        {
                            _lastMove.Remove(moveId);
                        }));
                    }
                    else
                    {
                        UpdatePlayerStandAnim(to);
                        _lastMove.Remove(moveId);
                    }
                }
                break;
            // Home: the figure is placed at the target, the appear effect plays, one queued HP
            // loss is taken, then the cell is cleared and the figure is stored 0.25 seconds later.
            case 3:     // PLAYER_HOME
                {
                    // Reset cell first
                    cellFrom.SetPlayer(null);

                    cellTo.SetPlayer(playerFrom, true);
                    // Zeroing the id drops the figure from id lookups while it finishes its score
                    // animation.
                    playerFrom.PlayerId = 0;

                    // Show reborn animation
                    StartCoroutine(ShowPlayerAppearEffect(cellTo));

                    // Show hp lost here
                    if (_decHpOfCastle.Count > 0)
                    {
                        int hp = _decHpOfCastle[0];
                        _decHpOfCastle.RemoveAt(0);
                        CoLoaCastleLostHpEffect effectLostHp = poolLostHpEffect.Get();
                        effectLostHp.ShowLost(hp);
                        hpOfCastle -= hp;
                        RefreshHpCastle();
                    }

                    // Remove source player
                    cellTo.SetPlayer(null);
                    StartCoroutine(PlayerFinishedScoreAnim(playerFrom, () =>
                    {
                        _lastMove.Remove(moveId);
                    }));
                }
                break;
            // Win-kill: the defender is removed, then PlayerGoHomeWinKill walks the attacker in
            // and does the home arrival with its HP loss.
            case 4:     // PLAYER_WIN_KILL
                {
                    // Reset cell first
                    cellFrom.SetPlayer(null);
                    CoLoaBattlePlayer deadPlayer = cellTo.Player;
                    HideDeadPlayer(deadPlayer);

                    Vector3 posFrom = playerFrom.transform.position;
                    Vector3 posTo = cellTo.transform.position;
                    float time = 0.5f;
                    StartCoroutine(PlayerGoHomeWinKill(to, time, posFrom, posTo, playerFrom, () =>
                    {
                        _lastMove.Remove(moveId);
                    }));
                }
                break;
            // Died: the attacker is removed and the defender stays standing in its cell.
            case 5:     // PLAYER_DIED
                {
                    // Reset cell first
                    cellFrom.SetPlayer(null);

                    HideDeadPlayer(playerFrom);
                    UpdatePlayerStandAnim(to);
                    _lastMove.Remove(moveId);
                }
                break;
        }
    }

    IEnumerator MovePlayer(int to, float time, Vector3 posFrom, Vector3 posTo, CoLoaBattlePlayer playerFrom, Action cb, bool winCell = false)
    {
        // The figure is already assigned to the target cell, so colours are read from the target
        // cell.
        UpdatePlayerWalkAnim(to, winCell);

        ActionEaseInverval actionMove = new ActionEaseInverval
        {
            duration = time,
            tweenType = TweenFunc.TweenType.Linear
        };
        while (!actionMove.IsFinished)
        {
            // Step returns eased progress for the frame; with Linear and 0.5 seconds, a 0.1-second
            // frame moves the figure a fifth of the way.
            float t = actionMove.Step(Time.deltaTime);
            Vector3 pos = Vector3.Lerp(posFrom, posTo, t);
            playerFrom.transform.position = pos;
            yield return null;
        }

        // The figure is snapped to the end point after the loop.
        playerFrom.transform.position = posTo;
        UpdatePlayerStandAnim(to, winCell);
        cb();
    }

    IEnumerator PlayerFinishedScoreAnim(CoLoaBattlePlayer playerFrom, Action cb)
    {
        yield return new WaitForSeconds(0.25f);

        // Effects come off before the figure returns to the pool; cb then removes the move id,
        // which FinishedPlayLastMove waits on.
        RemovePlayerEffect(playerFrom);
        StorePlayer(playerFrom);

        cb();
    }

    IEnumerator PlayerGoHomeWinKill(int to, float time, Vector3 posFrom, Vector3 posTo, CoLoaBattlePlayer playerFrom, Action cb)
    {
        // winCell true keeps the figure blue during the walk, whatever the cell owner.
        UpdatePlayerWalkAnim(to, true);

        ActionEaseInverval actionMove = new ActionEaseInverval
        {
            duration = time,
            tweenType = TweenFunc.TweenType.Linear
        };
        while (!actionMove.IsFinished)
        {
            float t = actionMove.Step(Time.deltaTime);
            Vector3 pos = Vector3.Lerp(posFrom, posTo, t);
            playerFrom.transform.position = pos;
            yield return null;
        }

        playerFrom.transform.position = posTo;

        // Show reborn animation
        CoLoaBattleCell cellTo = cells[to];
        StartCoroutine(ShowPlayerAppearEffect(cellTo));

        // Show hp lost here
        if (_decHpOfCastle.Count > 0)
        {
            int hp = _decHpOfCastle[0];
            _decHpOfCastle.RemoveAt(0);
            CoLoaCastleLostHpEffect effectLostHp = poolLostHpEffect.Get();
            effectLostHp.ShowLost(hp);
            hpOfCastle -= hp;
            RefreshHpCastle();
        }

        // Waiting on the nested coroutine keeps the move id in _lastMove until the figure is
        // stored.
        yield return StartCoroutine(PlayerFinishedScoreAnim(playerFrom, cb));
    }

    IEnumerator MoveNextCell(int moveId, int from, int to, int atk_status)
    {
        LogTagManager.Log("CL-MoveNext", "[" + Time.frameCount + "] from: " + from + " to: " + to + ", atk_status: " + atk_status);
        CoLoaBattleCell cellFrom = cells[from];
        CoLoaBattlePlayer playerFrom = cellFrom.Player;
        CoLoaBattleCell cellTo = cells[to];
        switch (atk_status)
        {
            case 6:  // DO_MOVE
                {
                    if (!cellFrom.isReadyCell)
                    {
                        if (playerFrom == null)
                        {
                            LogTagManager.LogD("Player from is null: " + from);
                        }
                        else
                        {
                            // Waits while _lastMove still holds key from - 1 before starting this
                            // walk.
                            while (_lastMove.ContainsKey(from - 1))
                            {
                                // Continue to wait to animation last move end!
                                yield return null;
                            }

                            Vector3 posFrom = cellFrom.transform.position;
                            Vector3 posTo = cellTo.transform.position;
                            // The walk lasts until the server's next step time; for example, with
                            // NextStepAt 3 seconds ahead, the figure takes 3 seconds to reach the
                            // target cell.
                            float time = _moveInfo.NextStepAt - ClientModel.ServerNow;

                            UpdatePlayerWalkAnim(from);

                            ActionEaseInverval actionMove = new ActionEaseInverval
                            {
                                duration = time,
                                tweenType = TweenFunc.TweenType.Linear
                            };
                            while (!actionMove.IsFinished)
                            {
                                float t = actionMove.Step(Time.deltaTime);
                                Vector3 pos = Vector3.Lerp(posFrom, posTo, t);
                                playerFrom.transform.position = pos;
                                yield return null;
                            }

                            playerFrom.transform.position = posTo;
                            ShowPlayerStandAnim(from);
                        }
                    }
                }
                break;
            // Attack: the attacker walks only to the midpoint, taking 0.75 seconds less than the
            // time left, then both sides play the attack animation, a hit effect shows between
            // them, and 0.35 seconds pass.
            case 7:  // ATTCK_PLAYER
                {
                    CoLoaBattlePlayer playerTo = cellTo.Player;
                    if (playerFrom == null)
                    {
                        LogTagManager.LogD("Player from is null: " + from);
                    }
                    else if (playerTo == null)
                    {
                        LogTagManager.LogD("Player to is null: " + to);
                    }
                    else
                    {
                        while (_lastMove.ContainsKey(from - 1))
                        {
                            // Continue to wait to animation last move end!
                            yield return null;
                        }

                        Vector3 posFrom = cellFrom.transform.position;
                        Vector3 posTo = cellTo.transform.position;
                        Vector3 posAtk = 0.5f * (posFrom + posTo);

                        float time = _moveInfo.NextStepAt - ClientModel.ServerNow;

                        UpdatePlayerWalkAnim(from);

                        ActionEaseInverval actionMove = new ActionEaseInverval
                        {
                            duration = time - 0.75f,
                            tweenType = TweenFunc.TweenType.Linear
                        };
                        while (!actionMove.IsFinished)
                        {
                            float t = actionMove.Step(Time.deltaTime);
                            Vector3 pos = Vector3.Lerp(posFrom, posAtk, t);
                            playerFrom.transform.position = pos;
                            yield return null;
                        }

                        playerFrom.transform.position = posAtk;

                        UpdatePlayerAtkAnim(from);
                        UpdatePlayerAtkAnim(to);
                        Vector3 hitPos = 0.5f * (playerFrom.transform.position + playerTo.transform.position);
                        StartCoroutine(ShowEffectHit(hitPos));
                        yield return new WaitForSeconds(0.35f);
                    }
                }
                break;
        }

        // The key is removed on every path, including null figures and unknown statuses, so
        // FinishedPlayNextMove can finish.
        _nextMove.Remove(moveId);
    }

    IEnumerator ShowEffectHit(Vector3 position)
    {
        DragonBones.UnityArmatureComponent hitEffect = poolHitEffect.Get();
        hitEffect.transform.position = position;
        // Plays the default animation twice, then the effect returns to the pool once it
        // completes.
        hitEffect.animation.Play(null, 2);
        while (!hitEffect.animation.isCompleted)
        {
            yield return null;
        }
        poolHitEffect.Store(hitEffect);
    }

    IEnumerator ShowPlayerAppearEffect(CoLoaBattleCell cellTo)
    {
        DragonBones.UnityArmatureComponent effect = poolAppearEffect.Get();
        effect.transform.SetParent(cellTo.transform, false);
        effect.transform.localPosition = Vector3.zero;
        // Plays the default animation once, centred on the target cell.
        effect.animation.Play(null, 1);

        while (!effect.animation.isCompleted)
        {
            yield return null;
        }

        poolAppearEffect.Store(effect);
    }

    IEnumerator ShowArrowEffect(CoLoaBattlePlayer player)
    {
        CoLoaArrowEffect effectArrow = poolArrowEffect.Get();
        effectArrow.ShowAt(player, player.IsAttacker);

        // The effect is recorded under its target, so RemovePlayerEffect can return it to the pool
        // if the figure goes away mid-flight.
        List<CoLoaArrowEffect> activeEffects = null;
        activeArrowEffects.TryGetValue(player, out activeEffects);
        if (activeEffects == null)
        {
            activeEffects = new List<CoLoaArrowEffect>();
            activeArrowEffects.Add(player, activeEffects);
        }
        activeEffects.Add(effectArrow);
        yield return effectArrow.PlayArrowAnim();
        activeEffects.Remove(effectArrow);

        poolArrowEffect.Store(effectArrow);
    }

    void RefreshDefenseAuraEffects()
    {
        LogTagManager.Log("CL-ItemProtect", "RefreshDefenseAuraEffects");
        versionBuffProtect = _battleData.BuffProtect.Version;

        SyncMapPrimitive<int> bufProtect = _battleData.BuffProtect;
        // Iterates a copy of the keys because entries are removed from activeAuraEffects inside
        // the loop.
        List<CoLoaBattlePlayer> activePlayers = new List<CoLoaBattlePlayer>(activeAuraEffects.Keys);
        foreach (CoLoaBattlePlayer activePlayer in activePlayers)
        {
            if (!bufProtect.Dictionary.ContainsKey(activePlayer.PlayerId))
            {
                poolDefenseAuraEffect.Store(activeAuraEffects[activePlayer]);
                activeAuraEffects.Remove(activePlayer);
                LogTagManager.Log("CL-ItemProtect", "Protect removed by server: " + activePlayer.PlayerId);
            }
        }

        // Rebuilt from every protected id; RefreshTimer later removes entries whose stop time has
        // passed.
        activeBuffPlayers = new List<int>(bufProtect.Dictionary.Keys);
        foreach (KeyValuePair<int, int> protectPlayer in bufProtect.Dictionary)
        {
            StartCoroutine(RefreshDefenseAuraOfPlayer(protectPlayer.Key, protectPlayer.Value));
        }
    }

    IEnumerator RefreshDefenseAuraOfPlayer(int playerId, int stopAt)
    {
        // Waits for last-move animations to end, because figures may still be changing cells and
        // FindPlayer could return the wrong one.
        while (waitingPlayMoveCells)
        {
            yield return null;
        }

        long now = ClientModel.ServerNow;
        // Protection counts only while its stop time is strictly after now.
        bool active = stopAt > now;
        CoLoaBattlePlayer player = FindPlayer(playerId);

        if (player != null)
        {
            if (active && !activeAuraEffects.ContainsKey(player))
            {
                ShowDefenseAuraEffect(player);
            }
            else if (active)
            {
                LogTagManager.Log("CL-ItemProtect", "Player is showing protect! " + playerId);
            }
            else if (!active && activeAuraEffects.ContainsKey(player))
            {
                DragonBones.UnityArmatureComponent existEffect = activeAuraEffects[player];
                poolDefenseAuraEffect.Store(existEffect);
                activeAuraEffects.Remove(player);
                activeBuffPlayers.Remove(playerId);
                LogTagManager.Log("CL-ItemProtect", "Protect expired(2): " + player.PlayerId);
            }
        }
    }

    IEnumerator RemoveDefensAuraOfPlayer(int playerId)
    {
        while (waitingPlayMoveCells)
        {
            yield return null;
        }

        CoLoaBattlePlayer player = FindPlayer(playerId);

        if (player != null && activeAuraEffects.ContainsKey(player))
        {
            DragonBones.UnityArmatureComponent existEffect = activeAuraEffects[player];
            poolDefenseAuraEffect.Store(existEffect);
            activeAuraEffects.Remove(player);
            LogTagManager.Log("CL-ItemProtect", "Protect expired: " + playerId);
        }
    }

    ColoaCellModel FindCellOfPlayer(int playerId)
    {
        // Returns the first snapshot cell owned by this id, or null when none matches.
        ColoaCellModel cell = _battleCellsData.Find(c => c.OwnerId == playerId);
        return cell;
    }

    CoLoaBattlePlayer FindPlayer(int playerId)
    {
        ColoaCellModel cellModel = FindCellOfPlayer(playerId);
        if (cellModel != null)
        {
            // May still return null when the cell has no figure.
            return cells[cellModel.Id].Player;
        }
        return null;
    }

    void ShowDefenseAuraEffect(CoLoaBattlePlayer player)
    {
        DragonBones.UnityArmatureComponent effect = poolDefenseAuraEffect.Get();
        effect.transform.SetParent(player.transform, false);
        // Sits 9 units above the figure's origin.
        effect.transform.localPosition = new Vector3(0, 9f, 0);
        effect.transform.SetSiblingIndex(player.GetTransDirSiblingIndex() + 1);  // in the front of a player and in the back of a player's direction
        effect.animation.Play(null, -1);
        // Add throws on a duplicate key, so callers check activeAuraEffects first.
        activeAuraEffects.Add(player, effect);
    }

    void HideDeadPlayer(CoLoaBattlePlayer deadPlayer)
    {
        if (deadPlayer == null)
        {
            return;
        }

        RemovePlayerEffect(deadPlayer);
        poolBattlePlayers.Store(deadPlayer);
    }

    #endregion

    public override void OnUIRefresh()
    {
        // isRunningBattle is false until Init's RefreshTimer call, and after the battle ends, so
        // nothing refreshes outside that window.
        if (!isRunningBattle)
        {
            return;
        }

        // A step differing from playMoveStep, or cells with a new Version, both start a sync.
        if (_battleData.Cells.Version != tilesVersion || _battleData.MoveStep != playMoveStep)
        {
            SyncMap(true);
        }

        if (versionBuffProtect != _battleData.BuffProtect.Version)
        {
            RefreshDefenseAuraEffects();
        }

        int sec = (int)Time.time;
        // RefreshTimer runs at most once per whole second; when it closes the screen, the rest of
        // this refresh is skipped.
        if (sec != preSec && !RefreshTimer(false))
        {
            return;
        }

        if (!isCountDownStart)
        {
            // Update next reset inventory
            foreach (RunningReadyItemTimer itemTimer in itemReadyTimers)
            {
                itemTimer.RefreshTimer(false);
                // Once the selected item's ready window starts a new timer run, SelectItem with
                // the same id deselects it and its highlights are removed.
                if (itemTimer.RunningTimer && selectedItemId == itemTimer.TimerId)
                {
                    HideHighLightPlayers();
                    SelectItem(itemTimer.TimerId);
                }
            }
        }

        if (logsVersion != _battleData.Logs.Version)
        {
            RefreshLog();
        }

        if (playerVersion != _playerData.Version)
        {
            // Item panels are redrawn only when item or delay versions changed; player info
            // redraws on any player change.
            if (delayItemVersion != _playerData.DelayItems.Version || inventoryVersion != _playerData.Items.Version)
            {
                RefreshUsableItems();
            }

            RefreshPlayerInfo();
        }

        if (topVersion != _battleData.Top2Guilds.Version)
        {
            RefreshBattle2TopPoints();
        }

        if (chatVersion != GameFlow.Instance.ChatVersion)
        {
            UpdateLatestChat();
        }

        if (versionGame != GameFlow.Instance.ClientModel.GameModel.Version || nextRefreshDataTime < Time.time)
        {
            RefreshGame();
        }
    }

    void Awake()
    {
        // Cached here for Show and Close.
        dialogAnim = GetComponent<DialogAnim>();
    }
}
