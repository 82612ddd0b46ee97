/// <summary>
/// Tactic ids (ChienPhapInfo keys) whose effect text needs turn values.
/// </summary>
public enum ChienPhap {
    // Nothing in the code ties these to a ChienPhapId; numbered in the order CPDmgEffectText lists them.
    TreoThuong = 1,
    ThuTen = 2,
    TriBenhLong = 3,
    TriThuatLong = 4,
    ThuongTheoLong = 5,
    LoanQuan = 6,
    LyenZhulong = 7,
    XungKichLuyen = 8,
    TruQingLiang = 9,
    TruThan = 10,
    SatHai = 11,
    // Inferred: BattleUI makes tactic 22 hit every unit, as PhaoBan's text does.
    PhaoBan = ChienPhapId.ML_Hon_Loan,
    // Inferred: BattleUI gives tactic 24 its own-side field (ScriptValueId.MUA_CHUOC_MYSOLDIER_DIE).
    BoTru = ChienPhapId.ML_Mua_Chuoc
}
