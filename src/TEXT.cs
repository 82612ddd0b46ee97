/// <summary>
/// Client text ids of the battle-log phrase lists.
/// </summary>
public enum TEXT {
    // Joined to the eight consecutive battle strings of ClientText.
    COMBAT_TURN_PATTERN_1 = ClientText.TEXT_BATTLE_STRING1,
    COMBAT_TURN_PATTERN_2 = ClientText.TEXT_BATTLE_STRING2,
    COMBAT_TURN_PATTERN_3 = ClientText.TEXT_BATTLE_STRING3,
    COMBAT_TURN_PATTERN_4 = ClientText.TEXT_BATTLE_STRING4,
    COMBAT_TURN_PATTERN_5 = ClientText.TEXT_BATTLE_STRING5,
    COMBAT_TURN_PATTERN_6 = ClientText.TEXT_BATTLE_STRING6,
    COMBAT_TURN_PATTERN_7 = ClientText.TEXT_BATTLE_STRING7,
    COMBAT_TURN_PATTERN_8 = ClientText.TEXT_BATTLE_STRING8
}
