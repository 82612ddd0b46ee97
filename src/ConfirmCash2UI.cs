/*
 * Cash confirmation dialog with a "don't ask again" toggle. Confirm passes the toggle state to the
 * callback; Close only closes the dialog.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmCash2UI : UIController
{

    public TextMeshProUGUI textTitle;
    public TextMeshProUGUI textMessage;
    public TextMeshProUGUI textCash;
    public Toggle toggleNoAskAgain;

    Action<bool> _onConfirm;

    DialogAnim dialogAnim;

    public void Show(string title, string message, int cash, Action<bool> onConfirm, Action onClose)
    {
        _onConfirm = onConfirm;
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
        textTitle.text = title.ToUpper();
        textMessage.text = message;
        // Passes the price together with the player's current cash balance to the shared cost
        // formatter.
        UIHelper.SetCost(cash, GameFlow.Instance.ClientModel.GameModel.Cash, textCash);
    }

    public void Confirm()
    {
        _onConfirm(toggleNoAskAgain.isOn);
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
}
