/// <summary>
/// Codes for the action a tutorial step asks the player to perform.
/// </summary>
public class TutorialUIClickType
{
    /// <summary>
    /// Values are matched as plain ints, so changing or reusing one alters which step handler
    /// fires.
    /// </summary>
    public const int CLICK_BUTTON = 1; // 一般按鈕
    public const int CLICK_HOME_CAPITAL = 2; // 點首都
    public const int CLICK_SELECT_HERO = 3; // 點英雄
    public const int CLICK_SLIDER = 4; // 滑動條
    public const int CLICK_GET_MAIN_REWARD = 5; // 收取主線獎勵
    public const int CLICK_SELECT_EQUIP = 6; // 點裝備
    public const int CLICK_HOME_ATTACK_CASTLE = 7; // 點城堡 (攻擊外城或內城)
    public const int CLICK_HERO_FIRST = 8; // 點第一個英雄型態(戰士/法師/射手)
    public const int CLICK_SELECT_CAMP = 9; // 兵種陣營
    public const int CLICK_ATTACK_TROOP = 10; // 點角色攻擊列
    public const int CLICK_RESEARCH_MAIN_SOLDIER = 11; // 解鎖角色 (研究主角所屬兵種)
    public const int CLICK_RECRUIT_MAIN_SOLDIER = 12; // 募兵(招募主角所屬兵種)
    public const int CLICK_HERO_SECOND = 13; // 點第二個英雄型態(戰士/法師/射手)
    public const int CLICK_HERO_TACTICS = 14; // 點戰法
    public const int CLICK_HERO_SOLDIER = 15; // 點編制
    public const int CLICK_SELECT_HERO2 = 16; // 戰鬥結算選英雄
    public const int CLICK_SELECT_OPPONENT = 17; // 對手PvP
}
