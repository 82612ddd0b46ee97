/*
 * Shows a castle's population, popularity, hourly income and land split for the BuildingUI on the
 * same object, and opens the PhatChan dialog. Refresh(true) rewrites every field and records the
 * castle Version. Refresh(false) only recomputes total and free population, which depend on the
 * server clock. OnRefreshUI does a full refresh when the Version changes, and otherwise a
 * population-only refresh every CaldaRenSettings.RefreshDataRate seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class TuongPhuUI : MonoBehaviour, IActiveUIListener, IRefreshUIListener {
	public TextMeshProUGUI totalPop;
	public TextMeshProUGUI popularity;
	public GameObject btnPhatChan;
	public TextMeshProUGUI workers;
	public TextMeshProUGUI freePop;
	public TextMeshProUGUI popInc;
	public TextMeshProUGUI peasantInc;
	public TextMeshProUGUI goldInc;
	public TextMeshProUGUI foodInc;
	public TextMeshProUGUI totalLand;
	public TextMeshProUGUI emptyLand;
	public TextMeshProUGUI farmLand;
	public TextMeshProUGUI workshopLand;
	public TextMeshProUGUI houseLand;
	public TextMeshProUGUI trainingGroupLand;
	
	private BuildingUI buildingUI;
	private CastleModel castleData;
	private int versionCastle;
	private float nextRefreshDataTime;
	
	public void PhatChan() {
		// Builds a separate list of the current heroes before the dialog opens.
		List<HeroModel> listHeroes = new List<HeroModel>(GameFlow.Instance.ClientModel.UserHeroes.Heroes.Dictionary.Values);
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<PhatChanUI>("UI/PhatChanUI", phatchanUI => {
			phatchanUI.Show(listHeroes, buildingUI.CastleData.Popularity, buildingUI.CastleData, 
				(inc, heroId) => {
				// Sends the castle id with the chosen amount and hero. On success the dialog
				// closes and the panel does a full refresh.
				GameFlow.Instance.NET_PhatChan(buildingUI.CastleData.Id, inc, heroId, success => {
					if (success) {
						phatchanUI.Close();
						Refresh(true);
					}
				});
				}, () => {
					GameUI.Instance.ReleaseUI(phatchanUI);
				});
		});
	}
	
	private void Refresh(bool versionUpdate) {
		// Both kinds of refresh reset this timer, so a full refresh also postpones the next
		// population-only one.
		nextRefreshDataTime = Time.time + CaldaRenSettings.RefreshDataRate;
		
		ClientModel client = GameFlow.Instance.ClientModel;
		// Population is evaluated at ServerNow, which is why it is recomputed on a timer even when
		// the castle Version is unchanged.
		long pop = buildingUI.CastleData.RealPop(ClientModel.ServerNow, client);
		long freePop = buildingUI.CastleData.RealFreePop(ClientModel.ServerNow, client);
		castleData = buildingUI.CastleData;
		
		if (versionUpdate) {
			versionCastle = buildingUI.CastleData.Version;
			popularity.text = buildingUI.CastleData.Popularity.ToString();
			popularity.color = UIHelper.PopularityColor(buildingUI.CastleData.Popularity);
			// The PhatChan button appears only while popularity is below 100.
			btnPhatChan.SetActive(buildingUI.CastleData.Popularity < 100);
			
			workers.text = Utility.StringHelper.FormatNumber(buildingUI.CastleData.Workers());
			popInc.text = "+" + Utility.StringHelper.FormatNumber(DataHelper.PopPerHour(buildingUI.CastleData, client)) + "/h";
			peasantInc.text = "+" + Utility.StringHelper.FormatNumber(DataHelper.PeasantPerHour(buildingUI.CastleData, client)) + "/h";
			goldInc.text = "+" + Utility.StringHelper.FormatNumber(DataHelper.GoldPerHour(buildingUI.CastleData, client)) + "/h";
			foodInc.text = "+" + Utility.StringHelper.FormatNumber(DataHelper.FoodPerHour(buildingUI.CastleData, client)) + "/h";
			totalLand.text = Utility.StringHelper.FormatNumber(buildingUI.CastleData.LandTotal);
			emptyLand.text = Utility.StringHelper.FormatNumber(buildingUI.CastleData.LandWaste);
			farmLand.text = Utility.StringHelper.FormatNumber(buildingUI.CastleData.LandFarm);
			workshopLand.text = Utility.StringHelper.FormatNumber(buildingUI.CastleData.LandWorkshop);
			houseLand.text = Utility.StringHelper.FormatNumber(buildingUI.CastleData.LandPresident);
			trainingGroupLand.text = Utility.StringHelper.FormatNumber(buildingUI.CastleData.LandTrainingGroup);
		}
		
		totalPop.text = Utility.StringHelper.FormatNumber(pop);
		this.freePop.text = Utility.StringHelper.FormatNumber(freePop);
	}
	
	void Awake() {
		buildingUI = GetComponent<BuildingUI>();
		buildingUI.RegisterActiveListener(this);
		buildingUI.RegisterRefreshListener(this);
	}

	public void OnStartUI(UIController controller) {
		Refresh(true);
	}

	public void OnActiveUI(UIController controller) {
		if (castleData != buildingUI.CastleData && buildingUI.CastleData != null) {
			Refresh(true);
		}
	}

	public void OnDeactiveUI(UIController controller) {
	}
	 
	public void OnRemoveUI(UIController controller) {
		// With the cache cleared, the castle comparison in OnActiveUI no longer matches, so the
		// next activation with a castle redraws everything.
		castleData = null;
		versionCastle = 0;
	}
	
	public void OnRefreshUI(UIController controller) {
		if (versionCastle != buildingUI.CastleData.Version) {
			Refresh(true);
		} else if (nextRefreshDataTime < Time.time) {
			Refresh(false);
		}
	}
}
