/*
 * Labels a factory building with the icon and name, followed by a colon, of the resource type its
 * building id maps to.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FactoryEquipBuildingUI : BuildingUI {
    public Image equipMaterial;
    public TextMeshProUGUI equipName;

    public override void OnUIStart() {
	    int resourceType = UIHelper.FactoryResourceType(buildingData.Id);
        equipMaterial.sprite = UIHelper.GetResourceIcon(resourceType);
        equipName.text = string.Format("{0}:", ResourceTypeInfo.mapInfo[resourceType].Name);
    }
}
