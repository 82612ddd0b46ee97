/*
 * Shows one occupied castle's gold income per hour, the hero staffed in its gold workshop, and the
 * workshop's current and maximum workers. GoldCastleData is a plain holder of a name and an income
 * value.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GoldCastleData
{
    public string castleName;
    public int incGold;
}

public class GoldCastleCell : MonoBehaviour
{
    public TextMeshProUGUI castleName;
    public TextMeshProUGUI amount;
    public TextMeshProUGUI workers;
    public RawImage assignedHero;
    public GameObject objGroupHero;    

    public int Index { get; private set; }

    public void Show(int index, CastleModel castle)
    {
        Index = index;
        castleName.text = castle.CastleInfo.Name;
        var income = DataHelper.GoldPerHour(castle, GameFlow.Instance.ClientModel);
        amount.text = string.Format("+{0}/h", Utility.StringHelper.FormatNumber(income));

        var workshop = castle.Buildings[(int)BuildingType.GoldWorkshop];
        // A Staff value above 0 is used as the hero id for the icon. A Staff of 0 hides the hero
        // group and leaves the previous texture in place.
        objGroupHero.SetActive(workshop.Staff > 0);
        if (workshop.Staff > 0)
        {
            assignedHero.texture = UIHelper.GetHeroIcon(workshop.Staff);
        }
        var maxWorkers = DataHelper.WorkshopWorkers(workshop.Level, castle.LandWorkshop);
        workers.text = string.Format("({0}/{1})", Utility.StringHelper.FormatNumber(workshop.RealWorkers), Utility.StringHelper.FormatNumber(maxWorkers));
    }


}
