/*
 * On start, fills two labels with the house population cap at the current level and at the next
 * one, both computed with the castle's LandPresident value; the other callbacks do nothing.
 */
using UnityEngine;
using Utility;
using TMPro;

public class HouseUpgradeUI : MonoBehaviour, IActiveUIListener
{
	public TextMeshProUGUI maxPopFrom;
	public TextMeshProUGUI maxPopTo;

	void Awake()
	{
		var ui = GetComponent<BuildingUpradeUI>();
		ui.RegisterActiveListener(this);
	}

	public void OnStartUI(UIController controller)
	{
		var ui = GetComponent<BuildingUpradeUI>();
		// The level comes from the building at index 4, so the list must hold at least five
		// entries.
		var house = ui.CastleData.Buildings[4];

		maxPopFrom.text = DataHelper.HousePop(house.Level, ui.CastleData.LandPresident).FormatNumber();
		maxPopTo.text = DataHelper.HousePop(house.Level + 1, ui.CastleData.LandPresident).FormatNumber();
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
