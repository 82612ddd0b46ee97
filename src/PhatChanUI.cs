/*
 * A dialog for picking a hero and how many popularity points to add to a castle, up to a total of
 * 100. A slider and a text field both set the amount; each handler clamps it, mirrors it into the
 * other control and calls Refresh. Refresh updates the total and the turn and food costs. When a
 * hero is chosen, Confirm checks turns and food before passing the amount and hero id (0 if none)
 * to the callback given to Show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;

public class PhatChanUI  : UIController, HeroSelectListDelegate {
	public TextMeshProUGUI morale;
	public TMP_InputField inputPopularity;
	public TextMeshProUGUI maxPopularityRange;
	public Slider slider;
		
	public TextMeshProUGUI costTime;
	public TextMeshProUGUI costFood;

	public HeroAssignDetail heroExecute;
	public HeroSelectList heroSelectList;

	int currentSelectedIdx;

	Action<int, int> _onConfirm;

	DialogAnim dialogAnim;

	//PRIVATES
	bool validatedSliderValue = false;
	bool validatedInputValue = false;
	
	int numPopularity;
	int maxUsablePopularity;
	int adjustRange;
	int currentPopularity;
	
	CastleModel castleData; //Đối tượng lãnh địa đang tương tác
		
	//PUBLIC
	//================================================================================================
	//DDMM: Show UI
	//================================================================================================
	public void Show(List<HeroModel> heroes, int popularity, CastleModel castle, Action<int, int> onConfirm, Action onClose) {
		_onConfirm = onConfirm;
		
		dialogAnim.PlayShow(onClose);
		
		//Đỗ data
		castleData = castle;
		numPopularity = popularity;
		heroSelectList.selectDelegate = this;
		heroSelectList.Show(heroes, 4, false, false);
		// Starts from index -1, with the amount reset to 0.
		ShowAssignHero(-1); //Show trống
	}

	//DDMM: Confirm button
	public void Confirm() {
		HeroModel hero = heroSelectList.GetHero(currentSelectedIdx);
		
		if(hero != null) {
			//1. Thời gian
			int requireTurn = DataHelper.TurnToIncreasePopularity(currentPopularity);
			int currentTurn = GameFlow.Instance.ClientModel.RealTurns();
			// A failed turn or food check returns without calling the callback.
			if(!UIHelper.CheckRequireTurn(requireTurn, currentTurn)) {
				return;
			}
			//2. Lương thực
			long resultCostFood = (long)(DataHelper.FoodCostIncreasePoppularity(castleData, GameFlow.Instance.ClientModel) * (1 - DataHelper.PopularityEffectCostFoodOfHero(hero)));
			// Food per point is the castle's base cost reduced by the hero's fraction. For
			// example, a base of 200 and an effect of 0.25 give 150 per point, so 10 points cost
			// 1500. Refresh uses the same formula, so the shown cost matches this check.
			long tempCostFood = currentPopularity * resultCostFood;

			long currentFood = GameFlow.Instance.ClientModel.RealFood();
			if (!UIHelper.CheckRequireFood(tempCostFood, currentFood)) { //so sánh đơn giản
				return;
			}
			//===========================================================================
		}
		
		// Without a hero, no cost check runs and hero id 0 is sent.
		_onConfirm(currentPopularity, hero != null ? hero.Id : 0);
	}

	public void Close() {
		dialogAnim.Close();
	}

	//HeroSelectListDelegate
	public void SelectHeroCell(HeroSelectCell selectCell) {
		ShowAssignHero(selectCell.Index);
	}

	//HeroSelectListDelegate
	public bool IsHeroBusy(HeroModel hero) {
		// A hero counts as busy when it has a job (id above 0) whose timer has not yet finished at
		// server time.
		return hero != null && hero.Job.Id > 0 && hero.Job.FinishedTimer(ClientModel.ServerNow) > 0;
	}

	//========== Khi click vào trường nhập giá trị cụ thể
	public void ShowInputPopularity() {
		inputPopularity.ActivateInputField();
	}

	#region SLIDER
	//SLIDER - Acspect 1
	public void OnSliderValueChanged() {
		if(validatedSliderValue) {
			validatedSliderValue = false;
			return;
		}
		// The slider's 0..1 value is scaled to points and rounded up; e.g. 0.5 with a range of 30
		// gives 15. The slider is then snapped back to 15/30, so it only rests on whole points.
		currentPopularity = Mathf.CeilToInt (slider.value * adjustRange);
		currentPopularity = Mathf.Min(currentPopularity, maxUsablePopularity);

		slider.value = (float)currentPopularity / adjustRange;
		Refresh();
	}

	//SLIDER - Acspect 2
	public void OnInputLandValueChanged() {
		if(validatedInputValue) {
			validatedInputValue = false;
			return;
		}
		// Both flags are set before the slider and the text are written, so the change events
		// those writes raise are skipped.
		validatedSliderValue = true;
		validatedInputValue = true;
		
		int numDiff = 0;
		// "," and "." separators are stripped before parsing. Text that still fails to parse gives
		// 0, and the result is clamped to 0..maxUsablePopularity.
		string popularityText = inputPopularity.text.Replace(",", string.Empty);
		popularityText = popularityText.Replace(".", string.Empty);
		int.TryParse(popularityText, out numDiff);
		currentPopularity = Mathf.Clamp(numDiff, 0, maxUsablePopularity); 

		slider.value = (float)currentPopularity / (float)adjustRange;
		Refresh();
	}
	#endregion
	//End - SLIDER
	
	void ShowAssignHero(int index) { //Khi chọn hero
		currentSelectedIdx = index;

		HeroModel hero = heroSelectList.GetHero(currentSelectedIdx);
		heroExecute.ShowHero(hero);
			
		//CALC Pop
		adjustRange = 100 - numPopularity;
		maxUsablePopularity = adjustRange;
		maxPopularityRange.text = "+" + StringHelper.FormatNumber(adjustRange);

		validatedInputValue = true;
		validatedSliderValue = true;
		currentPopularity = 0;
		
		// The slider stays locked until a hero is chosen.
		slider.interactable = !(hero == null);
					
		slider.value = 0f;
				
		Refresh();
	}
	
	void Refresh() {
		inputPopularity.text = string.Format("{0}", StringHelper.FormatNumber(currentPopularity));
		// Shows the resulting total: current popularity plus the added points.
		morale.text = (numPopularity + currentPopularity).ToString();

		validatedSliderValue = false;
		validatedInputValue = false;
		
		//COST
		//TIMER
		UIHelper.SetCost(DataHelper.TurnToIncreasePopularity(currentPopularity), 
		                 GameFlow.Instance.ClientModel.RealTurns(), 
		                 costTime);
		
		//FOOD
		HeroModel hero = heroSelectList.GetHero(currentSelectedIdx);
		long resultCostFood = (long)(DataHelper.FoodCostIncreasePoppularity(castleData, GameFlow.Instance.ClientModel) * (1 - DataHelper.PopularityEffectCostFoodOfHero(hero)));
		long tempCostFood = currentPopularity * resultCostFood;
		UIHelper.SetCost(tempCostFood, 
		                 GameFlow.Instance.ClientModel.RealFood(), 
		                 costFood);
	}
	
	void Awake() {
		dialogAnim = GetComponent<DialogAnim>();
		// Registers the hero list as an active listener of this UI.
		RegisterActiveListener(heroSelectList);
	}
}
