/*
 * Shows the castle warehouse's protected ("safe") total and, for each of seven resources, its
 * maximum and safe amounts. Awake hooks this component into the BuildingUI on the same GameObject.
 * OnStartUI always redraws, while OnRefreshUI redraws only when the castle data's Version differs
 * from the one last drawn. Every value comes from the castle data and the client model through
 * DataHelper.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;
using System.Security.Cryptography;

public class WarehouseUI : MonoBehaviour, IActiveUIListener, IRefreshUIListener
{
    public TextMeshProUGUI safeAmount;
    public TextMeshProUGUI goldMax;
    public TextMeshProUGUI goldSafe;
    public TextMeshProUGUI foodMax;
    public TextMeshProUGUI foodSafe;
    public TextMeshProUGUI shieldMax;
    public TextMeshProUGUI shieldSafe;
    public TextMeshProUGUI bowMax;
    public TextMeshProUGUI bowSafe;
    public TextMeshProUGUI horseMax;
    public TextMeshProUGUI horseSafe;
    public TextMeshProUGUI elephantMax;
    public TextMeshProUGUI elephantSafe;
    public TextMeshProUGUI shipMax;
    public TextMeshProUGUI shipSafe;

    /// <summary>
    /// Castle data Version from the last Refresh, which OnRefreshUI compares against to skip
    /// redundant redraws; OnRemoveUI sets it back to 0.
    /// </summary>
    int versionCastle = 0;
    private BuildingUI buildingUI;

    void Refresh()
    {
        // Recorded before reading any values, so a later OnRefreshUI with no data change finds a
        // match and does nothing.
        versionCastle = buildingUI.CastleData.Version;

        // Each resource's safe figure below is derived from this one total, using the same
        // per-resource helper that splits the capacity.
        long safeGet = DataHelper.WarehouseSafeCastle(buildingUI.CastleData, GameFlow.Instance.ClientModel, 1f);

        safeAmount.text = "+" + StringHelper.FormatNumber(safeGet);

        // The whole-warehouse capacity; each Max label passes it through that resource's own
        // DataHelper helper.
        long capacity = DataHelper.WarehouseCapacityCastle(buildingUI.CastleData, GameFlow.Instance.ClientModel, 1f);
        goldMax.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityGold(capacity));
        goldSafe.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityGold(safeGet));
        foodMax.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityFood(capacity));
        foodSafe.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityFood(safeGet));
        shieldMax.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityShield(capacity));
        shieldSafe.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityShield(safeGet));
        bowMax.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityBow(capacity));
        bowSafe.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityBow(safeGet));
        horseMax.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityHorse(capacity));
        horseSafe.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityHorse(safeGet));
        elephantMax.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityElephant(capacity));
        elephantSafe.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityElephant(safeGet));
        shipMax.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityShip(capacity));
        shipSafe.text = StringHelper.FormatNumber(DataHelper.WarehouseCapacityShip(safeGet));
    }

    void Awake()
    {
        // GetComponent returns null when the GameObject has no BuildingUI, and then these
        // registrations fail.
        this.buildingUI = GetComponent<BuildingUI>();
        this.buildingUI.RegisterActiveListener(this);
        this.buildingUI.RegisterRefreshListener(this);
    }

    public void OnStartUI(UIController controller)
    {
        Refresh();
    }

    public void OnActiveUI(UIController controller)
    {
    }

    public void OnDeactiveUI(UIController controller)
    {
    }

    public void OnRemoveUI(UIController controller)
    {
        // With the cache cleared, the next OnRefreshUI check redraws unless the castle Version is
        // itself 0.
        versionCastle = 0;
    }

    public void OnRefreshUI(UIController controller)
    {
        // For example, with 3 cached and a castle Version of 4 it redraws and caches 4, but with 3
        // still current it does nothing.
        if (versionCastle != buildingUI.CastleData.Version)
        {
            Refresh();
        }
    }
}
