/*
 * Uses time-reduction items repeatedly while a button is held, moving a local finish time earlier
 * and reporting each batch through a delegate. Holding, batching and ending mirror the
 * experience-item holder: UseStart copies FinishedAt and uses one item, Update uses growing
 * batches, UseEnd reports the total.
 */
using UnityEngine;
using Utility;

public class FastUseTimeItemsUI : MonoBehaviour {
    bool startHolding = false;
    float holdStartTime = 0;
    float holdStep = 0;
    int holdStepCount = 0;
    int numItemUsed = 0;
    int incIdx = 0;
    bool startRunning = false;

    int itemId;
    long finishedAt;

    FastUseTimeItemsDelegate useItemDelegate;

    public void SetDelegate(FastUseTimeItemsDelegate _delegate) {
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

            finishedAt = useItemDelegate.FinishedAt;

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
        int countNeed = Mathf.Min(count, useItemDelegate.GetItemCount(itemId));
        if (countNeed > 0) {
            countNeed = RefreshHold(countNeed, useItemDelegate.TimePerItem(itemId));
            useItemDelegate.RefreshUsed(itemId, countNeed);
        }
        return countNeed;
    }

    int RefreshHold(int count, int timePerItem) {
        // Once the finish time is at or before server now, no more items are used.
        if (finishedAt <= ClientModel.ServerNow) {
            return 0;
        }

        int numExpPlus = count * timePerItem;
        int countReturn = count;

        finishedAt -= numExpPlus;
        // Time past server now is turned into whole items and subtracted: finish 250 seconds
        // ahead, 5 items of 100 seconds leaves it 250 behind, 250/100 = 2, so 3 is returned.
        if (finishedAt < ClientModel.ServerNow) {
            long expDup = ClientModel.ServerNow - finishedAt;
            countReturn -= Mathf.CeilToInt((float)(expDup / timePerItem));
        }

        // The delegate gets the new finish time, which may lie before server now after an
        // overshoot.
        useItemDelegate.RefreshShowTime(finishedAt);
        return countReturn;
    }

    void Update() {
        if (!startHolding) {
            return;
        }
        // Running out of items ends the hold and reports what was used.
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
