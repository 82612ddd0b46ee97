/*
 * Table row for a main quest or a newbie quest. Both public Show overloads work out the name,
 * description, reward and finished state, then call the private Show, which fills the texts, icon,
 * state objects and reward panels. The newbie overload then overrides the state objects.
 */
using UnityEngine;
using UnityEngine.UI;

using Tacticsoft;

public class MainQuestCell : TableViewCell
{
    public int Index { get; private set; }
    public Image questType;
    public GameObject objDone;
    public TMPro.TextMeshProUGUI title;
    public TMPro.TextMeshProUGUI description;
    public TMPro.TextMeshProUGUI giftGold;
    public TMPro.TextMeshProUGUI giftFood;
    public TMPro.TextMeshProUGUI giftGlory;
    public InventoryItemCell giftItem;

    public GameObject objGetReward;
    public GameObject objNotFinished;

    public GameObject objNewbieGuide;

    /// <summary>
    /// Bit flags recording which reward panels the current reward filled.
    /// </summary>
    private const int FLAG_GOLD = 1 << 0;
    private const int FLAG_FOOD = 1 << 1;
    private const int FLAG_GLORY = 1 << 2;
    private const int FLAG_ITEM = 1 << 3;

    public void Show(int index, QuestAction questAction)
    {
        QuestInfo quest = QuestInfo.mapInfo[questAction.QuestId];
        // The quest is finished when the done count reaches the needed count.
        Show(index, quest.Name, quest.Des, quest.Action, questAction.Done >= questAction.Need, quest.Reward);
        objNewbieGuide.SetActive(false);
    }

    public void Show(int index, NewBieQuestInfo newbieQuest, bool finished)
    {
        int[][] reward = QuestInfo.mapInfo[newbieQuest.id].Reward;

        string name;
        string des;
        UIHelper.GetNewbieQuestInfo(newbieQuest, GameFlow.Instance.ClientModel,  out name, out des);

        // Passes type 0 and finished as true, then resets the guide, reward and done objects by
        // the real finished flag. The not-finished object stays hidden.
        Show(index, name, des, 0, true, reward);

        objNewbieGuide.SetActive(!finished);
        objGetReward.SetActive(finished);
        objDone.SetActive(finished);
    }

    private void Show(int index, string name, string des, int type, bool finished, int[][] reward)
    {
        Index = index;
        title.text = name;
        description.text = des;
        questType.sprite = UIHelper.GetMainQuestIcon(type);

        objDone.SetActive(finished);
        objGetReward.SetActive(finished);
        objNotFinished.SetActive(!finished);

        int remain = 0;
        // Each reward row is read as group, kind and amount. Group 1 fills the gold, food or glory
        // panel for kind 4, 3 or 18, and group 2 fills the item cell.
        for (int i = 0; i < reward.Length; i++)
        {
            int group = reward[i][0];
            if (group == 1)
            {
                string strValue = Utility.StringHelper.FormatNumber(reward[i][2]);
                if (reward[i][1] == 4)
                {
                    giftGold.text = strValue;
                    giftGold.transform.parent.gameObject.SetActive(true);
                    remain |= FLAG_GOLD;
                }
                else if (reward[i][1] == 3)
                {
                    giftFood.text = strValue;
                    giftFood.transform.parent.gameObject.SetActive(true);
                    remain |= FLAG_FOOD;
                }
                else if (reward[i][1] == 18)
                {
                    giftGlory.text = strValue;
                    giftGlory.transform.parent.gameObject.SetActive(true);
                    remain |= FLAG_GLORY;
                }
            }
            else if (group == 2)
            {
                giftItem.ShowItem(reward[i][1], reward[i][2], false);
                giftItem.transform.gameObject.SetActive(true);
                remain |= FLAG_ITEM;
            }
        }

        // Panels still active from an earlier Show on this cell are hidden when the current reward
        // did not fill them. For example, reward {{1,4,500},{2,7,1}} sets remain to 9, so the food
        // and glory panels are hidden.
        if (giftGold.transform.parent.gameObject.activeSelf && (remain & FLAG_GOLD) == 0)
        {
            giftGold.transform.parent.gameObject.SetActive(false);
        }
        if (giftFood.transform.parent.gameObject.activeSelf && (remain & FLAG_FOOD) == 0)
        {
            giftFood.transform.parent.gameObject.SetActive(false);
        }
        if (giftGlory.transform.parent.gameObject.activeSelf && (remain & FLAG_GLORY) == 0)
        {
            giftGlory.transform.parent.gameObject.SetActive(false);
        }
        if (giftItem.transform.gameObject.activeSelf && (remain & FLAG_ITEM) == 0)
        {
            giftItem.transform.gameObject.SetActive(false);
        }
    }
}
