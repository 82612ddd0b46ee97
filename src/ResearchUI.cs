/*
 * Runs the research panel attached to a building UI: it fills two research slots from the client
 * game model and opens the related popups. In Awake it registers with the sibling BuildingUI for
 * active and refresh callbacks. Start and activate always rebuild the slots. Each refresh rebuilds
 * the slots, and the building UI, only when a cached model version has changed, then updates the
 * slot timers at most once per second.
 */
using UnityEngine;
using System;

public class ResearchUI: MonoBehaviour, IActiveUIListener, IRefreshUIListener {
	public ResearchSlot[] researchSlots;
	private BuildingUI buildingUI;
	/// <summary>
	/// Model versions seen at the last Refresh, compared in OnRefreshUI to detect changes.
	/// </summary>
	private int versionResearched;
	private int versionResearching;
	private int prevSec;

	public void ShowInfoDetail() {
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchInfoDetailUI>("UI/ResearchInfoDetailUI", delegate (ResearchInfoDetailUI infoUI) {
			infoUI.Show(buildingUI.CastleData, delegate() {
				GameUI.Instance.ReleaseUI(infoUI, true);
			});
		});
	}


	public void OnFactory() {
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", delegate (ResearchCategoriesUI farctoryUI) {
			farctoryUI.ShowTabFactory(delegate() {
				GameUI.Instance.ReleaseUI(farctoryUI, false);
			});
		});
	}

	public void OnArmy() {
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", delegate (ResearchCategoriesUI armyUI) {
			armyUI.ShowTabArmy(delegate() {
				GameUI.Instance.ReleaseUI(armyUI, false);
			});
		});
	}
	
	public void OnHero() {
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", delegate (ResearchCategoriesUI equipmentUI) {
			equipmentUI.ShowTabHero(delegate() {
				GameUI.Instance.ReleaseUI(equipmentUI, false);
			});
		});
	}

	public void OnTrangBi() {
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", delegate (ResearchCategoriesUI equipmentUI) {
			equipmentUI.ShowTabEquip(delegate() {
				GameUI.Instance.ReleaseUI(equipmentUI, false);
			});
		});
	}

	public void OnManagement() {
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", delegate (ResearchCategoriesUI farctoryUI) {
			farctoryUI.Show(delegate() {
				GameUI.Instance.ReleaseUI(farctoryUI, false);
			});
		});
	}
	
	public void ShowActiveVip() {
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<VipUI>("UI/VipUI", delegate (VipUI vipUI) {
			vipUI.Show(delegate() {
				GameUI.Instance.ReleaseUI(vipUI, true);
			});
		});
	}
	
	private void Refresh() {
		ClientModel clientModel = GameFlow.Instance.ClientModel;
		versionResearched = clientModel.GameModel.Researched.Version;
		versionResearching = clientModel.GameModel.Reseaching.Version;
		int numOfSlots = clientModel.GameModel.NumOfResearchSlots;
		var researchingIds = new System.Collections.Generic.List<int>();
		clientModel.FillResearchingIds(researchingIds);
		// The loop always covers two slots, so researchSlots needs at least two entries. Slots at
		// or past numOfSlots get -1, and open slots with no research get 0. Example: numOfSlots 1
		// with no research gives slot 0 Show(0,0) and slot 1 Show(-1,0).
		for (int i = 0; i < 2; i++) {
			if (i < numOfSlots) {
				// Only filled slots receive Refresh as a callback.
				if (i < researchingIds.Count)
					researchSlots[i].Show(researchingIds[i], clientModel.GameModel.Reseaching[researchingIds[i]], Refresh);
				else
					researchSlots[i].Show(0, 0, null);
			}
			else {
				researchSlots[i].Show(-1, 0, null);
			}
		}
		// Setting the second here keeps RefreshTimer from ticking again in the same second as a
		// rebuild.
		prevSec = (int)Time.time;
	}
	
	private void RefreshTimer() {
		int sec = (int)Time.time;
		// Time.time 12.4 and then 12.9 both truncate to 12, so the timers tick once; 13.0 ticks
		// again.
		if (sec != prevSec) {
			prevSec = sec;
			for (int i = 0; i < 2; i++) {
				researchSlots[i].RefreshProgressTimer();
			}
		}
	}
	
	private void Awake() {
		buildingUI = GetComponent<BuildingUI>();
		buildingUI.RegisterActiveListener(this);
		buildingUI.RegisterRefreshListener(this);
	}

	public void OnStartUI(UIController controller) {
		Refresh();
	}
	
	public void OnActiveUI(UIController controller) {
		Refresh();
	}
	
	public void OnDeactiveUI(UIController controller) {
	}
	
	public void OnRemoveUI(UIController controller) {
		// Cleared versions make the next refresh rebuild whenever a model version is nonzero.
		versionResearched = 0;
		versionResearching = 0;
	}
	
	public void OnRefreshUI(UIController controller) {
		if (versionResearched != GameFlow.Instance.ClientModel.GameModel.Researched.Version
			|| versionResearching != GameFlow.Instance.ClientModel.GameModel.Reseaching.Version) {
			Refresh();
			buildingUI.Refresh();
		}
		RefreshTimer();
	}
}
