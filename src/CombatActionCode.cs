/// <summary>
/// Turn codes of a combat turn (CombatTurnData.TURN_CODE).
/// </summary>
public enum CombatActionCode {
    // Joined to TurnScriptType: BattleUI shows tactic effects for codes 1 and 2 and both-side losses for 4 and 5.
    ACTION_NORMAL = TurnScriptType.CHIENPHAP_WIN_WITH_DMG_FACTOR,
    ACTION_DODGE = TurnScriptType.CHIENPHAP_WIN_WITHOUT_DMG_FACTOR,
    ACTION_MISS = TurnScriptType.CHIENPHAP_LOSE,
    ACTION_DEFEND = TurnScriptType.GIAPCHIEN_WIN,
    ACTION_DEFEND2 = TurnScriptType.GIAPCHIEN_LOSE
}
