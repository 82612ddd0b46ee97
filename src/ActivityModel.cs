/*
 * Gathers the player's quest lines and every event, sale, jackpot and summon record into one
 * synced model, and answers whether any reward is waiting. The constructor registers each numeric
 * property id (the underscore constants) against a dense object slot (the OBJ constants), creates
 * one empty instance per slot and stores it there, then seeds the Events map with one model for
 * each event id from 20 to 34. Callers read state through the typed properties or GetEvent, and
 * the reward checks combine per-event CanGetReward tests, several of them against
 * ClientModel.ServerNow.
 */
using System.Collections.Generic;

public class ActivityModel : SyncModel
{
    #region Facade
    /// <summary>
    /// Property ids are sparse: 1, 2, 5, 6, 10 and 27 have no constant here, so these values cannot
    /// serve as array indexes; the constructor maps each one to its OBJ slot instead.
    /// </summary>
    public const int _LIST_QUEST_LINE = 0;
    public const int _FINISHED_DAILY_QUEST = 3;
    public const int _GOT_LARGE_DAILY_QUEST_REWARD = 4;
    public const int _EVENT_VIP_REWARD = 7;
    public const int _EVENT_ONLINE_REWARD = 8;
    public const int _EVENT_LOGIN_REWARD = 9;
    public const int _EVENT_NAP_CARD_LAN_1 = 11;
    public const int _EVENT_ANH_HUNG_HAO_TUU = 12;
    public const int _EVENT_HO_TRO_TAN_THU = 13;
    public const int _EVENT_KHOI_SU_THUAN_LOI = 14;
    public const int _EVENT_TIEU_NGOC = 15;
    public const int _EVENT_QUA_CHIEN_DAU = 16;
    public const int _EVENT_DIEM_DANH_TUAN = 17;
    public const int _EVENT_FREE_HERO_WEEKEND = 18;
    public const int _EVENT_QUA_NAP_THANG = 19;
    public const int _HOURLY_SALE_OFF = 20;
    public const int _DAILY_SALE_OFF = 21;
    public const int _WEEKLY_SALE_OFF = 22;
    public const int _EVENT_QUA_NAP_NGAY = 23;
    public const int _EVENT_TRANG_BI_HOANG_KIM = 24;
    public const int _JACKPOT = 25;
    public const int _EVENT_BAO_NGOC_HANG_NGAY = 26;
    public const int _SUMMON = 28;
    public const int _EVENT_LI_XI_TET = 29;
    public const int _EVENT_KM_TET = 30;
    public const int _EVENT_LOC_XUAN = 31;
    public const int _EVENT_30_04 = 32;
    public const int _EVENTS = 33;
    public const int _TET_FLOWER_PER_ACTION = 34;
    public const int _TET_FLOWER_GOT_REWARDS = 35;
    public const int _DYNAMIC_EVENT_REWARDS = 36;


    /// <summary>
    /// Slot indexes are dense, 0 to 30, in the same order as the ids above, so _EVENT_VIP_REWARD
    /// (7) lands in slot 3 and _DYNAMIC_EVENT_REWARDS (36) in slot 30.
    /// </summary>
    public const int OBJ_LIST_QUEST_LINE = 0;
    public const int OBJ_FINISHED_DAILY_QUEST = 1;
    public const int OBJ_GOT_LARGE_DAILY_QUEST_REWARD = 2;
    public const int OBJ_EVENT_VIP_REWARD = 3;
    public const int OBJ_EVENT_ONLINE_REWARD = 4;
    public const int OBJ_EVENT_LOGIN_REWARD = 5;
    public const int OBJ_EVENT_NAP_CARD_LAN_1 = 6;
    public const int OBJ_EVENT_ANH_HUNG_HAO_TUU = 7;
    public const int OBJ_EVENT_HO_TRO_TAN_THU = 8;
    public const int OBJ_EVENT_KHOI_SU_THUAN_LOI = 9;
    public const int OBJ_EVENT_TIEU_NGOC = 10;
    public const int OBJ_EVENT_QUA_CHIEN_DAU = 11;
    public const int OBJ_EVENT_DIEM_DANH_TUAN = 12;
    public const int OBJ_EVENT_FREE_HERO_WEEKEND = 13;
    public const int OBJ_EVENT_QUA_NAP_THANG = 14;
    public const int OBJ_HOURLY_SALE_OFF = 15;
    public const int OBJ_DAILY_SALE_OFF = 16;
    public const int OBJ_WEEKLY_SALE_OFF = 17;
    public const int OBJ_EVENT_QUA_NAP_NGAY = 18;
    public const int OBJ_EVENT_TRANG_BI_HOANG_KIM = 19;
    public const int OBJ_JACKPOT = 20;
    public const int OBJ_EVENT_BAO_NGOC_HANG_NGAY = 21;
    public const int OBJ_SUMMON = 22;
    public const int OBJ_EVENT_LI_XI_TET = 23;
    public const int OBJ_EVENT_KM_TET = 24;
    public const int OBJ_EVENT_LOC_XUAN = 25;
    public const int OBJ_EVENT_3004 = 26;
    public const int OBJ_EVENTS = 27;
    public const int OBJ_TET_FLOWER_PER_ACTION = 28;
    public const int OBJ_TET_FLOWER_GOT_REWARDS = 29;
    public const int OBJ_DYNAMIC_EVENT_REWARDS = 30;

