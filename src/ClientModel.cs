/*
 * Holds the client's root synced model and derives live values from its server snapshots. The
 * constructor creates one sub-model per object slot and binds each to a property id, so server
 * sync can fill the sub-models in place. The clock state is set by Reset, which stores the
 * time-zone shift and then assigns ServerTime. That assignment records the server epoch seconds,
 * the Unity realtime at that moment and the shared client-server offset, and ServerNow and every
 * Real* projection depend on these values. RoleLoadDidFinish must run after IndexModel and
 * UserCastles are synced, because it resolves the kingdom and the capital castle from them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClientModel : SyncModel {
    /// <summary>
    /// PROP_ values are property ids and OBJ_ values are object slot indices. From 5 onward the two
    /// numberings differ: PROP_COMMUNICATION 5 maps to OBJ_COMMUNICATION 11, and PROP_BATTLE 6 maps
    /// to OBJ_BATTLE 5. Always pair them through RegisterPropertyIndex and never assume they are
    /// equal.
    /// </summary>
    public const int PROP_INDEX = 0;
    public const int PROP_GAME = 1;
    public const int PROP_CASTLES = 2;
    public const int PROP_HEROES = 3;
    public const int PROP_INVENTORY = 4;
    public const int PROP_COMMUNICATION = 5;
    public const int PROP_BATTLE = 6;
    public const int PROP_PRICES = 7;
    public const int PROP_INBOX = 8;
    public const int PROP_MSG = 9;
    public const int PROP_ACTIVITY = 10;
    public const int PROP_TRADE = 11;

    public const int OBJ_MODEL_INDEX = 0;
    public const int OBJ_MODEL_GAME = 1;
    public const int OBJ_CASTLES = 2;
    public const int OBJ_HEROES = 3;
    public const int OBJ_INVENTORY = 4;
    public const int OBJ_BATTLE = 5;
    public const int OBJ_PRICES = 6;
    public const int OBJ_INBOX = 7;
    public const int OBJ_MSG = 8;
    public const int OBJ_ACTIVITY = 9;
    public const int OBJ_TRADE = 10;
    public const int OBJ_COMMUNICATION = 11;
    /// <summary>
    /// Must stay one past the highest OBJ_ index (11). The constructor passes it to the base as the
    /// object slot count.
    /// </summary>
    public const int OBJ_COUNT = 12;

    /// <summary>
    /// time is the wall-clock DateTime at the last ServerTime assignment, with TimeZoneShiftSeconds
    /// already added. clientTime is the Unity realtime at that moment, and serverTime is the raw
    /// server epoch seconds.
    /// </summary>
    private System.DateTime time;
    private float clientTime;
    private long serverTime;

    /// <summary>
    /// The final base argument sizes the object slots. Every OBJ_ index from 0 to 11 is registered
    /// and then filled by SetObject below, so none is left empty.
    /// </summary>
    public ClientModel() : base(0, 0, 0, 0, 0, 0, OBJ_COUNT) {
        RegisterPropertyIndex(PROP_INDEX, OBJ_MODEL_INDEX);
        RegisterPropertyIndex(PROP_GAME, OBJ_MODEL_GAME);
        RegisterPropertyIndex(PROP_CASTLES, OBJ_CASTLES);
        RegisterPropertyIndex(PROP_HEROES, OBJ_HEROES);
        RegisterPropertyIndex(PROP_INVENTORY, OBJ_INVENTORY);

        RegisterPropertyIndex(PROP_BATTLE, OBJ_BATTLE);
        RegisterPropertyIndex(PROP_PRICES, OBJ_PRICES);
        RegisterPropertyIndex(PROP_INBOX, OBJ_INBOX);
        RegisterPropertyIndex(PROP_MSG, OBJ_MSG);
        RegisterPropertyIndex(PROP_ACTIVITY, OBJ_ACTIVITY);
        RegisterPropertyIndex (PROP_TRADE, OBJ_TRADE);

        RegisterPropertyIndex(PROP_COMMUNICATION, OBJ_COMMUNICATION);

        // Each sub-model is created once here and kept for the model's lifetime. Its property has
        // a private setter, so sync updates the instance in place rather than replacing it.
        this.IndexModel = new IndexModel();
        this.SetObject (OBJ_MODEL_INDEX, this.IndexModel);


        this.GameModel = new GameModel();
		this.SetObject (OBJ_MODEL_GAME, this.GameModel);

		this.UserCastles = new UserCastles();
        this.SetObject(OBJ_CASTLES, this.UserCastles);

		this.UserHeroes = new UserHeroes();
        this.SetObject(OBJ_HEROES, this.UserHeroes);

		this.Inventory = new InventoryModel();
        this.SetObject(OBJ_INVENTORY, this.Inventory);

		this.BattleData = new BattleModel();
        this.SetObject(OBJ_BATTLE, this.BattleData);

		this.ServerPrices = new PriceModel();
        this.SetObject(OBJ_PRICES, this.ServerPrices);

        this.MailInbox = new InboxModel();
        this.SetObject(OBJ_INBOX, this.MailInbox);

        // MailMsg uses the same InboxModel type as MailInbox but sits in its own slot, so the two
        // sync independently.
        this.MailMsg = new InboxModel();
        this.SetObject(OBJ_MSG, this.MailMsg);


        this.Activity = new ActivityModel();
        this.SetObject(OBJ_ACTIVITY, this.Activity);
        // This hook keeps BigJackpotCash up to date whenever the jackpot sub-model finishes a
        // sync.
        Activity.Jackpot.SetDataSyncedEvent(OnJackpotSynced);


        this.TradeData = new TradeModel();
        this.SetObject(OBJ_TRADE, this.TradeData);


        this.CommunicationData = new CommunicationModel();
        this.SetObject(OBJ_COMMUNICATION, this.CommunicationData);

        // These four dictionaries start empty and are never bound to an object slot, so sync does
        // not fill them.
        FightingScripts = new Dictionary<int, FightingScript>();
        LMC_FightingScripts = new Dictionary<int, FightingScript>();
        TDC_FightingScripts = new Dictionary<int, FightingScript>();
        COLOA_FightingScripts = new Dictionary<int, FightingScript>();
    }

    /// <summary>
    /// Advances the stored snapshot by the Unity seconds elapsed since the last ServerTime
    /// assignment. For example, a snapshot of 10:59:30 read 45 seconds later gives hour 11.
    /// </summary>
    public int Hour {
        get {
            var dt = Time.realtimeSinceStartup - clientTime;
            return time.AddSeconds(dt).Hour;
        }
    }

    public int Minute {
        get {
            var dt = Time.realtimeSinceStartup - clientTime;
            return time.AddSeconds(dt).Minute;
        }
    }

    public int Second {
        get {
            var dt = Time.realtimeSinceStartup - clientTime;
            return time.AddSeconds(dt).Second;
        }
    }

    /// <summary>
    /// Returns the snapshot without adding elapsed time, unlike Hour, Minute and Second.
    /// </summary>
    public System.DateTime ServerDate {
        get { return time; }
    }

    /// <summary>
    /// This shift affects only the time snapshot. It does not change serverTime, ServerNow or
    /// DiffClientServerTime.
    /// </summary>
    public int TimeZoneShiftSeconds { get; private set; }

    /// <summary>
    /// The getter adds the elapsed realtime, truncated to whole seconds. For example, serverTime
    /// 1000 read 2.7 s after the set gives 1002.
    /// </summary>
    public long ServerTime {
        get { return serverTime + (int)(Time.realtimeSinceStartup - clientTime); }
        set {
            serverTime = value;
            clientTime = Time.realtimeSinceStartup;
            long client_now = (long)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
            // Positive when the device clock is ahead of the server. For example, client 1010 and
            // server 1000 give 10, so ServerNow later subtracts 10 from the device time.
            DiffClientServerTime = (int)(client_now - serverTime);
            time = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
            // Uses the previously stored TimeZoneShiftSeconds, so the shift must be set before
            // ServerTime is assigned.
            time = time.AddSeconds(serverTime + TimeZoneShiftSeconds);
        }
    }

    /// <summary>
    /// Reads the device UTC clock on every call and corrects it by the offset from the last sync.
    /// Unlike the ServerTime getter, it does not use Unity realtime.
    /// </summary>
    public static long ServerNow {
        get {
            long client_now = (long)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
            return client_now - DiffClientServerTime;
        }
    }

    /// <summary>
    /// Same as ServerNow, but keeps the fractional seconds.
    /// </summary>
    public static double ServerNow2 {
        get {
            double client_now = System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
            return client_now - DiffClientServerTime;
        }
    }

    public int SecondsPerTurn {
        get { return 60; }
    }

    /// <summary>
    /// Static, so all instances share it, and the most recent ServerTime assignment on any instance
    /// sets it.
    /// </summary>
    public static int DiffClientServerTime {
        get;
        private set;
    }

    public IndexModel IndexModel {
        get;
        private set;
    }

    public GameModel GameModel {
        get;
        private set;
    }

    public UserCastles UserCastles {
        get;
        private set;
    }

    public UserHeroes UserHeroes {
        get;
        private set;
    }

    public InventoryModel Inventory {
        get;
        private set;
    }

    public BattleModel BattleData {
        get;
        private set;
    }

    public PriceModel ServerPrices {
        get;
        private set;
    }

    /// <summary>
    /// Returns 0 for an id missing from the synced price map, so callers cannot tell a missing id
    /// from a zero price.
    /// </summary>
    public int GetPrice(int id) {
        if (ServerPrices.Prices.Dictionary.ContainsKey(id))
            return ServerPrices.Prices[id];

        return 0;
    }

    public int BigJackpotCash {
        get;
        private set;
    }

    public InboxModel MailInbox {
        get;
        private set;
    }

    public InboxModel MailMsg {
        get;
        private set;
    }

    public ActivityModel Activity {
        get;
        private set;
    }
    /// <summary>
    /// Routes the flower event to its own inventory-based check. Every other event id goes to
    /// ActivityModel.
    /// </summary>
    public bool IsNotifyGetReward(int eventId)
    {
        if (eventId == DataHelper.HmTetFlowerEvent)
        {
            return IsNotifyGetTet2018FlowerRewards();
        }
        else
            return Activity.IsNotifyGetReward(eventId);
    }

    public bool IsNotifyGetTet2018FlowerRewards()
    {
        // Holding at least 25 of item 88 is enough to notify at once.
        int nbTFlower = Inventory.GetItemCount(88);
        if (nbTFlower >= 25)
            return true;
        // Otherwise, notifies if the item 89 total reaches any timeline threshold that has not
        // been claimed yet. For example, with a total of 30 and thresholds 20 (claimed) and 40,
        // the result is false.
        int totalTFlower = Inventory.GetItemCount(89);
        List<int> lsGot = Activity.TetFlowerGotRewards.CopyValues;
        foreach (var config in TFlowerTimeLineReward.mapInfo.Values)
        {
            if (totalTFlower >= config.NeedTFlower && !lsGot.Contains(config.id))
                return true;
        }
        return false;
    }

    public TradeModel TradeData {
        get;
        private set;
    }

    public CommunicationModel CommunicationData {
        get;
        private set;
    }

	public Dictionary<int, FightingScript> FightingScripts {
        get;
        private set;
    }
    public Dictionary<int, FightingScript> LMC_FightingScripts {
        get;
        private set;
    }

    public Dictionary<int, FightingScript> TDC_FightingScripts {
        get;
        private set;
    }
    public Dictionary<int, FightingScript> COLOA_FightingScripts {
        get;
        private set;
    }

    //Helper methods

    public bool IsDelayQuestsUnlocked(int questLine)
    {
        if (questLine == 4)
            return true;
        if (questLine == 5)
            return CommunicationData.GuildId > (int)Guild.NotInGuild;
        return false;
    }

    public bool IsFinshedNewBieQuests()
    {
        QuestLineModel questLine = null;
        // Counts as finished when the newbie line is absent or has no active groups left.
        return !Activity.QuestLines.Dictionary.TryGetValue(ActivityModel.QUEST_NEWBIE, out questLine) || questLine.ActiveGroups.Dictionary.Count == 0;
    }

    public bool IsNewBieQuestFinished(int questId)
    {
        if (IsFinshedNewBieQuests())
            return true;
        QuestAction questAction = GetCurrentNewbieQuest();

        // Treats quest ids as ordered. An id below the current quest counts as finished, an id
        // above it does not, and an equal id compares Done with Need.
        if (questAction.QuestId > questId)
            return true;

        if (questAction.QuestId < questId)
            return false;

        return questAction.Done >= questAction.Need;
    }
    
    public QuestAction GetCurrentNewbieQuest()
    {
        // Indexes directly without a presence check. IsNewBieQuestFinished calls this only after
        // IsFinshedNewBieQuests has confirmed the line has active groups.
        QuestLineModel newbieQuest = Activity.QuestLines[ActivityModel.QUEST_NEWBIE];
        QuestAction questAction = newbieQuest.ActiveGroups[ActivityModel.QUEST_NEWBIE_ID];
        return questAction;
    }

    public bool IsCurrentNewBiewQuestFinished()
    {
        QuestAction newBieQuest = GetCurrentNewbieQuest();
        return newBieQuest.Done >= newBieQuest.Need;
    }

    public bool IsPatrolAvailable()
    {
        // The daily limit is 10. For example, a count of 7 leaves 3.
        int leftCount = 10 - Activity.SummonData.PatrolDailyCount;
        // Available only while uses remain and PatrolFreeAt is strictly earlier than ServerNow.
        bool available = leftCount > 0 && Activity.SummonData.PatrolFreeAt - ServerNow < 0;
        return available;
    }

    public bool IsPatrolDailyFinished()
    {
        int leftCount = 10 - Activity.SummonData.PatrolDailyCount;
        return leftCount <= 0;
    }

    public bool IsQuestDone()
    {
        SyncMapModel<QuestLineModel> questLines = Activity.QuestLines;
        bool done = questLines[ActivityModel.QUEST_GAME].CheckGotQuestDone()
            || questLines[ActivityModel.QUEST_BUILDING].CheckGotQuestDone()
            || questLines[ActivityModel.QUEST_DALY_SUMMON].CheckGotQuestDone();
        // The newbie line is checked only while it is unfinished, because after that it may be
        // absent from QuestLines.
        if (!IsFinshedNewBieQuests())
            done |= questLines[ActivityModel.QUEST_NEWBIE].CheckGotQuestDone();
        return done;
    }

    public bool IsDelayQuestAvailable(int questLine)
    {
        QuestLineModel questLineModel = Activity.QuestLines[questLine];
        // The line is blocked while its FinishedDelayQuestAt lies in the future.
        bool timeout = questLineModel.FinishedDelayQuestAt > ServerNow;
        bool canGot = questLineModel.ActiveGroups.Dictionary.Count > 0;
        return canGot && !timeout;
    }

    public bool IsFinishedDelayQuests(int questLine)
    {
        QuestLineModel questLineModel = Activity.QuestLines[questLine];
        return questLineModel.ActiveGroups.Dictionary.Count == 0;
    }

    /// <summary>
    /// Returns the event's expiry time while it should still count down. It returns 0 when the
    /// event has expired, when the case-specific checks below apply, or when the id has no case.
    /// </summary>
    public int EventExpiredTime(int eventId)
    {
        var now = ServerNow;
        switch (eventId)
        {
            case DataHelper.NapThe :
                {
                    var eventNapThe = Activity.EventNapCardLan1Data;
                    // This event returns 0 when a reward is claimable, when it has expired, or
                    // when TotalCount is non-zero. Only a running event with nothing counted and
                    // nothing to claim yields its expiry.
                    if (eventNapThe.CanGetReward())
                        return 0;

                    if (eventNapThe.ExpiredAt < now)
                        return 0;

                    if (eventNapThe.TotalCount != 0)
                        return 0;

                    return eventNapThe.ExpiredAt;
                }
            case DataHelper.RuongThoChangBang:
            {
                var sumTho = Activity.EventGoldenClothesData;
                if (sumTho.ExpiredAt < now) return 0;
                // Once IsGot3 is set, the countdown is dropped even if the event has not expired.
                if (sumTho.IsGot3) return 0;
                return sumTho.ExpiredAt;
            }
            case DataHelper.LoanTheAnhHung:
            {
                var loanThe = Activity.GetEvent<EventLoanTheAHModel>(DataHelper.LoanTheAnhHung);
                if (loanThe.ExpiredAt < now) return 0;
                if (loanThe.IsGot3) return 0;
                return loanThe.ExpiredAt;
            }
            case DataHelper.hmHotSummerEvent:
            {
                var hotSummer = Activity.GetEvent<EventHotSummerData>(DataHelper.hmHotSummerEvent);
                if (hotSummer.ExpiredAt < now) return 0;
                return hotSummer.ExpiredAt;
            }
            case DataHelper.hmHotSummerEvent2:
            {
                var hotSummer = Activity.GetEvent<EventHotSummerData>(DataHelper.hmHotSummerEvent2);
                if (hotSummer.ExpiredAt < now) return 0;
                return hotSummer.ExpiredAt;
            }
            case DataHelper.hmSpring0209:
            {
                var data = Activity.GetEvent<Event0209Data>(DataHelper.hmSpring0209);
                if (data.ExpiredAt < now) return 0;
                return data.ExpiredAt;
            }
            case DataHelper.hmNov2017:
            {
                var data = Activity.GetEvent<EventNov2017Data>(DataHelper.hmNov2017);
                if (data.ExpiredAt < now) return 0;
                return data.ExpiredAt;
            }
            // These ids share one model type and look up their own instance by eventId.
            case DataHelper.hmDec2017:
            case DataHelper.hmDec2017_2:
            case DataHelper.hmDec2017_3:
            case DataHelper.hmDec2017_5:
            {
                var data = Activity.GetEvent<EventDec2017Model>(eventId);
                if (data.ExpiredAt < now) return 0;
                return data.ExpiredAt;
            }
            case DataHelper.HmTetFlowerEvent:
                {
                var data = Activity.GetEvent<EventTetFlowerModel>(DataHelper.HmTetFlowerEvent);
                if (data.ExpiredAt < now) return 0;
                return data.ExpiredAt;
                }
            case DataHelper.IWillComebackBigEvent:
                {
                    var data = Activity.GetEvent<EventTaiNgoData>(DataHelper.IWillComebackBigEvent);
                    if (data.ExpiredAt < now) return 0;
                    if (data.IsGot3) return 0;
                    return data.ExpiredAt;
                }
            case DataHelper.hmHotSummerEvent3:
            case DataHelper.hmHotSummerEvent4:
                {
                    var commonEvent = Activity.GetEvent<EventHotSummerData>(eventId);
                    if (commonEvent.ExpiredAt < now)
                        return 0;
                    return commonEvent.ExpiredAt;
                }
            case DataHelper.hmEnchantSealEvent:
                {
                    var commonEvent = Activity.GetEvent<EnchantSealModel>(eventId);
                    if (commonEvent.ExpiredAt < now)
                        return 0;
                    return commonEvent.ExpiredAt;
                }
            case DataHelper.hmEventSKKM:
                {
                    var commonEvent = Activity.GetEvent<EventSuKienKMModel>(eventId);
                    if (commonEvent.ExpiredAt < now)
                        return 0;
                    return commonEvent.ExpiredAt;
                }
        }
        // Ids without a case fall through to 0.
        return 0;
    }

    /// <summary>
    /// Some events decide this from IsDeactived, evaluated against the current server time. Others
    /// decide it from their synced Hide flag, and unknown ids return false.
    /// </summary>
    public bool IsEventDeactived(int eventId)
    {
        var now = ServerNow;
        switch (eventId)
        {
        case DataHelper.NapThe:
            {
                return Activity.EventNapCardLan1Data.IsDeactived(now);
            }
        case DataHelper.AnhHungHoiTu:
            {
                return Activity.EventAnhHungHoiTuData.IsDeactived(now);
            }
        case DataHelper.HoTroTanThu:
            {
                // This check takes no time argument, unlike the other IsDeactived calls.
                return Activity.EventHoTroTanThuData.IsDeactived();
            }
        case DataHelper.KhoiSuThuanLoi:
            {
                return Activity.EventKhoiSuThuanLoiData.IsDeactived(now);
            }
        case DataHelper.FreeHeroWeekEvent:
            return Activity.EventFreeHeroWeekendData.Hide;
        case DataHelper.GiftMonthlyEvent:
            return Activity.EventQuaNapThangData.Hide;
        case DataHelper.GiftDailyEvent:
            return Activity.EventQuaNapNgayData.Hide;
        case DataHelper.RuongThoChangBang:
            return Activity.EventGoldenClothesData.Hide;
        case DataHelper.BaoNgocHangNgay:
            return Activity.EventBaoNgocHangNgayData.Hide;
        case DataHelper.eventLiXiTet:
            return Activity.EventLiXiTetData.Hide;
        case DataHelper.eventKmTet:
            return Activity.EventKMTetData.Hide;
        case DataHelper.eventLocXuan:
            return Activity.EventLocXuanData.Hide;
        case DataHelper.hm3004:
            return Activity.Event3004Data.Hide;
        case DataHelper.LoanTheAnhHung:
            return Activity.GetEvent<EventLoanTheAHModel>(DataHelper.LoanTheAnhHung).Hide;
        case DataHelper.hmHotSummerEvent:
            return Activity.GetEvent<EventHotSummerData>(DataHelper.hmHotSummerEvent).Hide;
        case DataHelper.hmHotSummerEvent2:
            return Activity.GetEvent<EventHotSummerData>(DataHelper.hmHotSummerEvent2).Hide;
        case DataHelper.hmSpring0209:
            return Activity.GetEvent<Event0209Data>(DataHelper.hmSpring0209).Hide;
        case DataHelper.hmNov2017:
            return Activity.GetEvent<EventNov2017Data>(DataHelper.hmNov2017).Hide;
        case DataHelper.hmDec2017:
        case DataHelper.hmDec2017_2:
        case DataHelper.hmDec2017_3:
        case DataHelper.hmDec2017_5:
                return Activity.GetEvent<EventDec2017Model>(eventId).Hide;
        case DataHelper.HmTetFlowerEvent:
            return Activity.GetEvent<EventTetFlowerModel>(DataHelper.HmTetFlowerEvent).Hide;
        case DataHelper.IWillComebackBigEvent:
            return Activity.GetEvent<EventTaiNgoData>(DataHelper.IWillComebackBigEvent).Hide;
        case DataHelper.hmHotSummerEvent3:
        case DataHelper.hmHotSummerEvent4:
            return Activity.GetEvent<EventHotSummerData>(eventId).Hide;
        case DataHelper.hmEnchantSealEvent:
            return Activity.GetEvent<EnchantSealModel>(eventId).Hide;
        case DataHelper.hmEventSKKM:
            return Activity.GetEvent<EventSuKienKMModel>(eventId).Hide;
        default:
            break;
        }
        return false;
    }

    /// <summary>
    /// Gold and SoldierGold both return the projected RealGold value. Cash, arena coins and guild
    /// coins return stored values, and any other type returns 0.
    /// </summary>
    public long GetResourceAvailable(int resourceType)
    {
        switch (resourceType)
        {
        case DataHelper.Gold:
        case DataHelper.SoldierGold:
            return RealGold();
        case DataHelper.Cash:
            return GameModel.Cash;
        case DataHelper.ArenaCoin:
            return GameModel.ArenaCoin;
        case DataHelper.GuildCoin:
            return CommunicationData.GuildPoints.Coins;
        }
        return 0;
    }

    /// <summary>
    /// Projects gold from the last sync to now. Each occupied castle adds its gold-mine output for
    /// the time since that mine's LastUpdateAt, and the total stops at the warehouse cap.
    /// </summary>
    public long RealGold()
    {
        long refCurrentGold = GameModel.Gold;
        long now = ServerNow;
        long incPerHour = 0;
        float hourPassed = 0;

        long maxValue = 0;
        // The cap comes from the warehouse capacity summed over all occupied castles.
        foreach (var castle in UserCastles.OccupiedCastles.Dictionary.Values)
        {
            maxValue += DataHelper.WarehouseCapacityCastle(castle, this, 1);
        }
        long cap = DataHelper.WarehouseCapacityGold(maxValue);
        // A stored value at or above the cap is returned unchanged, never lowered to the cap.
        if (refCurrentGold >= cap)
            return refCurrentGold;
        foreach (var castle in UserCastles.OccupiedCastles.Dictionary.Values)
        {
            incPerHour = DataHelper.GoldPerHour(castle, this);
            BuildingModel building = castle.Buildings[Building.MineGold];
            // Dividing by 36 here and by 100 below equals dividing by 3600, which turns seconds
            // into hours. For example, 7200 s gives 200, and 200 × 50 per hour / 100 = 100 gold.
            hourPassed = (float) (now - building.LastUpdateAt)/36f;
            if (refCurrentGold < cap)
            {
                // The floor is applied per castle, so fractional output from each castle is
                // dropped separately.
                refCurrentGold += (long)Mathf.Floor(hourPassed * incPerHour / 100);
                if (refCurrentGold >= cap)
                {
                    refCurrentGold = cap;
                    // Once the cap is reached, the remaining castles are skipped.
                    break;
                }
            }
        }
        return refCurrentGold;
    }

    /// <summary>
    /// Projects food the same way as RealGold, but uses FoodPerHour and each castle's food mine.
    /// The cap also comes from WarehouseCapacityGold over the summed capacity.
    /// </summary>
    public long RealFood() {
        long refCurrentFood = GameModel.Food;
        long now = ServerNow;
        long incPerHour = 0;
        float hourPassed = 0;

        long maxValue = 0;
        foreach (var castle in UserCastles.OccupiedCastles.Dictionary.Values) {
            maxValue += DataHelper.WarehouseCapacityCastle(castle, this, 1);
        }
        long cap = DataHelper.WarehouseCapacityGold(maxValue);
        if (refCurrentFood >= cap)
            return refCurrentFood;
        foreach (var castle in UserCastles.OccupiedCastles.Dictionary.Values) {
            incPerHour = DataHelper.FoodPerHour(castle, this);
            BuildingModel building = castle.Buildings[Building.MineFood];
            hourPassed = (float)(now - building.LastUpdateAt) / 36f;
            if (refCurrentFood < cap) {
                refCurrentFood += (long)Mathf.Floor(hourPassed * incPerHour / 100);
                if (refCurrentFood >= cap) {
                    refCurrentFood = cap;
                    break;
                }
            }
        }
        return refCurrentFood;
    }

    /// <summary>
    /// The peasant cap comes from TrainingGroupPeasants, with no early return. A stored value
    /// already above the cap gains nothing and is returned as is.
    /// </summary>
    public long RealPeasants() {
        long refCurrentPeasants = GameModel.Peasants;
        long now = ServerNow;
        long incPerHour = 0;
        float hourPassed = 0;

        long cap = DataHelper.TrainingGroupPeasants(this);
        foreach (var castle in UserCastles.OccupiedCastles.Dictionary.Values) {
            incPerHour = DataHelper.PeasantPerHour(castle, this);
            BuildingModel building = castle.Buildings[Building.BirthPeasant];
            hourPassed = (float)(now - building.LastUpdateAt) / 36f;
            if (refCurrentPeasants < cap) {
                refCurrentPeasants += (long)Mathf.Floor(hourPassed * incPerHour / 100);
                if (refCurrentPeasants >= cap) {
                    refCurrentPeasants = cap;
                    break;
                }
            }
        }
        return refCurrentPeasants;
    }

    /// <summary>
    /// Projects one equipment type. Castles without that type's building are skipped, and the value
    /// is clamped to the cap without ending the loop.
    /// </summary>
    public long RealSoldierEquipments(int type) {
        long maxValue = 0;
        foreach (var castle in UserCastles.OccupiedCastles.Dictionary.Values) {
            maxValue += DataHelper.WarehouseCapacityCastle(castle, this, 1);
        }

        // The cap depends on both the type and the summed warehouse capacity.
        long cap = DataHelper.EquipCount(type, maxValue);

        long soldierEquipment = GameModel.SoldierMaterials(type);

        float hourPassed = 0;
        long now = ServerNow;
        int building = DataHelper.EquipBuildingByType(type);
        foreach (var castle in UserCastles.OccupiedCastles.Dictionary.Values) {
            if (!castle.Buildings.Dictionary.ContainsKey(building))
                continue;
            long incPerHour = DataHelper.EquipInc(type, castle, this);
            BuildingModel buildingModel = castle.Buildings[building];
            if (soldierEquipment >= cap)
                continue;
            hourPassed = (float)(now - buildingModel.LastUpdateAt) / 36f;
            soldierEquipment += (long)Mathf.Floor(hourPassed * incPerHour / 100);
            if (soldierEquipment > cap) {
                soldierEquipment = cap;
            }
        }

        return soldierEquipment;
    }

    /// <summary>
    /// Adds the turns accrued since the last sync, capped at 600. For example, 590 plus 15 accrued
    /// gives 600. A stored value of 600 or more is returned unchanged.
    /// </summary>
    public int RealTurns()
    {
        int currentTurn = GameModel.Turn;
        if (currentTurn < 600)
        {
            int addedTurns = GameModel.GetAddedTurns(ServerNow);
            currentTurn += addedTurns;
            if (currentTurn > 600)
            {
                currentTurn = 600;
            }
        }
        return currentTurn;
    }
    //helper methods
    public bool IsTutorialFinished {
        get { return IndexModel.TutorialFinished; }
    }

    /// <summary>
    /// Returns null when the hero is not owned.
    /// </summary>
    public HeroModel GetHero(int id) {
        HeroModel ret = null;
        UserHeroes.Heroes.Dictionary.TryGetValue(id, out ret);
        return ret;
    }

    public bool HasHero(int id) {
        return this.UserHeroes.Heroes.Dictionary.ContainsKey(id);
    }

    
    /// <summary>
    /// A matching hero counts only when its entry's ChienPhapId is positive.
    /// </summary>
    public bool IsHeroInDefense(int heroId) {
        foreach (var pair in this.BattleData.DefenseInfo.Dictionary)
        {
            if (pair.Value.HeroId == heroId && pair.Value.ChienPhapId > 0)
                return true;
        }
        return false;
    }

    public int GetReserchEffect(int effectId) {
        if (GameModel.CommonResearchEffects.Dictionary.ContainsKey(effectId))
            return GameModel.CommonResearchEffects[effectId];
        return 0;
    }

    public int GetVIPBonus(int bonusId) {
        if (GameModel.VipBonus.Dictionary.ContainsKey(bonusId))
            return GameModel.VipBonus[bonusId];
        return 0;
    }
    
    public bool IsReseached(int researchId) {
        return GameModel.Researched.Dictionary.ContainsKey(researchId);
    }

    /// <summary>
    /// A finished research never counts as in progress, even if it still has a positive entry in
    /// Reseaching.
    /// </summary>
    public bool IsResearching(int researchId) {
        if (GameModel.Researched.Dictionary.ContainsKey(researchId))
            return false;

        return GameModel.Reseaching.Dictionary.ContainsKey(researchId)
            && GameModel.Reseaching[researchId] > 0;
    }

    /// <summary>
    /// Appends to the caller's list without clearing it, using the same in-progress test as
    /// AvailableResearchSlot.
    /// </summary>
    public void FillResearchingIds(List<int> researchingIds) {
        foreach (var pair in GameModel.Reseaching.Dictionary) {
            if (pair.Value > 0
                && !GameModel.Researched.Dictionary.ContainsKey(pair.Key)) {
                researchingIds.Add(pair.Key);
            }
        }
    }

    /// <summary>
    /// Scans a position's children from the last to the first. A researched child at index i gives
    /// level i+1, and one in progress gives level i. For example, with three children where child 1
    /// is researched and child 2 is not started, the level is 2.
    /// </summary>
    public int ResearchLevel(int pos) {
        int level = -1;
        ResearchPosInfo posInfo = ResearchPosInfo.mapInfo[pos];
        for (int i = posInfo.Child.Length - 1; i >= 0; --i) {
            int researchId = posInfo.Child[i];
            if (IsReseached(researchId)) {
                level = i + 1;
                break;
            }
            if (IsResearching(researchId)) {
                level = i;
                break;
            }
        }
        // Nothing is started, so the method decides between locked (-1) and available (0).
        if (level == -1) {
            //Check Pre-requirement
            int childResearchId = posInfo.Child[0];
            // A first child id of 0 or less skips the prerequisite check.
            if (childResearchId > 0) {
                ResearchInfo researchInfo = ResearchInfo.mapInfo[childResearchId];
                if (researchInfo.RequireOtherResearch > 0) {
                    if (!IsReseached(researchInfo.RequireOtherResearch))
                        return -1;
                }
            }

            // With a NeedAtleastOne list, the position unlocks only if some listed position has a
            // level above 0, checked recursively. Otherwise the result stays -1.
            if (posInfo.NeedAtleastOne != null) {
                for (int i = 0; i < posInfo.NeedAtleastOne.Length; ++i) {
                    if (ResearchLevel(posInfo.NeedAtleastOne[i]) > 0) {
                        return 0;
                    }
                }
            } else {
                // With no such list and the prerequisite met, the position is available at level
                // 0.
                level = 0;
            }
        }
        return level;
    }

    /// <summary>
    /// Returns the first child of the position that is in progress, or 0 if none is.
    /// </summary>
    public int ResearchingId (int posId) {
        ResearchPosInfo posInfo = ResearchPosInfo.mapInfo[posId];
        int ret = 0;
        foreach (var researchId in posInfo.Child) {
            if (IsResearching(researchId)) {
                ret = researchId;
                break;
            }
        }
        return ret;
    }
    
    /// <summary>
    /// Returns 0 when no occupied castle has the building.
    /// </summary>
    public int MaxLevelOfBuilding(int buildingType) {
        int maxLevel = 0;
        foreach (var castle in UserCastles.OccupiedCastles.Dictionary.Values) {
            if (castle.Buildings.Dictionary.ContainsKey(buildingType))
                maxLevel = Mathf.Max(maxLevel, castle.Buildings[buildingType].Level);
        }
        return maxLevel;
    }

    /// <summary>
    /// Subtracts each in-progress research, using the same test as FillResearchingIds, from the
    /// total slot count.
    /// </summary>
    public int AvailableResearchSlot() {
        int ret = GameModel.NumOfResearchSlots;
        foreach (var pair in GameModel.Reseaching.Dictionary) {
            if (pair.Value > 0
                && !GameModel.Researched.Dictionary.ContainsKey(pair.Key)) {
                --ret;
            }
        }
        return ret;
    }

    public bool IsGameFeatureLocked(int feature) {
        return GameModel.LockedGameFeatures.OriginalValues.Contains(feature);
    }

    public int VipExpToNextLevel {
        get { return GameModel.VipInfo.ExpUp - GameModel.VipInfo.Exp; }
    }

    public KingdomInfo KingdomInfo {
        get;
        private set;
    }
    public CastleModel CapitalCastle {
        get;
        private set;
    }

    /// <summary>
    /// The shift must be stored before ServerTime is assigned, because the setter reads it to build
    /// the time snapshot.
    /// </summary>
    public void Reset(LoginResponse response, int timeZone) {
        this.TimeZoneShiftSeconds = timeZone;
        ServerTime = response.Time;
    }

    /// <summary>
    /// Call after IndexModel.KingdomId and UserCastles are synced. If no occupied castle matches
    /// the kingdom's capital, CapitalCastle keeps its previous value.
    /// </summary>
    public void RoleLoadDidFinish()
    {
        this.KingdomInfo = KingdomInfo.mapInfo[IndexModel.KingdomId];
        var capital = this.KingdomInfo.Capital;
        foreach (var castle in UserCastles.OccupiedCastles.Dictionary.Values)
        {
            if (castle.Id == capital)
            {
                CapitalCastle = castle;
                break;
            }
        }
    }

    public void SyncBigJackpotCash(int cash) {
        this.BigJackpotCash = cash;
    }

    /// <summary>
    /// Registered in the constructor. It copies the jackpot's current cash reward into
    /// BigJackpotCash.
    /// </summary>
    void OnJackpotSynced(JackpotModel jackpot) {
        SyncBigJackpotCash(jackpot.CurCashReward);
    }
}
