/*
 * Holds one LMC battle log entry: position, attacking guild, titles, names, cong huan points,
 * script ids, an item id and text ids for both sides. Property ids run from _ID (0) to
 * _DEF_CONG_HUAN (13), each one more than the last. Twelve of them map to int offsets and the two
 * names map to string slots. The constructor assigns the offsets, and each getter reads its own
 * offset or slot.
 */
using UnityEngine;

public class LMCLog : InstanceModel
{
    public const int _ID = 0;
    public const int _POS = _ID + 1;
    public const int _ATTACK_GUILD = _POS + 1;
    public const int _ATTACK_TITLE = _ATTACK_GUILD + 1;
    /// <summary>
    /// _ATTACK_NAME (4) and _DEFEND_NAME (6) sit between int ids in the numbering but are stored as
    /// strings, so they get no int offset.
    /// </summary>
    public const int _ATTACK_NAME = _ATTACK_TITLE + 1;
    public const int _DEFEND_TITLE = _ATTACK_NAME + 1;
    public const int _DEFEND_NAME = _DEFEND_TITLE + 1;
    public const int _ATT_CONG_HUAN = _DEFEND_NAME + 1;
    public const int _ATTACK_SCRIPT_ID = _ATT_CONG_HUAN + 1;
    public const int _ITEM_ID = _ATTACK_SCRIPT_ID + 1;
    public const int _ATTACK_TEXT = _ITEM_ID + 1;
    public const int _DEFEND_TEXT = _ATTACK_TEXT + 1;
    public const int _DEFEND_SCRIPT_ID = _DEFEND_TEXT + 1;
    public const int _DEF_CONG_HUAN = _DEFEND_SCRIPT_ID + 1;

    /// <summary>
    /// The constructor overwrites these initial values with AddPropertyInt's results, and being
    /// static the offsets are shared by all instances.
    /// </summary>
    static int OFF_ID, OFF_POS = 1, OFF_ATTACK_GUILD = 2, OFF_ATTACK_TITLE = 3, OFF_DEFEND_TITLE = 5;
    static int OFF_ATT_CONG_HUAN = 7, OFF_ATTACK_SCRIPT_ID = 8, OFF_ITEM_ID = 9;
    static int OFF_ATTACK_TEXT = 10, OFF_DEFEND_TEXT = 11, OFF_DEFEND_SCRIPT_ID = 12, OFF_DEF_CONG_HUAN = 7;

    /// <summary>
    /// Twelve, one for each AddPropertyInt call in the constructor.
    /// </summary>
    private const int INT_COUNT = 12;
    public const int STR_ATTACK_NAME = 0;
    public const int STR_DEFEND_NAME = STR_ATTACK_NAME + 1;
    public const int STR_COUNT = STR_DEFEND_NAME + 1;

    public LMCLog()
        : base(cIntCount: LMCLog.INT_COUNT, cDoubleCount: 0, cStrCount: LMCLog.STR_COUNT)
    {
        OFF_ID = AddPropertyInt(_ID);
        OFF_POS = AddPropertyInt(_POS);
        OFF_ATTACK_GUILD = AddPropertyInt(_ATTACK_GUILD);
        OFF_ATTACK_TITLE = AddPropertyInt(_ATTACK_TITLE);
        OFF_DEFEND_TITLE = AddPropertyInt(_DEFEND_TITLE);
        OFF_ATT_CONG_HUAN = AddPropertyInt(_ATT_CONG_HUAN);
        // This is added before the script and item ids; the getters rely only on the returned
        // offsets, not on the call order following the id order.
        OFF_DEF_CONG_HUAN = AddPropertyInt(_DEF_CONG_HUAN);
        OFF_ATTACK_SCRIPT_ID = AddPropertyInt(_ATTACK_SCRIPT_ID);
        OFF_ITEM_ID = AddPropertyInt(_ITEM_ID);
        OFF_ATTACK_TEXT = AddPropertyInt(_ATTACK_TEXT);
        OFF_DEFEND_TEXT = AddPropertyInt(_DEFEND_TEXT);
        OFF_DEFEND_SCRIPT_ID = AddPropertyInt(_DEFEND_SCRIPT_ID);

        RegisterPropertyIndex(_ATTACK_NAME, STR_ATTACK_NAME);
        RegisterPropertyIndex(_DEFEND_NAME, STR_DEFEND_NAME);
    }
    public override int Id
    {
        get { return GetPropInt(OFF_ID); }
    }
    public int Pos
    {
        get { return GetPropInt(OFF_POS); }
    }
    public int AtkGuild
    {
        get { return GetPropInt(OFF_ATTACK_GUILD); }
    }
    public int AtkTitle
    {
        get { return GetPropInt(OFF_ATTACK_TITLE); }
    }
    public int DefTitle
    {
        get { return GetPropInt(OFF_DEFEND_TITLE); }
    }
    public int AtkPoint
    {
        get { return GetPropInt(OFF_ATT_CONG_HUAN); }
    }
    public int DefPoint
    {
        get { return GetPropInt(OFF_DEF_CONG_HUAN); }
    }
    public int AtkSriptId
    {
        get { return GetPropInt(OFF_ATTACK_SCRIPT_ID); }
    }
    public int ItemId
    {
        get { return GetPropInt(OFF_ITEM_ID); }
    }
    public int AtkText
    {
        get { return GetPropInt(OFF_ATTACK_TEXT); }
    }
    public int DefText
    {
        get { return GetPropInt(OFF_DEFEND_TEXT); }
    }
    public int DefScriptId
    {
        get { return GetPropInt(OFF_DEFEND_SCRIPT_ID); }
    }
    public string AtkName
    {
        get { return GetString(STR_ATTACK_NAME); }
    }
    public string DefName
    {
        get { return GetString(STR_DEFEND_NAME); }
    }
}
