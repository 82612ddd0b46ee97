/*
 * One inbox tab that serves either the message model or the general inbox, chosen by isTabMessage,
 * and acts as the data source for a table of MailCell rows. Reload copies the model's mails, drops
 * expired ones, sorts the rest, prunes the selection, and refreshes the table and the count.
 * Reloads happen on first activation, on a Version change seen at activation or refresh, and after
 * read, claim or delete calls.
 */
using UnityEngine;
using System.Collections.Generic;

using Tacticsoft;

public class MailTabInbox : UIGroup, IRefreshUIListener, ITableViewDataSource
{
    public bool isTabMessage;

    public Tacticsoft.TableView m_tableView;
    public MailCell m_cellPrefab;
    public MailBoxUI mailBoxUI;
    public static Sprite sprNew;
    public static Sprite sprOld;

    /// <summary>
    /// Holds ids of selected mails rather than row indexes, so the selection survives resorting.
    /// </summary>
    private HashSet<int> selectedMails = new HashSet<int>();
    public HashSet<int> SelectedMails
    {
        get
        {
            return selectedMails;
        }
    }

    /// <summary>
    /// Version of Data at the last Reload. Clean resets it to zero, so the next activation reloads
    /// when the model's Version differs.
    /// </summary>
    private int versionInbox;
    private List<GiftPack> inbox;
    /// <summary>
    /// Set while a cell is being filled, so any SelectMail call raised during that fill, such as
    /// from setting the cell's toggle, is ignored.
    /// </summary>
    private bool ignoreSelect;

    public InboxModel Data
    {
        get
        {
            return isTabMessage? GameFlow.Instance.ClientModel.MailMsg : GameFlow.Instance.ClientModel.MailInbox;
        }
    }

    #region IManager
    public void Clean()
    {
        versionInbox = 0;
        if (inbox != null)
        {
            inbox.Clear();
        }
        selectedMails.Clear();
    }    

    /// <summary>
    /// Toggles the mail's id in the selection and tells the dialog whether the delete button should
    /// show.
    /// </summary>
    public void SelectMail(MailCell cell )
    {
        if (ignoreSelect) return;

        int id = inbox[cell.Index].Id;
        if (selectedMails.Contains(id))
        {
            cell.ShowSelected(false);
            selectedMails.Remove(id);
        }
        else
        {
            selectedMails.Add(id);
            cell.ShowSelected(true);     
        }

        mailBoxUI.UpdateSelectedMails(selectedMails.Count > 0);
    }

    public void ShowMail(MailCell cell)
    {
        GiftPack gift = inbox[cell.Index];
        // Unread mail is first marked read on the server. The detail opens once that call returns,
        // whatever its result.
        if (gift.IsNew)
        {
            GameFlow.Instance.NET_ReadMsg(gift.Id, !isTabMessage, (success) =>
            {
                ShowMsg(gift);
            });
        }
        else
        {
            ShowMsg(gift);
        }
    } 

    public void Reload(bool forceReload = false)
    {
        inbox = new List<GiftPack>(Data.Inbox.Dictionary.Values);

        // Mail whose expiry time has already passed by server time is dropped.
        inbox.RemoveAll(x => x.ExpireAt > 0 && x.ExpireAt <= ClientModel.ServerNow);

        // Expiring mail comes before non-expiring mail, and two mails with equal expiry keep the
        // older one first. All other pairs go newest first, so two mails with no expiry created at
        // 5 and 9 list 9 then 5.
        inbox.Sort((x, y) =>
        {
            if (x.ExpireAt > 0 && y.ExpireAt == 0) return -1;
            if (x.ExpireAt == 0 && y.ExpireAt > 0) return 1;
            else if (x.ExpireAt == y.ExpireAt && x.ExpireAt > 0) return x.CreateAt.CompareTo(y.CreateAt);

            return y.CreateAt.CompareTo(x.CreateAt);
        });

        // Ids of mails no longer listed are removed from the selection, so a later delete does not
        // send them.
        List<int> removeIds = new List<int>();
        foreach (int id in selectedMails)
        {
            if (inbox.FindIndex((GiftPack x) => x.Id == id) < 0)
            {
                removeIds.Add(id);
            }
        }

        foreach (int id in removeIds)
        {
            selectedMails.Remove(id);
        }
        versionInbox = Data.Version;
        // A full reload rebuilds all rows; otherwise only the visible rows are refreshed.
        if (forceReload)
        {
            m_tableView.ReloadData();
        }
        else
        {
            m_tableView.ReloadVisible();
        }

        mailBoxUI.UpdateMailCount(inbox.Count);
    }

    void ShowMsg(GiftPack gift)
    {        
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<MailInboxDetailUI>(
            "UI/MailInboxDetailUI", mailDetailUI =>
        {
            mailDetailUI.ShowMail(gift,
            () =>
            {
                GameFlow.Instance.NET_GetRewardMsg(gift.Id, (success1) =>
                {                
                    Reload();
                    mailDetailUI.Close();
                }); 
            },
            () =>
            {
                GameFlow.Instance.NET_RemoveMsg(new int[] { gift.Id }, !isTabMessage, (success1) =>
                {                   
                    Reload();
                    mailDetailUI.Close();
                });
            }, 
            () => 
                {
                    GameUI.Instance.ReleaseUI(mailDetailUI);
                });
            });        
    }
    #endregion



    #region UIGroupCallback
    protected override void OnSwitch(bool active)
    {
        m_tableView.Switch(active);
        if (active)
        {
            // The first activation attaches this tab as the data source and loads the list. Later
            // activations reload only if the model has changed.
            if (m_tableView.dataSource == null)
            {
                m_tableView.dataSource = this;
                Reload(true);
            }
            else if (versionInbox != Data.Version)
            {
                Reload(true);
            }

            mailBoxUI.UpdateSelectedMails(selectedMails.Count > 0);
            mailBoxUI.UpdateMailCount(inbox != null ? inbox.Count : 0);
        }     
    }
    #endregion

    #region IRefreshUIListener
    public void OnRefreshUI(UIController controller)
    {
        if (versionInbox != Data.Version)
        {
            Reload();
        }
    }
    #endregion

    #region ITableViewDataSource
    public int GetNumberOfRowsForTableView(TableView tableView )
    {        
        return inbox.Count;
    }
    public float GetHeightForRowInTableView(TableView tableView , int row )
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }
    public TableViewCell GetCellForRowInTableView(TableView tableView , int row )
    {
        // Rows reuse cells by the prefab's identifier and clone the prefab when no cell is free.
        MailCell cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as MailCell;
        if (cell == null)
        {
            cell = GameObject.Instantiate<MailCell>(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }

        GiftPack gift = inbox[row];

        ignoreSelect = true;
        cell.Show(row, gift, selectedMails.Contains(gift.Id));
        ignoreSelect = false;

        return cell;
    }
    #endregion
}
