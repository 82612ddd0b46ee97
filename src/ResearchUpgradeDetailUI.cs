/*
 * Shows the upgrade dialog for one research slot at its current level. It shows the current
 * effect, the next effect, the description, the gold and food costs, the research time, the
 * instant-finish cash price and the building requirements. Show caches the gold, food and cash
 * amounts that DoResearch and DoInstantResearch later pass on. The caller's onResearch callback
 * gets 0 for a normal research and the cash price for an instant one.
 */
using System;
using TMPro;
using UnityEngine;
using Utility;

public class ResearchUpgradeDetailUI : UIController
{
    public RectTransform background;
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public TextMeshProUGUI effectLeft;
    public GameObject leftNone;
    public TextMeshProUGUI nextLevel;
    public TextMeshProUGUI effectRight;
    public GameObject rightNone;

    public TextMeshProUGUI requirementDone;
    public TextMeshProUGUI requirementMissed;
    public GameObject requireNone;
    public GameObject groupUpgrade;
    public TextMeshProUGUI costGold;
    public TextMeshProUGUI costFood;
    public TextMeshProUGUI timer;
    public TextMeshProUGUI costCash;

    DialogAnim dialogAnim;

    /// <summary>
    /// Caller callback; the int argument is the cash to spend, 0 for a normal research.
    /// </summary>
    Action<int> _onResearch;
    int needCash;
    long needGold, needFood;

    /// <summary>
    /// level is the number of steps already researched. info.Child[level - 1] is the current step
    /// and info.Child[level] is the next one, so level ranges from 0 to Child.Length.
    /// </summary>
    public void Show(int pos, int level, Action<int> onResearch, Action onClose)
    {
        _onResearch = onResearch;

        dialogAnim.PlayShow(onClose);

        // CurrentInfo
        ResearchPosInfo info = ResearchPosInfo.mapInfo[pos];
        title.text = info.Name.ToUpper();

        effectLeft.gameObject.SetActive(level > 0);
        leftNone.SetActive(level == 0);
        if (level > 0)
        {
            effectLeft.text = UIHelper.ResearchEffect(info.Child[level - 1]);
        }

        // Next / Max
        bool isMax = level == info.Child.Length;
        effectRight.gameObject.SetActive(!isMax);
        rightNone.SetActive(isMax);

        // Uses the label's current text as the format pattern, so for level 2 its {0} becomes
        // "(Lv.3)", and at max level it becomes an empty string.
        nextLevel.text = string.Format(nextLevel.text, !isMax ? string.Format("(Lv.{0})", level + 1) : string.Empty);

        // At max there is no next step, so the description comes from the last step instead. For
        // example, with 5 children and level 5 it reads Child[4].
        int descriptionId = ResearchInfo.mapInfo[info.Child[isMax ? level - 1 : level]].Description;
        description.text = TextData.getClientText(descriptionId, level + 1);

        // Upgrade
        requireNone.SetActive(isMax);
        groupUpgrade.SetActive(!isMax);
        if (!isMax)
        {
            int researchId = info.Child[level];
            effectRight.text = UIHelper.ResearchEffect(researchId);

            ResearchInfo ugInfo = ResearchInfo.mapInfo[researchId];
            needGold = ugInfo.NeedGold;
            needFood = ugInfo.NeedFood;

            // Each cost row is hidden when its amount is zero, so only the resources actually
            // needed appear.
            costGold.transform.parent.gameObject.SetActive(ugInfo.NeedGold > 0);
            if (ugInfo.NeedGold > 0)
            {
                long gold = GameFlow.Instance.ClientModel.RealGold();
                UIHelper.SetCost(ugInfo.NeedGold, gold, costGold);
            }

            costFood.transform.parent.gameObject.SetActive(ugInfo.NeedFood > 0);
            if (ugInfo.NeedFood > 0)
            {
                long food = GameFlow.Instance.ClientModel.RealFood();
                UIHelper.SetCost(ugInfo.NeedFood, food, costFood);
            }

            ClientModel clientModel = GameFlow.Instance.ClientModel;

            // The research time is adjusted by the client model's state rather than taken straight
            // from ugInfo.Seconds. The same adjusted time feeds the cash price below.
            int runningTime = DataHelper.CostTimeResearch(ugInfo.Seconds, clientModel);
            timer.text = UIHelper.RunningTimer(runningTime);

            needCash = DataHelper.CashToUpgradeBuilding(ugInfo.NeedFood, ugInfo.NeedGold, 0, runningTime);
            costCash.text = StringHelper.FormatNumberDecimal(needCash);

            // Clones the "missed" template when no research slot is free, otherwise the "done"
            // template, so the slot row is coloured by availability.
            var missedSlot = Instantiate<TextMeshProUGUI>(clientModel.AvailableResearchSlot() <= 0 ? requirementMissed : requirementDone);
            missedSlot.gameObject.SetActive(true);
            missedSlot.transform.SetParent(requirementDone.transform.parent);

            // Init
            missedSlot.transform.localPosition = Vector3.zero;
            missedSlot.transform.localScale = Vector3.one;
            // Done
            if (ugInfo.RequireBuildings != null)
            {
                // RequireBuildings and RequireBuildingLevels are parallel arrays: entry i needs
                // building type i at level i or higher, judged by the highest level of that type
                // the player owns.
                for (int rqInx = 0; rqInx < ugInfo.RequireBuildings.Length; rqInx++)
                {
                    var bType = ugInfo.RequireBuildings[rqInx];

                    bool enoughLevel = clientModel.MaxLevelOfBuilding(bType) >= ugInfo.RequireBuildingLevels[rqInx];
                    var textReq = Instantiate<TextMeshProUGUI>(enoughLevel ? requirementDone : requirementMissed);

                    textReq.transform.SetParent(requirementDone.transform.parent);

                    // Init
                    textReq.transform.localPosition = Vector3.zero;
                    textReq.transform.localScale = Vector3.one;

                    textReq.gameObject.SetActive(true);
                    textReq.text = string.Format("{0} (Lv.{1})", UIHelper.BuildingName(bType), ugInfo.RequireBuildingLevels[rqInx]);
                }
            }
        }
        else
        {// Max
            // With the upgrade group hidden, the panel height is set to 418.
            background.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 418);
        }
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    /// <summary>
    /// Stops without calling back when a nonzero gold or food cost is not met. UIHelper performs
    /// the check against the player's current amounts.
    /// </summary>
    public void DoResearch()
    {
        if (needGold > 0 && !UIHelper.CheckRequireGold(needGold, GameFlow.Instance.ClientModel.RealGold()))
        {
            return;
        }
        if (needFood > 0 && !UIHelper.CheckRequireFood(needFood, GameFlow.Instance.ClientModel.RealFood()))
        {
            return;
        }

        _onResearch.Invoke(0);
    }

    public void DoInstantResearch()
    {
        _onResearch.Invoke(needCash);
    }

    #region MonoBehaviour Lifecycle
    /// <summary>
    /// Caches the DialogAnim on the same object; Show and Close depend on it, so it must exist
    /// before Show is called.
    /// </summary>
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
    #endregion
}
