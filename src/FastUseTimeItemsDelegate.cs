using UnityEngine;

/// <summary>
/// Owner of the fast use of time items: the time left, the items held and their worth, and the
/// use of one item through its start, end and refresh steps.
/// </summary>
public interface FastUseTimeItemsDelegate {
    long FinishedAt { get; }
    int GetItemCount(int itemId);
    int TimePerItem(int itemId);
    int StartUseItem(GameObject objItem);
    void EndUseItem(int itemId, int itemCount);
    void RefreshUsed(int itemId, int itemCount);
    void RefreshShowTime(long finishedAt);
}
