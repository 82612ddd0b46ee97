/// <summary>
/// Client text ids (TextData.getClientText).
/// </summary>
public static class TextEnum {
    // Joined to ClientText: the four resource titles 266-269 in the order of the tabs.
    public const int UI_GOLD = ClientText.TEXT_TITLE_RES_GOLD;
    public const int UI_FOOD = ClientText.TEXT_TITLE_RES_FOOD;
    public const int UI_SOLDIER = ClientText.TEXT_TITLE_RES_ARMY;
    public const int UI_SOLDIER_EQUIPMENT = ClientText.TEXT_TITLE_FACILITY;
}
