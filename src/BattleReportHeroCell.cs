/*
 * One hero row of the battle report. Show fills it from a hero model and its troop record and
 * stores the index used to open the hero detail, while ShowEmpty and ShowNoInfo switch to
 * placeholder panels and set Index to -1, which makes BattleReportUI ignore clicks on them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleReportHeroCell : MonoBehaviour
{
    public HeroDetailCell heroDetail;
    public TextMeshProUGUI heroName;
    public TextMeshProUGUI heroPower;
    public Image heroTactics;
    public TextMeshProUGUI tacticsName;
    public Image soldierType;
    public TextMeshProUGUI soldierNum;
    public TextMeshProUGUI soldierLevel;
    public TextMeshProUGUI bonusExp;
    public GameObject successfulTactics;
    public GameObject failedTactics;

    public GameObject objContent;
    public GameObject objEmpty;
    public GameObject objNoInfo;

    /// <summary>
    /// Order of this hero among the shown hero cells of its side, used as the index into the hero
    /// list built when the cell is clicked; -1 on placeholders.
    /// </summary>
    public int Index { get; private set; }

    public void ShowEmpty()
    {
        Index = -1;
        objContent.SetActive(false);
        objEmpty.SetActive(true);
    }

    public void ShowNoInfo()
    {
        Index = -1;
        objContent.SetActive(false);
        objNoInfo.SetActive(true);
    }

    public void Show(int idx, HeroModel hero, PackTroopParams troop, int exp)
    {
        Index = idx;
        heroDetail.ShowHero(hero);
        UIHelper.SetHeroName(heroName, hero, false);
        heroPower.text = Utility.StringHelper.FormatNumberDecimal(hero.Power);
        tacticsName.text = ChienPhapInfo.mapInfo[troop.ChienPhapId].Name;
        heroTactics.sprite = UIHelper.GetChienPhapIcon(troop.ChienPhapId);
        soldierType.sprite = UIHelper.GetSoldierIcon(troop.SoldierId);

        // Shows the deployed count, then in red the deployed count minus RemainNumber.
        soldierNum.text = string.Format("{0}<color=#{1}>({2})</color>",
            Utility.StringHelper.FormatNumber(troop.DeployedNumber),
            "FF0000FF",
            Utility.StringHelper.FormatNumber(troop.DeployedNumber - troop.RemainNumber));
        soldierLevel.text = string.Format("({0})", troop.SoldierLevel);
        successfulTactics.SetActive(troop.IsTacticsSuccessful);
        failedTactics.SetActive(!troop.IsTacticsSuccessful);
        // The exp label is only turned on for a non-negative value; callers pass -1 when this hero
        // has no exp reward.
        if (exp >= 0)
        {
            bonusExp.gameObject.SetActive(true);
            bonusExp.text = string.Format("EXP: +{0}", Utility.StringHelper.FormatNumber(exp));
        }
    }
}
