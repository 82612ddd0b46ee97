/*
 * Price entry dialog for selling equipment. It starts at the equipment's minimum price, normalises
 * the typed value when editing ends, and refuses to confirm below that minimum.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmSellToMarketUI : UIController
{
    public InputWSA inputPriceWSA;
    public TMP_InputField inputPrice;

    DialogAnim dialogAnim;
    Action<int> _onConfirm;
    /// <summary>
    /// Set around each write this class makes to the input field, so the end-edit handler ignores
    /// the event that write may raise.
    /// </summary>
    bool validatedInputValue;
    int currentPrice;
    int minPrice;

    public string InputText
    {
        get { return inputPrice.text; }
        set { inputPrice.text =  value; }
    }

    public void Show(Equipment equipment, Action<int> onConfirm, Action onClose)
    {
        _onConfirm = onConfirm;
        dialogAnim.PlayShow(onClose);

        currentPrice = minPrice = DataHelper.EquipmentMinPrice(equipment);
        // The flag is raised before writing the initial price and lowered afterwards, so that
        // write is not parsed as user input.
        validatedInputValue = true;
        InputText = minPrice.ToString();
        validatedInputValue = false;
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Confirm()
    {
        if (currentPrice < minPrice)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(513));
            return;
        }
        _onConfirm(currentPrice);
    }

    public void OnInputLandValueEnd()
    {
        if (validatedInputValue)
        {
            validatedInputValue = false;
            return;
        }

        validatedInputValue = true;
        var currentValue = 0;
        // Strips commas and dots before parsing, so "1,250" becomes 1250. Text that does not parse
        // leaves the value at 0.
        var temp = InputText.Replace(",", string.Empty);
        temp = temp.Replace(".", string.Empty);
        int.TryParse(temp, out currentValue);
        // Negative input clamps to 0, which Confirm then rejects whenever the minimum price is
        // above 0.
        currentPrice = Mathf.Max(0, currentValue);
        InputText = currentPrice.ToString();
        validatedInputValue = false;
    }
   
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
