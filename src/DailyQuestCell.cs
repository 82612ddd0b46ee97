/*
 * Fills one table row for a daily quest with its name, a description whose progress count is
 * colored by completion, and either a claimed marker or the pending rewards. Show takes the quest
 * progress, the gift pack and whether the reward was already taken, and toggles the row's objects
 * from them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Tacticsoft;
using Utility;

public class DailyQuestCell : TableViewCell
{
    // uncompleted part
    public GameObject objDone;

    public TextMeshProUGUI title;
    public TextMeshProUGUI description;

    public GameObject objGotReward;

    // gifts from title reward
    public GameObject objGroupReward;
    public TextMeshProUGUI giftGold;
    public TextMeshProUGUI giftFood;
    public InventoryItemCell giftItem;

    public GameObject objGetReward;
    public GameObject objNotFinished;

    /// <summary>
    /// Row index as last passed to Show.
    /// </summary>
    public int Index
    {
        get; private set;
    }

    /// <param name="finished">true: Completed; false: Uncompleted</param>
    public void Show(int index, QuestAction questAction, GiftPack gift, bool finished)
    {
        Index = index;

        QuestInfo info = QuestInfo.mapInfo[questAction.QuestId];

        title.text = info.Name;
        // The first placeholder of the quest text gets the Done count, green when Done reaches
        // Need and red otherwise; e.g. Done 3 and Need 5 wrap 3 in an ff0000 color tag.
        description.text = string.Format(info.Des,
            string.Format("<color=#{0}>{1}</color>", questAction.Done >= questAction.Need ? "00ff00" : "ff0000", questAction.Done)
        );

        objGotReward.SetActive(finished);
        objGroupReward.SetActive(!finished);

        // Already claimed rows skip the rest, leaving the reward widgets as they were last set.
        if (!finished)
        {
            objDone.SetActive(questAction.Done >= questAction.Need);
            objGetReward.SetActive(questAction.Done >= questAction.Need);
            objNotFinished.SetActive(questAction.Done < questAction.Need);

            // All gift widgets are hidden first and re-shown only for entries present in the pack,
            // so those absent from this pack stay hidden.
            giftGold.transform.parent.gameObject.SetActive(false);
            giftFood.transform.parent.gameObject.SetActive(false);
            giftItem.gameObject.SetActive(false);

            foreach (KeyValuePair<int, ResourceCell> it in gift.Resources.Dictionary)
            {
                string strNum = StringHelper.FormatNumber(it.Value.Quantity);
                // Resource type 4 fills the gold label and type 3 the food label; other types are
                // not shown.
                if (it.Value.Type == 4)
                {
                    giftGold.transform.parent.gameObject.SetActive(true);
                    giftGold.text = strNum;
                }
                else if (it.Value.Type == 3)
                {
                    giftFood.transform.parent.gameObject.SetActive(true);
                    giftFood.text = strNum;
                }
            }

            foreach (KeyValuePair<int, ItemCell> it in gift.Items.Dictionary)
            {
                giftItem.gameObject.SetActive(true);
                // Each item overwrites the single giftItem, so with several items only the last
                // one enumerated is shown.
                giftItem.ShowItem(it.Value.Type, it.Value.Quantity, false);
            }
        }
    }
}
