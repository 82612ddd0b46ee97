/*
 * Generic confirmation dialog with two entry points: Show takes a cash price, and ShowCost takes
 * any resource type together with the amount available. A zero price shows the free marker in
 * place of the price box. Confirm invokes the stored callback, and Close only closes the dialog.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class ConfirmCashUI : UIController
{

    public TextMeshProUGUI textTitle;
    public TextMeshProUGUI textMessage;
    public TextMeshProUGUI textCash;
    public TextMeshProUGUI textBtn;
    public GameObject objFree;
    public Image costItem;

    Action _onConfirm;

    DialogAnim dialogAnim;

    public void Show(string title, string message, int cash, Action onConfirm, Action onClose)
    {
        _onConfirm = onConfirm;
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
        textTitle.text = title.ToUpper();
        textMessage.text = message;
        objFree.SetActive(cash == 0);
        // The price box is the text's parent object. A negative price hides both it and the free
        // marker.
        textCash.transform.parent.gameObject.SetActive(cash > 0);
        if(cash > 0)
        {
            textCash.text = StringHelper.FormatNumberDecimal(cash);
        }
    }

    public void ShowCost(string title, string message, int item, int cost, long available, Action onConfirm, Action onClose)
    {
        _onConfirm = onConfirm;
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
        textTitle.text = title.ToUpper();
        textMessage.text = message;
        objFree.SetActive(cost == 0);
        textCash.transform.parent.gameObject.SetActive(cost > 0);
        if(cost > 0)
        {
            // The resource icon is set only for a positive cost, so a free call leaves the
            // previous icon in the hidden box.
            costItem.sprite = UIHelper.GetResourceIcon(item);
            UIHelper.SetCost(cost, available, textCash);
        }
    }

    public void SetActionName(string name)
    {
        // Relabels the confirm button; it has no effect on which callback runs.
        textBtn.text = name;
    }

    public void Confirm()
    {
        _onConfirm();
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
