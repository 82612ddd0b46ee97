/*
 * Defines a building record whose values live in InstanceModel's int and long slots. The
 * constructor registers each property ID and keeps the offset it gets back, and each getter reads
 * its slot through that offset. UpgradeTimer is the only derived value: the time left until
 * UpgradeFinishedAt.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingModel : InstanceModel
{
    /// <summary>
    /// These are the property IDs used for registration, and 2 is not among them. The four IDs
    /// registered as ints and the seven registered as longs must match INT_COUNT and LONG_COUNT.
    /// </summary>
    public const int PROP_CREATE_AT = 0;
    public const int PROP_ID = 1;
    public const int PROP_STAFF = 3;
    public const int PROP_LEVEL = 4;
    public const int PROP_UPGRADE_FINISHED_AT = 5;
    public const int PROP_LAST_UPDATE_AT = 6;
    public const int PROP_WORKERS = 7;
    public const int PROP_REAL_WORKERS = 8;
    public const int PROP_BASE_PROFIT = 9;
    public const int PROP_EFFECT_PERCENT = 10;
    public const int PROP_UPGRADING_LEVEL = 11;

    /// <summary>
    /// The offsets are static, so each construction rewrites them for all instances, and they stay
    /// zero until a BuildingModel has been constructed.
    /// </summary>
    static int OFF_CREATE_AT;
    static int OFF_ID;
    static int OFF_STAFF;
    static int OFF_LEVEL;
    static int OFF_UPGRADE_FINISHED_AT;
    static int OFF_LAST_UPDATE_AT;
    static int OFF_WORKERS;
    static int OFF_REAL_WORKERS;
    static int OFF_BASE_PROFIT;
    static int OFF_EFFECT_PERCENT;
    static int OFF_UPGRADING_LEVEL;

    /// <summary>
    /// INT_COUNT covers ID, staff, level and upgrading level. LONG_COUNT covers creation, upgrade
    /// finish, last update, workers, real workers, base profit and effect percent.
    /// </summary>
    public const int INT_COUNT = 4;
    public const int LONG_COUNT = 7;
    public BuildingModel()
        : base(object_property_count: 0, int_property_count: INT_COUNT, long_property_count: LONG_COUNT, bool_property_count: 0, object_count: 0, str_count: 0, other_count: 0)
    {
        OFF_CREATE_AT = AddPropertyLong(PROP_CREATE_AT);
        OFF_ID = AddPropertyInt(PROP_ID);

        OFF_STAFF = AddPropertyInt(PROP_STAFF);
        OFF_LEVEL = AddPropertyInt(PROP_LEVEL);

        OFF_UPGRADE_FINISHED_AT = AddPropertyLong(PROP_UPGRADE_FINISHED_AT);
        OFF_LAST_UPDATE_AT = AddPropertyLong(PROP_LAST_UPDATE_AT);

        OFF_WORKERS = AddPropertyLong(PROP_WORKERS);
        OFF_REAL_WORKERS = AddPropertyLong(PROP_REAL_WORKERS);
        OFF_BASE_PROFIT = AddPropertyLong(PROP_BASE_PROFIT);
        OFF_EFFECT_PERCENT = AddPropertyLong(PROP_EFFECT_PERCENT);
        OFF_UPGRADING_LEVEL = AddPropertyInt(PROP_UPGRADING_LEVEL);
    }

    public override int Id
    {
        get
        {
            return GetPropInt(OFF_ID);
        }
    }

    public int Staff
    {
        get
        {
            return GetPropInt(OFF_STAFF);
        }
    }

    public int Level
    {
        get
        {
            return GetPropInt(OFF_LEVEL);
        }
    }

    public long CreateAt
    {
        get
        {
            return GetPropLong(OFF_CREATE_AT);
        }
    }

    public long UpgradeFinishedAt
    {
        get
        {
            return GetPropLong(OFF_UPGRADE_FINISHED_AT);
        }
    }

    public int UpgradingLevel
    {
        get
        {
            return GetPropInt(OFF_UPGRADING_LEVEL);
        }
    }

    /// <summary>
    /// Returns UpgradeFinishedAt minus now, narrowed to int and in the same units as now. For
    /// example, a finish of 1000 and a now of 940 give 60, and an upgrade that has already finished
    /// gives a negative value.
    /// </summary>
    public int UpgradeTimer(long now)
    {
        return (int)(UpgradeFinishedAt - now);
    }

    public long LastUpdateAt
    {
        get
        {
            return GetPropLong(OFF_LAST_UPDATE_AT);
        }
    }

    public long Workers
    {
        get
        {
            return GetPropLong(OFF_WORKERS);
        }
    }

    public long RealWorkers
    {
        get
        {
            return GetPropLong(OFF_REAL_WORKERS);
        }
    }

    public long BaseProfit
    {
        get
        {
            return GetPropLong(OFF_BASE_PROFIT);
        }
    }

    public long EffectPercent
    {
        get
        {
            return GetPropLong(OFF_EFFECT_PERCENT);
        }
    }
}
