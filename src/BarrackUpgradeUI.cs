/*
 * Fills the barrack upgrade preview on start: the base gain from LuyenBinhBase at the current
 * level of the building stored at index 6 of the castle's buildings, and at the next level. The
 * other listener callbacks do nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BarrackUpgradeUI : MonoBehaviour, IActiveUIListener {
	public TextMeshProUGUI luyenbinhFrom;
	public TextMeshProUGUI luyenbinhTo;

	void Awake () {
		BuildingUpradeUI buildingUI = GetComponent<BuildingUpradeUI> ();
		buildingUI.RegisterActiveListener (this);
	}

	public void OnStartUI (UIController controller) {
		BuildingUpradeUI buildingUI = GetComponent<BuildingUpradeUI> ();
		BuildingModel barrackData = buildingUI.CastleData.Buildings [6];
		luyenbinhFrom.text = "+" + DataHelper.LuyenBinhBase (barrackData.Level);
		luyenbinhTo.text = "+" + DataHelper.LuyenBinhBase (barrackData.Level + 1);
	}

	public void OnActiveUI (UIController controller) {
	}

	public void OnDeactiveUI (UIController controller) {
	}

	public void OnRemoveUI (UIController controller) {
	}
}
