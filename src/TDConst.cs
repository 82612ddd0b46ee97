/// <summary>
/// Item ids (ItemInfo keys) of the event tabs.
/// </summary>
public static class TDConst {
    // Nothing in the code fixes it; the same 100K hero exp item as a retired hero's reward.
    public const int ID_XP = (int)ITEM_TYPE.RETIRE_EXP_HERO_GOLD;
}
