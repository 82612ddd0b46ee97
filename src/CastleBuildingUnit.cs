/*
 * Draws one building slot of an owned castle: its name and level, the hero assigned to it, and an
 * upgrade countdown. ShowBuilding stores the building model and draws it. Update redraws whenever
 * the model's Version differs from the one captured by Refresh, and while an upgrade runs it
 * redraws the countdown once per whole second. OnDisable marks the unit so the next OnEnable
 * redraws, which picks up changes made while Update was not running.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CastleBuildingUnit : MonoBehaviour
{
	public int type;
	public TextMeshProUGUI nameBuilding;
	public GameObject groupHero;
	public RawImage imageHero;
	public GameObject groupTimer;
	public TextMeshProUGUI timer;

	/// <summary>
	/// Set by OnDisable so that OnEnable knows to redraw; it starts false, so the first enable does
	/// not redraw.
	/// </summary>
	private bool needRefresh = false;

	private bool runningTimer = false;
	/// <summary>
	/// The whole second of Time.time at the last countdown redraw. Update compares against it so
	/// the countdown redraws only when the second changes; for example 12.9 gives 12, and at 13.0
	/// the timer redraws.
	/// </summary>
	private int preSec;

	private BuildingModel buildingData;
	private int versionBuilding;

	public void ShowBuilding(CastleModel castle, BuildingModel building)
	{
		gameObject.SetActive(true);
		groupHero.SetActive(true);

		buildingData = building;

		Refresh();
	}

	public void Unused()
	{
		gameObject.SetActive(false);
		groupHero.SetActive(false);
	}

	void Refresh()
	{
		if (buildingData == null)
		{
			return;
		}

		// Captured so that Update can detect later changes to the model.
		versionBuilding = buildingData.Version;

		string name = "Unknown";
		// Each building id reads its name from its own table, keyed by level; an id with no case
		// keeps "Unknown". For example, an HQ at level 3 shows its level-3 name followed by
		// "(Lv.3)".
		switch (buildingData.Id)
		{
			case Constant.Building.HQ: name = HQBuildingInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.FARM: name = FarmInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.WORKSHOP: name = WorkshopInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.HOUSE: name = PresidentInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.TRAINING_GROUND: name = TrainingGroupInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.BARRACK: name = BarracksInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.LAP: name = LapInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.WAREHOUSE: name = WarehouseInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.SPY: name = SpyCenterInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.SHIELD: name = ShieldFactoryInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.BOW: name = BowFactoryInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.ELEPHANT: name = ElephantFactoryInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.HORSE: name = HorseFactoryInfo.mapInfo[buildingData.Level].Name; break;
			case Constant.Building.SHIP: name = ShipFactoryInfo.mapInfo[buildingData.Level].Name; break;
		}

		nameBuilding.text = string.Format("{0} (Lv.{1})", name, buildingData.Level);

		// Staff holds the hero id; zero or less means no hero is assigned, and the hero group is
		// hidden.
		groupHero.SetActive(buildingData.Staff > 0);
		if (buildingData.Staff > 0)
		{
			imageHero.texture = UIHelper.GetHeroIcon(buildingData.Staff);
		}

		RefreshTimer();
	}

	void RefreshTimer()
	{
		preSec = (int)Time.time;

		int duration = buildingData.UpgradeTimer(ClientModel.ServerNow);
		// A negative duration means no upgrade is in progress, which also stops Update from
		// ticking the countdown.
		runningTimer = duration >= 0;
		groupTimer.SetActive(duration >= 0);
		if (duration >= 0)
		{
			timer.text = UIHelper.RunningTimer(duration);
		}
	}

	void OnEnable()
	{
		if (needRefresh)
		{
			Refresh();
		}
	}

	void OnDisable()
	{
		needRefresh = true;
	}

	void Update()
	{
		if (versionBuilding != buildingData.Version)
		{
			Refresh();
		}

		if (runningTimer)
		{
			int currSec = (int)Time.time;
			if (currSec != preSec)
			{
				RefreshTimer();
			}
		}
	}
}
