/*
 * Drives the mailbox dialog, which switches among an all-mail inbox tab, a player-message tab and
 * a news tab. Each tab is a UIGroup that becomes activeGroup when chosen. Toggle changes go
 * through OnTabChanged, which shows the matching group and moves the refresh-listener registration
 * from the old group to the new one. The inbox tabs report back through UpdateSelectedMails and
 * UpdateMailCount, and the delete and new-message actions go to GameFlow network calls with
 * callbacks. The notification dots are recomputed on Show, and again on OnUIRefresh when a model's
 * Version differs from the copy stored here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailBoxUI : UIController 
{
    private DialogAnim dialogAnim;
    public TMPro.TextMeshProUGUI totalMails;
    public GameObject objDelete;
    public UIGroup objGroupInbox;
    public MailTabInbox tabAll;
    public MailTabInbox tabMessage;
    public MailTabNews tabNews;
    public Toggle toggleAll;
    public Toggle toggleMessage;
    public Toggle toggleNews;
    public Color colorTabOn;
    public Color colorTabOff;
    public Sprite sprMailNew;
    public Sprite sprMailOld;
    public GameObject objNotifyAll;
    public GameObject objNotifyMsg;
    public GameObject objNotifyNews;

    /// <summary>
    /// Version of the message model when its dot was last computed. OnUIRefresh recomputes the dot
    /// only when the model's Version differs from this copy.
    /// </summary>
    private int versionMsg;
    private int versionInbox;

    /// <summary>
    /// Group of the current tab and the only one registered as a refresh listener. It is null after
    /// OnUIRemoved until a tab is chosen again.
    /// </summary>
    private UIGroup activeGroup;

    #region IManager
    public void Show(Action onClose)
    {
        dialogAnim.PlayShow(onClose);

        // The sprites are stored statically on MailCell before any tab builds cells, because every
        // cell reads them in MailCell.Show.
        MailCell.sprMailNew = sprMailNew;
        MailCell.sprMailOld = sprMailOld;

        // Assigning isOn the value it already has raises no change event, so when the all tab is
        // already on, its setup is run directly.
        if (toggleAll.isOn)
        {
            OnTabChanged(toggleAll);
        }
        else
        {
            toggleAll.isOn = true;
        }

        UpdateNotifyInbox();
        UpdateNotifyMsg();
        UpdateNotifyNews();
    }
    #endregion

    public void UpdateSelectedMails(bool showDelete)
    {
        objDelete.SetActive(showDelete);
    }

    public void UpdateMailCount(int count)
    {
        // The count is shown against a fixed cap of 50, so 12 mails gives "12/50".
        totalMails.text = string.Format("{0}/{1}", count, 50);
    }

    public void NewMessage()
    {
        // Opens the compose dialog. On send, the dialog closes only after the server reports
        // success, and closing it releases the loaded UI.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<MailSendMessageUI>("UI/MailSendMessageUI", sendUI =>
        {
            sendUI.Show(
            (reTitle, reTarget, reContent) =>
            {
                GameFlow.Instance.NET_SendMsg(reTarget, reTitle, reContent, (success) =>
                {
                    if (success)
                    {
                        sendUI.Close();
                    }
                });
            }, 
            () =>
            {
                GameUI.Instance.ReleaseUI(sendUI);
            });
        });        
    }

    public void DeleteSelectedMails()
    {
        bool unreadMails = false;
        // The selection comes from the all tab when it is on, and otherwise from the message tab.
        MailTabInbox selectedTab = toggleAll.isOn ? tabAll : tabMessage;        

        // SelectedMails holds mail ids, so each one is looked up by id in the tab's model. A
        // single unread mail is enough to require confirmation.
        foreach (int i in selectedTab.SelectedMails)
        {
            GiftPack gift = selectedTab.Data.Inbox[i];
            if (gift.IsNew)
            {
                unreadMails = true;
                break;
            }       
        }
         
        // The ids are copied into an array before any asynchronous step, so the request keeps the
        // selection as it is at this moment.
        int[] ids = new int[selectedTab.SelectedMails.Count];
        selectedTab.SelectedMails.CopyTo(ids);  
        
        if (unreadMails)
        {
            // A selection with unread mail needs confirmation. The tab reloads and the message
            // closes only after the server reports success.
            GameUI.Instance.ShowMessageAction(TextData.getClientText(63), TextData.getClientText(151), 
                (messageConfirm) =>
                {
                    messageConfirm.SetNameActions(new string[] { TextData.getClientText(305) });
                    messageConfirm.SetNameCancel(TextData.getClientText(325));
                },
                (messageUI, idx) =>
            {
                // The flag is true for the all tab, matching MailTabInbox, which passes true for
                // its non-message tab.
                GameFlow.Instance.NET_RemoveMsg(ids, toggleAll.isOn, (success) =>
                {
                    if (success)
                    {                        
                        selectedTab.Reload();
                        messageUI.Cancel();                    
                    }
                });
            });
        }
        else
        {
            GameFlow.Instance.NET_RemoveMsg(ids, toggleAll.isOn, (success) =>
            {
                if (success)
                {                    
                    selectedTab.Reload();                 
                }
            });
        }                
    }

    /// <summary>
    /// Called both for the toggle turning on and for the one turning off. The off path only
    /// restyles that tab.
    /// </summary>
    public void OnTabChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            toggle.image.SetNativeSize();

            toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = colorTabOn;
            
            // The inbox group hosts both the all and the message tabs, so it stays visible for
            // either and hides for news.
            objGroupInbox.Switch(toggle != toggleNews);
            if (toggle != toggleNews)
            {
                tabAll.Switch(toggle == toggleAll);
                tabMessage.Switch(toggle == toggleMessage);
            }            
            tabNews.Switch(toggle == toggleNews);

            // Moves the refresh registration from the previous group to the new one, so only the
            // visible tab reloads on model changes.
            if (activeGroup != null && activeGroup is IRefreshUIListener)
            {
                UnregisterRefreshListener(activeGroup as IRefreshUIListener);
            }

            if (toggle == toggleNews)
            {
                // News is marked read before its dot is recomputed, so the dot clears at once.
                GameFlow.Instance.ReadNews();
                UpdateNotifyNews();
                activeGroup = tabNews;
            }
            else if (toggle == toggleAll)
            {
                activeGroup = tabAll;
            }
            else if (toggle == toggleMessage)
            {
                activeGroup = tabMessage;
            }             

            if (activeGroup != null && activeGroup is IRefreshUIListener)
            {
                RegisterRefreshListener(activeGroup as IRefreshUIListener);
            }            
        }
        else
        {
            toggle.image.sprite = toggle.spriteState.disabledSprite;
            toggle.image.SetNativeSize();

            toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = colorTabOff;          
        }        
    }

    public void OnTogglePointerEnter(Toggle toggle)
    {
        toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = colorTabOn;
    }
    public void OnTogglePointerExit(Toggle toggle)
    {
        toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = toggle.isOn ? colorTabOn : colorTabOff;
    }

    // 私信
    void UpdateNotifyMsg()
    {
        InboxModel model = GameFlow.Instance.ClientModel.MailMsg;
        versionMsg = model.Version;
        
        bool newMsg = model.CheckGotNewGift();
        objNotifyMsg.SetActive(newMsg);               
    }

    // 收件箱
    void UpdateNotifyInbox()
    {
        InboxModel model = GameFlow.Instance.ClientModel.MailInbox;
        versionInbox = model.Version;

        bool newMsg = model.CheckGotNewGift();
        objNotifyAll.SetActive(newMsg);
    }

    // 新闻
    void UpdateNotifyNews()
    {
        objNotifyNews.SetActive(GameFlow.Instance.IsNotifyNews());
    }

    #region UnityCallback
    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }
    #endregion

    #region UIControllerCallback
    /// <summary>
    /// Re-shows the tab that was active when the dialog was hidden.
    /// </summary>
    public override void OnUIActive()
    {
        if (activeGroup != null)
        {
            activeGroup.Switch(true);
        }
    }

    public override void OnUIDeactive()
    {
        activeGroup.Switch(false);
    }

    /// <summary>
    /// Clears the cached data in all three tabs and drops the listener registration, so the next
    /// Show rebuilds everything from the models.
    /// </summary>
    public override void OnUIRemoved()
    {
        tabAll.Clean();
        tabMessage.Clean();
        tabNews.Clean();

        if (activeGroup != null && activeGroup is IRefreshUIListener)
        {
            UnregisterRefreshListener(activeGroup as IRefreshUIListener);
        }

        activeGroup = null;
    }

    /// <summary>
    /// The version checks skip recomputing dots when neither model has changed.
    /// </summary>
    public override void OnUIRefresh()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        if (versionInbox != clientModel.MailInbox.Version)
        {
            UpdateNotifyInbox();                      
        }

        if (versionMsg != clientModel.MailMsg.Version)
        {
            UpdateNotifyMsg();            
        }
    }
    #endregion
}
