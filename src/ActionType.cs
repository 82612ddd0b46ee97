/// <summary>
/// Request ids whose cash confirmation can be turned off (GameFlow.ActionNeedShowConfirmCash).
/// </summary>
public static class ActionType {
    // Joined to Command: each is the command of the request its GameFlow method sends.
    public const int BUY_CHO_MATHANG = Command.BUY_FROM_MARKET;
    public const int BUY_TRUNG_THANH = Command.GAIN_LOYAL_OF_HERO;
    public const int BUY_HERO_EXP = Command.BUY_HERO_ITEM;
    public const int BUY_CHANGE_HERO_SKILL = Command.CHANGE_HERO_SKILL;
    public const int BUY_SCRATCH_CARD = Command.BUY_JACKPOT;
    public const int BUY_REFRESH_CARD = Command.REFRESH_JACKPOT;
}
