/*
 * Renders one quest row inside a Tacticsoft table: title, description, progress toward a target,
 * completion state and reward icons. The progress text and bar come from the goals map, while the
 * done, reward and unfinished markers come from questAction.Done compared with Need. Reward icons
 * are drawn from fixed pools of prefab cells, filled in order, and the unused cells are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class GoalQuestCell : Tacticsoft.TableViewCell
{
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public TextMeshProUGUI progress;
    public Slider progressBar;
    public GameObject objDone;
    public InventoryCell[] equipments;
    public InventoryGemCell[] gems;
    public InventoryItemCell[] items;
    public GameObject objGetReward;
    public GameObject objNotFinished;

    public int Index { get; private set; }

    public void Show(int row, QuestAction questAction, SyncMapPrimitive<int> goals)
    {
        Index = row;
        
        var info = QuestInfo.mapInfo[questAction.QuestId];

        title.text = info.Name;
        description.text = string.Format(info.Des, Utility.StringHelper.FormatNumber(info.Params[1]));
        int value = 0;
        // When the goal key is missing from the map, value stays 0 and the row shows 0 of the
        // target.
        goals.Dictionary.TryGetValue(info.Params[0], out value);
        objDone.SetActive(questAction.Done >= questAction.Need);
        objGetReward.SetActive(questAction.Done >= questAction.Need);
        objNotFinished.SetActive(questAction.Done < questAction.Need);
        progress.text = string.Format("{0}/{1}", Utility.StringHelper.FormatNumber(value), Utility.StringHelper.FormatNumber(info.Params[1]));
        progressBar.value = (float)value / (float)info.Params[1];

        // Copies of the pools are consumed from the front: each reward takes the first free cell
        // of its kind, and whatever is left after the loop is hidden. A quest with more rewards of
        // one kind than the prefab has cells of that kind makes index [0] fail on an empty list.
        var equips = new List<InventoryCell>(equipments);
        var gemes = new List<InventoryGemCell>(gems);
        var itemes = new List<InventoryItemCell>(items);
        // Each reward entry is read as [kind, id, quantity], and kinds other than 2, 5 and 3 are
        // skipped. Equipment rewards are drawn at level 1, quality 1 and star 0, with -1 in all
        // three gem slots.
        for (int i = 0; i < info.Reward.Length; i++)
        {
            if (info.Reward[i][0] == 2) //Vat pham
            {
                var item = itemes[0];
                item.gameObject.SetActive(true);
                item.ShowItem(info.Reward[i][1], info.Reward[i][2]);
                itemes.RemoveAt(0);
            }
            else if (info.Reward[i][0] == 5) //Da quy
            {
                var item = gemes[0];
                item.gameObject.SetActive(true);
                item.ShowGem(info.Reward[i][1], info.Reward[i][2]);
                gemes.RemoveAt(0);
            }
            else if (info.Reward[i][0] == 3) //Trang bi
            {
                var item = equips[0];
                item.gameObject.SetActive(true);
                item.ShowEquipmentOverview(info.Reward[i][1], 1, 1, 0, -1, -1, -1, 0, 0, 0);
                equips.RemoveAt(0);
            }
        }

        foreach (var item in equips)
            item.gameObject.SetActive(false);
        foreach (var item in gemes)
            item.gameObject.SetActive(false);
        foreach (var item in itemes)
            item.gameObject.SetActive(false);
    }
}
