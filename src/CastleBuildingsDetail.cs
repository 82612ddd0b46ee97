/*
 * Fills the buildings panel for an owned castle and opens each building's own screen when its slot
 * is clicked. Awake sorts the slot units by type and wires their buttons. ShowCastleBuildings
 * binds each building model to the slot at index Id - 1 and hides the slots left over. OnSwitch
 * turns the slots' components on or off together with the panel, so each slot stops ticking while
 * hidden and redraws when it returns.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CastleBuildingsDetail : UIGroup
{
	public RawImage background;
	public TMPro.TextMeshProUGUI castleName;
	public Image scoutBuildingImage;

	/// <summary>
	/// Slot units, sorted by type in Awake. ShowCastleBuildings relies on that order placing the
	/// slot for building Id at index Id - 1.
	/// </summary>
	public List<CastleBuildingUnit> listBuildings;

	public GameObject objPhonHoa;
	public GameObject objPhiNhieu;
	public GameObject objKhoangVat;

	bool _isCapital;

	CastleModel castleData;

	public void ShowCastleBuildings(CastleModel castle, bool isCapital)
	{
		castleName.text = castle.CastleInfo.Name;

		castleData = castle;

		background.texture = UIHelper.GetCastleBackground(castle.CastleInfo.Background);
		background.SetMaterialDirty();

		// Working copy: each matched slot is removed from it, so what remains is the slots this
		// castle has no building for, while listBuildings itself stays intact.
		List<CastleBuildingUnit> listUnused = new List<CastleBuildingUnit>(listBuildings);

		int id = 0;

		foreach (var building in castle.Buildings.Dictionary.Values)
		{
			// Building ids start at 1; for example, building Id 3 uses listBuildings[2].
			id = building.Id - 1;

			CastleBuildingUnit buildingUnit = listBuildings[id];
			buildingUnit.gameObject.SetActive(true);
			listUnused.Remove(buildingUnit);
			buildingUnit.ShowBuilding(castleData, building);
		}

		foreach (var obj in listUnused)
		{
			obj.Unused();
		}

		_isCapital = isCapital;
		// The scout building's look is updated only for the capital castle.
		if (_isCapital)
		{
			ShowScoutBuilding();
		}

		// At most one of the three markers shows, chosen by SpecialResource; any other value hides
		// all three.
		objPhiNhieu.SetActive(castle.CastleInfo.SpecialResource == 1);
		objKhoangVat.SetActive(castle.CastleInfo.SpecialResource == 2);
		objPhonHoa.SetActive(castle.CastleInfo.SpecialResource == 3);

	}

	public void Clean()
	{
		castleData = null;
	}

	public void ShowSpecialResource(int type)
	{
		// Opens the special resource screen for the given type; its close callback releases the
		// screen with addStack true.
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SpecialResourceBuildingUI>("UI/SpecialResourceBuildingUI", (resourceUI) =>
		{
			resourceUI.Show(type, () => { GameUI.Instance.ReleaseUI(resourceUI, addStack: true); });
		});
	}

	void ShowScoutBuilding()
	{
		ClientModel model = GameFlow.Instance.ClientModel;

		// Uses the grayscale material while game feature 6 is locked and the default material
		// otherwise.
		scoutBuildingImage.material = model.IsGameFeatureLocked(6) ? CaldaRenAssets.GrayscaleMaterial : CaldaRenAssets.UIDefaultMaterial;
	}

	void ClickBuildingDetail(int type)
	{
		// Maps the building type to the prefab path of its screen; a type without a case returns
		// before anything opens.
		string ui = string.Empty;
		switch (type)
		{
			case Constant.Building.HQ: ui = "UI/TuongPhuUI"; break;
			case Constant.Building.FARM: ui = "UI/FarmUI"; break;
			case Constant.Building.WORKSHOP: ui = "UI/WorkshopUI"; break;
			case Constant.Building.HOUSE: ui = "UI/HouseUI"; break;
			case Constant.Building.TRAINING_GROUND: ui = "UI/TrainingGroupUI"; break;
			case Constant.Building.BARRACK: ui = "UI/BarrackUI"; break;

			case Constant.Building.WAREHOUSE: ui = "UI/WarehouseUI"; break;

			case Constant.Building.SHIELD:
			case Constant.Building.BOW:
			case Constant.Building.ELEPHANT:
			case Constant.Building.HORSE:
			case Constant.Building.SHIP:
				ui = "UI/FactoryEquipBuildingUI"; break;

			case Constant.Building.LAP: ui = "UI/ResearchUI"; break;
			case Constant.Building.SPY:
				// --------------- Kiem tra feature SPY co bi khoa ko? --------------
				if (GameFlow.Instance.ClientModel.IsGameFeatureLocked(6))
				{
					// Instead of the spy screen, a message with a single action is shown. That
					// action opens the research categories screen, and closing that screen also
					// cancels the message.
					GameUI.Instance.ShowMessageAction(TextData.getClientText(87), TextData.getClientText(370),
						(messageUI) =>
						{
							messageUI.SetNameActions(new string[] { TextData.getClientText(118) });
						},
						(actionUI, idx) =>
						{
							GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", (researchCategoryUI) =>
							{
								researchCategoryUI.Show(() =>
								{
									GameUI.Instance.ReleaseUI(researchCategoryUI, addStack: false);
									actionUI.Cancel();
								});
							});
						});
					return;
				}
				// -------------- mo khoa duoc thi vao ----------------
				ui = "UI/SpyCenterUI"; break;
			default: return;
		}

		// castleData is read when the screen finishes loading, not at the moment the slot was
		// clicked.
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>(ui, (buildingUI) =>
		{
			buildingUI.Show(castleData, type, GameFlow.Instance, () =>
			{
				GameUI.Instance.ReleaseUI(buildingUI, addStack: false);
				buildingUI.Clean();
			});
		});
	}

	void Awake()
	{
		// Sorting here puts each slot at the index that ShowCastleBuildings computes from the
		// building Id.
		listBuildings.Sort((x, y) => x.type.CompareTo(y.type));

		for (int i = 0; i < listBuildings.Count; ++i)
		{
			Button btn = listBuildings[i].GetComponent<Button>();
			// Copies the loop index so that each listener keeps its own row, because the loop
			// variable is shared by every iteration of a for loop.
			int temp = i;
			btn.onClick.AddListener(() =>
			{
				ClickBuildingDetail(listBuildings[temp].type);
			});
		}
	}

	protected override void OnSwitch(bool active)
	{
		if (active)
		{
			if (_isCapital)
			{
				ShowScoutBuilding();
			}
		}

		foreach (var building in listBuildings)
		{
			// Toggling the component fires the slot's OnDisable and OnEnable, so hidden slots stop
			// updating and redraw when the panel returns.
			building.enabled = active;
		}
	}
}
