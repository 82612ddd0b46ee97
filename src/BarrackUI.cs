/*
 * Drives the barrack panel that sits on the same object as a BuildingUI and receives that
 * controller's start, active and refresh callbacks. It has two tabs: per-type soldier cells with
 * recruit and skip actions, and a morale bar with its training action. ChieuMo sends a locked type
 * to the research screen and otherwise opens BarrackRecruitSoldierUI, whose server callback
 * refreshes this panel and the dialog. OnRefreshUI compares stored version numbers so it redraws
 * only the data that changed, and it ticks the running cell timers once per second.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class BarrackUI : MonoBehaviour, IActiveUIListener, IRefreshUIListener {
	//Moi doi
	public UIGroup objTabMobinh;
	//Tab luyen binh
	public UIGroup objTabLuyenbinh;
	public TextMeshProUGUI luyenbinh;
	//Tab
	public UnityEngine.UI.Toggle toggleMobinh;
	public UnityEngine.UI.Toggle toggleLuyenbinh;

	public UnityEngine.Color colorTabOn;
	public UnityEngine.Color colorTabOff;

	//Soldier cells
	public BarrackSoldierCell[] soldierCells;

	//Thanh khi
	public Slider slider;
	public TextMeshProUGUI nhiethuyet;

	BuildingUI buildingUI;

	/// <summary>
	/// Last seen Version values of the castle and the soldier levels.
	/// </summary>
	int versionCastle;
	int versionLevelSoldiers;

	long prevSec;
	/// <summary>
	/// Tab group that is shown; it is null until a tab is chosen, and OnStartUI uses null to open
	/// the recruit tab by default.
	/// </summary>
	UIGroup activeGroup;

	#region MoBinhUI
	public void ShowTabChieuMo () {
		ShowTab (toggleMobinh);
		RefreshMoBinh ();
	}

	public void ShowTabLuyenBinh () {
		ShowTab (toggleLuyenbinh);
		RefreshLuyenBinh ();
	}

	public void OnTabChanged (UnityEngine.UI.Toggle toggle) {
		if (toggle.isOn) {
			toggle.image.sprite = toggle.spriteState.highlightedSprite;
			toggle.image.SetNativeSize ();
			toggle.GetComponentInChildren<TextMeshProUGUI> ().color = colorTabOn;

			// Exactly one group is switched on, and the one shown is kept so that OnActiveUI and
			// OnDeactiveUI can toggle it.
			objTabMobinh.Switch (toggle == toggleMobinh);
			objTabLuyenbinh.Switch (toggle == toggleLuyenbinh);
			if (toggle == toggleMobinh)
				activeGroup = objTabMobinh;
			else
				activeGroup = objTabLuyenbinh;
		} else {
			toggle.image.sprite = toggle.spriteState.disabledSprite;
			toggle.image.SetNativeSize ();
			toggle.GetComponentInChildren<TextMeshProUGUI> ().color = colorTabOff;
		}
	}

	public void OnTogglePointerEnter (UnityEngine.UI.Toggle toggle) {
		toggle.GetComponentInChildren<TextMeshProUGUI> ().color = colorTabOn;
	}

	public void OnTogglePointerExit (UnityEngine.UI.Toggle toggle) {
		toggle.GetComponentInChildren<TextMeshProUGUI> ().color = toggle.isOn ? colorTabOn : colorTabOff;
	}

	/// <summary>
	/// A level of 0 means the type is not researched. The message's action opens the research
	/// screen on its army tab, and closing that screen releases it and cancels the message.
	/// </summary>
	public void ChieuMo (int type) {
		ClientModel clientModel = GameFlow.Instance.ClientModel;

		PackSoldierLevel soldierLevel = clientModel.BattleData.SoldierLevel;
		if (soldierLevel [type] == 0) {
			GameUI.Instance.ShowMessageAction (TextData.getClientText (78) + " - " + SoldierInfo.mapInfo [type].Name.ToUpper (), TextData.getClientText (369), (messageUI) => {
				messageUI.SetNameActions (TextData.getClientText (118));
			}, (actionUI, idx) => {
				GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI> ("UI/ResearchCategoriesUI", (researchCategoryUI) => {
					researchCategoryUI.ShowTabArmy (() => {
						GameUI.Instance.ReleaseUI (researchCategoryUI, false);
						actionUI.Cancel ();
					});
				});
			});
			return;
		}

		long barrackRange = DataHelper.MoBinhSoliders (buildingUI.CastleData, clientModel);
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BarrackRecruitSoldierUI> ("UI/BarrackRecruitSoldierUI", ((recruitUI) => {
			// On server success both tabs are redrawn, and the dialog stays open while
			// RefreshCurrent reloads it for the recruited type.
			recruitUI.Show (type, barrackRange, buildingUI.CastleData, ((soldierType, soliders, heroId) => {
				GameFlow.Instance.NET_MoBinh (soldierType, soliders, heroId, (success) => {
					if (success) {
						RefreshMoBinh ();
						RefreshLuyenBinh ();

						recruitUI.RefreshCurrent (soldierType);
					}
				});
			}), () => {
				GameUI.Instance.ReleaseUI (recruitUI, true);
			});
		}));
	}

	/// <summary>
	/// Same pricing as the dialog's skip: seconds left are turned into cash, and only a successful
	/// reply redraws the cells and closes the confirm box.
	/// </summary>
	public void SkipMobinh (int type) {
		int leftTime = (int) (GameFlow.Instance.ClientModel.GameModel.MoBinhPack [type] - ClientModel.ServerNow);

		int cash = DataHelper.CashToSkipUpgradeBuilding (leftTime);
		GameUI.Instance.ShowConfirmCash (TextData.getClientText (119), TextData.getClientText (121), cash, null, (confirmUI) => {
			GameFlow.Instance.NET_SkipMobinhTime (type, cash, (success) => {
				if (success) {
					RefreshMoBinh ();
					confirmUI.Close ();
				}
			});
		});
	}
	#endregion

	#region LuyenBinhUI
	/// <summary>
	/// At 100 morale or more, only a message is shown. Otherwise the dialog gets the current morale
	/// and the per-training gain from LuyenBinhNhietHuyet.
	/// </summary>
	public void LuyenBinh () {
		GameModel gameModel = GameFlow.Instance.ClientModel.GameModel;
		if (gameModel.NhietHuyet >= 100) {
			GameUI.Instance.ShowMessage (TextData.getClientText (64), TextData.getClientText (65), (Action<MessageUI>) null);
		} else {
			int barrackRange = DataHelper.LuyenBinhNhietHuyet (buildingUI.CastleData, GameFlow.Instance.ClientModel);
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync <BarrackIncreaseMoraleUI>("UI/BarrackIncreaseMoraleUI", ((moraleUI)=> {
				moraleUI.Show (gameModel.NhietHuyet, barrackRange, buildingUI.CastleData, (num, heroId) => {
					GameFlow.Instance.NET_LuyenBinh (num, heroId, (success) => {
						if (success) {
							RefreshLuyenBinh ();
							moraleUI.Close ();
						}
					});
				}, () => {
					GameUI.Instance.ReleaseUI (moraleUI, true);
				});
			}));
		}
	}
	#endregion

	#region private
	/// <summary>
	/// Setting isOn to its current value raises no change event, so an already-on toggle gets
	/// OnTabChanged called directly.
	/// </summary>
	void ShowTab (UnityEngine.UI.Toggle toggle) {
		if (toggle.isOn) {
			OnTabChanged (toggle);
		} else {
			toggle.isOn = true;
		}
	}

	void RefreshBarrackInfo () {
		versionCastle = buildingUI.CastleData.Version;
		luyenbinh.text = "+" + DataHelper.LuyenBinhNhietHuyet (buildingUI.CastleData, GameFlow.Instance.ClientModel);
	}

	/// <summary>
	/// A research timestamp is looked up only for a type with level 0 or less that is being
	/// researched. Storing the level Version stops OnRefreshUI from repeating this until the levels
	/// change.
	/// </summary>
	void RefreshMoBinh () {
		GameModel gameModel = GameFlow.Instance.ClientModel.GameModel;

		PackSoldierLevel soldierLevel = GameFlow.Instance.ClientModel.BattleData.SoldierLevel;
		versionLevelSoldiers = soldierLevel.Version;

		foreach (BarrackSoldierCell cell in soldierCells) {
			int researchTime = 0; 
			if (soldierLevel [cell.soldierType] <= 0) { //Haven't researched yet
				if (GameFlow.Instance.ClientModel.IsResearching (cell.researchId)) //Is researching 
					researchTime = gameModel.Reseaching[cell.researchId];
			}
			cell.Show (gameModel.SoldiersPack [cell.soldierType], soldierLevel [cell.soldierType], gameModel.MoBinhPack [cell.soldierType], researchTime
				, () => RefreshMoBinh()
				);
		}

		prevSec = (long)Time.time;
	}

	void RefreshLuyenBinh () {
		int morale = GameFlow.Instance.ClientModel.GameModel.NhietHuyet;
		nhiethuyet.text = morale.ToString ();
		// Morale runs on a 0..100 scale, so 75 fills the slider to 0.75.
		slider.value = morale / 100f;
	}

	/// <summary>
	/// Only cells whose timer is running are redrawn. A cell whose timer reaches 0 drops out until
	/// RefreshMoBinh shows it again.
	/// </summary>
	void RefreshAllTimers () {
		prevSec = (long) Time.time;

		foreach (BarrackSoldierCell cell in soldierCells) {
			if (cell.RunningTimer) {
				cell.RefreshTimer ();
			}
		}
	}
	#endregion

	void Show () {
		RefreshBarrackInfo ();
	}

	#region UIController

	void Awake () {
		buildingUI = GetComponent<BuildingUI> ();
		buildingUI.RegisterActiveListener (this);
		buildingUI.RegisterRefreshListener (this);
	}

	public void OnStartUI (UIController controller) {
		RefreshBarrackInfo ();

		if (activeGroup == null)
			ShowTab (toggleMobinh);

		RefreshLuyenBinh ();
	}

	public void OnActiveUI (UIController controller) {
		if (activeGroup != null) {
			activeGroup.Switch (true);
		}
	}

	public void OnDeactiveUI (UIController controller) {
		activeGroup.Switch (false);
	}

	/// <summary>
	/// The versions are zeroed and the tab is cleared, so a later start reopens the recruit tab and
	/// a later refresh redraws unless a model version is itself 0.
	/// </summary>
	public void OnRemoveUI (UIController controller) {
		versionCastle = 0;
		versionLevelSoldiers = 0;
		activeGroup = null;
	}

	public void OnRefreshUI (UIController controller) {
		if (versionCastle != buildingUI.CastleData.Version) {
			RefreshBarrackInfo ();
		}

		if (GameFlow.Instance.ClientModel.BattleData.SoldierLevel.Version != versionLevelSoldiers) {
			RefreshMoBinh ();
		}

		long curSec = (long)Time.time;
		if (curSec != prevSec) {
			RefreshAllTimers ();
		}
	}
	#endregion
}
