/*
 * Fills the barrack detail panel for the capital castle whenever the owning BuildingInfoDetailUI
 * starts; it registers itself as that controller's listener in Awake. Several labels keep their
 * designed text as a format string, and the values are written into it. The other listener
 * callbacks do nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BarrackInfoDetailUI : MonoBehaviour, IActiveUIListener
{
    public TextMeshProUGUI buildingLevel;
    public TextMeshProUGUI buildingBonus;
    public TextMeshProUGUI tTongTran;
    public TextMeshProUGUI tTongTranBonus;
    public TextMeshProUGUI tHero;
    public TextMeshProUGUI tHeroBonus;
    public TextMeshProUGUI popularity;
    public TextMeshProUGUI total;
    private string valFormatStr;

    // Use this for initialization
    void Awake()
    {
        // The bonus label's designed text is saved here, before OnStartUI overwrites it, so it can
        // still format the total.
        valFormatStr = buildingBonus.text;
        BuildingInfoDetailUI buildingDetailUI = GetComponent<BuildingInfoDetailUI>();
        buildingDetailUI.RegisterActiveListener(this);
    }

    public void OnStartUI(UIController controller)
    {
        ClientModel client = GameFlow.Instance.ClientModel;
        int capitalIdx = client.KingdomInfo.Capital;
        CastleModel castle = client.UserCastles.OccupiedCastles[capitalIdx];
        BuildingModel barrack = castle.Buildings[6];
        BuildingModel hall = castle.Buildings[1];
        // A staff value of 0 or less means no hero, which is shown with the none label.
        HeroInfo busyHero = hall.Staff <= 0 ? null : HeroInfo.mapInfo[hall.Staff];
        HeroInfo funcHero = barrack.Staff <= 0 ? null : HeroInfo.mapInfo[barrack.Staff];
        // set data
        int luyenbinhBase = DataHelper.LuyenBinhBase(barrack.Level);
        buildingLevel.text = string.Format(buildingLevel.text, barrack.Level);
        buildingBonus.text = luyenbinhBase.ToString();

        int tongtran = DataHelper.ResourceTongTranBonus(castle, client);
        // Each bonus amount is the base times the percentage, truncated; for example, a base of
        // 200 at 15 percent gives 30.
        int changeAmount = (int)(luyenbinhBase * tongtran / 100.0f);
        tTongTranBonus.text = string.Format(tTongTranBonus.text, Utility.StringHelper.FormatNumber(changeAmount), tongtran);
        tTongTran.text = string.Format(tTongTran.text, busyHero != null ? UIHelper.HeroName(busyHero) : UIHelper.FuncHeroNone());

        int mobinhdouy = DataHelper.LuyenBinhDoUyBonus(castle, client);
        changeAmount = (int)(luyenbinhBase * mobinhdouy / 100.0f);
        tHeroBonus.text = string.Format(tHeroBonus.text, Utility.StringHelper.FormatNumber(changeAmount), mobinhdouy);
        tHero.text = string.Format(tHero.text, funcHero != null ? UIHelper.HeroName(funcHero) : UIHelper.FuncHeroNone());

        popularity.text = string.Format("{0}%", castle.Popularity);
        total.text = string.Format(valFormatStr, Utility.StringHelper.FormatNumber(DataHelper.LuyenBinhNhietHuyet(castle, client)));
    }

    public void OnActiveUI(UIController controller)
    {

    }

    public void OnDeactiveUI(UIController controller)
    {

    }

    public void OnRemoveUI(UIController controller)
    {

    }
}
