/*
 * Runs the dialog for recruiting one soldier type. Show stores the castle and the base range,
 * fills the hero list, then selects the tab for the requested type; selecting a tab runs ShowTab,
 * which resets the hero choice through ShowAssignHero. ShowAssignHero computes the recruit limit
 * and a default amount. The slider and the text field both edit currentSoldiers, and Refresh
 * redraws the remaining stocks and the costs after each change. Confirm checks turns and food
 * before it passes the soldier id, the count and the hero id to the caller, and OnUIRefresh
 * redraws the recruit countdown when the second changes.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class BarrackRecruitSoldierUI : UIController, HeroSelectListDelegate {

	[Header("Tabs")]
	public UnityEngine.UI.Toggle[] toggles;

	/// <summary>
	/// Parallel to toggles: entry i is shown while soldier type i + 2 has level 0.
	/// </summary>
	public GameObject[] objLocks;

	[Header("Infos")]
	public TextMeshProUGUI title;

	public TextMeshProUGUI materialName;
	public Image materialIcon;

	public TextMeshProUGUI soldierName;
	public Image soldierIcon;

	public TextMeshProUGUI shiedls;
	public TextMeshProUGUI peasants;
	public TMP_InputField inputLand;

	public GameObject objBtnRecruit;
	public TextMeshProUGUI recruitTimer;

	public TextMeshProUGUI maxSoldiers;
	public Slider slider;
	public TextMeshProUGUI totalSoldiers;

	public TextMeshProUGUI foodCost;
	public TextMeshProUGUI costTime;

	public HeroAssignDetail heroExecute;

	public HeroSelectList heroSelectList;

	/// <summary>
	/// Indexed by soldierType - 2, so the first sprite belongs to type 2.
	/// </summary>
	public List<Sprite> materialIcons;
	public List<Sprite> soldierIcons;

	/// <summary>
	/// Hero list index chosen in ShowAssignHero; -1 means no hero is chosen.
	/// </summary>
	int currentSelectedIdx;
	Action<int, int, int> _onConfirm;

	DialogAnim dialogAnim;
	/// <summary>
	/// Set to true just before this class writes the slider or the text field itself, so that the
	/// change callback this causes only clears the flag and returns. Refresh clears both flags.
	/// </summary>
	bool validatedSliderValue, validatedInputValue;
	/// <summary>
	/// Whole seconds of Time.time at the last timer redraw, compared in OnUIRefresh.
	/// </summary>
	long prevSec;

	/// <summary>
	/// Server timestamp at which the current recruitment of this type ends, taken from MoBinhPack.
	/// </summary>
	int _recruitTime;
	bool runningTimer;

	//INPUT
	long numShields;
	long numPeasants;
	long numInfantries;

	long maxUsableSoldiers; //SoldierInfo unit, number shield, number peasant
	long barrackRange; //Moi doi, doi ngu

	/// <summary>
	/// (barrackRange + hero bonus) / soldierInfo.Unit; the slider shows currentSoldiers as a
	/// fraction of this value.
	/// </summary>
	long adjustRange;
	long currentSoldiers;
	CastleModel castleData;
	SoldierInfo soldierInfo;

	/// <summary>
	/// Caches the dialog animation used by Show and Close, and registers the hero list as an active
	/// listener of this controller.
	/// </summary>
	void Awake () {
		dialogAnim = GetComponent<DialogAnim> ();
		RegisterActiveListener (heroSelectList);
	}

	/// <summary>
	/// The hero list is filled before the tab is selected because ShowTab ends in ShowAssignHero,
	/// which reads heroSelectList.GetHero.
	/// </summary>
	public void Show (int type, long barrack_range, CastleModel castle, Action<int, int, int> onConfirm, Action onClose) {
		_onConfirm = onConfirm;

		dialogAnim.PlayShow (onClose);

		castleData = castle;
		barrackRange = barrack_range;

		heroSelectList.selectDelegate = this;

		ClientModel clientModel = GameFlow.Instance.ClientModel;
		List<HeroModel> employ_heroes = new List<HeroModel> (clientModel.UserHeroes.Heroes.Dictionary.Values);
		heroSelectList.Show (employ_heroes, 5, false, false);

		// Soldier types start at 2, so type 4 selects toggle 2. A Unity Toggle raises no change
		// event when isOn is set to the value it already has, so an already-on tab gets
		// OnTabChanged called directly.
		int toggleIdx = type - 2;
		for (int i = 0; i < toggles.Length; i++) {
			if (i == toggleIdx) {
				if (toggles[i].isOn)
					OnTabChanged (toggles[i]);
				else
					toggles[i].isOn = true;
				break;
			}
		}

		// This lock pass runs after the tab is chosen, so it sets interactable and the lock
		// overlay but does not stop Show from opening a locked type.
		PackSoldierLevel soldierLevel = clientModel.BattleData.SoldierLevel;
		for (int i = 0; i < toggles.Length; i++) {
			bool isUnlocked = soldierLevel[i + 2] > 0;
			toggles[i].interactable = isUnlocked;
			objLocks[i].SetActive (!isUnlocked);
		}
	}

	/// <summary>
	/// Called after a recruit or a skip succeeds. It reloads the heroes, whose job states may have
	/// changed, and reruns ShowTab, which clears the hero choice.
	/// </summary>
	public void RefreshCurrent (int type) {
		List<HeroModel> employ_heroes = new List<HeroModel> (GameFlow.Instance.ClientModel.UserHeroes.Heroes.Dictionary.Values);
		heroSelectList.Show (employ_heroes, 5, false, false);
		ShowTab (type);
	}

	/// <summary>
	/// When the tab turns on, the toggle's position i in toggles maps back to soldier type i + 2
	/// for ShowTab. When it turns off, only its sprite and text colour change.
	/// </summary>
	public void OnTabChanged (UnityEngine.UI.Toggle toggle) {
		if (toggle.isOn) {
			toggle.image.sprite = toggle.spriteState.highlightedSprite;
			toggle.image.SetNativeSize ();
			toggle.GetComponentInChildren<TextMeshProUGUI> ().color = CaldaRenAssets.ColorTabOn;

			for (int i = 0; i < toggles.Length; i++) {
				if (toggle == toggles[i]) {
					ShowTab (i + 2);
					break;
				}
			}
		} else {
			toggle.image.sprite = toggle.spriteState.disabledSprite;
			toggle.image.SetNativeSize ();
			toggle.GetComponentInChildren<TextMeshProUGUI> ().color = CaldaRenAssets.ColorTabOff;
		}
	}

	public void OnTogglePointerEnter (UnityEngine.UI.Toggle toggle) {
		toggle.GetComponentInChildren<TextMeshProUGUI> ().color = CaldaRenAssets.ColorTabOn;
	}

	public void OnTogglePointerExit (UnityEngine.UI.Toggle toggle) {
		// Restores the colour that matches the tab's current on or off state.
		toggle.GetComponentInChildren<TextMeshProUGUI> ().color = toggle.isOn ? CaldaRenAssets.ColorTabOn : CaldaRenAssets.ColorTabOff;
	}

	/// <summary>
	/// Stops at the first failed check, turns first and then food. A missing hero is sent as id 0,
	/// and the count is narrowed to int.
	/// </summary>
	public void Confirm () {
		ClientModel clientModel = GameFlow.Instance.ClientModel;

		int soldierTurns = DataHelper.TurnToRecruitSoldiers (currentSoldiers, adjustRange);
		int curTurns = clientModel.RealTurns ();
		if (UIHelper.CheckRequireTurn (soldierTurns , curTurns) == false)
			return;

		long requireFood = DataHelper.FoodCostRecruitSoldiers (currentSoldiers, soldierInfo, clientModel);
		long curFood = clientModel.RealFood ();
		if (UIHelper.CheckRequireFood (requireFood, curFood) == false)
			return;

		HeroModel hero = heroSelectList.GetHero (currentSelectedIdx);

		_onConfirm (soldierInfo.id, (int) currentSoldiers, hero != null ? hero.Id : 0);
	}

	/// <summary>
	/// Seconds left are the end timestamp minus server time. They are priced with the same cash
	/// formula used for skipping building upgrades. Only a successful server reply reloads the tab
	/// and closes the confirm box.
	/// </summary>
	public void SkipMobinh () {
		int type = soldierInfo.id;

		int leftTime = (int) (GameFlow.Instance.ClientModel.GameModel.MoBinhPack [type] - ClientModel.ServerNow);

		int cash = DataHelper.CashToSkipUpgradeBuilding (leftTime);
		GameUI.Instance.ShowConfirmCash (TextData.getClientText (119), TextData.getClientText (121), cash, null, (confirmUI) => {
			GameFlow.Instance.NET_SkipMobinhTime (type, cash, (success) => {
				if (success) {
					RefreshCurrent (type);
					confirmUI.Close ();
				}
			});
		});
	}

	public void Close () {
		dialogAnim.Close ();
	}

	#region HeroSelectListDelegate

	public void SelectHeroCell (HeroSelectCell selectCell) {
		ShowAssignHero (selectCell.Index);
	}

	/// <summary>
	/// A hero counts as busy only with a job id above 0 whose timer has time left.
	/// </summary>
	public bool IsHeroBusy (HeroModel hero) {
		return hero != null && hero.Job.Id > 0 && hero.Job.FinishedTimer (ClientModel.ServerNow) > 0;
	}

	#endregion

	#region Mo Binh
	public void ShowInputLand () {
		inputLand.ActivateInputField ();
	}

	/// <summary>
	/// Turns the slider fraction into a count, rounding up and capping at maxUsableSoldiers.
	/// Example: adjustRange 250 and value 0.5 give 125; with a cap of 100 the count becomes 100 and
	/// the slider snaps back to 0.4.
	/// </summary>
	public void OnSliderValueChanged () {
		if (validatedSliderValue) {
			validatedSliderValue = false;
			return;
		}

		currentSoldiers = (long) Mathf.Ceil (slider.value * adjustRange);
		currentSoldiers = (long) Mathf.Min (currentSoldiers, maxUsableSoldiers);

		slider.value = (float)currentSoldiers / adjustRange;

		Refresh ();
	}

	/// <summary>
	/// Removes "," and "." group separators so text such as "1,200" parses as 1200. Text that fails
	/// to parse leaves num at 0. The result is clamped to 0..maxUsableSoldiers.
	/// </summary>
	public void OnInputLandValueChanged () {
		if (validatedInputValue) {
			validatedInputValue = false;
			return;
		}

		//unvalidate slider value
		validatedSliderValue = true;
		validatedInputValue = true;

		long num = 0;
		string numStr = inputLand.text.Replace (",", string.Empty);
		numStr = numStr.Replace (".", string.Empty);

		long.TryParse (numStr, out num);
		currentSoldiers = (long)Mathf.Clamp (num, 0, maxUsableSoldiers);

		slider.value = (float)currentSoldiers / adjustRange;

		Refresh ();
	}

	#endregion

	#region private

	/// <summary>
	/// Loads the stocks for the type (shields from RealSoldierEquipments, peasants, soldiers
	/// already owned) and its SoldierInfo. It then fills the labels and the timer and resets to no
	/// hero, which recomputes every limit.
	/// </summary>
	void ShowTab (int soldierType) {
		ClientModel clientModel = GameFlow.Instance.ClientModel;

		numShields = clientModel.RealSoldierEquipments (soldierType);
		numPeasants = clientModel.RealPeasants ();
		numInfantries = clientModel.GameModel.SoldiersPack [soldierType];
		soldierInfo = SoldierInfo.mapInfo [soldierType];

		title.text = string.Format ("{0} {1}", TextData.getClientText (78), soldierInfo.Name.ToUpper ());

		materialName.text = ResourceTypeInfo.mapInfo [soldierInfo.MaterialType].Name;
		materialIcon.sprite = materialIcons [soldierType - 2];

		soldierIcon.sprite = UIHelper.GetSoldierIcon (soldierType);
		soldierName.text = soldierInfo.Name;

		_recruitTime = clientModel.GameModel.MoBinhPack [soldierType];
		RefreshTimer ();		

		ShowAssignHero (-1);
	}

	/// <summary>
	/// Example: barrackRange 900 and a hero bonus of 100 with Unit 10 give adjustRange 100; with 80
	/// shields and 500 peasants (500 / 10 = 50), maxUsableSoldiers is 50.
	/// </summary>
	void ShowAssignHero (int index) {
		currentSelectedIdx = index;

		HeroModel hero = heroSelectList.GetHero (currentSelectedIdx);

		heroExecute.ShowHero (hero);

		long adjust_moi_doi = barrackRange + DataHelper.MaxRecruitSoldiersOfHero (hero, castleData);
		adjustRange = (long) Mathf.Floor (adjust_moi_doi / soldierInfo.Unit);

		//max num_soldier
		maxUsableSoldiers = (long) Mathf.Floor (Mathf.Min (adjustRange, numShields, numPeasants / soldierInfo.Unit));

		maxSoldiers.text = "+" + StringHelper.FormatNumber (adjustRange);

		validatedInputValue = true;
		validatedSliderValue = true;
		// Without a hero the slider is locked and the count stays 0. With a hero the count starts
		// at the maximum and is then lowered to what the current turns allow, and then to what the
		// current food allows.
		slider.interactable = hero != null;

		currentSoldiers = 0;
		if (hero != null) {
			currentSoldiers = maxUsableSoldiers;

			ClientModel clientModel = GameFlow.Instance.ClientModel;

			int requireTurns = DataHelper.TurnToRecruitSoldiers (currentSoldiers, adjustRange);
			int cur_turns = clientModel.RealTurns ();
			if (requireTurns > cur_turns) {
				currentSoldiers = DataHelper.NumRecruitSoldiersFromTurns (cur_turns, adjustRange);
			}

			long requireFood = DataHelper.FoodCostRecruitSoldiers (currentSoldiers, soldierInfo, clientModel);
			long curFood = clientModel.RealFood ();
			if (requireFood > curFood) {
				currentSoldiers = DataHelper.NumRecruitSoldiersFromFood (curFood, soldierInfo, clientModel);
			}
		}

		slider.value = (float)currentSoldiers / adjustRange;
		Refresh ();
	}

	/// <summary>
	/// Shows the stocks left after this recruit. Example: 80 shields, 500 peasants, Unit 10 and
	/// count 50 leave 30 shields and 0 peasants.
	/// </summary>
	void Refresh () {
		shiedls.text = StringHelper.FormatNumber (numShields - currentSoldiers);
		peasants.text = StringHelper.FormatNumber (numPeasants - currentSoldiers * soldierInfo.Unit);
		inputLand.text = string.Format ("{0}", StringHelper.FormatNumber (currentSoldiers));

		// Cleared here so that the next slider or text change made by the user is processed.
		validatedSliderValue = false;
		validatedInputValue = false;

		ClientModel clientModel = GameFlow.Instance.ClientModel;

		UIHelper.SetCost (DataHelper.TurnToRecruitSoldiers (currentSoldiers, adjustRange), clientModel.RealTurns (), costTime);
		UIHelper.SetCost (DataHelper.FoodCostRecruitSoldiers (currentSoldiers, soldierInfo, clientModel), clientModel.RealFood (), foodCost);

		totalSoldiers.text = StringHelper.FormatNumber (currentSoldiers + numInfantries);
	}
	#endregion

	#region Timer
	/// <summary>
	/// While the end timestamp is still ahead, the countdown container is shown and the recruit
	/// button is hidden; otherwise the opposite.
	/// </summary>
	void RefreshTimer () {
		prevSec = (long)Time.time;

		int leftSeconds = (int)(_recruitTime - ClientModel.ServerNow);

		runningTimer = leftSeconds > 0;
		recruitTimer.transform.parent.gameObject.SetActive (runningTimer);
		objBtnRecruit.SetActive (!runningTimer);
		if (runningTimer)
			recruitTimer.text = UIHelper.RunningTimer (leftSeconds);
	}
	#endregion

	/// <summary>
	/// Redraws the countdown only when the whole-second value of Time.time changes, so about once
	/// per second however often this is called.
	/// </summary>
	public override void OnUIRefresh () {
		long curSec = (long)Time.time;
		if (curSec != prevSec) {
			RefreshTimer ();
		}
	}
}
