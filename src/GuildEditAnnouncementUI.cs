/*
 * Dialog for editing a guild announcement. Show preloads the current text and stores the send
 * callback. Send filters the input and passes it to that callback without closing the dialog, so
 * the caller closes it through Close.
 */
using UnityEngine;

public class GuildEditAnnouncementUI : UIController
{
    public InputWSAWrapper inputContent;
    DialogAnim dialogAnim;
    System.Action<string> _onSend;

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public void Show(string announcement, System.Action<string> onSend, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _onSend = onSend;

        // A null or empty announcement leaves the field's previous text in place.
        if (!string.IsNullOrEmpty(announcement))
            inputContent.InputText = announcement;
        inputContent.characterLimit = 250;
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Send()
    {
        // Send must follow Show, because _onSend is only assigned there.
        if (string.IsNullOrEmpty(inputContent.InputText))
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(134));
        else
        {
            string contentInput = GameFlow.Instance.GetFilteredInputString(inputContent.InputText);
            _onSend(contentInput);
        }
    }
}
