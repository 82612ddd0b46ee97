/// <summary>
/// Holds the event ids that ActivityModel checks by hand.
/// </summary>
public static class BalanceResource {
    /// <summary>
    /// Event ids (EventId) of the events with their own reward check.
    /// </summary>
    public static class Event {
        // Joined to EventId by the event data each case reads.
        public const int NAP_CARD_LAN_1_STRING_ID = EventId.EVENT_NAP_TIEN_LAN_DAU;
        public const int ANH_HUNG_HAO_TUU_STRING_ID = EventId.EVENT_ANH_HUNG_HOI_TUU;
        public const int HO_TRO_TAN_THU_STRING_ID = EventId.EVENT_HO_TRO_TAN_THU;
        public const int KHOI_SU_THUAN_LOI_STRING_ID = EventId.EVENT_KHOI_SU_THUAN_LOI;
        public const int TIEU_NGOC_STRING_ID = EventId.EVENT_QUA_TIEU_NGOC;
        public const int VIP_STRING_ID = EventId.EVENT_VIP_REWARD;
        public const int QUA_CHIEN_DAU_STRING_ID = EventId.EVENT_QUA_CHIEN_DAU;
        public const int ONLINE_STRING_ID = EventId.EVENT_ONLINE_REWARD;
        public const int LOGIN_STRING_ID = EventId.EVENT_LOGIN_REWARD;
        public const int DIEM_DANH_STRING_ID = EventId.EVENT_QUA_DIEM_DANH_TUAN;
        public const int FREE_HERO_WEEKEND_STRING_ID = EventId.EVENT_FREE_HERO_WEEKEND;
        public const int QUA_NAP_THANG_STRING_ID = EventId.EVENT_QUA_NAP_THANG;
        public const int QUA_NAP_NGAY_STRING_ID = EventId.EVENT_QUA_NAP_NGAY;
        public const int TRANG_BI_HOANG_KIM_STRING_ID = EventId.EVENT_TRANG_BI_HOANG_KIM;
        public const int BAO_NGOC_HANG_NGAY_STRING_ID = EventId.EVENT_BAO_NGOC_HANG_NGAY;
        public const int KM_TET_STRING_ID = EventId.EVENT_KHUYEN_MAI_TET;
        public const int LI_XI_TET_STRING_ID = EventId.EVENT_LI_XI_TET;
        public const int LOC_XUAN_STRING_ID = EventId.EVENT_LOC_XUAN;
        public const int QUA_30_04_STRING_ID = EventId.EVENT_30_04;
    }
}
