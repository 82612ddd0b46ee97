/// <summary>
/// Holds a player's index record: account strings, kingdom and guild fields, glory and land, and
/// shield, ban, reset and tutorial state. The constructor maps each stored property id either to a
/// string slot or to an offset from AddPropertyInt, AddPropertyLong or AddPropertyByte. The
/// read-only getters go through those slots and offsets, and ShieldTimer and TutorialFinished
/// derive values from them.
/// </summary>
public class IndexModel : SyncModel
{
    #region Basic Infomation

    //Properties
    public const int _CREATE_AT = 0,
    _USER_ID = 1,
    _USER_NAME = 2,
    _RESET_COUNT = 3,
    _LAST_RESET_AT = 4,
    _BANNED_TO = 5,
    _LAST_LOGIN = 6,
    _LAST_LOGOUT = 7,
    _LAST_IP = 8,
    _KINGDOM_ID = 9,
    _GLORY = 10,
    _LAND = 11,
    _SHIELD_TO = 12,
    _GUILD_TYPE = 13,
    _TUTORIAL_STEP = 14,
    _GUILD_ID = 15,
    _WARLORD = 16,
    _GUILD_NAME = 17,
    _UNLOCKED_BASES = 18,
    _GOT_TUTORIAL_REWARD = 19,
    _GUILD_FUNC = 21;

    /// <summary>
    /// Static offsets are shared by every instance and reassigned on each construction; until the
    /// first instance is built they read as 0.
    /// </summary>
    static int OFF_RESET_COUNT, OFF_LAST_RESET_AT, OFF_KINGDOM_ID, OFF_GUILD_TYPE, OFF_TUTORIAL_STEP, OFF_BANNED_TO;
    static int OFF_GLORY, OFF_LAND, OFF_SHIELD_TO, OFF_GUILD_ID, OFF_WARLORD, OFF_UNLOCKED_BASES, OFF_GOT_TUTORIAL_REWARD;
    static int OFF_GUILD_FUNC;

    /// <summary>
    /// The counts match the constructor: one byte for the tutorial reward, eight ints, five longs
    /// and four strings.
    /// </summary>
    public const int BOOL_COUNT = 1;
    public const int INT_COUNT = 8;
    public const int LONG_COUNT = 5;
    public const int STR_USER_ID = 0, STR_USER_NAME = 1, STR_LAST_IP = 2, STR_GUILD_NAME = 3, STR_COUNT = 4;
    public IndexModel()
        : base(cByteCount: BOOL_COUNT, cIntCount: INT_COUNT, cLongCount: LONG_COUNT, cStrCount: STR_COUNT)
    {
        RegisterPropertyIndex(_USER_ID, STR_USER_ID);
        RegisterPropertyIndex(_USER_NAME, STR_USER_NAME);

        OFF_BANNED_TO = this.AddPropertyLong(_BANNED_TO);
        RegisterPropertyIndex(_LAST_IP, STR_LAST_IP);
        OFF_KINGDOM_ID = AddPropertyInt(_KINGDOM_ID);
        OFF_GLORY = AddPropertyLong(_GLORY);
        OFF_LAND = AddPropertyLong(_LAND);
        OFF_SHIELD_TO = AddPropertyLong(_SHIELD_TO);
        OFF_GUILD_TYPE = AddPropertyInt(_GUILD_TYPE);
        OFF_TUTORIAL_STEP = AddPropertyInt(_TUTORIAL_STEP);
        OFF_GUILD_ID = AddPropertyInt(_GUILD_ID);
        OFF_WARLORD = AddPropertyInt(_WARLORD);
        RegisterPropertyIndex(_GUILD_NAME, STR_GUILD_NAME);
        OFF_RESET_COUNT = AddPropertyInt(_RESET_COUNT);
        OFF_LAST_RESET_AT = AddPropertyLong(_LAST_RESET_AT);
        OFF_UNLOCKED_BASES = AddPropertyInt(_UNLOCKED_BASES);
        OFF_GOT_TUTORIAL_REWARD = AddPropertyByte(_GOT_TUTORIAL_REWARD);
        OFF_GUILD_FUNC = AddPropertyInt(_GUILD_FUNC);
    }

    public string UserId { get { return GetString(STR_USER_ID); } }
    /// <summary>
    /// RoleId reads the user-name string slot.
    /// </summary>
    public string RoleId { get { return GetString(STR_USER_NAME); } }
    public long Glory { get { return GetPropLong(OFF_GLORY); } }
    public long Land { get { return GetPropLong(OFF_LAND); } }
    public int KingdomId { get { return GetPropInt(OFF_KINGDOM_ID); } }
    public int GuildId { get { return GetPropInt(OFF_GUILD_ID); } }
    public string GuildName { get { return GetString(STR_GUILD_NAME); } }
    public int GuildType { get { return GetPropInt(OFF_GUILD_TYPE); } }
    public int GuildFunc { get { return GetPropInt(OFF_GUILD_FUNC); } }
    public int Warlord { get { return GetPropInt(OFF_WARLORD); } }
    public long ShieldTo { get { return GetPropLong(OFF_SHIELD_TO); } }
    /// <summary>
    /// For example, ShieldTo 1000 and now 400 give 600; the result is in ShieldTo's units and turns
    /// negative once that time has passed.
    /// </summary>
    public int ShieldTimer(long now) { return (int)(ShieldTo - now); }
    public long BannedTo { get { return GetPropLong(OFF_BANNED_TO); } }
    public int TutorialStep { get { return GetPropInt(OFF_TUTORIAL_STEP); } }
    /// <summary>
    /// Only a step of exactly 1000 counts as finished.
    /// </summary>
    public bool TutorialFinished { get { return TutorialStep == 1000; } }
    public int ResetCount { get { return GetPropInt(OFF_RESET_COUNT); } }
    public long LastResetAt { get { return GetPropLong(OFF_LAST_RESET_AT); } }
    public int UnlockedBases { get { return GetPropInt(OFF_UNLOCKED_BASES); } }
    /// <summary>
    /// Any stored byte above zero reads as true.
    /// </summary>
    public bool GotTutorialReward { get { return GetPropByte(OFF_GOT_TUTORIAL_REWARD) > 0; } }

    #endregion
}
