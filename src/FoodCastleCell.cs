/*
 * Fills one castle cell of the food list with the castle's name, hourly food output and real
 * versus maximum farm workers. It shows the hero staffing the farm, and hides that group when
 * Staff is 0 or less. Building slot 2 is read as the farm, and Index records the castle's list
 * position.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FoodCastleCell : MonoBehaviour
{
    public int Index
    {
        get;
        private set;
    }

    public TextMeshProUGUI castleName;
    public TextMeshProUGUI foodInc;
    public TextMeshProUGUI workers;
    public RawImage assignedHero;
    public GameObject objGroupHero;

    public void Show(int index, CastleModel castle)
    {
        Index = index;
        castleName.text = castle.CastleInfo.Name;

        long foodPerHour = DataHelper.FoodPerHour(castle, GameFlow.Instance.ClientModel);
        foodInc.text = string.Format("+{0}/h", Utility.StringHelper.FormatNumber(foodPerHour));

        BuildingModel farm = castle.Buildings[2];
        objGroupHero.SetActive(farm.Staff > 0);
        if (farm.Staff > 0)
        {
            assignedHero.texture = UIHelper.GetHeroIcon(farm.Staff);
        }

        long totalWorker = DataHelper.FarmWorkers(farm.Level, castle.LandFarm);
        workers.text = string.Format("({0}/{1})", Utility.StringHelper.FormatNumber(farm.RealWorkers),
            Utility.StringHelper.FormatNumber(totalWorker));
    }
}
