/// <summary>
/// 同步到客户端 对象
/// </summary>
public class SyncObject
{
    /// <summary>
    /// A bit in syncFlag. When it is set, collection subclasses clear themselves once on their next
    /// Sync.
    /// </summary>
    public const int FLAG_SYNC_RESET = 1;

    //使用同步标志，是针对集合的使用的（在收到数据时清空界面数据）
    protected bool usedSyncFlag = false;

    //用来记录集合相关状态
    protected int syncFlag = 0;

    /// <summary>Use this for initialization.</summary>
    public SyncObject()
	{
	}

    public void SetUseSyncFlag(bool used)
    {
        usedSyncFlag = used;
    }

    /// <summary>
    /// The flag is recorded only when usedSyncFlag is on, but OnFlagSynced always runs so
    /// containers can pass it down.
    /// </summary>
    public void SetSyncFlag(int flag)
    {
        if (usedSyncFlag)
        {
            syncFlag |= flag;
        }

        OnFlagSynced(flag);
    }

    /// <summary>
    /// 设置同步标志位（FLAG_SYNC_RESET）
    /// </summary>
    /// <param name="flag"></param>
    protected virtual void OnFlagSynced(int flag)
    {
    }

    public int Version
    {
        get;
        set;
    }

    /// <summary>
    /// 同步当前对象
    /// </summary>
    public virtual void Sync(object val)
    {
        // Every Sync bumps Version, even when the value is null.
        ++Version;
    }

    /// <summary>
    /// 复制当前对象
    /// </summary>
    public virtual T Clone<T>() where T:SyncObject, new()
    {
        // The base returns null; types that support copying override this.
        return default(T);
    }
}