    /// <summary>
    /// Derived from the last slot: 30 + 1 = 31, which the constructor passes to the base; a new
    /// slot added after the last one needs this expression pointed at it.
    /// </summary>
    public const int OBJ_COUNT = OBJ_DYNAMIC_EVENT_REWARDS + 1;

    // Keys of QuestLines, and the newbie line's one group.
    public const int QUEST_GAME = QuestLineId.QL_MAIN;
    public const int QUEST_DALY_SUMMON = QuestLineId.QL_DAILY;
    public const int QUEST_BUILDING = QuestLineId.QL_GOAL;
    public const int QUEST_NEWBIE = QuestLineId.QL_TUTOR;
    public const int QUEST_NEWBIE_ID = QuestGroupId.Q_tutor;

    #endregion

    /// <summary>
    /// Only the constructor assigns these properties, each to a fresh empty instance that is also
    /// stored in its slot; the private setters keep outside code from swapping an instance, so
    /// changes happen inside the held objects.
    /// </summary>
    public SyncMapModel<QuestLineModel> QuestLines
    {
        get;
        private set;
    }
    public SyncArrayPrimive<int> FinishedDailyQuest
    {
        get;
        private set;
    }

    public SyncArrayPrimive<int> GotLargeDailyQuestReward
    {
        get;
        private set;
    }
    public EventVipRewardData EventVipData
    {
        get;
        private set;
    }
    public EventOnlineRewardData EventOnlineData
    {
        get;
        private set;
    }
    public EventLoginRewardData EventLoginData
    {
        get;
        private set;
    }
    public EventNapCardLan1Data EventNapCardLan1Data
    {
        get;
        private set;
    }
    public EventAnhHaoHoiTuuData EventAnhHungHoiTuData
    {
        get;
        private set;
    }

    public EventHoTroTanThuData EventHoTroTanThuData
    {
        get;
        private set;
    }
    public EventKhoiSuThuanLoiData EventKhoiSuThuanLoiData
    {
        get;
        private set;
    }

    public EventTieuNgocData EventTieuNgocData
    {
        get;
        private set;
    }

    public EventQuaChienDauData EventQuaChienDauData
    {
        get;
        private set;
    }
    public EventDiemDanhTuanData EventDiemDanhTuanData
    {
        get;
        private set;
    }
    public EventFreeHeroWeekendData EventFreeHeroWeekendData
    {
        get;
        private set;
    }
    public EventQuaNapThangData EventQuaNapThangData
    {
        get;
        private set;
    }

    public HourlySaleOffModel HourlySaleOff
    {
        get;
        private set;
    }

    public DailySaleOffModel DailySaleOff
    {
        get;
        private set;
    }
    /// <summary>
    /// Uses the daily sale type but is its own instance in its own slot (17), so the daily and
    /// weekly sales hold separate data.
    /// </summary>
    public DailySaleOffModel WeeklySaleOff
    {
        get;
        private set;
    }

