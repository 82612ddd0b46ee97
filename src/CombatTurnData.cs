/// <summary>
/// Keys of the values in a combat turn pack (CombatTurnPack), read by DataHelper.CombatTurnText.
/// </summary>
public enum CombatTurnData {
    // Keys of a CombatTurnPack, joined to the script value ids that BattleUI reads by number (0, 1, 5, 36-39, 46-52).
    TURN_CODE = ScriptValueId.TYPE,
    ATTACKER_CP_ID = ScriptValueId.CHIEN_PHAP_ID,
    ATTACKER_HERO_ID = ScriptValueId.OWNER_HERO_ID,
    DEFENDER_HERO_ID = ScriptValueId.ENEMY_HERO_ID,
    // Soldier type of the enemy that loses ATTACKER_CP_VALUE (BattleUI: turn[5] is the damage).
    ALIVE_SOLDIER_ID = ScriptValueId.ENEMY_SOLDIER_TYPE,
    DEFENDER_SOLDIER_ID = ScriptValueId.ENEMY_SOLDIER_TYPE,
    ATTACKER_CP_VALUE = ScriptValueId.ENEMY_DIED,
    ATTACKER_SOLDIER_ID = ScriptValueId.SOLDIER_TYPE,
    // BattleUI: in turn types 4 and 5 the attacker loses turn[38] and the defender turn[39].
    DEFENDER_KILLED = ScriptValueId.DIED_IN_GIAP_CHIEN,
    DEFENDER_KILLED_HP = ScriptValueId.ENEMY_DIED_IN_GIAP_CHIEN,
    // Tactic-specific keys: nothing in the code fixes them; numbered on after the last ScriptValueId (53).
    CP_ADDITIONAL_1 = 54,
    CP_ADDITIONAL_2 = 55,
    CP_FORMER_DMG = 56,
    CP_DMG = 57,
    CP_DEFENDER_DMG = 58,
    DAMAGE = 59,
    DEFENDER_REMAIN_HP = 60,
    SECONDARY_SOLDIER_ID = 61,
    FIREDUST_DMG = 62,
    IS_DEFENDING = 63,
    DEFENDER_FIRST = 64,
    FIREDUST_BLOCKED_DMG = 65,
    DEFENDER_KILLED_HP_BLOCKED = 66,
    CP_ADDITIONAL_3 = 67,
    CP_ALIVE_TURN2 = 68,
    CP_ALIVE_TURN = 69,
    CP_GUARD_SOLDIER = 70,
    ADD_SOLDIER_ID = 71
}
