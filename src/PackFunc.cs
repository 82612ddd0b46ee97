/// <summary>
/// Reads a func entry from a five-position int sync array; getters exist only for the func id,
/// castle id and proficiency at positions 0, 1 and 3.
/// </summary>
public class PackFunc : SyncArrayPrimive<int>
{
    public const int _FUNC_ID = 0;
    public const int _CASTLE_ID = 1;
    public const int _LAST_UPDATE_EXP = 2;
    public const int _PROFICIENCY = 3;
    public const int _LAST_UPDATE_PROF = 4;
    public const int COUNT = 5;
    
    public PackFunc() : base() { }
    public int FuncId
    {
        get
        {
            return this[_FUNC_ID];
        }
    }
    public int CastleId
    {
        get
        {
            return this[_CASTLE_ID];
        }
    }
    public int Proficiency
    {
        get
        {
            return this[_PROFICIENCY];
        }
    }
}