    public EventQuaNapNgayData EventQuaNapNgayData
    {
        get;
        private set;
    }

    public EventGoldenClothesData EventGoldenClothesData
    {
        get;
        private set;
    }

    public JackpotModel Jackpot
    {
        get;
        private set;
    }

    public EventBaoNgocHangNgayData EventBaoNgocHangNgayData
    {
        get;
        private set;
    }

    public SummonPack SummonData
    {
        get;
        private set;
    }
    public EventLiXiTetData EventLiXiTetData
    {
        get;
        private set;
    }
    public EventKMTetData EventKMTetData
    {
        get;
        private set;
    }

    public EventLocXuanData EventLocXuanData
    {
        get;
        private set;
    }

    public Event3004Data Event3004Data
    {
        get;
        private set;
    }
    /// <summary>
    /// Keyed by event id; the constructor fills ids 20 to 34, each with the concrete model that
    /// CanGetEventsReward later casts to, so the value type here is only the common base.
    /// </summary>
    public SyncMapSyncObject<SyncArrayPrimive<int>> Events
    {
        get;
        private set;
    }

    public SyncArrayPrimive<int> TetFlowerPerAction
    {
        get;
        private set;
    }

    public SyncArrayPrimive<int> TetFlowerGotRewards
    {
        get;
        private set;
    }
    /// <summary>
    /// Unlike Events, this map is left empty by the constructor.
    /// </summary>
    public SyncMapSyncObject<SyncArrayPrimive<int>> DynamicEventRewards
    {
        get;
        private set;
    }



