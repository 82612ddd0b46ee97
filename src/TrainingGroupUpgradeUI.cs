/*
 * On start, shows the peasant bonus of building index 5 in the upgrade panel's castle, at its
 * current level and at the next level. The two values side by side show what one level of upgrade
 * adds.
 */
using UnityEngine;
using TMPro;

public class TrainingGroupUpgradeUI : MonoBehaviour, IActiveUIListener {
	public TextMeshProUGUI maxPeasantFrom;
	public TextMeshProUGUI maxPeasantTo;
	
	void Awake() {
		BuildingUpradeUI uiController = GetComponent<BuildingUpradeUI>();
		uiController.RegisterActiveListener(this);
	}
	
	public void OnStartUI(UIController controller) {
		BuildingUpradeUI baseController = GetComponent<BuildingUpradeUI>();
		BuildingModel buildingModel = baseController.CastleData.Buildings[5];
		maxPeasantFrom.text = "+" + Utility.StringHelper.FormatNumber(DataHelper.TrainingGroupPeasants(buildingModel.Level));
		maxPeasantTo.text = "+" + Utility.StringHelper.FormatNumber(DataHelper.TrainingGroupPeasants(buildingModel.Level + 1));
	}

	public void OnActiveUI(UIController controller) {
	}

	public void OnDeactiveUI(UIController controller) {
	}
	
	public void OnRemoveUI(UIController controller) {
	}
}
