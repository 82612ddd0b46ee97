/*
 * Uses experience items repeatedly while a button is held, tracking level and exp locally and
 * reporting each batch through a delegate. UseStart gets an item id from the delegate, copies
 * level, exp and max level, and uses one item; Update then uses growing batches on a fixed step;
 * UseEnd reports the total. SetDelegate must run before UseStart, since every step goes through
 * the delegate.
 */
using UnityEngine;
using Utility;

public class FastUseExpItemsUI : MonoBehaviour {
    bool startHolding = false;
    float holdStartTime = 0;
    float holdStep = 0;
    int holdStepCount = 0;
    int numItemUsed = 0;
    int incIdx = 0;
    bool startRunning = false;

    int itemId;
    int currentLevel;
    long currentExpSum;
    int levelMax;

    FastUseExpItemsDelegate useItemDelegate;

    public void SetDelegate(FastUseExpItemsDelegate _delegate) {
        useItemDelegate = _delegate;
    }

    public void UseStart(GameObject objItem) {
        itemId = useItemDelegate.StartUseItem(objItem);
        if (itemId > 0) {
            startHolding = true;
            holdStep = 0;
            holdStartTime = Time.time;
            incIdx = 0;
            startRunning = false;

            currentLevel = useItemDelegate.Level;
            currentExpSum = useItemDelegate.ExpSum;
            levelMax = useItemDelegate.LevelMax;

            numItemUsed = UseItemHold(itemId, 1);
        }
    }

    public void UseEnd() {
        if (!startHolding || numItemUsed == 0) {
            return;
        }
        startHolding = false;
        useItemDelegate.EndUseItem(itemId, numItemUsed);
    }

    int UseItemHold(int itemId, int count) {
        // Caps the request at the items owned, then lets RefreshHold trim it if the max level
        // would be passed.
        int countNeed = Mathf.Min(count, useItemDelegate.GetItemCount(itemId));
        if (countNeed > 0) {
            countNeed = RefreshHold(countNeed, useItemDelegate.ExpPerItem(itemId));
            useItemDelegate.RefreshUsed(itemId, countNeed);
        }
        return countNeed;
    }

    int RefreshHold(int count, int expPerItem) {
        if (currentLevel == levelMax) {
            return 0;
        }

        int numExpPlus = count * expPerItem;
        int countReturn = count;

        int preLevel = currentLevel;
        bool isLevelUp = false;

        if (numExpPlus > 0) {
            currentExpSum += numExpPlus;

            // Climbs levels while the summed exp reaches the next level's threshold, stopping at
            // levelMax.
            while (currentLevel < levelMax) {
                if (currentExpSum < useItemDelegate.ExpOfLevel(currentLevel + 1))
                    break;
                currentLevel++;
            }
            isLevelUp = currentLevel > preLevel;
            // exp dư sẽ không sử dụng sách
            if (isLevelUp && currentLevel == levelMax) {
                // Surplus exp above the max level threshold is turned into whole items and taken
                // off the count: 5 items of 100 exp with 250 surplus gives 250/100 = 2 and returns
                // 3.
                long expDup = currentExpSum - useItemDelegate.ExpOfLevel(currentLevel);
                countReturn -= Mathf.CeilToInt((float)(expDup / expPerItem));
            }
        }

        if (currentLevel < levelMax) {
            int minExp = useItemDelegate.ExpOfLevel(currentLevel);
            int maxExp = useItemDelegate.ExpOfLevel(currentLevel + 1);
            long currentExp = currentExpSum - minExp;
            int levelExp = maxExp - minExp;

            // Progress is shown within the current level's band; at max level both values are 0.
            useItemDelegate.RefreshShowLevelExp(currentLevel, currentExp, levelExp);
        } else {
            useItemDelegate.RefreshShowLevelExp(currentLevel, 0, 0);
        }
        return countReturn;
    }

    void Update() {
        if (!startHolding) {
            return;
        }
        if (useItemDelegate.GetItemCount(itemId) == 0) {
            UseEnd();
            return;
        }

        if (!startRunning) {
            holdStartTime += Time.deltaTime;
            if (holdStartTime > 0.5f) {
                startRunning = true;
            }
        } else {
            holdStep += Time.deltaTime;
            // Each step over 0.2 seconds uses one batch sized by UIHelper.ConfigHoldUsedItems;
            // every sixth step moves to the next entry, clamped to the last, so steps one to five
            // use entry 0 and step six uses entry 1.
            if (holdStep > 0.2f) {
                holdStepCount++;
                holdStep = 0;
                if (holdStepCount == 6) {
                    holdStepCount = 0;
                    incIdx++;
                    incIdx = Mathf.Min(incIdx, UIHelper.ConfigHoldUsedItems.Length - 1);
                }
                numItemUsed += UseItemHold(itemId, UIHelper.ConfigHoldUsedItems[incIdx]);
            }
        }
    }
}
