/*
 * Holds one quest line synced from the model store. The constructor registers two int and three
 * long properties by wire index and keeps the returned offsets in static fields that the getters
 * read. It then maps wire indices 2 and 4 to object slots holding the active quest groups and the
 * rewards. CheckGotQuestDone scans the active groups for one whose progress has reached its
 * target.
 */
using System.Collections.Generic;

public class QuestLineModel : InstanceModel {
    public const int _CREATE_AT = 0;
    public const int _ID = 1;
    public const int _ACTIVE_GROUPS = 2;
    public const int _REWARDS = 4;
    public const int _FINISHED_DELAY_QUEST_AT = 5;
    public const int _REFRESH_DELAY_QUEST_AT = 6;
    public const int _SIZE = 7;

    /// <summary>
    /// These offsets are static, so each construction rewrites them for all instances; the getters
    /// stay correct only while every instance registers in the same order.
    /// </summary>
    private static int OFF_CREATE_AT;
    private static int OFF_ID;
    private static int OFF_FINISHED_DELAY_QUEST_AT;
    private static int OFF_REFRESH_DELAY_QUEST_AT;
    private static int OFF_SIZE;

    public const int INT_COUNT = 2;
    public const int LONG_COUNT = 3;

    /// <summary>
    /// INT_COUNT and LONG_COUNT match the two AddPropertyInt and three AddPropertyLong calls below.
    /// </summary>
    public QuestLineModel() : base(0, INT_COUNT, LONG_COUNT, 0, 0, 0, OBJ_COUNT) {
        OFF_CREATE_AT = AddPropertyLong(_CREATE_AT);
        OFF_ID = AddPropertyInt(_ID);
        OFF_FINISHED_DELAY_QUEST_AT = AddPropertyLong(_FINISHED_DELAY_QUEST_AT);
        OFF_REFRESH_DELAY_QUEST_AT = AddPropertyLong(_REFRESH_DELAY_QUEST_AT);
        OFF_SIZE = AddPropertyInt(_SIZE);

        RegisterPropertyIndex(_ACTIVE_GROUPS, OBJ_ACTIVE_GROUPS);
        RegisterPropertyIndex(_REWARDS, OBJ_REWARDS);

        this.ActiveGroups = new SyncMapSyncObject<QuestAction>();
        this.ActiveGroups.SetUseSyncFlag(true);
        this.SetObject(OBJ_ACTIVE_GROUPS, this.ActiveGroups);
        this.Rewards = new SyncMapModel<GiftPack>();
        this.Rewards.SetUseSyncFlag(true);
        this.SetObject(OBJ_REWARDS, this.Rewards);
    }

    public long CreateAt {
        get { return GetPropLong(OFF_CREATE_AT); }
    }

    public override int Id {
        get { return this.GetPropInt(OFF_ID); }
    }

    public const int OBJ_ACTIVE_GROUPS = 0;
    public const int OBJ_REWARDS = 1;
    public const int OBJ_COUNT = 2;

    public SyncMapSyncObject<QuestAction> ActiveGroups { get; private set; }

    public SyncMapModel<GiftPack> Rewards { get; private set; }

    public long FinishedDelayQuestAt {
        get {
            return GetPropLong(OFF_FINISHED_DELAY_QUEST_AT);
        }
    }

    public long RefreshDelayQuestAt {
        get {
            return GetPropLong(OFF_REFRESH_DELAY_QUEST_AT);
        }
    }

    public int Size {
        get {
            return GetPropInt(OFF_SIZE);
        }
    }

    /// <summary>
    /// Returns true at the first group whose Done is at or above Need, for example 3 of 3; an empty
    /// map, or one where no group has finished, gives false.
    /// </summary>
    public bool CheckGotQuestDone() {
        foreach (var pair in this.ActiveGroups.Dictionary) {
            if (pair.Value.Done >= pair.Value.Need) {
                return true;
            }
        }
        return false;
    }
}
