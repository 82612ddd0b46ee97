/*
 * Declares the property IDs of a synced warrior record. The constructor passes zero for all seven
 * slot counts and registers none of these IDs.
 */
using UnityEngine;

public class CLWarriorModel : SyncModel
{
    /// <summary>
    /// The IDs run from 0 to 26, and 22 is skipped.
    /// </summary>
    public const int _ID = 0;
    public const int _USER_ID = 1;
    public const int _USER_NAME = 2;
    public const int _CONG_HUAN = 3;
    public const int _STRONG = 4;
    public const int _LOCK_TO = 5;

    public const int _POWER = 6;
    public const int _ARMY_FORCE_PARAMS = 7;
    public const int _HEROES = 8;

    public const int _GUILD_ID = 9;
    public const int _KING_DOM = 10;

    public const int _SOLDIER_LEVEL = 11;

    public const int _HEROES_EXP = 12;

    public const int _POSITION = 13;
    public const int _GUILD_NAME = 14;

    public const int _SEQUENCE_WIN = 15;
    public const int _WARLORD_ID = 16;
    public const int _ROOM_ID = 17;
    public const int _LAST_ACTION = 18;

    public const int _CREATE_AT = 19;
    public const int _PEAK_CONG_HUAN = 20;
    public const int _IS_ATTACKER = 21; //TRUE IS ATTACKER, FALSE IS DEFENDER

    public const int _ORIGINAL_STRONG = 23;
    public const int _NUM_OF_DEF_WIN = 24;
    public const int _FIRST_FINISH_COOLDOWN_AT = 25; //BELONG TO LAST ACTION
    public const int _BAO_HO_TO = 26;

    static int OFF_ID;
    static int OFF_CONG_HUAN;
    static int OFF_STRONG;
    static int OFF_LOCK_TO;
    static int OFF_POWER;
    static int OFF_GUILD_ID;
    static int OFF_KING_DOM;
    static int OFF_SOLDIER_LEVEL;

    /// <summary>
    /// Because every count is zero and nothing is registered, this class itself reserves no storage
    /// for any of the IDs above.
    /// </summary>
    public CLWarriorModel()
        : base(0, 0, 0, 0, 0, 0, 0)
    {
    }
}