    /// <summary>
    /// Passes OBJ_COUNT as the last of seven base counts and leaves the other six at zero; every
    /// member this class adds goes into an object slot.
    /// </summary>
    public ActivityModel()
        : base(0, 0, 0, 0, 0, 0, OBJ_COUNT)
    {
        // One registration per underscore id, pairing it with its slot; the 31 calls cover every
        // constant in both lists, so a new property needs a constant in each list, a line here and
        // a SetObject below.
        RegisterPropertyIndex(_LIST_QUEST_LINE, OBJ_LIST_QUEST_LINE);
        RegisterPropertyIndex(_FINISHED_DAILY_QUEST, OBJ_FINISHED_DAILY_QUEST);
        RegisterPropertyIndex(_GOT_LARGE_DAILY_QUEST_REWARD, OBJ_GOT_LARGE_DAILY_QUEST_REWARD);
        RegisterPropertyIndex(_EVENT_VIP_REWARD, OBJ_EVENT_VIP_REWARD);
        RegisterPropertyIndex(_EVENT_ONLINE_REWARD, OBJ_EVENT_ONLINE_REWARD);
        RegisterPropertyIndex(_EVENT_LOGIN_REWARD, OBJ_EVENT_LOGIN_REWARD);
        RegisterPropertyIndex(_EVENT_NAP_CARD_LAN_1, OBJ_EVENT_NAP_CARD_LAN_1);
        RegisterPropertyIndex(_EVENT_ANH_HUNG_HAO_TUU, OBJ_EVENT_ANH_HUNG_HAO_TUU);
        RegisterPropertyIndex(_EVENT_HO_TRO_TAN_THU, OBJ_EVENT_HO_TRO_TAN_THU);
        RegisterPropertyIndex(_EVENT_KHOI_SU_THUAN_LOI, OBJ_EVENT_KHOI_SU_THUAN_LOI);
        RegisterPropertyIndex(_EVENT_TIEU_NGOC, OBJ_EVENT_TIEU_NGOC);
        RegisterPropertyIndex(_EVENT_QUA_CHIEN_DAU, OBJ_EVENT_QUA_CHIEN_DAU);
        RegisterPropertyIndex(_EVENT_DIEM_DANH_TUAN, OBJ_EVENT_DIEM_DANH_TUAN);
        RegisterPropertyIndex(_EVENT_FREE_HERO_WEEKEND, OBJ_EVENT_FREE_HERO_WEEKEND);
        RegisterPropertyIndex(_EVENT_QUA_NAP_THANG, OBJ_EVENT_QUA_NAP_THANG);
        RegisterPropertyIndex(_HOURLY_SALE_OFF, OBJ_HOURLY_SALE_OFF);
        RegisterPropertyIndex(_DAILY_SALE_OFF, OBJ_DAILY_SALE_OFF);
        RegisterPropertyIndex(_WEEKLY_SALE_OFF, OBJ_WEEKLY_SALE_OFF);
        RegisterPropertyIndex(_EVENT_QUA_NAP_NGAY, OBJ_EVENT_QUA_NAP_NGAY);
        RegisterPropertyIndex(_EVENT_TRANG_BI_HOANG_KIM, OBJ_EVENT_TRANG_BI_HOANG_KIM);
        RegisterPropertyIndex(_JACKPOT, OBJ_JACKPOT);
        RegisterPropertyIndex(_EVENT_BAO_NGOC_HANG_NGAY, OBJ_EVENT_BAO_NGOC_HANG_NGAY);
        RegisterPropertyIndex(_SUMMON, OBJ_SUMMON);
        RegisterPropertyIndex(_EVENT_LI_XI_TET, OBJ_EVENT_LI_XI_TET);
        RegisterPropertyIndex(_EVENT_KM_TET, OBJ_EVENT_KM_TET);
        RegisterPropertyIndex(_EVENT_LOC_XUAN, OBJ_EVENT_LOC_XUAN);
        RegisterPropertyIndex(_EVENT_30_04, OBJ_EVENT_3004);
        RegisterPropertyIndex(_EVENTS, OBJ_EVENTS);
        RegisterPropertyIndex(_TET_FLOWER_PER_ACTION, OBJ_TET_FLOWER_PER_ACTION);
        RegisterPropertyIndex(_TET_FLOWER_GOT_REWARDS, OBJ_TET_FLOWER_GOT_REWARDS);
        RegisterPropertyIndex(_DYNAMIC_EVENT_REWARDS, OBJ_DYNAMIC_EVENT_REWARDS);


        // Each instance goes to the slot named by its OBJ constant, so the order of these
        // statements does not decide placement; login is created before online although its slot
        // is the later one.
        QuestLines = new SyncMapModel<QuestLineModel>();
        SetObject(OBJ_LIST_QUEST_LINE, QuestLines);

        FinishedDailyQuest = new SyncArrayPrimive<int>();
        SetObject(OBJ_FINISHED_DAILY_QUEST, FinishedDailyQuest);

        GotLargeDailyQuestReward = new SyncArrayPrimive<int>();
        SetObject(OBJ_GOT_LARGE_DAILY_QUEST_REWARD, GotLargeDailyQuestReward);

        EventVipData = new EventVipRewardData();
        SetObject(OBJ_EVENT_VIP_REWARD, EventVipData);

        EventLoginData = new EventLoginRewardData();
        SetObject(OBJ_EVENT_LOGIN_REWARD, EventLoginData);

        EventOnlineData = new EventOnlineRewardData();
        SetObject(OBJ_EVENT_ONLINE_REWARD, EventOnlineData);

        EventNapCardLan1Data = new EventNapCardLan1Data();
        SetObject(OBJ_EVENT_NAP_CARD_LAN_1, EventNapCardLan1Data);

        EventAnhHungHoiTuData = new EventAnhHaoHoiTuuData();
        SetObject(OBJ_EVENT_ANH_HUNG_HAO_TUU, EventAnhHungHoiTuData);

        EventHoTroTanThuData = new EventHoTroTanThuData();
        SetObject(OBJ_EVENT_HO_TRO_TAN_THU, EventHoTroTanThuData);

        EventKhoiSuThuanLoiData = new EventKhoiSuThuanLoiData();
        SetObject(OBJ_EVENT_KHOI_SU_THUAN_LOI, EventKhoiSuThuanLoiData);

        EventTieuNgocData = new EventTieuNgocData();
        SetObject(OBJ_EVENT_TIEU_NGOC, EventTieuNgocData);

        EventQuaChienDauData = new EventQuaChienDauData();
        SetObject(OBJ_EVENT_QUA_CHIEN_DAU, EventQuaChienDauData);

        EventDiemDanhTuanData = new EventDiemDanhTuanData();
        SetObject(OBJ_EVENT_DIEM_DANH_TUAN, EventDiemDanhTuanData);


        EventFreeHeroWeekendData = new EventFreeHeroWeekendData();
        SetObject(OBJ_EVENT_FREE_HERO_WEEKEND, EventFreeHeroWeekendData);

        EventQuaNapThangData = new EventQuaNapThangData();
        SetObject(OBJ_EVENT_QUA_NAP_THANG, EventQuaNapThangData);

        HourlySaleOff = new HourlySaleOffModel();
        SetObject(OBJ_HOURLY_SALE_OFF, HourlySaleOff);

        DailySaleOff = new DailySaleOffModel();
        SetObject(OBJ_DAILY_SALE_OFF, DailySaleOff);

        // Same type as the daily sale, but a new instance for the weekly slot.
        WeeklySaleOff = new DailySaleOffModel();
        SetObject(OBJ_WEEKLY_SALE_OFF, WeeklySaleOff);

        EventQuaNapNgayData = new EventQuaNapNgayData();
        SetObject(OBJ_EVENT_QUA_NAP_NGAY, EventQuaNapNgayData);

        EventGoldenClothesData = new EventGoldenClothesData();
        SetObject(OBJ_EVENT_TRANG_BI_HOANG_KIM, EventGoldenClothesData);

        Jackpot = new JackpotModel();
        SetObject(OBJ_JACKPOT, Jackpot);

        EventBaoNgocHangNgayData = new EventBaoNgocHangNgayData();
        SetObject(OBJ_EVENT_BAO_NGOC_HANG_NGAY, EventBaoNgocHangNgayData);

        SummonData = new SummonPack();
        SetObject(OBJ_SUMMON, SummonData);

        EventLiXiTetData = new EventLiXiTetData();
        SetObject(OBJ_EVENT_LI_XI_TET, EventLiXiTetData);

        EventKMTetData = new EventKMTetData();
        SetObject(OBJ_EVENT_KM_TET, EventKMTetData);

        EventLocXuanData = new EventLocXuanData();
        SetObject(OBJ_EVENT_LOC_XUAN, EventLocXuanData);

        Event3004Data = new Event3004Data();
        SetObject(OBJ_EVENT_3004, Event3004Data);

        Events = new SyncMapSyncObject<SyncArrayPrimive<int>>();
        SetObject(OBJ_EVENTS, Events);

        TetFlowerPerAction = new SyncArrayPrimive<int>();
        SetObject(OBJ_TET_FLOWER_PER_ACTION, TetFlowerPerAction);

        TetFlowerGotRewards = new SyncArrayPrimive<int>();
        SetObject(OBJ_TET_FLOWER_GOT_REWARDS, TetFlowerGotRewards);

        DynamicEventRewards = new SyncMapSyncObject<SyncArrayPrimive<int>>();
        SetObject(OBJ_DYNAMIC_EVENT_REWARDS, DynamicEventRewards);



        // Seeds one model per event id. Ids 20, 23, 25 and 32 each get their own
        // EventHotSummerData, and 27, 28, 29 and 31 each get their own EventDec2017Model.
        // Dictionary.Add throws on a repeated key, so each id may appear only once here, and the
        // type chosen for an id must match the cast in CanGetEventsReward.
        Events.Dictionary.Add(22, new EventLoanTheAHModel());
        Events.Dictionary.Add(20, new EventHotSummerData());
        Events.Dictionary.Add(23, new EventHotSummerData());
        Events.Dictionary.Add(21, new EventTaiNgoData());
        Events.Dictionary.Add(25, new EventHotSummerData());
        Events.Dictionary.Add(24, new Event0209Data());
        Events.Dictionary.Add(26, new EventNov2017Data());
        Events.Dictionary.Add(27, new EventDec2017Model());
        Events.Dictionary.Add(28, new EventDec2017Model());
        Events.Dictionary.Add(29, new EventDec2017Model());
        Events.Dictionary.Add(30, new EventTetFlowerModel());
        Events.Dictionary.Add(31, new EventDec2017Model());
        Events.Dictionary.Add(32, new EventHotSummerData());
        Events.Dictionary.Add(33, new EnchantSealModel());
        Events.Dictionary.Add(34, new EventSuKienKMModel());

    }

