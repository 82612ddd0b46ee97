/*
 * Compose dialog for a new message or a reply. Send checks the receiver and content, builds the
 * final title, and hands title, receiver and content to the onSend callback. ShowReply splits the
 * reply count out of the original title, so Send can rebuild the title with the next count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MailSendMessageUI : UIController 
{
    private DialogAnim dialogAnim;

    public InputWSAWrapper inputTitle;
    public InputWSAWrapper inputReceiver;
    public InputWSAWrapper inputContent;

    public TMPro.TextMeshProUGUI textReplyCount;           

    private Action<string, string, string> _onSend;

    /// <summary>
    /// Set only by ShowReply: the count for the outgoing title and the bare title it applies to.
    /// </summary>
    int replyCount = 0;
    string replyTitle;
    public void Show(Action<string, string, string> onSend, Action onClose)
    {     
        dialogAnim.PlayShow(onClose);        
        _onSend = onSend;
        inputTitle.characterLimit = 50;
    }

    /// <summary>
    /// Fixes the receiver to the given id and locks the field.
    /// </summary>
    public void Show(string receiverId, Action<string, string, string> onSend, Action onClose)
    {
        Show(onSend, onClose);
        inputReceiver.InputText = receiverId;
        inputReceiver.interactable = false;
    }

    public void ShowReply(string title, string receiverId, string receiverName, Action<string, string, string> onSend, Action onClose)
    {
        Show(onSend, onClose);
        
        // The receiver is shown as the id with the name in brackets. The callers in the detail
        // dialog send to the sender id rather than to this text.
        inputReceiver.InputText = string.Format("{0}({1})", receiverId, receiverName);
        inputTitle.InputText = title;

        // 戰鬥(2)，去掉回復的次數，只保留類型
        replyCount = UIHelper.ProcessMailTitle(title, out replyTitle);
        // The outgoing reply is one count higher than the received title, so a title with count 2
        // is answered with 3.
        replyCount++;
        textReplyCount.gameObject.SetActive(replyCount > 0);
        if (replyCount > 0)
        {
            textReplyCount.text = string.Format("({0})", replyCount);
            inputTitle.InputText = replyTitle;
        }

        // The title limit is raised from 50 for replies.
        inputTitle.characterLimit = 53;
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void Send()
    {
        if (string.IsNullOrEmpty(inputReceiver.InputText))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(153), null);
            return;
        }

        // Empty content is rejected unless the cheat setting is on.
        if (string.IsNullOrEmpty(inputContent.InputText) && !CaldaRenSettings.CheatEnable)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(134), null);
            return;
        }     

        // An empty title takes a default client text. An unchanged reply title is rebuilt with the
        // reply count instead of being filtered. Any other title goes through the input filter.
        string title = inputTitle.InputText;
        if (string.IsNullOrEmpty(inputTitle.InputText))
        {
            title = TextData.getClientText(502);
        }
        else if (title.Equals(replyTitle))
        {
            title = UIHelper.ReplyMailTitle(replyTitle, replyCount);
        }
        else
        {
            title = GameFlow.Instance.GetFilteredInputString(inputTitle.InputText);
        }

        string content = GameFlow.Instance.GetFilteredInputString(inputContent.InputText);

        _onSend(title, inputReceiver.InputText, content);
    }

    #region UnityCallback
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
    #endregion
}
