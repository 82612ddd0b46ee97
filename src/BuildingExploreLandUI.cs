/*
 * Dialog for moving land between a castle's waste land and its building land, with a hero doing
 * the work. The chosen hero sets adjustRange, the most land that can move. currentLand is signed:
 * positive moves waste into building land, negative moves it back, and it is bounded by what each
 * side holds. The slider and the number field both feed currentLand, and Refresh rewrites the
 * labels and the turn cost. Confirm checks turns, then reports the resulting building land and the
 * hero id.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class BuildingExploreLandUI : UIController, HeroSelectListDelegate
{
    // Inspector params
    public TextMeshProUGUI emptyLand;
    public TextMeshProUGUI buildingLand;
    public TMP_InputField inputLand;
    public TextMeshProUGUI minLand;
    public TextMeshProUGUI maxLand;    
    public Slider slider;
    public TextMeshProUGUI costTime;
    public HeroAssignDetail heroExecute;
    public HeroSelectList heroSelectList;

    // member
    private Action<int, int> _onConfirm;
    private DialogAnim dialogAnim;
    private bool validatedSliderValue;
    private bool validatedInputValue;

    // data
    private long landWaste;
    private long landBuilding;
    private int maxUsableLand;
    private int minUsableLand;

    private int adjustRange;
    private int currentLand;
    private int currentSelectedIdx;

    // method
    public void Show(List<HeroModel> heroes, long land_building, long land_waste, Action<int, int> onConfirm, System.Action onClose)
    {
        _onConfirm = onConfirm;
        dialogAnim.PlayShow(onClose);      

        landBuilding = land_building;
        landWaste = land_waste;        

        heroSelectList.selectDelegate = this;
        heroSelectList.Show(heroes, 4, false, false);

        ShowAssignHero(-1);        
    }

    public void Confirm()
    {
        // Turn cost depends on the amount moved in either direction and on the hero's range; the
        // dialog stays open if the check fails.
        int turn = DataHelper.TurnToExploreLand(Mathf.Abs(currentLand), adjustRange);
        int myTurns = GameFlow.Instance.ClientModel.RealTurns();
        if (!UIHelper.CheckRequireTurn(turn, myTurns))
        {
            return;
        }
        HeroModel heroModel = heroSelectList.GetHero(currentSelectedIdx);
        // Sends the new building-land total, e.g. 100 + (−20) = 80, and hero id 0 when no hero is
        // selected.
        _onConfirm((int)(currentLand + landBuilding), heroModel != null ? heroModel.Id : 0);
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void ShowInputLand()
    {
        inputLand.ActivateInputField();
    }

    public void SelectHeroCell(HeroSelectCell selectCell)
    {
        ShowAssignHero(selectCell.Index);
    }

    public void OnSliderValueChanged()
    {
        if (validatedSliderValue)
        {
            validatedSliderValue = false;
            return;
        }
        
        currentLand = Mathf.CeilToInt(this.slider.value * adjustRange);
        // The value is rounded up, then clamped to the usable range, and the slider is reset to
        // the clamped fraction.
        currentLand = Mathf.Clamp(currentLand, minUsableLand, maxUsableLand);
        this.slider.value = adjustRange == 0 ? 0 : (float)currentLand / adjustRange;
        Refresh();
    }

    public void OnInputLandValueChanged()
    {
        if (validatedInputValue)
        {
            validatedInputValue = false;
            return;
        }

        // Both flags are set before slider.value and the input text are written below, so the
        // events those writes raise are skipped; Refresh clears any flag left unconsumed.
        validatedSliderValue = true;
        validatedInputValue = true;
        int value = 0;
        string text = this.inputLand.text.Replace(",", string.Empty);
        text = text.Replace(".", string.Empty);
        int.TryParse(text, out value);
        currentLand = Mathf.Clamp(value, minUsableLand, maxUsableLand);
        this.slider.value = adjustRange == 0 ? 0 : (float)currentLand / adjustRange;
        Refresh();
    }

    public bool IsHeroBusy(HeroModel hero)
    {
        // A hero counts as busy when it has a job whose timer at server time has not run out.
        return hero != null && hero.Job.Id > 0 && hero.Job.FinishedTimer(ClientModel.ServerNow) > 0;
    }

    private void ShowAssignHero(int index)
    {
        currentSelectedIdx = index;
        HeroModel heroModel = heroSelectList.GetHero(currentSelectedIdx);
        heroExecute.ShowHero(heroModel);

        adjustRange = DataHelper.MaxExploreLandOfHero(heroModel, GameFlow.Instance.ClientModel);
        // With range 50, 30 waste and 100 building land, the amount can go from −50 to 30, while
        // the labels still show ±50.
        maxUsableLand = (int)Mathf.Min(adjustRange, landWaste);        
        minUsableLand = -(int)Mathf.Min(adjustRange, landBuilding);        
        this.minLand.text = StringHelper.FormatNumber(-adjustRange);
        this.maxLand.text = StringHelper.FormatNumber(adjustRange);
        validatedInputValue = true;
        validatedSliderValue = true;
        // Changing hero resets the amount to zero, and the slider is disabled when no hero is
        // assigned.
        currentLand = 0;
        slider.interactable = heroModel != null;
        this.slider.value = 0;        
        Refresh();
    }

    private void Refresh()
    {
        this.emptyLand.text = StringHelper.FormatNumber(landWaste - currentLand);
        this.buildingLand.text = StringHelper.FormatNumber(landBuilding + currentLand);
        this.inputLand.text = string.Format("{0}", StringHelper.FormatNumber(currentLand));
        // Cleared after the text write, so a flag not consumed by an event does not swallow the
        // next user edit.
        validatedSliderValue = false;
        validatedInputValue = false;
        UIHelper.SetCost(DataHelper.TurnToExploreLand(Mathf.Abs(currentLand), adjustRange), GameFlow.Instance.ClientModel.RealTurns(), costTime);
    }

    // unity message
    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        RegisterActiveListener(heroSelectList);
    }
}