    /// <summary>
    /// Looks the id up in Events and casts with as, so a wrong T yields null rather than an
    /// exception: GetEvent&lt;EventTaiNgoData&gt;(21) returns the stored model, while
    /// GetEvent&lt;EventTaiNgoData&gt;(20) returns null because 20 holds EventHotSummerData.
    /// </summary>
    public T GetEvent<T>(int eventId)
        where T : SyncArrayPrimive<int>
    {
        return Events[eventId] as T;
    }

    /// <summary>
    /// Evaluated left to right and stops at the first event that reports a reward.
    /// EventDiemDanhTuanData counts as pending whenever GotReward is false, and
    /// EventFreeHeroWeekendData and EventQuaNapThangData also need Hide to be false. From Events
    /// only ids 20 to 25, 27 to 29, 31, 32 and 34 are asked, so 26, 30 and 33 never raise this
    /// flag.
    /// </summary>
    public bool IsNotifyGetRewards()
    {
        return CanGetEventVipReward() || CanGetEventLoginReward() ||
               CanGetEventOnlineReward() ||
               EventNapCardLan1Data.CanGetReward() ||
               EventAnhHungHoiTuData.CanGetReward(ClientModel.ServerNow) ||
               EventHoTroTanThuData.CanGetReward(ClientModel.ServerNow) ||
               EventKhoiSuThuanLoiData.CanGetReward(ClientModel.ServerNow) ||
               EventTieuNgocData.CanGetReward(ClientModel.ServerNow) ||
               !EventDiemDanhTuanData.GotReward ||
               EventQuaChienDauData.CanGetReward() ||
               (EventFreeHeroWeekendData.CanGetReward && !EventFreeHeroWeekendData.Hide) ||
               (EventQuaNapThangData.CanGetReward && !EventQuaNapThangData.Hide) ||
               EventQuaNapNgayData.CanGetReward() ||
               EventGoldenClothesData.CanGetReward() ||
               EventBaoNgocHangNgayData.CanGetReward() ||
               EventLiXiTetData.CanGetReward() ||
               EventKMTetData.CanGetReward() ||
               EventLocXuanData.CanGetReward ||
               Event3004Data.CanGetReward() ||
               CanGetEventsReward(22) ||
               CanGetEventsReward(20) ||
               CanGetEventsReward(23) ||
               CanGetEventsReward(21) ||
               CanGetEventsReward(24) ||
               CanGetEventsReward(25) ||
               CanGetEventsReward(27) ||
               CanGetEventsReward(28) ||
               CanGetEventsReward(29) ||
               CanGetEventsReward(31) ||
               CanGetEventsReward(32) ||
               CanGetEventsReward(34);

    }

