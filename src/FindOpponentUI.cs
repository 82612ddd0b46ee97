/*
 * A dialog that reads a user ID and passes it to the callback given to Show. Empty input is
 * ignored, and entering the player's own ID shows a message instead of calling back.
 */
using System;
using UnityEngine;

public class FindOpponentUI : UIController
{
    public InputWSAWrapper inputUserId;

    /// <summary>
    /// Must be called before Confirm, which invokes the callback stored here.
    /// </summary>
    public void Show(Action<string> onConfirm, Action onClose)
    {
        _onConfirm = onConfirm;
        dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
    }

    public void Confirm()
    {
        if (!string.IsNullOrEmpty(inputUserId.InputText))
        {
            if (inputUserId.InputText == GameFlow.Instance.ClientModel.IndexModel.UserId)
            {
                GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(104));
                return;
            }
            _onConfirm(inputUserId.InputText);
        }
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    #region variables

    private DialogAnim dialogAnim;
    private Action<string> _onConfirm;

    #endregion
}
