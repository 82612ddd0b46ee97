/*
 * Dialog for upgrading gems into their UpgradeTo gem, with the count chosen by slider or typed
 * input. The two controls update each other, and the validated flags make the resulting change
 * events skip one handler call instead of feeding back. Refresh redraws both gem counts and the
 * gold cost, and Confirm checks gold before passing the count to the caller's callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpGemUI : UIController
{
    public GemCellUI cellFrom;
    public GemCellUI cellTo;
    public TextMeshProUGUI costGold;
    public TMP_InputField inputCount;
    public TextMeshProUGUI maxCount;
    public Slider sliderCount;

    bool validatedSliderValue;
    bool validatedInputValue;
    int currentCount;
    int adjustRange;
    int fromCount;
    GemInfo gemToInfo;
    Action<int> _onConfirm;
    DialogAnim dialogAnim;    
    
    public void Show(int gemId, int count, Action<int> onConfirm, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _onConfirm = onConfirm;
        GemInfo gemFrom = GemInfo.mapInfo[gemId];
        gemToInfo = GemInfo.mapInfo[gemFrom.UpgradeTo];
        fromCount = count;
        // Integer division gives the most upgrades possible, e.g. 23 gems with NeedMaterial 4 give
        // 5.
        adjustRange = fromCount / gemToInfo.NeedMaterial;
        maxCount.text = Utility.StringHelper.FormatNumberDecimal(adjustRange);
        currentCount = adjustRange;
        
        // Starts at the maximum, or at zero when not even one upgrade is possible.
        sliderCount.value = adjustRange != 0 ? 1 : 0;
        cellFrom.ShowGem(gemId, count);
        cellTo.ShowGem(gemFrom.UpgradeTo, 0);
        Refresh();
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Confirm()
    {
        int cost = gemToInfo.NeedGold * currentCount;
        if (!UIHelper.CheckRequireGold(cost, GameFlow.Instance.ClientModel.RealGold()))
            return;
        
        _onConfirm(currentCount);
    }

    public void ShowInputCount()
    {
        inputCount.ActivateInputField();
    }

    public void OnSliderValueChanged()
    {
        if (validatedSliderValue)
        {
            validatedSliderValue = false; // next time this will be updated by input changed
            return;
        }
        // Rounds the slider position up to a whole count and snaps the slider to it: with range 5,
        // position 0.41 gives 3 and moves the slider to 0.6.
        currentCount = Mathf.CeilToInt(sliderCount.value * adjustRange);
        currentCount = Mathf.Clamp(currentCount, 0, adjustRange);
        sliderCount.value = adjustRange != 0 ? (float)currentCount / adjustRange : 0;

        Refresh();
    }

    public void OnInputLandValueChanged()
    {
        if (validatedInputValue)
        {
            validatedInputValue = false; // next time this will be updated by slider value changed
            return;
        }
        // Both flags are set so the slider change below and the text rewrite in Refresh each skip
        // one handler call.
        validatedSliderValue = true;
        validatedInputValue = true;
        int value = 0;
        // Separators are stripped and unparsable text counts as 0 before clamping, so "1,200"
        // becomes 1200 and then at most adjustRange.
        string text = inputCount.text.Replace(",", string.Empty);
        text = text.Replace(".", string.Empty);
        int.TryParse(text, out value);
        currentCount = Mathf.Clamp(value, 0, adjustRange);
        sliderCount.value = adjustRange != 0 ? (float)currentCount / adjustRange : 0;

        Refresh();
    }

    void Refresh()
    {
        inputCount.text = string.Format("{0}", Utility.StringHelper.FormatNumber(currentCount));
        cellTo.SetQuanlity(currentCount);
        // Shows what would remain, e.g. 23 gems minus 5 upgrades of 4 each leaves 3.
        cellFrom.SetQuanlity(fromCount - (currentCount * gemToInfo.NeedMaterial));

        UIHelper.SetCost(gemToInfo.NeedGold * currentCount, GameFlow.Instance.ClientModel.RealGold(), new TextMeshProUGUI[] { costGold });
        // Cleared at the end so an event not consumed during this update cannot swallow the next
        // real change.
        validatedSliderValue = false;
        validatedInputValue = false;
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
