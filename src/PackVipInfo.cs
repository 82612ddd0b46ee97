/// <summary>
/// Reads VIP level, total exp and expiry from an int sync array and derives progress from the
/// VipInfo table. ExpInfo and NextExpInfo cache the table entries for the current and next level
/// and fetch them again when Level changes.
/// </summary>
public class PackVipInfo : SyncArrayPrimive<int>
{
    public const int _LEVEL = 0;
    public const int _EXP = 1;
    public const int _EXPIRE_AT = 2;
    public const int _COUNT = 3;
    private VipInfo _expInfo;
    private VipInfo _nextExpInfo;
    public PackVipInfo()
        : base()
    {
    }
    
    public int Level
    {
        get
        {
            return this[_LEVEL];
        }
    }
    public int ExpTotal
    {
        get
        {
            return this[_EXP];
        }
    }

    public int ExpiredAt
    {
        get
        {
            return this[_EXPIRE_AT];
        }
    }
    /// <summary>
    /// Exp earned within the current level: ExpTotal 150 with the current level's Exp 100 gives 50.
    /// </summary>
    public int Exp
    {
        get
        {
            return this.ExpTotal - this.ExpInfo.Exp;
        }
    }
    /// <summary>
    /// With the next level's Exp at 300 and the current at 100 this gives 200; when no next level
    /// exists it returns the current level's Exp instead.
    /// </summary>
    public int ExpUp
    {
        get
        {
            if (NextExpInfo == null)
            {
                return ExpInfo.Exp;
            }
            return NextExpInfo.Exp - ExpInfo.Exp;
        }
    }
    public VipInfo ExpInfo
    {
        get
        {
            if (_expInfo == null || _expInfo.id != Level)
            {
                _expInfo = VipInfo.mapInfo[Level];
            }
            return _expInfo;
        }
    }
    public VipInfo NextExpInfo
    {
        get
        {
            if (_nextExpInfo == null || _nextExpInfo.id != Level + 1)
            {
                _nextExpInfo = null;
                // TryGetValue leaves the field null when no entry exists for Level + 1, so
                // NextExpInfo returns null at the last level.
                VipInfo.mapInfo.TryGetValue(Level + 1, out _nextExpInfo);
            }
            return _nextExpInfo;
        }
    }
}
