/*
 * Dialog for setting a building's worker count through a slider and a number field kept in step.
 * Show loads the current workers, the free population and the delegate's maximum. Each input
 * handler turns user input into a bounded count, recomputes free population and calls Refresh to
 * rewrite both controls and the effect labels. The validated flags make a handler skip the one
 * call that follows the code setting its control, so programmatic updates are not read back as
 * input.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class BuildingDeployWorkersUI : UIController
{
    // Inspector params
    public TextMeshProUGUI freePop;
    public TextMeshProUGUI workerEffect;
    public TextMeshProUGUI effectIncVal;
    public Slider slider;
    public TextMeshProUGUI textMaxWorkers;
    public TMP_InputField inputWorkers;

    // member
    private System.Action<int> _onConfirm;
    private DialogAnim dialogAnim;
    private string workerEffectStrFormat;
    private bool validatedSliderValue;
    private bool validatedInputValue;
    private long currentPop;
    private long currentWokers;
    private long maxWorkers;
    private long maxUsableWorkers;
    private long maxUsablePop;

    // data
    private BuildingModel buildingData;
    private CastleModel castleData;
    private IBuildingDeployWorkersUIDelegate dataSource;

    // method
    public void Show(CastleModel castle, BuildingModel building, long freePop, IBuildingDeployWorkersUIDelegate source, Action<int> onConfirm, System.Action onClose)
    {
        _onConfirm = onConfirm;
        dialogAnim.PlayShow(onClose);

        castleData = castle;
        buildingData = building;
        dataSource = source;

        maxUsablePop = freePop;
        currentPop = freePop;
        currentWokers = buildingData.RealWorkers;
        maxWorkers = dataSource.MaxDeployWorkers(castleData, building.Id);
        validatedInputValue = true;
        validatedSliderValue = true;
        // Workers can reach free population plus those already deployed: 300 free and 200 deployed
        // allow 500, even if maxWorkers is 1000.
        maxUsableWorkers = currentPop + currentWokers;
        this.slider.value = maxWorkers == 0 ? 0 : (float)currentWokers / maxWorkers;


        Refresh();   
    }

    public void Confirm()
    {
        _onConfirm((int)currentWokers);
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void OnSliderChanged()
    {
        if (validatedSliderValue)
        {
            validatedSliderValue = false;
            return;
        }
        // The slider fraction times maxWorkers is rounded up, then capped: 0.7 × 1000 = 700
        // becomes 500, and the slider is moved back to 0.5.
        currentWokers = (long)Mathf.Ceil(this.slider.value * maxWorkers);
        if (currentWokers > maxUsableWorkers)
        {
            currentWokers = maxUsableWorkers;
        }

        validatedSliderValue = true;
        validatedInputValue = true;
        this.slider.value = maxWorkers == 0 ? 0 : (float)currentWokers / maxWorkers;
        // Free population changes by the difference from the building's current workers: 300 +
        // (200 − 500) = 0.
        currentPop = maxUsablePop + (buildingData.RealWorkers - currentWokers);
        Refresh();
    }

    public void InputWorkers()
    {
        inputWorkers.ActivateInputField();
    }

    public void OnInputWorkersValueChanged()
    {
        if (validatedInputValue)
        {
            validatedInputValue = false;
            return;
        }
        long value = 0;
        string text = this.inputWorkers.text.Replace(",", string.Empty);
        text = text.Replace(".", string.Empty);
        long.TryParse(text, out value);
        currentWokers = value;
        long maxCanUsePop = buildingData.RealWorkers + maxUsablePop;
        // This bound matches maxUsableWorkers but not maxWorkers; a typed value above maxWorkers
        // makes Refresh cap the percentage at 100.
        currentWokers = (long)Mathf.Clamp(value, 0, maxCanUsePop); 
        validatedSliderValue = true;
        validatedInputValue = true;
        currentPop = maxUsablePop + (buildingData.RealWorkers - currentWokers);
        this.slider.value = maxWorkers == 0 ? 0 : (float)currentWokers / maxWorkers;
        Refresh();
    }

    private void Refresh()
    {        
        freePop.text = StringHelper.FormatNumber(currentPop);
        textMaxWorkers.text = string.Format("/{0}", StringHelper.FormatNumber(maxWorkers));
        inputWorkers.text = string.Format("{0}", StringHelper.FormatNumber(currentWokers));

        // This is the truncated percentage of maxWorkers, and zero when the maximum is zero; 500
        // of 1000 gives 50, which is passed to the delegate as 0.5.
        int curser = maxWorkers == 0 ? 0 : (int)(100f * currentWokers / maxWorkers);
        if (curser > 100)
        {
            curser = 100;
        }
        workerEffect.text = string.Format(workerEffectStrFormat, curser);
        effectIncVal.text = string.Format("+{0}/h", dataSource.EffectIncVal(castleData, buildingData.Id, curser / 100f));
    }    

    // unity message
    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        // The label's design-time text is kept as the format template for the percentage.
        workerEffectStrFormat = workerEffect.text;
    }
}