    /// <summary>
    /// Applies the same tests as IsNotifyGetRewards, but to one event chosen by its BalanceResource
    /// string id.
    /// </summary>
    public bool IsNotifyGetReward(int eventId)
    {

        switch (eventId)
        {
            case BalanceResource.Event.VIP_STRING_ID:
                return CanGetEventVipReward();
            case BalanceResource.Event.LOGIN_STRING_ID:
                return CanGetEventLoginReward();
            case BalanceResource.Event.ONLINE_STRING_ID:
                return CanGetEventOnlineReward();

            case BalanceResource.Event.NAP_CARD_LAN_1_STRING_ID:
                return EventNapCardLan1Data.CanGetReward();

            case BalanceResource.Event.ANH_HUNG_HAO_TUU_STRING_ID:
                return EventAnhHungHoiTuData.CanGetReward(ClientModel.ServerNow);

            case BalanceResource.Event.HO_TRO_TAN_THU_STRING_ID:
                return EventHoTroTanThuData.CanGetReward(ClientModel.ServerNow);

            case BalanceResource.Event.KHOI_SU_THUAN_LOI_STRING_ID:
                return EventKhoiSuThuanLoiData.CanGetReward(ClientModel.ServerNow);

            case BalanceResource.Event.TIEU_NGOC_STRING_ID:
                return EventTieuNgocData.CanGetReward(ClientModel.ServerNow);

            case BalanceResource.Event.DIEM_DANH_STRING_ID:
                // Inverted flag: pending as long as GotReward is false, with no enable or time
                // check.
                return !EventDiemDanhTuanData.GotReward;
            case BalanceResource.Event.QUA_CHIEN_DAU_STRING_ID:
                return EventQuaChienDauData.CanGetReward();
            case BalanceResource.Event.FREE_HERO_WEEKEND_STRING_ID:
                // Hide suppresses the notice even when a reward can be taken.
                return EventFreeHeroWeekendData.CanGetReward && !EventFreeHeroWeekendData.Hide;
            case BalanceResource.Event.QUA_NAP_THANG_STRING_ID:
                return EventQuaNapThangData.CanGetReward && !EventQuaNapThangData.Hide;


            case BalanceResource.Event.QUA_NAP_NGAY_STRING_ID:
                return EventQuaNapNgayData.CanGetReward();

            case BalanceResource.Event.TRANG_BI_HOANG_KIM_STRING_ID:
                return EventGoldenClothesData.CanGetReward();

            case BalanceResource.Event.BAO_NGOC_HANG_NGAY_STRING_ID:
                return EventBaoNgocHangNgayData.CanGetReward();

            case BalanceResource.Event.LI_XI_TET_STRING_ID:
                return EventLiXiTetData.CanGetReward();
            case BalanceResource.Event.KM_TET_STRING_ID:
                return EventKMTetData.CanGetReward();
            case BalanceResource.Event.LOC_XUAN_STRING_ID:
                return EventLocXuanData.CanGetReward;

            case BalanceResource.Event.QUA_30_04_STRING_ID:
                return Event3004Data.CanGetReward();

            default:
                // Reached for every id with no case above, including ids that Events may not hold;
                // CanGetEventsReward looks the id up before its own switch.
                return CanGetEventsReward(eventId);
        }

    }

