/*
 * Shows the training group's peasant bonus for the castle of the BuildingUI on the same object,
 * registering as its active and refresh listener in Awake. It recomputes on start, when a
 * different non-null castle becomes active, or when the castle Version changes. OnRemoveUI clears
 * the cached castle and version.
 */
using UnityEngine;
using TMPro;

public class TrainingGroupUI : MonoBehaviour, IActiveUIListener, IRefreshUIListener {
	public TextMeshProUGUI maxSoldiers;
	
	private BuildingUI buildingUI;
	private int versionCastle;
	private CastleModel castelData;
	
	public void AddSoldier() {
		
	}
	
	private void Refresh() {
		versionCastle = buildingUI.CastleData.Version;
		castelData = buildingUI.CastleData;
		maxSoldiers.text = "+" + Utility.StringHelper.FormatNumber(
			DataHelper.TrainingGroupPeasants(buildingUI.CastleData));
	}
	
	void Awake() {
		buildingUI = GetComponent<BuildingUI>();
		buildingUI.RegisterActiveListener(this);
		buildingUI.RegisterRefreshListener(this);
	}
	
	public void OnStartUI(UIController controller) {
		Refresh();
	}

	public void OnActiveUI(UIController controller) {
		if (castelData != buildingUI.CastleData && buildingUI.CastleData != null) {
			Refresh();
		}
	}

	public void OnDeactiveUI(UIController controller) {
		
	}
	
	public void OnRemoveUI(UIController controller) {
		versionCastle = 0;
		castelData = null;
	}
	
	public void OnRefreshUI(UIController controller) {
		if (versionCastle != buildingUI.CastleData.Version) {
			Refresh();
		}
	}
}
