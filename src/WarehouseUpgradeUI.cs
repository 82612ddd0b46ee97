/*
 * When the upgrade panel starts, shows the warehouse's safe amount at its current level and at the
 * next level, both read from WarehouseInfo.mapInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;
using System.Security.Cryptography;

public class WarehouseUpgradeUI : MonoBehaviour, IActiveUIListener
{
    public TextMeshProUGUI safeFrom;
    public TextMeshProUGUI safeTo;

    void Awake()
    {
        BuildingUpradeUI buildingUpradeUI = GetComponent<BuildingUpradeUI>();
        buildingUpradeUI.RegisterActiveListener(this);
    }

    public void OnStartUI(UIController controller)
    {
        BuildingUpradeUI buildingUpradeUI = GetComponent<BuildingUpradeUI>();
        // The castle's building list is indexed by the numeric value of the building type.
        BuildingModel buildingModel = buildingUpradeUI.CastleData.Buildings[(int)XBuildingType.Warehouse];
        safeFrom.text = "+" + StringHelper.FormatNumber(WarehouseInfo.mapInfo[buildingModel.Level].Safe);
        // Requires mapInfo to hold an entry for Level + 1 as well as for the current level.
        safeTo.text = "+" + StringHelper.FormatNumber(WarehouseInfo.mapInfo[buildingModel.Level + 1].Safe);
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