    /// <summary>
    /// Needs the VIP event enabled and its reward not yet taken; a disabled event reports false
    /// even when the reward is unclaimed.
    /// </summary>
    bool CanGetEventVipReward()
    {
        return EventVipData.Enable && !EventVipData.IsGotReward;
    }

    /// <summary>
    /// True while at least one reward box is counted; a count of zero or below reports false.
    /// </summary>
    bool CanGetEventOnlineReward()
    {
        return EventOnlineData.CurRewardBoxes > 0;
    }

    /// <summary>
    /// Needs an unclaimed reward and a login sequence count above zero, so a count of 0 reports
    /// false even before claiming.
    /// </summary>
    bool CanGetEventLoginReward()
    {
        return !EventLoginData.IsGotReward && EventLoginData.LoginSequenceCount > 0;
    }

    bool CanGetEventTet2018FlowerReward()
    {
        return false;
    }

    /// <summary>
    /// Fetches the model, then casts it to the type the constructor stored for that id before
    /// asking it. With as, a mismatched type gives null and the CanGetReward call then throws a
    /// NullReferenceException.
    /// </summary>
    bool CanGetEventsReward(int eventId)
    {
        SyncArrayPrimive<int> eventModel = Events[eventId];
        switch (eventId)
        {
            case 20:
                return (eventModel as EventHotSummerData).CanGetReward();
            case 23:
                return (eventModel as EventHotSummerData).CanGetReward();
            case 24:
                return (eventModel as Event0209Data).CanGetReward();
            case 26:
                return (eventModel as EventNov2017Data).CanGetReward();
            case 27:
            case 28:
            case 29:
            case 31:
                // Four ids share one model type and one cast.
                return (eventModel as EventDec2017Model).CanGetReward();
            case 22:
                return (eventModel as EventLoanTheAHModel).CanGetReward();
            case 21:
                return (eventModel as EventTaiNgoData).CanGetReward();
            case 25:
            case 32:
                return (eventModel as EventHotSummerData).CanGetReward();
            case 34:
                return (eventModel as EventSuKienKMModel).CanGetReward();
        }
        // Reached for 30, 33 and any other id without a case above.
        return false;
    }
}
