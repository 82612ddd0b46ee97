/*
 * Asks the player to confirm an account reset. It shows either a cash price or a free marker,
 * based on the RESET_ACCOUNT price from the client model. Confirm hands the typed confirmation
 * text and that price to the caller.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResetAccountUI : UIController
{
    public InputWSAWrapper inputConfirm;
    public TextMeshProUGUI costReset;
    public GameObject objFree;

    DialogAnim dialogAnim;

    Action<string, int> _onConfirm;
    int cashReset;

    public void Show(Action<string, int> onConfirm, Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        _onConfirm = onConfirm;

        cashReset = GameFlow.Instance.ClientModel.GetPrice(PurchaseItems.RESET_ACCOUNT);
        // A price of zero shows the free marker and hides the cost row.
        bool free = cashReset == 0;
        objFree.SetActive(free);

        costReset.transform.parent.gameObject.SetActive(!free);
        if (!free)
        {
            costReset.text = cashReset.ToString();
        }
    }

    public void Confirm()
    {
        // Passes the price read in Show, so the caller receives the same amount the dialog
        // displayed.
        _onConfirm.Invoke(inputConfirm.InputText, cashReset);
    }

    #region MonoBehaviour Lifecycle
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
    #endregion
}
