/*
 * Dialog for raising a castle's morale. The player picks a hero and an amount with a slider or a
 * text field, sees the resulting morale and turn cost, and confirms. Show stores the castle data
 * and draws the hero list, and ShowAssignHero then sets the range and a default amount. Every
 * change goes through Refresh, and Confirm checks turns before passing the amount and the hero id
 * to the caller.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BarrackIncreaseMoraleUI : UIController, HeroSelectListDelegate
{
    public TextMeshProUGUI morale;
    public TMP_InputField inputLand;
    public TextMeshProUGUI maxSoldiers;
    public Slider slider;
    public TextMeshProUGUI costTime;

    private System.Action<int, int> _onConfirm;
    private DialogAnim dialogAnim;
    /// <summary>
    /// Each flag makes the next change callback of its control clear the flag and return at once,
    /// so values set from code do not re-drive the other control.
    /// </summary>
    private bool validatedSliderValue = false;
    private bool validatedInputValue = false;
    public HeroAssignDetail heroExecute;
    public HeroSelectList heroSelectList;

    private int currentSelectedIdx = 0;

    // data field
    private int numMorale;
    private int maxUsableSoldiers;
    private int barrackRange;
    /// <summary>
    /// Largest amount that can be added: the executing range, limited so that morale stays at 100
    /// or below.
    /// </summary>
    private int adjustRange;
    private int currentSoldiers;
    private int executeRange;
    private CastleModel castleData;

    public void Show(int nhiethuyet, int barrack_range, CastleModel castle, System.Action<int, int> onConfirm, System.Action onClose)
    {
        _onConfirm = onConfirm;
        dialogAnim.PlayShow(onClose);

        castleData = castle;

        numMorale = nhiethuyet;
        barrackRange = barrack_range;

        heroSelectList.selectDelegate = this;
        var heroes = new List<HeroModel>(GameFlow.Instance.ClientModel.UserHeroes.Heroes.Dictionary.Values);
        heroSelectList.Show(heroes, 5, false, false);

        ShowAssignHero(-1);
    }

    public void Confirm()
    {
        var time = DataHelper.TurnToIncreaseMorale(currentSoldiers, executeRange);
        var turn = GameFlow.Instance.ClientModel.RealTurns();
        if (!UIHelper.CheckRequireTurn(time, turn)) return;
        var hero = heroSelectList.GetHero(currentSelectedIdx);
        // If no hero is chosen, id 0 is sent.
        _onConfirm.Invoke(currentSoldiers, hero != null ? hero.Id : 0);
    }

    public void Close()
    {
        dialogAnim.Close();
    }
    
    public void SelectHeroCell(HeroSelectCell selectCell)
    {
        ShowAssignHero(selectCell.Index);
    }
    
    public bool IsHeroBusy(HeroModel hero)
    {
        return hero != null && hero.Job.Id > 0 && hero.Job.FinishedTimer(ClientModel.ServerNow) > 0;
    }

    public void ShowInputLand()
    {
        inputLand.ActivateInputField();
    }

    public void OnSliderValueChanged()
    {
        if(validatedSliderValue)
        {
            validatedSliderValue = false;
            return;
        }

        // Maps the slider fraction to a whole amount, rounding up, and snaps the slider to it; for
        // example, adjustRange 40 with a slider value of 0.51 gives 21 and a slider of 0.525.
        currentSoldiers = Mathf.CeilToInt(slider.value * adjustRange);
        currentSoldiers = Mathf.Min(currentSoldiers, maxUsableSoldiers);
        slider.value = (float)currentSoldiers / adjustRange;
        Refresh();
    }

    public void OnInputLandValueChanged()
    {
        if(validatedInputValue)
        {
            validatedInputValue = false;
            return;
        }

        validatedSliderValue = true;
        validatedInputValue = true;

        int val = 0;
        // Commas and periods are stripped as separators, so "1,250" parses as 1250. Text that
        // cannot be parsed leaves 0, and the result is clamped to the usable maximum.
        string strVal = inputLand.text.Replace(",", string.Empty);
        strVal = strVal.Replace(".", string.Empty);
        int.TryParse(strVal, out val);
        currentSoldiers = Mathf.Clamp(val, 0, maxUsableSoldiers);
        slider.value = (float)currentSoldiers / adjustRange;
        Refresh();
    }

    private void ShowAssignHero(int index)
    {
        currentSelectedIdx = index;
        var hero = heroSelectList.GetHero(currentSelectedIdx);
        heroExecute.ShowHero(hero);
        executeRange = barrackRange + DataHelper.MaxIncreaseMoraleOfHero(hero, castleData);
        // For example, morale 85 with an executing range of 30 allows at most +15.
        adjustRange = Mathf.Min(executeRange, 100 - numMorale);

        maxUsableSoldiers = adjustRange;
        maxSoldiers.text = "+" + Utility.StringHelper.FormatNumber(adjustRange);
        validatedInputValue = true;
        validatedSliderValue = true;
        slider.interactable = hero != null;
        currentSoldiers = 0;

        // With a hero chosen after the tutorial, the default is the full amount. If the full
        // amount needs more turns than are available, it is lowered to what those turns can pay
        // for.
        if(hero != null && GameFlow.Instance.ClientModel.IsTutorialFinished)
        {
            currentSoldiers = maxUsableSoldiers;
            var time = DataHelper.TurnToIncreaseMorale(currentSoldiers, executeRange);
            var turn = GameFlow.Instance.ClientModel.RealTurns();
            if(time > turn)
            {
                currentSoldiers = DataHelper.NumMoraleIncreasedFromTurn(turn, executeRange);
            }
        }
        slider.value = (float)currentSoldiers / adjustRange;
        Refresh();
    }

    private void Refresh()
    {
        inputLand.text = string.Format("{0}", Utility.StringHelper.FormatNumber(currentSoldiers));
        morale.text = (numMorale + currentSoldiers).ToString();
        validatedSliderValue = false;
        validatedInputValue = false;
        UIHelper.SetCost(DataHelper.TurnToIncreaseMorale(currentSoldiers, executeRange), 
         GameFlow.Instance.ClientModel.RealTurns(), 
         costTime);
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        RegisterActiveListener(heroSelectList);
    }
}
