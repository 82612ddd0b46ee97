/*
 * Models the inbox as one synced map of GiftPack entries keyed by int, held in object slot 0, and
 * reports whether any gift is flagged new.
 */
using System.Collections.Generic;

public class InboxModel : SyncModel
{
    public const int _INBOX = 0;
    public const int OBJ_INBOX = 0;
    public const int OBJ_COUNT = 1;
    public const int MAX_INBOX_SIZE = 50;
    public const long EXPIRE_TIME = 86400; //One day

    public InboxModel()
        : base(cLongCount: 0, cStrCount: 0, cObjCount: OBJ_COUNT)
    {
        RegisterPropertyIndex(_INBOX, OBJ_INBOX);

        Inbox = new SyncMapModel<GiftPack>();
        SetObject(OBJ_INBOX, Inbox);
    }
    public SyncMapModel<GiftPack> Inbox { get; private set; }

    /// <summary>
    /// Stops at the first pack whose IsNew is true; an empty inbox returns false.
    /// </summary>
    public bool CheckGotNewGift()
    {
        foreach (KeyValuePair<int, GiftPack> inbox in Inbox.Dictionary)
        {
            if (inbox.Value.IsNew)
                return true;
        }
        return false;
    }
}
