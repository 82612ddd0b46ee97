/*
 * A serializable field group, not a component, for one milestone: item cells for its reward, and a
 * taken panel with a label whose text depends on whether the reward was claimed.
 */
using System;
using UnityEngine;
using TMPro;

[System.Serializable]
public class Reward3004Cell
{
    public InventoryItemCell[] cells;
    public GameObject objRewardTaken;
    public TextMeshProUGUI takenStatus;

    public void ShowReward(int eventRewardId)
    {
        var rewardInfo = EventRewardInfo.mapInfo[eventRewardId];
        for (int i = 0; i < cells.Length; i++) {
            // Cells beyond the reward rows are hidden, and reward rows beyond the cell count are
            // not shown.
            if (i >= rewardInfo.Reward.Length) {
                cells[i].gameObject.SetActive(false);
            } else {
                // Passes row values [1] and [2], leaving the type in [0] unused.
                cells[i].ShowItem(rewardInfo.Reward[i][1], rewardInfo.Reward[i][2], false);
            }
        }
    }

    public void ShowTaken(bool canGet, bool taken)
    {
        objRewardTaken.SetActive(canGet);
        if (canGet) {
            takenStatus.text = !taken ? 
                TextData.getClientText(388) : TextData.getClientText(389);
        }
    }

}
