/// <summary>
/// Exposes a castle's id, stored as its single int property, and lazily resolves the matching entry
/// in CastleInfo.mapInfo.
/// </summary>
public class InProgressCastle : InstanceModel
{
    public const int PROP_ID = 0;
    static int OFF_ID;
    public const int INT_COUNT = 1; 
    private CastleInfo _castleInfo;
    public InProgressCastle()
        : base(cIntCount: INT_COUNT)
    {
        OFF_ID = this.AddPropertyInt(PROP_ID);
    }
    
    public override int Id
    {
        get
        {
            return this.GetPropInt(OFF_ID);
        }
    }
    
    public CastleInfo CastleInfo
    {
        get
        {
            // The lookup runs once; later reads return the cached entry without checking it
            // against the current Id.
            if(_castleInfo == null)
            {
                 _castleInfo = global::CastleInfo.mapInfo[Id];
            }
            return _castleInfo;
        }
    }
}
