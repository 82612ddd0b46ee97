/*
 * Models a castle whose scalar values sit in InstanceModel int and long slots, while its buildings
 * and land figures live in two synced child objects created in the constructor. RealPop projects
 * population growth from the time since building 4 last updated. Workers sums the real workers of
 * buildings 2, 3 and 5, and RealFreePop subtracts Workers from RealPop. CastleInfo is looked up by
 * Id once and then cached.
 */
using System.Collections.Generic;
using UnityEngine;

public class CastleModel : InstanceModel
{
    public const int PROP_CREATE_AT = 0;
    public const int PROP_ID = 1;
    public const int PROP_BUILDINGS = 2;
    public const int PROP_LAND = 3;
    public const int PROP_POP = 4;
    public const int PROP_POPULARITY = 5;
    public const int PROP_FREE_POP = 6;
    public const int PROP_LAST_COLLECT_AT = 7;
    public const int PROP_MAX_POP = 8;
    public const int PROP_FINISHED_UPGRADE_AT = 9;
    static int OFF_ID;
    static int OFF_CREATE_AT;
    static int OFF_POP;
    static int OFF_POPULARITY;
    static int OFF_FREE_POP;
    static int OFF_LAST_COLLECT_AT;
    static int OFF_MAX_POP;
    static int OFF_FINISHED_UPGRADE_AT;

    public const int INT_COUNT = 1;
    public const int LONG_COUNT = 7;
    public const int OBJ_BUILDINGS = 0;
    public const int OBJ_LANDPACK = 1;
    public const int OBJ_COUNT = 2;

    /// <summary>
    /// The positional counts mean no object properties, 1 int (ID), 7 longs, and OBJ_COUNT in the
    /// last position. RegisterPropertyIndex maps PROP_BUILDINGS and PROP_LAND to indices 0 and 1,
    /// which the SetObject calls below fill.
    /// </summary>
    public CastleModel()
        : base(0, 1, LONG_COUNT, 0, 0, 0, OBJ_COUNT)
    {
        OFF_CREATE_AT = AddPropertyLong(PROP_CREATE_AT);
        OFF_ID = AddPropertyInt(PROP_ID);
        RegisterPropertyIndex(PROP_BUILDINGS, OBJ_BUILDINGS);
        OFF_POP = AddPropertyLong(PROP_POP);
        OFF_POPULARITY = AddPropertyLong(PROP_POPULARITY);
        OFF_FREE_POP = AddPropertyLong(PROP_FREE_POP);
        OFF_LAST_COLLECT_AT = AddPropertyLong(PROP_LAST_COLLECT_AT);
        OFF_MAX_POP = AddPropertyLong(PROP_MAX_POP);
        OFF_FINISHED_UPGRADE_AT = AddPropertyLong(PROP_FINISHED_UPGRADE_AT);
        RegisterPropertyIndex(PROP_LAND, OBJ_LANDPACK);
        Buildings = new SyncMapModel<BuildingModel>();
        SetObject(OBJ_BUILDINGS, Buildings);
        LandPack = new SyncArrayPrimive<long>();
        SetObject(OBJ_LANDPACK, LandPack);
    }

    public override int Id
    {
        get
        {
            return GetPropInt(OFF_ID);
        }
    }

    public long CreateAt
    {
        get
        {
            return GetPropLong(OFF_CREATE_AT);
        }
    }

    public long Pop
    {
        get
        {
            return GetPropLong(OFF_POP);
        }
    }

    public long MaxPop
    {
        get
        {
            return GetPropLong(OFF_MAX_POP);
        }
    }

    /// <summary>
    /// Pop is projected only while it is below MaxPop. Elapsed time is divided by 36 and the growth
    /// by 100, so 3600 elapsed units yield one hour's rate. For example, Pop 200, MaxPop 300, 7200
    /// elapsed and 50 per hour give ticks of 200 and growth of 100, and the result is capped at
    /// 300.
    /// </summary>
    public long RealPop(long now, ClientModel client)
    {
        long pop = Pop;
        if (Pop < MaxPop)
        {
            long popHour = DataHelper.PopPerHour(this, client);
            var birth = Buildings[4];
            float ticks = (((float)(now - birth.LastUpdateAt)) / 36f);
            pop += (long)Mathf.Floor(ticks * popHour / 100);
            if (pop > MaxPop)
                pop = MaxPop;
        }
        return pop;
    }

    public int Popularity
    {
        get
        {
            return (int)GetPropLong(OFF_POPULARITY);
        }
    }

    public long FreePop
    {
        get
        {
            return GetPropLong(OFF_FREE_POP);
        }
    }

    /// <summary>
    /// The result is not floored at zero, so if real workers exceed the projected population it
    /// comes out negative.
    /// </summary>
    public long RealFreePop(long now, ClientModel client)
    {
        long used = Workers();
        return RealPop(now, client) - used;
    }

    /// <summary>
    /// Keys 2, 3 and 5 are read directly, so Buildings must hold all three.
    /// </summary>
    public long Workers()
    {
        long farm = Buildings[2].RealWorkers;
        long workshop = Buildings[3].RealWorkers;
        long train = Buildings[5].RealWorkers;
        return farm + workshop + train;
    }

    public long LastCollectAt
    {
        get
        {
            return GetPropLong(OFF_LAST_COLLECT_AT);
        }
    }

    public long FinishedUpgradeAt
    {
        get
        {
            return GetPropLong(OFF_FINISHED_UPGRADE_AT);
        }
    }

    public SyncArrayPrimive<long> LandPack { get; private set; }

    /// <summary>
    /// LandPack entries 0 to 5 are read by position: total, farm, workshop, training group,
    /// president and waste.
    /// </summary>
    public long LandTotal
    {
        get
        {
            return LandPack[0];
        }
    }

    public long LandFarm
    {
        get
        {
            return LandPack[1];
        }
    }

    public long LandWorkshop
    {
        get
        {
            return LandPack[2];
        }
    }

    public long LandTrainingGroup
    {
        get
        {
            return LandPack[3];
        }
    }

    public long LandPresident
    {
        get
        {
            return LandPack[4];
        }
    }

    public long LandWaste
    {
        get
        {
            return LandPack[5];
        }
    }

    public SyncMapModel<BuildingModel> Buildings { get; private set; }

    public int CastleLevel
    {
        get
        {
            return Buildings[1].Level;
        }
    }

    /// <summary>
    /// Returns the first building, in dictionary order, whose upgrading level is above zero and
    /// differs from its current level, or null if none qualifies.
    /// </summary>
    public BuildingModel UpgradingBuilding()
    {
        foreach (var building in Buildings.Dictionary.Values)
        {
            if (building.UpgradingLevel > 0 && building.UpgradingLevel != building.Level)
            {
                return building;
            }
        }
        return null;
    }

    CastleInfo _castleInfo;
    /// <summary>
    /// Looked up by Id on the first read and kept afterwards, so a later change to Id does not
    /// refresh it.
    /// </summary>
    public CastleInfo CastleInfo
    {
        get
        {
            if (_castleInfo == null)
                _castleInfo = CastleInfo.mapInfo[Id];

            return _castleInfo;
        }
    }
}
