/// <summary>
/// Reads a job's id, finish time and castle from positions 0 to 2 of an int sync array.
/// </summary>
public class PackJob : SyncArrayPrimive<int>
{
    const int _JOB_ID = 0;
    const int _FINISHED_AT = 1;
    const int _CASTLE = 2;
    const int COUNT = 3;

    public PackJob() : base() { }
    public long Id
    {
        get
        {
            return this[_JOB_ID];
        }
    }

    public long FinishedAt
    {
        get
        {
            return this[_FINISHED_AT];
        }
    }

    /// <summary>
    /// For example, FinishedAt 5000 and now 4700 give 300; the value goes negative once the finish
    /// time has passed.
    /// </summary>
    public int FinishedTimer(long now)
    {
        int remainTime = (int)(this.FinishedAt - now); return remainTime;
    }

    public int Castle
    {
        get
        {
            return this[_CASTLE];
        }
    }
}
