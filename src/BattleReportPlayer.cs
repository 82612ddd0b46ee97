/*
 * Fills one side of the battle report: the player's icon, name, id and glory title, summary lines
 * for soldiers, tactics and morale, and a column of hero cells cloned from a template. Troops
 * after the hero of lastDefId are left out of the summary and, in most cases, drawn as no-info
 * rows. ShowReport returns the column's height (cell height times rows up to the last drawn
 * non-empty row), which BattleReportUI uses to place the next section.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleReportPlayer : MonoBehaviour
{
    public RawImage leftImage;
    public TextMeshProUGUI leftName;
    public TextMeshProUGUI leftSoldierReport;
    public TextMeshProUGUI leftTacticsReport;
    public TextMeshProUGUI leftMorale;
    public BattleReportHeroCell leftCellTemplate;
    /// <summary>
    /// Together with meAtk, this decides whether the cut-off hero ends the cell column: it does not
    /// when this panel's player is the local user and this is the defender panel.
    /// </summary>
    public bool IsDefender;

    public float ShowReport(IndexModel info, ArmyForceParams forcesData, SyncArrayObject<HeroModel> heroes, int morale, int strength, int lastDefId, Dictionary<int, UpdateHeroCell> expRewards)
    {
        float result = 0;
        var leftImg = leftImage;
        // True when this panel's player id equals the logged-in client's id.
        bool meAtk = info.UserId == GameFlow.Instance.ClientModel.IndexModel.UserId;
        leftImg.texture = UIHelper.GetHeroIcon(info.Warlord);

        int rank = DataHelper.GloryLevel(info.Glory);
        var titleInfo = WarlordTitleInfo.mapInfo[rank];
        var leftPlayerName = leftName;
        leftPlayerName.text = string.Format("{0}\n({1})\n<color=#FFD409FF><b>{2} ({3})</b></color>",
            info.RoleId, info.UserId, titleInfo.Name, titleInfo.id);

        var leftSMgr = forcesData;
        int totalSoldier = 0;
        int remainSoldier = 0;
        int leftGen = 0;
        int leftTacticsSuccessCount = 0;
        int lastHeroId = 0;
        // A negative lastDefId leaves lastHeroId 0, which no counted troop matches.
        if (lastDefId >= 0)
        {
            var target = leftSMgr.GetTroop(lastDefId);
            lastHeroId = target.HeroId;
        }
        // Counts only troops with a hero, in dictionary order, and stops after the cut-off hero.
        // The second sum adds (DeployedNumber - RemainNumber) times Unit.
        foreach (var troop in leftSMgr.Dictionary)
        {
            if (troop.Value.HeroId > 0)
            {
                int slSize = SoldierInfo.mapInfo[troop.Value.SoldierId].Unit;
                totalSoldier += troop.Value.DeployedNumber * slSize;
                remainSoldier += (troop.Value.DeployedNumber - troop.Value.RemainNumber) * slSize;
                leftGen++;
                if (troop.Value.IsTacticsSuccessful)
                {
                    leftTacticsSuccessCount++;
                }
                if (troop.Value.HeroId == lastHeroId)
                {
                    break;
                }
            }
        }

        // Truncated percent, e.g. 30 of 120 gives 25; a zero total gives 0.
        int leftPercent = totalSoldier != 0 ? (int)((float)remainSoldier / totalSoldier * 100) : 0;
        leftSoldierReport.text = string.Format(TextData.getClientText(182),
            leftPercent,
            Utility.StringHelper.FormatNumber(remainSoldier),
            Utility.StringHelper.FormatNumber(totalSoldier));
        leftTacticsReport.text = string.Format(TextData.getClientText(183), leftTacticsSuccessCount, leftGen);
        // Text 184 takes only morale; text 185 is used when strength is non-zero and takes both.
        if (strength == 0)
        {
            leftMorale.text = string.Format(TextData.getClientText(184), morale);
        }
        else
        {
            leftMorale.text = string.Format(TextData.getClientText(185), morale, strength);
        }
        int showSpace = 0;
        int leftCount = 0;
        int countHero = 0;
        int rowCount = 0;
        // Sorting the keys makes the cells follow slot order.
        List<int> leftKeys = new List<int>(leftSMgr.Dictionary.Keys);
        leftKeys.Sort();
        bool stop = false;
        foreach (int key in leftKeys)
        {
            rowCount++;
            // Once the cut-off hero is drawn, every later slot becomes a no-info row, after any
            // pending empty rows are drawn first.
            if (stop)
            {
                if (leftCount > 0)
                {
                    for (int i = 0; i < leftCount; ++i)
                    {
                        var cell = GameObject.Instantiate(leftCellTemplate);
                        cell.transform.SetParent(leftCellTemplate.transform.parent, false);
                        cell.gameObject.SetActive(true);
                        cell.ShowEmpty();
                    }
                    leftCount = 0;
                }
                var notFightCell = GameObject.Instantiate(leftCellTemplate);
                notFightCell.transform.SetParent(leftCellTemplate.transform.parent, false);
                notFightCell.gameObject.SetActive(true);
                notFightCell.ShowNoInfo();
                showSpace = rowCount;
                continue;
            }
            var troop = leftSMgr[key];
            bool ok = troop.HeroId > 0 && troop.SoldierId > 0 && troop.DeployedNumber > 0;
            if (ok)
            {
                // insert empty space before real info
                if (leftCount > 0)
                {
                    for (int i = 0; i < leftCount; ++i)
                    {
                        var cell = GameObject.Instantiate(leftCellTemplate);
                        cell.transform.SetParent(leftCellTemplate.transform.parent, false);
                        cell.gameObject.SetActive(true);
                        cell.ShowEmpty();
                    }
                    leftCount = 0;
                }
                // real info
                var cell2 = GameObject.Instantiate(leftCellTemplate);
                cell2.transform.SetParent(leftCellTemplate.transform.parent, false);
                cell2.gameObject.SetActive(true);
                var cHero = heroes.Find(h => { return h.Id == troop.HeroId; });
                // countHero numbers only real hero cells, so it matches the hero list rebuilt for
                // the detail view; exp is -1 when no reward exists.
                cell2.Show(countHero, cHero, troop, expRewards != null && expRewards.ContainsKey(troop.HeroId) ? expRewards[troop.HeroId].GainExp : -1);
                showSpace = rowCount;
                countHero++;
                if (!meAtk || !IsDefender)
                {
                    if (troop.HeroId == lastHeroId)
                    {
                        stop = true;
                    }
                }
            }
            else
            {
                // Empty slots are deferred and drawn only before a later hero or no-info row, so
                // trailing empty slots add no rows.
                leftCount++;
            }
        }
        {
            float yLeft = leftCellTemplate.GetComponent<RectTransform>().rect.size.y;
            // Example: cell height 80 with showSpace 4 returns 320.
            result = yLeft * showSpace;
            return result;
        }
    }
}
