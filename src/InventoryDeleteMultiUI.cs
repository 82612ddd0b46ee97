/*
 * Count picker dialog in which a slider and a text field each set a count from 0 to the count
 * given to Show and are kept in step, and Confirm passes that count to the caller's callback.
 * Setting one control from code raises the other's change handler, so the validated flags make
 * that echo return early, and Refresh clears both flags afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using Utility;

public class InventoryDeleteMultiUI : UIController
{
	public TextMeshProUGUI title;
	public TextMeshProUGUI message;
	public TMP_InputField inputCount;
	public TextMeshProUGUI maxCount;
	public Slider sliderCount;
	public TextMeshProUGUI textBtnConfirm;

	bool validatedSliderValue;
	bool validatedInputValue;
	int currentCount;
	int adjustRange;
	Action<int> _onConfirm;
	DialogAnim dialogAnim;
	
	public void Show(string strTitle, string strMsg, int count, Action<int> onConfirm, Action onClose)
	{
		dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
		this._onConfirm = onConfirm;
		title.text = strTitle;
		message.text = strMsg;
		textBtnConfirm.text = TextData.getClientText(306);
		maxCount.text = count.FormatNumberDecimal();
		adjustRange = count;
		sliderCount.value = 0;
		Refresh();
	}

	public void Close()
	{
		dialogAnim.Close();
	}

	public void Confirm()
	{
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
			validatedSliderValue = false;
			return;
		}

		// The slider snaps to whole counts: a range of 10 and a value of 0.37 give ceil(3.7) = 4,
		// and the slider is reset to 0.4.
		currentCount = Mathf.CeilToInt(sliderCount.value * adjustRange);
		currentCount = Mathf.Clamp(currentCount, 0, adjustRange);
		sliderCount.value = (float)currentCount / adjustRange;
		Refresh();
	}

	public void OnInputLandValueChanged()
	{
		if (validatedInputValue)
		{
			validatedInputValue = false;
			return;
		}

		validatedSliderValue = true;
		validatedInputValue = true;

		var number = 0;
		// Separators are stripped before parsing, so "1,500" reads as 1500; unparsable text gives
		// 0, and the result is clamped to the range.
		var textEdited = inputCount.text.Replace(",", string.Empty);
		textEdited = textEdited.Replace(".", string.Empty);
		int.TryParse(textEdited, out number);
		currentCount = Mathf.Clamp(number, 0, adjustRange);
		sliderCount.value = (float)currentCount / adjustRange;
		Refresh();
	}

	void Refresh()
	{
		inputCount.text = string.Format("{0}", currentCount.FormatNumber());
		validatedSliderValue = false;
		validatedInputValue = false;
	}

	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}
}
