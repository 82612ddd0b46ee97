/*
 * Host contract for fast experience-item use: it supplies level, experience and item data, handles
 * start and end of item use, and refreshes the used-item and level displays.
 */
using UnityEngine;

public interface FastUseExpItemsDelegate
{
    int Level { get; }
    int LevelMax { get; }

    long ExpSum { get; }
    int ExpOfLevel(int level);

    int GetItemCount(int itemId);
    int ExpPerItem(int itemId);
    int StartUseItem(GameObject objItem);
    void EndUseItem(int itemId, int itemCount);

    void RefreshUsed(int itemId, int itemCount);
    void RefreshShowLevelExp(int level, long expVal, int expUp);
}
