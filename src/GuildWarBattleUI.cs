/*
 * Drives the guild war battle screen, a map of 91 tiles in 13 columns and 7 rows, where each tile
 * id maps to a row and column and is drawn at those values times CELL_SIZE from the map centre.
 * Show stores the map model and data source, then Init builds object pools, places boss markers,
 * works out which team the player is on and draws the first state. After that OnUIRefresh compares
 * stored version counters for tiles, logs, items, player, chat and game data with the live ones
 * and redraws only the parts that moved, while a once-per-second timer closes the dialog when the
 * battle ends. Map taps go through OnPointerClick, which targets an item at a tile, toggles
 * selection of the player's own tile, sends a one-step move, or opens a tile dialog. Shop, log and
 * notification queries from child dialogs are forwarded to the same data source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Implements the notify, logs, shop and log-text interfaces itself, so the child dialogs it opens
/// can be handed this instance; those members forward to dataSource or UIHelper.
/// </summary>
public class GuildWarBattleUI : UIController, BattleNotifyMsgDataSource, GuildWarLogsDataSource, GuildWarShopDataSource, LMCLogDataSource
{
    /// <summary>
    /// Pixel spacing between tile centres: a tile at column c and row r sits at local position (c *
    /// 78, r * 78) in the map, so tile 45 (row 0, column 0) is at the origin.
    /// </summary>
    public const float CELL_SIZE = 78;

    /// <summary>
    /// Anchor tile of team A's base, row -2 and column -5 by GetRow and GetCol; IsCellBaseA treats
    /// it plus 65, 78 and 79 as a 2x2 block in the bottom-left corner.
    /// </summary>
    public const int TILE_BASE_A = 66;
    /// <summary>
    /// Anchor tile of team B's base, row 2 and column 5; with 11, 12 and 25 it forms a 2x2 block in
    /// the top-right corner.
    /// </summary>
    public const int TILE_BASE_B = 24;

    public const int TILE_PLAYER_A = 66;
    public const int TILE_PLAYER_B = 24;

    public Image winTeamIcon;
    public Image loseTeamIcon;
    public TMPro.TextMeshProUGUI winPoints;
    public TMPro.TextMeshProUGUI losePoints;

    public TMPro.TextMeshProUGUI battlePoints;
    public TMPro.TextMeshProUGUI battleStrength;

    public InventoryItemCell itemNhanSam;
    public InventoryItemCell itemChatDoc;
    public InventoryItemCell itemDongHo;
    public InventoryItemCell itemThanHanh;

    public GrayscaleButton btnNhanSam;
    public GrayscaleButton btnChatDoc;
    public GrayscaleButton btnDongHo;
    public GrayscaleButton btnThanHanh;

    /// <summary>
    /// Cooldown displays; RefreshUsableItems gives each one the end time of the item named by its
    /// own TimerId.
    /// </summary>
    public RunningTimerGroup[] itemTimers;

    public TMPro.TextMeshProUGUI startingCountdown;
    public TMPro.TextMeshProUGUI remainingTime;
    public TMPro.TextMeshProUGUI latestChatLine;
    public TMPro.TextMeshProUGUI latestLog;
    public RectTransform btnSetupTeam;
    public Image orderMark;
    public TMPro.TextMeshProUGUI waitMoveTimer;

    public Image AIcon;
    public Image BIcon;
    public TMPro.TextMeshProUGUI AMembers;
    public TMPro.TextMeshProUGUI BMembers;

    /// <summary>
    /// Template objects: the pools clone occupiedCell, orderMark, the two boss cells and
    /// highlightCell, while npcCell is cloned directly with Instantiate and its clones are parented
    /// next to it.
    /// </summary>
    public GuildWarOccupiedCell occupiedCell;
    public GuildWarNPCCell npcCell;
    public GuildWarBossCell bossCellBig;
    public GuildWarBossCell bossCellSmall;

    public Animator playerAnimSelected;

    public GameObject objAnimArrow;
    public GameObject objPlayerSelected;
    public GameObject objCurrentPosition;
    public Transform playerRoot;
    public GameObject arrowLeft;
    public GameObject arrowRight;
    public GameObject arrowUp;
    public GameObject arrowDown;
    public GameObject arrowLeftTop;
    public GameObject arrowLeftBot;
    public GameObject arrowRightTop;
    public GameObject arrowRightBot;
    public GameObject objSelectedItem;
    public Image highlightCell;

    public RectTransform mapRect;

    public LMCLogText battleLog;
    public TMPro.TextMeshProUGUI cash;
    public TMPro.TextMeshProUGUI turn;
    public TMPro.TextMeshProUGUI gold;
    public TMPro.TextMeshProUGUI food;
    public ChatLine latestChat;
    public GuildBattleNotifyMsg notifyMsg;

    /// <summary>
    /// Created fresh in Init from the templates; markers taken from them go back with Store instead
    /// of being destroyed.
    /// </summary>
    private ObjectPool<GuildWarOccupiedCell> poolOccupiedCells;
    private ObjectPool<Image> poolOrderMarks;
    private ObjectPool<Image> poolCastSkill;
    private ObjectPool<GuildWarBossCell> poolBossBig;
    private ObjectPool<GuildWarBossCell> poolBossSmall;

    /// <summary>
    /// Count markers for neutral tiles that hold forces, keyed by tile id; unlike the other markers
    /// they are instantiated and destroyed, never pooled.
    /// </summary>
    private Dictionary<int, GuildWarNPCCell> npcCells = new Dictionary<int, GuildWarNPCCell>();
    /// <summary>
    /// Occupied-tile markers keyed by tile id; RefreshTiles files tiles owned by the player's own
    /// team in ACells and tiles of the other team in BCells, whichever letter the player's team
    /// has.
    /// </summary>
    private Dictionary<int, GuildWarOccupiedCell> ACells = new Dictionary<int, GuildWarOccupiedCell>();
    private Dictionary<int, GuildWarOccupiedCell> BCells = new Dictionary<int, GuildWarOccupiedCell>();
    /// <summary>
    /// Pooled images per tile id for mission marks and for item-target highlights; each goes back
    /// to its pool when its tile leaves the set.
    /// </summary>
    private Dictionary<int, Image> orderCells = new Dictionary<int, Image>();
    private Dictionary<int, Image> castSkillCells = new Dictionary<int, Image>();
    /// <summary>
    /// Boss markers for tiles of type 4 (big) and 5 (small), placed once in Init.
    /// </summary>
    private Dictionary<int, GuildWarBossCell> listBooses = new Dictionary<int, GuildWarBossCell>();

    /// <summary>
    /// Last drawn version of each tile, indexed by tile id; Init appends one zero per tile so the
    /// index matches all 91 ids.
    /// </summary>
    private List<int> versionTiles = new List<int>(91);
    /// <summary>
    /// Tiles whose owner and force count are redrawn in RefreshTiles: every tile whose type is not
    /// 1, 2, 4 or 5.
    /// </summary>
    private List<int> occupiedCellIds = new List<int>(91);
    /// <summary>
    /// Ranking cache per guild id: the version last received from PullTop and the data that came
    /// with it; the version is sent on the next pull and both maps are handed to the top dialog.
    /// </summary>
    private Dictionary<int, int> topVersion = new Dictionary<int, int>();
    private Dictionary<int, SyncArrayObject<GuildMember>> topData = new Dictionary<int, SyncArrayObject<GuildMember>>();

    private DialogAnim dialogAnim;
    private GuildWarMapModel battleData;
    private int battleId;
    private GuildWarBattleDataSource dataSource;
    /// <summary>
    /// Each of these version fields holds the counter seen at the last redraw of one area;
    /// OnUIRefresh redraws that area only when the live counter differs.
    /// </summary>
    private int tilesVersion;
    private int logsVersion;
    private int currentPlayerPos;
    private int delayItemVersion;
    private int inventoryVersion;
    private int playerVersion;
    private int battleVersion;
    private bool playerIsTeamA;
    /// <summary>
    /// Whole second of Time.time at the last RefreshTimer; OnUIRefresh calls RefreshTimer again
    /// once the truncated time moves on, so timers tick about once per second.
    /// </summary>
    private int preSec;
    /// <summary>
    /// True while the move lock (LockTo) has not passed; RefreshWaiting compares it with the new
    /// state to show or hide the wait panel only on a change.
    /// </summary>
    private bool isWaitingMove;
    /// <summary>
    /// True until the battle start time passes; while set, map taps, item use and movement arrows
    /// are disabled.
    /// </summary>
    private bool isCountDownStart;
    /// <summary>
    /// Becomes false once StopAt is reached; RefreshTimer then closes the dialog and OnUIRefresh
    /// returns at once from then on.
    /// </summary>
    private bool isRunningBattle;
    /// <summary>
    /// Tap modes for OnPointerClick: an item selection is checked before the player selection, and
    /// selectedItemId is 0 whenever isItemSelected is false.
    /// </summary>
    private bool isPlayerSelected;
    private bool isItemSelected;
    private int selectedItemId;
    private int chatVersion;
    private int versionGame;
    private float nextRefreshDataTime;

    /// <summary>
    /// Needs dialogAnim, which Awake fetches. The dialog is shown first, then the fields Init reads
    /// are stored before Init runs; onClose is handed to the dialog animation.
    /// </summary>
    public void Show(GuildWarMapModel mapData, GuildWarBattleDataSource source, int roomId, Action onClose)
    {
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
        battleData = mapData;
        battleId = roomId;
        dataSource = source;
        notifyMsg.SetDataSource(this);
        Init();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    /// <summary>
    /// Forwarded to the data source; notifyMsg is given this instance as its source in Show.
    /// </summary>
    public int PopBattleNotifyMsg(out string msg)
    {
        return dataSource.PopBattleNotifyMsg(out msg);
    }

    /// <summary>
    /// ViewOnly users get a message instead of the shop. When the shop closes, item counts and
    /// cooldowns are redrawn before the shop UI is released, since purchases change them.
    /// </summary>
    public void ShowShop()
    {
        if (dataSource.ViewOnly)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(61), TextData.getClientText(136), null);
            return;
        }

        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarShopUI>(
            "UI/GuildWarShopUI",
            (shopUI) =>
            {
                shopUI.Show(this, () =>
                {
                    RefreshUsableItems();
                    GameUI.Instance.ReleaseUI(shopUI);
                });
            }
        );
    }

    /// <summary>
    /// Opens only while the chat client is connected; otherwise it shows a message and returns.
    /// </summary>
    public void ShowChat()
    {
        if (!GameFlow.Instance.NetChatClient.Connected)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(69), null);
            return;
        }

        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ChatUI>(
            "UI/ChatUI",
            (chatUI) =>
            {
                chatUI.Show(() => { GameUI.Instance.ReleaseUI(chatUI); });
            }
        );
    }

    /// <summary>
    /// Item 65 is used at once with no target; the other items enter a targeting mode where a later
    /// map tap picks the tile. ViewOnly users are refused. With a count of zero it warns, or, if an
    /// item is already selected, only cancels that selection. Nothing happens during the start
    /// countdown.
    /// </summary>
    public void UseItem(int itemId)
    {
        if (dataSource.ViewOnly)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(61), TextData.getClientText(136), null);
            return;
        }

        var itemCount = DataHelper.GetItemCount(itemId, this);
        if (itemCount == 0)
        {
            if (!isItemSelected)
            {
                GameUI.Instance.ShowMessage(TextData.getClientText(106), TextData.getClientText(137), null);
            }
            else
            {
                CancelUseItem();
            }
            
            return;
        }

        if (isCountDownStart) return;

        // Item 65: with no selection the cooldown is checked and the use is sent; with another
        // item selected the tap only cancels that selection. Either way the selection is cleared
        // at once, not in the callback.
        if (itemId == 65)
        {
            //Dùng vật phẩm Nhân Sâm
            if (!isItemSelected)
            {
                if (!CheckCanUseItem(65))
                {
                    return;
                }

                // On success counts, cooldowns and player points are redrawn; on failure nothing
                // is refreshed.
                dataSource.UseItem(65, null, success =>
                {
                    if (success)
                    {
                        RefreshUsableItems();
                        RefreshPlayerInfo();
                    }
                });
            }
            
            CancelUseItem();
            return;
        }

        // The cooldown check runs only when nothing is selected yet; with a selection active the
        // tap goes straight to SelectItem, which clears it for the same item or switches to the
        // new one.
        if(!isItemSelected && !CheckCanUseItem(itemId)) return;
        
        SelectItem(itemId);
        // Item 66 targets any ally tile; every other targeting item targets enemy tiles with
        // forces next to the player. Clearing the selection removes all highlights.
        if (isItemSelected)
        {
            if (itemId == 66)
            {
                HighLightAllyCells();
            }
            else
            {
                HighLightNeighbourEnemyCells();
            }
        }
        else
        {
            HideHighLightCells();
        }
    }

    /// <summary>
    /// The help dialog is a plain UIController; its DialogAnim plays the show animation and the UI
    /// is released when it closes.
    /// </summary>
    public void ShowHelp()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<UIController>(
            "UI/GuildWarBattleHelpUI",
            (battleUI) =>
            {
                battleUI.GetComponent<DialogAnim>().PlayShow(() => { GameUI.Instance.ReleaseUI(battleUI); });
            }
        );
    }

    /// <summary>
    /// Both team guild ids are seeded with version 0 before the first pull. Only the player's own
    /// guild is pulled; the cache changes only when the response carries TopData, and the top
    /// dialog opens only on success, with the whole cache passed along.
    /// </summary>
    public void ShowRank()
    {
        if (!topVersion.ContainsKey(battleData.TeamA))
        {
            topVersion[battleData.TeamA] = 0;
        }

        if (!topVersion.ContainsKey(battleData.TeamB))
        {
            topVersion[battleData.TeamB] = 0;
        }

        var guildId = !playerIsTeamA ? battleData.TeamB : battleData.TeamA;
        dataSource.PullTop(battleId, guildId, topVersion[guildId], response =>
        {
            if (response.Success)
            {
                if (response.TopData != null)
                {
                    topData[guildId] = response.TopData;
                    topVersion[guildId] = response.Version;
                }

                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarTopUI>(
                    "UI/GuildWarTopUI",
                    (topUI) =>
                    {
                        topUI.Show(playerIsTeamA, battleId, battleData, dataSource, topVersion, topData, () =>
                        {
                            GameUI.Instance.ReleaseUI(topUI);
                        });
                    }
                );
            }
        });
    }

    /// <summary>
    /// Forwarded to the data source for the dialogs that receive this instance.
    /// </summary>
    public void PullScript(int scriptId, int roomId, Action<FightingScript> onResponse)
    {
        dataSource.PullScript(scriptId, roomId, onResponse);
    }

    /// <summary>
    /// Shop and item data forwarded from the data source; DataHelper receives this instance when it
    /// counts items and cooldowns.
    /// </summary>
    public int TeamId => dataSource.TeamId;

    public SyncMapPrimitive<int> ResBoughtItems => dataSource.ResBoughtItems;
    public SyncMapPrimitive<int> CashBoughtItems => dataSource.CashBoughtItems;
    public SyncMapPrimitive<int> DelayItems => dataSource.DelayItems;
    public SyncMapPrimitive<int> Items => dataSource.Items;
    public int CongHuan => dataSource.CongHuan;

    public void BuyItem(int shopId, int quantity, int cash, Action<BuyLMCItemResponse> onResponse)
    {
        dataSource.BuyItem(shopId, quantity, cash, onResponse);
    }

    /// <summary>
    /// Log icon and text come from UIHelper, relative to the viewer's guild id.
    /// </summary>
    public Sprite LogIcon(int myGuildId, LMCLog logData)
    {
        return UIHelper.LMCLogIcon(myGuildId, logData);
    }

    public string LogText(int myGuildId, LMCLog logData)
    {
        return UIHelper.LMCLogText(myGuildId, logData);
    }

    /// <summary>
    /// Passes this instance twice, as logs data source and as log-text source, together with the
    /// full log map of the battle.
    /// </summary>
    public void ShowLog()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarLogsUI>(
            "UI/GuildWarLogsUI",
            (logsUI) =>
            {
                logsUI.ShowLogs(battleId, this, this, battleData.Logs, false, () =>
                {
                    GameUI.Instance.ReleaseUI(logsUI);
                });
            }
        );
    }

    /// <summary>
    /// Changing forces is allowed only while the player stands on a tile of their own base block;
    /// ViewOnly users and players elsewhere get a message.
    /// </summary>
    public void ShowSetupForces()
    {
        if (dataSource.ViewOnly)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(61), TextData.getClientText(136), null);
            return;
        }

        var cellId = dataSource.Position;
        // Example: a team A player on tile 78 passes IsCellBaseA and the dialog opens; the same
        // player on tile 45 is refused.
        var isPosA = playerIsTeamA && IsCellBaseA(cellId) || !playerIsTeamA && IsCellBaseB(cellId);
        if (!isPosA)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(107), TextData.getClientText(138), null);
            return;
        }

        var model = GameFlow.Instance.ClientModel;

        // Each soldier slot whose level is above 0 gets 99999 available, so stock does not limit
        // this setup; other slots are not set here.
        var soldierLevel = model.BattleData.SoldierLevel;
        var remainSoldiers = new SyncArrayPrimive<long>(soldierLevel.Count);
        for (int i = 0; i < soldierLevel.Count; ++i)
        {
            if (soldierLevel[i] > 0)
            {
                remainSoldiers[i] = 99999;
            }
        }

        var troopSize = model.BattleData.TroopSize;
        var forcesData = dataSource.WarForce;
        var listHeroes = new List<HeroModel>(dataSource.WarHeroes.OriginalValues);
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SetupFightingBaseUI>(
            "UI/SetupFightingBaseUI", 
            (setupUI) =>
            {
                // On confirm, each returned troop's HeroId, ChienPhapId, SoldierId and
                // DeployedNumber are copied onto the troop with the same key from
                // forcesData.GetTroop, and forcesData is sent. The setup dialog closes only when
                // the server accepts it; the UI is released from its close callback.
                setupUI.ShowSetup(12, 0, remainSoldiers, troopSize, forcesData, listHeroes, (newFocesData) =>
                {
                    foreach (var pair in newFocesData.Dictionary)
                    {
                        var tr = forcesData.GetTroop(pair.Key);
                        var newTR = pair.Value;

                        tr.HeroId = newTR.HeroId;
                        tr.ChienPhapId = newTR.ChienPhapId;
                        tr.SoldierId = newTR.SoldierId;
                        tr.DeployedNumber = newTR.DeployedNumber;
                    }
                        
                    dataSource.SetupBattleForce(battleId, forcesData, (success) => {
                        if (success)
                        {
                            setupUI.Close();
                        }
                    });
                }, 
                () =>
                {
                    GameUI.Instance.ReleaseUI(setupUI);
                });
            }
        );
    }

    /// <summary>
    /// Loads the anchor tile of the chosen base. The player dialog is used when teamA matches the
    /// player's team, otherwise the enemy dialog, which receives the opposite team flag.
    /// </summary>
    public void ShowBase(bool teamA)
    {
        dataSource.GetTile(battleId, teamA ? TILE_BASE_A : TILE_BASE_B, battleData.DataVersion, (resposne) =>
        {
            if (resposne.Success)
            {
                var isAllyBase = playerIsTeamA && teamA != false || !playerIsTeamA && teamA != true;
                if (isAllyBase)
                {
                    GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BattleTilePlayerUI>(
                        "UI/BattleTilePlayerUI",
                        (tileUI) =>
                        {
                            tileUI.Show(battleId, resposne.Tile, dataSource, playerIsTeamA, dataSource.GetTeamAIcon(battleData), dataSource.GetTeamBIcon(battleData), () =>
                            {
                                GameUI.Instance.ReleaseUI(tileUI);
                            });
                        }
                    );
                }
                else
                {
                    GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BattleTileEnemyUI>(
                        "UI/BattleTileEnemyUI",
                        (tileUI) =>
                        {
                            tileUI.Show(battleId, resposne.Tile, dataSource, !playerIsTeamA, dataSource.GetTeamAIcon(battleData), dataSource.GetTeamBIcon(battleData), () =>
                            {
                                GameUI.Instance.ReleaseUI(tileUI);
                            });
                        }
                    );
                }
            }
        });
    }

    /// <summary>
    /// Marks the line as the player's own when the sender's user id equals the logged-in user,
    /// shows an empty line when there is no chat yet, and records ChatVersion for OnUIRefresh.
    /// </summary>
    private void UpdateLatestChat()
    {
        var last = GameFlow.Instance.LatestChat;
        if (last != null)
        {
            var isYou = last.UserId.Equals(GameFlow.Instance.ClientModel.IndexModel.UserId);
            latestChat.Show(0, 40f, UIHelper.ChatLineContent(last, false, isYou));
        }
        else
        {
            latestChat.Show(0, 40f, string.Empty);
        }

        chatVersion = GameFlow.Instance.ChatVersion;
    }

    /// <summary>
    /// Redraws the resource counters and schedules the next forced refresh RefreshDataRate seconds
    /// ahead, so they also update on a timer when the game model version stays the same.
    /// </summary>
    private void RefreshGame()
    {
        nextRefreshDataTime = Time.time + CaldaRenSettings.RefreshDataRate;
        var model = GameFlow.Instance.ClientModel;
        versionGame = model.GameModel.Version;
        cash.text = Utility.StringHelper.FormatNumberDecimal(model.GameModel.Cash);
        gold.text = Utility.StringHelper.FormatNumberDecimal(model.RealGold());
        food.text = Utility.StringHelper.FormatNumberDecimal(model.RealFood());
        turn.text = model.RealTurns().ToString();
    }

    /// <summary>
    /// Converts the screen tap into map-local coordinates and rounds to the nearest tile centre.
    /// Example: local point (100, -120) gives col floor(1.28 + 0.5) = 1 and row floor(-1.54 + 0.5)
    /// = -2, and GetCellId(-2, 1) = 5 * 13 + 7 = 72.
    /// </summary>
    public void OnPointerClick(BaseEventData data)
    {
        if (isCountDownStart) return;

        var eventData = (PointerEventData)data;
        Vector2 position = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(mapRect, eventData.position, GameUI.Instance.cameraUI,
            out position);

        var col = Mathf.FloorToInt(position.x / CELL_SIZE + 0.5f);
        var row = Mathf.FloorToInt(position.y / CELL_SIZE + 0.5f);
        var cellId = GetCellId(row, col);

        // Targeting mode: the tapped tile must be in the set the item allows, recomputed from
        // current tile data rather than taken from the drawn highlights.
        if (isItemSelected)
        {
            HashSet<int> highlightCells = null;
            if (selectedItemId == 66)
            {
                // Item 66 is refused while a lock from LastAction 0 is running; the message counts
                // down to LockTo.
                if (dataSource.LockTo >= ClientModel.ServerNow && dataSource.LastAction == 0)
                {
                    //Đang chờ di chuyển.
                    GameUI.Instance.ShowMessageTimer(TextData.getClientText(117), TextData.getClientText(139),
                        dataSource.LockTo);
                    return;
                }

                highlightCells = GetAllyCells();
            }
            else
            {
                highlightCells = GetNeighbourEnemyCells();
            }

            if (!highlightCells.Contains(cellId))
            {
                GameUI.Instance.ShowMessage(TextData.getClientText(106), TextData.getClientText(140), null);
                return;
            }

            // The selection is cleared only on success, so after a failed use the player can tap
            // another tile.
            dataSource.UseItem(selectedItemId, new int[] { cellId }, success =>
            {
                if (success)
                {
                    CancelUseItem();
                }
            });
            return;
        }

        // A tap on the player's own tile toggles selection, except for ViewOnly users.
        if (cellId == dataSource.Position)
        {
            //Bấm vào vị trí của mình.
            if (dataSource.ViewOnly)
            {
                GameUI.Instance.ShowMessage(TextData.getClientText(61), TextData.getClientText(136), null);
                return;
            }

            SelectPlayer();
        }
        //Bấm vào 1 ô bất kì.
        else if (IsCellBaseA(cellId) || IsCellBaseB(cellId))
        {
            //Không thể thao tác vào ô base.
        }
        else
        {
            // With the player selected, a tap on a neighbouring tile is a move request; the
            // selection itself stays on afterwards.
            if (isPlayerSelected)
            {
                //Có người chơi đang được chọn, có thể yêu cầu chuyển sang ô bên cạnh.
                if (CanMoveToCell(cellId))
                {
                    // While the move lock runs, the move goes through the skip dialog. LastAction
                    // 0 uses the reborn cost from seconds between battle start and death. Action 1
                    // uses a 30-minute wait and price id 13, and any other action 50 minutes and
                    // price id 14.
                    if (dataSource.LockTo >= ClientModel.ServerNow)
                    {
                        //Đang bị lock chờ di chuyển.
                        if (dataSource.LastAction == 0)
                        {
                            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarSkipMoveUI>(
                                "UI/GuildWarSkipMoveUI",
                                (skipUI) =>
                                {
                                    skipUI.Show(dataSource.LockTo, dataSource.DiedAt, battleData.StartAt, 4, 0, 0,
                                        (isCash) =>
                                        {
                                            // DiedAt and StartAt are second timestamps; the reborn
                                            // cost takes the seconds between them, as
                                            // GuildWarSkipMoveUI shows it.
                                            var seconds = (int)(dataSource.DiedAt - battleData.StartAt);
                                            // With cash the reborn cost is sent with the move;
                                            // otherwise the move still goes as a skip with cost 0.
                                            var costCash = DataHelper.LMC_CostRebornCash(seconds);
                                            MoveToCell(cellId, true, isCash ? costCash : 0,
                                                () => { skipUI.Close(); });
                                        }, () => { GameUI.Instance.ReleaseUI(skipUI); });
                                }
                            );
                        }
                        else
                        {
                            bool isMoveTo = dataSource.LastAction == 1;
                            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarSkipMoveUI>(
                                "UI/GuildWarSkipMoveUI",
                                (skipUI) =>
                                {
                                    var model = GameFlow.Instance.ClientModel;
                                    var numMin = isMoveTo ? 30 : 50;
                                    var costCash = model.GetPrice(isMoveTo ? 13 : 14);
                                    skipUI.Show(dataSource.LockTo, dataSource.DiedAt, battleData.StartAt, 2, numMin,
                                        costCash, (isCash) =>
                                        {
                                            // The price shown in the dialog is the one sent with
                                            // the move when cash is chosen, otherwise 0.
                                            MoveToCell(cellId, true, isCash ? costCash : 0,
                                                () => { skipUI.Close(); });
                                        }, () => { GameUI.Instance.ReleaseUI(skipUI); });
                                }
                            );
                        }
                    }
                    else
                    {
                        // No lock running: a plain move with no skip and no cost.
                        MoveToCell(cellId, false, 0, null);
                    }
                }
                //Không thể di chuyển tới ô bấm chọn.
                else
                {
                    GameUI.Instance.ShowMessage(TextData.getClientText(108), TextData.getClientText(141), null);
                }
            }
            //Không có người chơi nào được chọn
            else
            {
                // Nothing selected: the tapped tile is fetched and opened in the dialog that fits
                // its owner.
                dataSource.GetTile(battleId, cellId, battleData.DataVersion, (resposne) =>
                {
                    if (resposne.Success)
                    {
                        // Owner 1 is team A and owner 2 is team B, the same test as IsAllyCell.
                        var isYourLand =
                            (resposne.Tile.Owner == 1 && playerIsTeamA) || (resposne.Tile.Owner == 2 && !playerIsTeamA);
                        if (isYourLand)
                        {
                            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BattleTilePlayerUI>(
                                "UI/BattleTilePlayerUI",
                                (tileUI) =>
                                {
                                    tileUI.Show(battleId, resposne.Tile, dataSource, playerIsTeamA, dataSource.GetTeamAIcon(battleData), dataSource.GetTeamBIcon(battleData), () =>
                                    {
                                        GameUI.Instance.ReleaseUI(tileUI);
                                    });
                                }
                            );
                        }
                        else
                        {
                            // A neutral tile of type 4 or 5, the types Init draws boss markers
                            // for, opens the boss dialog; other neutral tiles fall through to the
                            // enemy dialog.
                            if (resposne.Tile.Owner == 0)
                            {
                                var tileInfo= TileInfo.mapInfo[cellId];
                                if (tileInfo.Type == 4 || tileInfo.Type == 5)
                                {
                                    GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BattleTileBossUI>(
                                        "UI/BattleTileBossUI",
                                        (tileUI) =>
                                        {
                                            tileUI.Show(battleId, resposne.Tile, dataSource,playerIsTeamA, () =>
                                            {
                                                GameUI.Instance.ReleaseUI(tileUI);
                                            });
                                        }
                                    );
                                    return;
                                }
                            }

                            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BattleTileEnemyUI>(
                                "UI/BattleTileEnemyUI",
                                (tileUI) =>
                                {
                                    tileUI.Show(battleId, resposne.Tile, dataSource, !playerIsTeamA, dataSource.GetTeamAIcon(battleData), dataSource.GetTeamBIcon(battleData), () =>
                                    {
                                        GameUI.Instance.ReleaseUI(tileUI);
                                    });
                                }
                            );   
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// Sends the move and on success redraws the move-lock timer and runs onSuccess. A response
    /// with a fight script plays it: interaction and sound fade, a 0.5 second fade runs, BattleUI
    /// appears at its midpoint and ExitBattle is tied to its end. Without a script the position
    /// marker is redrawn at once; with one, OnUIRefresh moves it once Position changes. Failures
    /// are ignored.
    /// </summary>
    private void MoveToCell(int cellId, bool isSkip, int costCash, Action onSuccess)
    {
        dataSource.MoveTile(battleId, cellId, isSkip, costCash, (response) =>
        {
            if (response.Success)
            {
                RefreshWaiting();
                onSuccess?.Invoke();
                if (response.Script != null)
                {
                    GameUI.Instance.SetActiveInteraction(false);
                    GameFlow.Instance.FadeOutSound();
                    var transition = SceneDirector.Instance;
                    var tran = new TransitionFade();
                    tran.duration = 0.5f;
                    tran.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
                    tran.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
                    tran.onStepOutDidFinish = () =>
                    {
                        var battleUI = GameUI.Instance.ShowUIOnTop<BattleUI>("UI/BattleUI", true);
                        battleUI.Setup(false, response.Script, false, (releaseUIs) =>
                        {
                            ExitBattle(battleUI, releaseUIs);
                        }, null);
                    };
                    tran.onStepInDidFinish = () =>
                    {
                        GameUI.Instance.SetActiveInteraction(true);
                        GameFlow.Instance.PlaySoundBattle();
                    };
                    transition.Transtion(tran);
                }
                else
                {
                    UpdatePlayerPos();
                }
            }
        });
    }

    /// <summary>
    /// Blocks use while the item's cooldown end time has not passed. Example: an end 30 seconds
    /// ahead gives 30, blocks and shows a timer; an end one second ago gives -1 and allows use. At
    /// exactly 0 the item is still blocked.
    /// </summary>
    private bool CheckCanUseItem(int itemId)
    {
        var endTime = DataHelper.GetDelayItemTime(itemId, this);
        var seconds = (int)(endTime - ClientModel.ServerNow);
        if (seconds >= 0)
        {
            GameUI.Instance.ShowMessageTimer(TextData.getClientText(106), TextData.getClientText(142), endTime);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Every tile owned by the player's team, excluding both base blocks and the player's own tile;
    /// a new set is built on each call, so callers may change it.
    /// </summary>
    private HashSet<int> GetAllyCells()
    {
        var highlightCells = new HashSet<int>();

        foreach (var pair in battleData.Tiles.Dictionary)
        {
            if (IsCellBaseA(pair.Key) || IsCellBaseB(pair.Key)) continue;

            if (pair.Key == dataSource.Position) continue;

            if ((pair.Value.Owner == 1 && playerIsTeamA) || (pair.Value.Owner == 2 && !playerIsTeamA))
            {
                highlightCells.Add(pair.Key);
            }
        }

        return highlightCells;
    }

    /// <summary>
    /// Checks the eight tiles around the player: ±1 is left and right, ±13 one row down or up, ±12
    /// and ±14 the diagonals. A tile qualifies when it is on the map, outside both bases, owned by
    /// the other team and holds forces.
    /// </summary>
    private HashSet<int> GetNeighbourEnemyCells()
    {
        var highlightCells = new HashSet<int>();

        var pos = dataSource.Position;

        var c = GetCol(pos);
        var left = pos - 1;
        var right = pos + 1;
        var top = pos - 13;
        var bot = pos + 13;
        var leftTop = pos - 14;
        var rightTop = pos - 12;
        var leftBot = pos + 12;
        var rightBot = pos + 14;

        // The column tests stop wrapping across rows: from tile 13 (column -6) the id 12 is on the
        // row above at column 6, and c > -6 rejects it. Up and down need only the 0 to 90 range
        // test.
        if (c > -6 && IsValidCellId(left, true))
        {
            if (battleData.Tiles[left].NumOfForces > 0 && IsEnemyCell(left))
            {
                highlightCells.Add(left);
            }
        }

        if (c < 6 && IsValidCellId(right, true))
        {
            if (battleData.Tiles[right].NumOfForces > 0 && IsEnemyCell(right))
            {
                highlightCells.Add(right);
            }
        }

        if (IsValidCellId(top, true))
        {
            if (battleData.Tiles[top].NumOfForces > 0 && IsEnemyCell(top))
            {
                highlightCells.Add(top);
            }
        }

        if (IsValidCellId(bot, true))
        {
            if (battleData.Tiles[bot].NumOfForces > 0 && IsEnemyCell(bot))
            {
                highlightCells.Add(bot);
            }
        }

        if (c > -6 && IsValidCellId(leftTop, true))
        {
            if (battleData.Tiles[leftTop].NumOfForces > 0 && IsEnemyCell(leftTop))
            {
                highlightCells.Add(leftTop);
            }
        }

        if (c > -6 && IsValidCellId(leftBot, true))
        {
            if (battleData.Tiles[leftBot].NumOfForces > 0 && IsEnemyCell(leftBot))
            {
                highlightCells.Add(leftBot);
            }
        }

        if (c < 6 && IsValidCellId(rightTop, true))
        {
            if (battleData.Tiles[rightTop].NumOfForces > 0 && IsEnemyCell(rightTop))
            {
                highlightCells.Add(rightTop);
            }
        }

        if (c < 6 && IsValidCellId(rightBot, true))
        {
            if (battleData.Tiles[rightBot].NumOfForces > 0 && IsEnemyCell(rightBot))
            {
                highlightCells.Add(rightBot);
            }
        }

        return highlightCells;
    }

    private void HighLightAllyCells()
    {
        var cellIds = GetAllyCells();
        HighLightCells(cellIds);
    }

    private void HighLightNeighbourEnemyCells()
    {
        var cellIds = GetNeighbourEnemyCells();
        HighLightCells(cellIds);
    }

    /// <summary>
    /// Reconciles drawn highlights with cellIds: icons on tiles still wanted stay, the rest return
    /// to the pool, and tiles already drawn are removed from cellIds so only new ones get an icon,
    /// which changes the caller's set. Keys are copied first because castSkillCells changes inside
    /// the loop.
    /// </summary>
    private void HighLightCells(HashSet<int> cellIds)
    {
        var keys = new List<int>(castSkillCells.Keys);
        foreach (var k in keys)
        {
            if (!cellIds.Contains(k))
            {
                poolCastSkill.Store(castSkillCells[k]);
                castSkillCells.Remove(k);
            }
            else
            {
                cellIds.Remove(k);
            }
        }

        foreach (var id in cellIds)
        {
            var icon = poolCastSkill.Get();
            castSkillCells.Add(id, icon);
            icon.transform.localPosition = new Vector2(GetCol(id) * CELL_SIZE, GetRow(id) * CELL_SIZE);
            // Moved to the end of its parent's children so it draws above the tile markers.
            icon.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Returns every highlight icon to the pool and empties the map.
    /// </summary>
    private void HideHighLightCells()
    {
        foreach (var pair in castSkillCells)
        {
            poolCastSkill.Store(pair.Value);
        }

        castSkillCells.Clear();
    }

    /// <summary>
    /// Leaves targeting mode: clears the item id, hides the selection frame and removes all
    /// highlights.
    /// </summary>
    private void CancelUseItem()
    {
        isItemSelected = false;
        selectedItemId = 0;
        objSelectedItem.SetActive(isItemSelected);
        HideHighLightCells();
    }

    /// <summary>
    /// Pressing the selected item again clears the selection, pressing another one switches to it,
    /// otherwise a selection starts. The frame is placed over the item for ids 66, 67 and 68; any
    /// other id leaves it at world position zero.
    /// </summary>
    private void SelectItem(int itemId)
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
            var pos = Vector3.zero;
            if (itemId == 66)
            {
                pos = itemThanHanh.transform.position;
            }
            else if (itemId == 67)
            {
                pos = itemChatDoc.transform.position;
            }
            else if (itemId == 68)
            {
                pos = itemDongHo.transform.position;
            }

            objSelectedItem.transform.position = pos;
        }
    }

    /// <summary>
    /// Toggles the player's selection frame and the animator's selected flag together.
    /// </summary>
    private void SelectPlayer()
    {
        isPlayerSelected = !isPlayerSelected;
        objPlayerSelected.SetActive(isPlayerSelected);
        playerAnimSelected.SetBool("selected", isPlayerSelected);
    }

    /// <summary>
    /// Order matters: pools must exist before anything is drawn, versionTiles must hold 91 entries
    /// before RefreshTiles indexes it, and playerIsTeamA must be set before the player info, tiles
    /// and arrows are drawn. RefreshTimer(true) runs before UpdatePlayerPos so the countdown flag
    /// already hides the arrows before the battle starts.
    /// </summary>
    private void Init()
    {
        poolCastSkill = new ObjectPool<Image>(highlightCell);
        poolOccupiedCells = new ObjectPool<GuildWarOccupiedCell>(occupiedCell);
        poolOrderMarks = new ObjectPool<Image>(orderMark);
        poolBossBig = new ObjectPool<GuildWarBossCell>(bossCellBig);
        poolBossSmall = new ObjectPool<GuildWarBossCell>(bossCellSmall);

        // Sorts the 91 tiles: types 4 and 5 get a fixed boss marker, types 1 and 2 get nothing,
        // and every other type joins occupiedCellIds for owner and force redraws.
        for (int i = 0; i < 91; i++)
        {
            var r = GetRow(i);
            var c = GetCol(i);
            var tileInfo = TileInfo.mapInfo[i];
            if (tileInfo.Type == 6 || tileInfo.Type == 7 || tileInfo.Type == 8)
            {
                occupiedCellIds.Add(i);
            }
            else if (tileInfo.Type == 4)
            {
                var cell = poolBossBig.Get();
                cell.transform.localPosition = new Vector2(c * CELL_SIZE, r * CELL_SIZE);
                listBooses.Add(i, cell);
            }
            else if (tileInfo.Type == 5)
            {
                var cell = poolBossSmall.Get();
                cell.transform.localPosition = new Vector2(c * CELL_SIZE, r * CELL_SIZE);
                listBooses.Add(i, cell);
            }
            else if (tileInfo.Type != 1 && tileInfo.Type != 2)
            {
                occupiedCellIds.Add(i);
            }

            versionTiles.Add(0);
        }

        AIcon.sprite = dataSource.GetTeamAIcon(battleData);
        BIcon.sprite = dataSource.GetTeamBIcon(battleData);

        var teamId = dataSource.TeamId;
        playerIsTeamA = teamId == battleData.TeamA;

        // The member count of the player's own side is drawn in lightColor and the other side's in
        // orangeColor.
        var orangeColor = UIHelper.ToColor(0xffd409ff);
        var lightColor = UIHelper.ToColor(0xfff5daff);
        AMembers.color = playerIsTeamA ? lightColor : orangeColor;
        BMembers.color = playerIsTeamA ? orangeColor : lightColor;

        RefreshUsableItems();
        RefreshPlayerInfo();
        RefreshTimer(true);

        // The setup button sits on a tile of the player's own base block: 66 + 13 = 79 (row -3,
        // column -5) for team A, 24 - 13 = 11 (row 3, column 5) for team B.
        var btnCell = playerIsTeamA ? TILE_BASE_A + 13 : TILE_BASE_B - 13;
        var btnRow = GetRow(btnCell);
        var btnCol = GetCol(btnCell);
        btnSetupTeam.localPosition = new Vector2(btnCol * CELL_SIZE, btnRow * CELL_SIZE);

        // The player sprite root is mirrored on x for team A, whose base is on the left, and left
        // unmirrored for team B.
        playerRoot.localScale = new Vector3(!playerIsTeamA ? 1f : -1f, 1f, 1f);

        UpdatePlayerPos();
        RefreshTiles();
        RefreshLog();
    }

    /// <summary>
    /// Records both version counters first so OnUIRefresh does not redraw again for the same data.
    /// Points show CongHuan over PeakCongHuan, strength shows Strong over the team's StrongMax.
    /// Ties go to team B: with 10 points each teamAWin is false and team B is drawn as winner.
    /// </summary>
    private void RefreshPlayerInfo()
    {
        playerVersion = dataSource.Version;
        battleVersion = battleData.Version;
        var strongMax = playerIsTeamA ? battleData.TeamAStrongMax : battleData.TeamBStrongMax;
        battlePoints.text =
            $"{Utility.StringHelper.FormatNumberDecimal(dataSource.CongHuan)}/{Utility.StringHelper.FormatNumberDecimal(dataSource.PeakCongHuan)}";
        battleStrength.text =
            $"{Utility.StringHelper.FormatNumberDecimal(dataSource.Strong)}/{Utility.StringHelper.FormatNumberDecimal(strongMax)}";

        var teamAWin = battleData.TeamAPoints > battleData.TeamBPoints;
        winTeamIcon.sprite = teamAWin ? dataSource.GetTeamAIcon(battleData) : dataSource.GetTeamBIcon(battleData);
        loseTeamIcon.sprite = teamAWin ? dataSource.GetTeamBIcon(battleData) : dataSource.GetTeamAIcon(battleData);
        winPoints.text = Utility.StringHelper.FormatNumberDecimal(teamAWin
            ? battleData.TeamAPoints
            : battleData.TeamBPoints);
        losePoints.text = Utility.StringHelper.FormatNumberDecimal(teamAWin
            ? battleData.TeamBPoints
            : battleData.TeamAPoints);
    }

    /// <summary>
    /// Redraws the four item slots and their cooldown timers, and records the inventory and
    /// delay-item versions for OnUIRefresh. A button is enabled only with a count above 0.
    /// </summary>
    private void RefreshUsableItems()
    {
        inventoryVersion = dataSource.Items.Version;

        //65 - Nhan sam
        var numUsable = DataHelper.GetItemCount(65, this);
        itemNhanSam.ShowItem(65, numUsable, false);
        btnNhanSam.SetEnableButton(numUsable > 0);

        //67 - Chat doc
        numUsable = DataHelper.GetItemCount(67, this);
        itemChatDoc.ShowItem(67, numUsable, false);
        btnChatDoc.SetEnableButton(numUsable > 0);

        //66 - Than hanh
        numUsable = DataHelper.GetItemCount(66, this);
        itemThanHanh.ShowItem(66, numUsable, false);
        btnThanHanh.SetEnableButton(numUsable > 0);

        //68 - Dong ho
        numUsable = DataHelper.GetItemCount(68, this);
        itemDongHo.ShowItem(68, numUsable, false);
        btnDongHo.SetEnableButton(numUsable > 0);

        delayItemVersion = dataSource.DelayItems.Version;
        foreach (var itemTimer in itemTimers)
        {
            itemTimer.ShowTimer(DataHelper.GetDelayItemTime(itemTimer.TimerId, this));
        }
    }

    /// <summary>
    /// Shows only the newest log, the one with the highest Id, and hides the log line when there
    /// are none.
    /// </summary>
    private void RefreshLog()
    {
        logsVersion = battleData.Logs.Version;
        battleLog.gameObject.SetActive(battleData.Logs.Count > 0);
        if (battleData.Logs.Count > 0)
        {
            var lastLog = new List<LMCLog>(battleData.Logs.Dictionary.Values);
            lastLog.Sort((x, y) => y.Id.CompareTo(x.Id));
            battleLog.Show(lastLog[0], dataSource.TeamId, this);
        }

        logsVersion = battleData.Logs.Version;
    }

    /// <summary>
    /// Shows the player's team's mission for a tile: mission 0 returns an existing mark to the
    /// pool; any other value reuses the tile's mark or takes one from the pool, then redraws it.
    /// </summary>
    private void RefreshMissionMark(GuildWarMapTileBrief tileData, int cellId)
    {
        int mission;
        if (playerIsTeamA)
        {
            mission = tileData.MissionA;
        }
        else
        {
            mission = tileData.MissionB;
        }

        if (mission == 0 && orderCells.ContainsKey(cellId))
        {
            poolOrderMarks.Store(orderCells[cellId]);
            orderCells.Remove(cellId);
        }
        else if (mission != 0)
        {
            Image bg;
            if (orderCells.ContainsKey(cellId))
            {
                bg = orderCells[cellId];
            }
            else
            {
                bg = poolOrderMarks.Get();
                orderCells[cellId] = bg;
            }

            ShowOrderMark(bg, cellId, mission);
        }
    }

    /// <summary>
    /// Redraws each tile whose version differs from versionTiles and stores the new one. A tile at
    /// version 0 is redrawn on every call, because 0 is also the starting value. Bosses, the two
    /// base member counts and the occupied tiles are handled in separate passes.
    /// </summary>
    private void RefreshTiles()
    {
        tilesVersion = battleData.Tiles.Version;
        foreach (var pair in listBooses)
        {
            var tileData = battleData.Tiles[pair.Key];
            if (tileData.Version == 0 || tileData.Version != versionTiles[pair.Key])
            {
                pair.Value.ShowBoss(tileData.BossReturnAt);
                RefreshMissionMark(tileData, pair.Key);
                versionTiles[pair.Key] = tileData.Version;
            }
        }

        //Cập nhật base A
        {
            var tileData = battleData.Tiles[TILE_BASE_A];
            if (tileData.Version == 0 || tileData.Version != versionTiles[TILE_BASE_A])
            {
                versionTiles[TILE_BASE_A] = tileData.Version;
                AMembers.text = tileData.NumOfForces.ToString();
            }
        }

        //Cập nhật base B
        {
            var tileData = battleData.Tiles[TILE_BASE_B];
            if (tileData.Version == 0 || tileData.Version != versionTiles[TILE_BASE_B])
            {
                versionTiles[TILE_BASE_B] = tileData.Version;
                BMembers.text = tileData.NumOfForces.ToString();
            }
        }

        foreach (var cellId in occupiedCellIds)
        {
            var tileData = battleData.Tiles[cellId];
            if (tileData.Version == 0 || tileData.Version != versionTiles[cellId])
            {
                versionTiles[cellId] = tileData.Version;
                if (tileData.Owner == 0)
                {
                    //NPC
                    if (tileData.NumOfForces > 0)
                    {
                        // A neutral tile with forces gets a count marker, instantiated the first
                        // time; once its forces reach 0 the marker is destroyed.
                        GuildWarNPCCell npcCell = null;
                        if (!npcCells.ContainsKey(cellId))
                        {
                            npcCell = Instantiate(this.npcCell);
                            npcCell.gameObject.SetActive(true);
                            npcCell.transform.SetParent(this.npcCell.transform.parent, false);
                            npcCells.Add(cellId, npcCell);
                        }
                        else
                        {
                            npcCell = npcCells[cellId];
                        }

                        npcCell.ShowCount(tileData.NumOfForces);
                        npcCell.transform.localPosition =
                            new Vector2(GetCol(cellId) * CELL_SIZE, GetRow(cellId) * CELL_SIZE);
                    }
                    else if (npcCells.ContainsKey(cellId))
                    {
                        Destroy(npcCells[cellId].gameObject);
                        npcCells.Remove(cellId);
                    }
                }
                else if (tileData.Owner == 1)
                {
                    //Team A
                    var occupiedCell = GetOccupiedCell(cellId, ACells, BCells);

                    // The second argument is true when the tile belongs to the opposing team, here
                    // a team A tile while the player is on team B.
                    occupiedCell.ShowCell(true, !playerIsTeamA, tileData.NumOfForces);
                    occupiedCell.transform.localPosition =
                        new Vector2(GetCol(cellId) * CELL_SIZE, GetRow(cellId) * CELL_SIZE);
                    // ACells holds the player's own team's tiles, so a team A tile is filed there
                    // only for a team A player.
                    if (playerIsTeamA)
                    {
                        ACells[cellId] = occupiedCell;
                    }
                    else
                    {
                        BCells[cellId] = occupiedCell;
                    }
                }
                else if (tileData.Owner == 2)
                {
                    //Team B
                    var occupiedCell = GetOccupiedCell(cellId, BCells, ACells);

                    occupiedCell.ShowCell(true, playerIsTeamA, tileData.NumOfForces);
                    occupiedCell.transform.localPosition =
                        new Vector2(GetCol(cellId) * CELL_SIZE, GetRow(cellId) * CELL_SIZE);
                    if (!playerIsTeamA)
                    {
                        ACells[cellId] = occupiedCell;
                    }
                    else
                    {
                        BCells[cellId] = occupiedCell;
                    }
                }

                // The mission mark is updated for every changed tile, neutral ones included.
                RefreshMissionMark(tileData, cellId);
            }
        }
    }

    /// <summary>
    /// Moves the position marker to the player's tile and shows an arrow for each direction a move
    /// could go. During the countdown the selection animator is disabled and every arrow is hidden.
    /// </summary>
    private void UpdatePlayerPos()
    {
        currentPlayerPos = dataSource.Position;
        var r = GetRow(currentPlayerPos);
        var c = GetCol(currentPlayerPos);
        objCurrentPosition.transform.localPosition = new Vector2(c * CELL_SIZE, r * CELL_SIZE);
        playerAnimSelected.enabled = !isCountDownStart;
        if (isCountDownStart)
        {
            arrowLeft.SetActive(false);
            arrowRight.SetActive(false);
            arrowUp.SetActive(false);
            arrowDown.SetActive(false);

            arrowLeftTop.SetActive(false);
            arrowLeftBot.SetActive(false);
            arrowRightTop.SetActive(false);
            arrowRightBot.SetActive(false);

            objAnimArrow.SetActive(false);
        }
        else
        {
            // Base anchor tiles use fixed arrow sets; for tile 66 these are right, up and the
            // top-left, top-right and bottom-right diagonals.
            if (currentPlayerPos == TILE_BASE_A)
            {
                arrowLeft.SetActive(false);
                arrowRight.SetActive(true);
                arrowUp.SetActive(true);
                arrowDown.SetActive(false);

                arrowLeftTop.SetActive(true);
                arrowLeftBot.SetActive(false);
                arrowRightTop.SetActive(true);
                arrowRightBot.SetActive(true);
            }
            else if (currentPlayerPos == TILE_BASE_B)
            {
                arrowLeft.SetActive(true);
                arrowRight.SetActive(false);
                arrowUp.SetActive(false);
                arrowDown.SetActive(true);

                arrowLeftTop.SetActive(true);
                arrowLeftBot.SetActive(true);
                arrowRightTop.SetActive(false);
                arrowRightBot.SetActive(true);
            }
            else
            {
                // Each arrow needs its target inside the map (column -6 to 6, row -3 to 3) and
                // outside both base blocks. Example: from tile 53 (row -1, column -5) the
                // bottom-left target 65 is in base A, so that arrow is hidden.
                arrowLeft.SetActive(c > -6 && !IsCellBaseA(currentPlayerPos - 1) && !IsCellBaseB(currentPlayerPos - 1));
                arrowRight.SetActive(c < 6 && !IsCellBaseA(currentPlayerPos + 1) && !IsCellBaseB(currentPlayerPos + 1));
                arrowUp.SetActive(r < 3 && !IsCellBaseA(currentPlayerPos - 13) && !IsCellBaseB(currentPlayerPos - 13));
                arrowDown.SetActive(r > -3 && !IsCellBaseA(currentPlayerPos + 13) && !IsCellBaseB(currentPlayerPos + 13));

                arrowLeftTop.SetActive(c > -6 && r < 3 && !IsCellBaseA(currentPlayerPos - 14) && !IsCellBaseB(currentPlayerPos - 14));
                arrowLeftBot.SetActive(c > -6 && r > -3 && !IsCellBaseA(currentPlayerPos + 12) && !IsCellBaseB(currentPlayerPos + 12));
                arrowRightTop.SetActive(c < 6 && r < 3 && !IsCellBaseA(currentPlayerPos - 12) && !IsCellBaseB(currentPlayerPos - 12));
                arrowRightBot.SetActive(c < 6 && r > -3 && !IsCellBaseA(currentPlayerPos + 14) && !IsCellBaseB(currentPlayerPos + 14));
            }
        }
    }

    /// <summary>
    /// Picks the marker for an owned tile: one filed under the other side is taken out of that map
    /// and reused, one already under the owner side is reused, a neutral count marker is destroyed
    /// and replaced by a pooled one, otherwise a pooled one is taken. The caller files the result.
    /// </summary>
    private GuildWarOccupiedCell GetOccupiedCell(int cellId, Dictionary<int, GuildWarOccupiedCell> OwnerCells,
        Dictionary<int, GuildWarOccupiedCell> enemyCells)
    {
        GuildWarOccupiedCell occupiedCell = null;
        if (enemyCells.ContainsKey(cellId))
        {
            occupiedCell = enemyCells[cellId];
            enemyCells.Remove(cellId);
        }
        else if (OwnerCells.ContainsKey(cellId))
        {
            occupiedCell = OwnerCells[cellId];
        }
        else if (npcCells.ContainsKey(cellId))
        {
            Destroy(npcCells[cellId].gameObject);
            npcCells.Remove(cellId);
            occupiedCell = poolOccupiedCells.Get();
        }
        else
        {
            occupiedCell = poolOccupiedCells.Get();
        }

        return occupiedCell;
    }

    /// <summary>
    /// Placed 20 pixels right of and above the tile centre and moved last among its siblings so it
    /// stays on top.
    /// </summary>
    private void ShowOrderMark(Image icon, int cellId, int mission)
    {
        var r = GetRow(cellId);
        var c = GetCol(cellId);
        icon.sprite = CaldaRenAssets.LMC_GetOrderMark(mission);
        icon.transform.localPosition = new Vector2(c * CELL_SIZE + 20, r * CELL_SIZE + 20);
        icon.rectTransform.SetAsLastSibling();
    }

    /// <summary>
    /// Ids run row by row, 13 per row, from the top: ids 0 to 12 are row 3 and 78 to 90 row -3, so
    /// higher rows have larger y. Example: 66 / 13 = 5 gives row -2.
    /// </summary>
    private int GetRow(int tileId)
    {
        return -(tileId / 13 - 3);
    }

    /// <summary>
    /// Column from -6 to 6; example: 66 % 13 = 1 gives column -5.
    /// </summary>
    private int GetCol(int tileId)
    {
        return tileId % 13 - 6;
    }

    /// <summary>
    /// Inverse of GetRow and GetCol: row -2, column -5 gives (2 + 3) * 13 + 1 = 66. Rows or columns
    /// outside the map give ids outside 0 to 90 or on another row.
    /// </summary>
    private int GetCellId(int r, int c)
    {
        c += 6;
        r = -r + 3;

        return r * 13 + c;
    }

    /// <summary>
    /// Team A's 2x2 base block: 66, the tile to its left (65) and the two below them (78, 79).
    /// </summary>
    private bool IsCellBaseA(int cellId)
    {
        return cellId == TILE_BASE_A
               || cellId == TILE_BASE_A - 1
               || cellId == TILE_BASE_A + 12
               || cellId == TILE_BASE_A + 13;
    }

    /// <summary>
    /// Team B's 2x2 base block: 24, the tile to its right (25) and the two above them (11, 12).
    /// </summary>
    private bool IsCellBaseB(int cellId)
    {
        return cellId == TILE_BASE_B
               || cellId == TILE_BASE_B - 13
               || cellId == TILE_BASE_B + 1
               || cellId == TILE_BASE_B - 12;
    }

    /// <summary>
    /// Range test against the 91 tiles, optionally also rejecting both base blocks.
    /// </summary>
    private bool IsValidCellId(int cellId, bool excludeBase)
    {
        if (cellId < 0 || cellId >= 91) return false;

        if (excludeBase)
        {
            if (IsCellBaseA(cellId) || IsCellBaseB(cellId)) return false;
        }

        return true;
    }

    /// <summary>
    /// True for any non-base tile at most one row and one column away, diagonals included. The
    /// player's own tile also passes, but OnPointerClick handles that tap first.
    /// </summary>
    private bool CanMoveToCell(int cellId)
    {
        if (IsCellBaseA(cellId) || IsCellBaseB(cellId)) return false;
        var pos = dataSource.Position;
        var r = GetRow(pos);
        var c = GetCol(pos);
        var tr = GetRow(cellId);
        var tc = GetCol(cellId);

        return tr >= r - 1 && tr <= r + 1 && tc >= c - 1 && tc <= c + 1;
    }

    /// <summary>
    /// Owner 1 is team A and owner 2 team B; owner 0 is neutral and is neither ally nor enemy.
    /// </summary>
    private bool IsAllyCell(int cellId)
    {
        var tile = battleData.Tiles[cellId];
        return (tile.Owner == 1 && playerIsTeamA) || (tile.Owner == 2 && !playerIsTeamA);
    }

    private bool IsEnemyCell(int cellId)
    {
        var tile = battleData.Tiles[cellId];
        return (tile.Owner == 1 && !playerIsTeamA) || (tile.Owner == 2 && playerIsTeamA);
    }

    /// <summary>
    /// Per-second tick: clamps the time left to StopAt at 0, redraws it and the move-lock timer,
    /// runs the start countdown on init and while it lasts, and refreshes running item timers. When
    /// no time is left the dialog closes.
    /// </summary>
    private void RefreshTimer(bool init)
    {
        var delta = (int)Time.time;
        preSec = delta;
        var seconds = (int)(battleData.StopAt - ClientModel.ServerNow);
        if (seconds < 0) seconds = 0;

        isRunningBattle = seconds > 0;

        remainingTime.text = UIHelper.RunningTimer(seconds);
        RefreshWaiting();
        if (init || isCountDownStart)
        {
            RefreshCountDownStart();
        }

        foreach (var itemTimer in itemTimers)
        {
            if(itemTimer.RunningTimer)
            itemTimer.RefreshTimer(false);
        }

        if (!isRunningBattle)
        {
            Close();
        }
    }

    /// <summary>
    /// Example: LockTo 90 seconds ahead writes 90 into the timer and shows the panel if it was
    /// hidden; once LockTo has passed, the panel is hidden once and left alone after that.
    /// </summary>
    private void RefreshWaiting()
    {
        var seconds = (int)(dataSource.LockTo - ClientModel.ServerNow);
        var isShowPre = isWaitingMove;
        isWaitingMove = seconds >= 0;

        if (isWaitingMove)
        {
            waitMoveTimer.text = UIHelper.RunningTimer3(seconds);
            if (!isShowPre)
            {
                waitMoveTimer.transform.parent.gameObject.SetActive(true);
            }
        }
        else
        {
            if (isShowPre)
            {
                waitMoveTimer.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The countdown turns green at 300 seconds or less. When it ends, the panel hides and
    /// UpdatePlayerPos runs again so the arrows appear; from then on isCountDownStart stays false
    /// and RefreshTimer stops calling here.
    /// </summary>
    private void RefreshCountDownStart()
    {
        var seconds = (int)(battleData.StartAt - ClientModel.ServerNow);
        isCountDownStart = seconds >= 0;
        if (isCountDownStart)
        {
            startingCountdown.text = UIHelper.RunningTimer(seconds);
            startingCountdown.color = seconds <= 300 ? Color.green : Color.white;
        }
        else
        {
            startingCountdown.transform.parent.gameObject.SetActive(false);
            UpdatePlayerPos();
        }
    }

    /// <summary>
    /// Same fade as entering the fight: at the midpoint the extra UIs from the fight and BattleUI
    /// are released, and at the end interaction returns with the home sound.
    /// </summary>
    private void ExitBattle(UIController battleUI, UIController[] releaseUIs)
    {
        GameUI.Instance.SetActiveInteraction(false);
        GameFlow.Instance.FadeOutSound();
        var transition = SceneDirector.Instance;
        var tran = new TransitionFade();
        tran.duration = 0.5f;
        tran.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
        tran.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
        tran.onStepOutDidFinish = () =>
        {
            if (releaseUIs != null)
            {
                foreach (var ui in releaseUIs)
                {
                    GameUI.Instance.ReleaseUI(ui);
                }
            }

            GameUI.Instance.ReleaseUI(battleUI, true);
        };
        tran.onStepInDidFinish = () =>
        {
            GameUI.Instance.SetActiveInteraction(true);
            GameFlow.Instance.PlaySoundHome();
        };
        transition.Transtion(tran);
    }

    /// <summary>
    /// Polling step: each check compares a stored version or position with the live one and redraws
    /// only that part.
    /// </summary>
    public override void OnUIRefresh()
    {
        if (!isRunningBattle) return;

        var delta = (int)Time.time;
        if (delta != preSec)
        {
            RefreshTimer(false);
        }

        if (battleData.Tiles.Version != tilesVersion)
        {
            RefreshTiles();
            
            // Tile owners and forces may have changed, so an active item's target highlights are
            // recomputed.
            if (!isCountDownStart && isItemSelected)
            {
                if (selectedItemId == 66)
                {
                    HighLightAllyCells();
                }
                else
                {
                    HighLightNeighbourEnemyCells();
                }
            }
        }

        if (logsVersion != battleData.Logs.Version)
        {
            RefreshLog();
        }

        if (delayItemVersion != dataSource.DelayItems.Version || inventoryVersion != dataSource.Items.Version)
        {
            RefreshUsableItems();
        }

        if (currentPlayerPos != dataSource.Position)
        {
            UpdatePlayerPos();
        }

        if (playerVersion != dataSource.Version || battleVersion != battleData.Version)
        {
            RefreshPlayerInfo();
        }

        if (chatVersion != GameFlow.Instance.ChatVersion)
        {
            UpdateLatestChat();
        }

        // Resource counters redraw on a game model change or once the scheduled refresh time has
        // passed.
        if (versionGame != GameFlow.Instance.ClientModel.GameModel.Version || nextRefreshDataTime < Time.time)
        {
            RefreshGame();
        }
    }

    /// <summary>
    /// Fetches the DialogAnim on the same object, which Show and Close use.
    /// </summary>
    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
