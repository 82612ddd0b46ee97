/*
 * Fills in the warehouse's breakdown panel when the building info dialog starts. It registers
 * itself with the sibling BuildingInfoDetailUI in Awake and receives OnStartUI. The panel lists
 * the base capacity from building level, two hero-linked bonuses, a research bonus and the total.
 * Each bonus is shown as a percent and as that percent of the base capacity. Several labels use
 * their authored text as the format template and are overwritten with the result, so each fill
 * needs the original text still in place.
 */
using UnityEngine;
using TMPro;
using Utility;

public class WarehouseInfoDetailUI : MonoBehaviour, IActiveUIListener
{
	public TextMeshProUGUI tTongTran;
	public TextMeshProUGUI bonusTongTran;
	public TextMeshProUGUI tHero;
	public TextMeshProUGUI bonusHero;
	public TextMeshProUGUI buildingLevel;
	public TextMeshProUGUI bonusBuilding;
	public TextMeshProUGUI researchLevel;
	public TextMeshProUGUI bonusResearch;
	public TextMeshProUGUI valTotal;

	void Awake()
	{
		var infoDetailUI = GetComponent<BuildingInfoDetailUI>();
		infoDetailUI.RegisterActiveListener(this);
	}

	#region IActiveUIListener implementation

	public void OnStartUI(UIController controller)
	{
		ClientModel clientModel = GameFlow.Instance.ClientModel;
		var infoDetailUI = GetComponent<BuildingInfoDetailUI>();
		CastleModel castle = infoDetailUI.CastleData;
		// The warehouse is read from the Tree slot and the other hero from the TownHall slot. A
		// staff id of 0 or less means no hero is assigned.
		BuildingModel warehouse = castle.Buildings[(int)BuildingPosId.Tree];
		BuildingModel signal = castle.Buildings[(int)BuildingPosId.TownHall];

		HeroInfo heroSignalInfo = signal.Staff <= 0 ? null : HeroInfo.mapInfo[signal.Staff];
		HeroInfo heroWarehouseInfo = warehouse.Staff <= 0 ? null : HeroInfo.mapInfo[warehouse.Staff];

		long warehouseCapacity = DataHelper.SafeWarehouseBonus(castle);
		
		buildingLevel.text = string.Format(buildingLevel.text, warehouse.Level);
		bonusBuilding.text = StringHelper.FormatNumberDecimal(warehouseCapacity);

		int percent = DataHelper.ResourceTongTranBonus(castle, clientModel);
		// Bonus amounts are cut down to whole numbers, for example 20000 capacity at 15 percent
		// gives 3000.
		int value = (int)(warehouseCapacity * percent / 100f);
		bonusTongTran.text = string.Format(bonusTongTran.text, StringHelper.FormatNumber(value), percent);
		tTongTran.text = string.Format(tTongTran.text, (heroSignalInfo != null) ? UIHelper.HeroName(heroSignalInfo) : UIHelper.FuncHeroNone());

		percent = DataHelper.SafeGiamBaBonus(castle, clientModel);
		value = (int)(warehouseCapacity * percent / 100f);
		bonusHero.text = string.Format(bonusHero.text, StringHelper.FormatNumber(value), percent);
		tHero.text = string.Format(tHero.text, (heroWarehouseInfo != null) ? UIHelper.HeroName(heroWarehouseInfo) : UIHelper.FuncHeroNone());

		int researchLvl = GameFlow.Instance.ClientModel.ResearchLevel((int)ResearchPosId.WareHouse);
		// Research level 0 leaves the research label with its authored text.
		if (researchLvl > 0) {
			ResearchPosInfo researchInfo = ResearchPosInfo.mapInfo[(int)ResearchPosId.WareHouse];
			researchLevel.text = string.Format("{0} <color=#7195B0FF>(Lv.{1})</color>", researchInfo.Name, researchLvl);
		}
		int researchPercent = DataHelper.SafeResearchBonus(clientModel);
		value = (int)(warehouseCapacity * researchPercent / 100f);
		bonusResearch.text = string.Format("{0}<color=#00ff00>(+{1}%)</color>", value, researchPercent);

		// The total is computed on its own here, not by adding up the partial values shown above.
		long valueTotal = DataHelper.WarehouseSafeCastle(castle, clientModel, 1f);
		valTotal.text = StringHelper.FormatNumber(valueTotal);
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

	#endregion
}
