/*
 * Dialog that lists the join requests of the player's guild in a Tacticsoft table, with per-row
 * actions to approve, reject, open a private chat or send mail. Each row calls back with its cell,
 * and the cell's Index selects the request in listRequests. Approve and reject only send the
 * network call. The list is rebuilt when OnUIRefresh sees JoinRequests.Version change. Show must
 * run first, because it sets guildData and the table's data source.
 */
using UnityEngine;
using Facebook.Unity;
using TMPro;
using Tacticsoft;
using System.Collections.Generic;

public class GuildApproveRequestsUI : UIController, ITableViewDataSource
{
    public TableView m_tableView;
    public GuildRequestRow m_cellPrefab;
    public TextMeshProUGUI numberOfRequests;

    DialogAnim dialogAnim;
    GuildModel guildData;
    /// <summary>
    /// JoinRequests.Version recorded at the last Refresh, which OnUIRefresh compares against.
    /// </summary>
    int guildVersion;
    List<GuildMember> listRequests;
    /// <summary>
    /// True when the user in IndexModel holds the Owner or GroupLeader function; this flag is
    /// passed to each row.
    /// </summary>
    bool permissions;

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public void Show(System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        guildData = GameFlow.Instance.GuildData;
        m_tableView.dataSource = this;
        Refresh(false);
    }

    public void ApproveRequest(GuildRequestRow cell)
    {
        var request = listRequests[cell.Index];
        // The callback ignores the result, so the list changes only after OnUIRefresh sees a new
        // request version.
        GameFlow.Instance.NET_GuildApproveRequest(request.UserId, true, (success) =>
        {
            
        });
    }

    public void RejectRequest(GuildRequestRow cell)
    {
        var request = listRequests[cell.Index];
        GameFlow.Instance.NET_GuildApproveRequest(request.UserId, false, (success) =>
        {

        });
    }

    public void ChatPrivate(GuildRequestRow cell)
    {
        var request = listRequests[cell.Index];
        var clientModel = GameFlow.Instance.ClientModel;
        // When the requester's id is already in CommunicationData, a message is shown instead, and
        // no channel is added or chat opened.
        if (clientModel.CommunicationData.Contains(request.UserId))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(70), TextData.getClientText(71));
            return;
        }
        GameFlow.Instance.AddPrivateChatChannel(request.UserId, request.UserName);
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ChatUI>("UI/ChatUI", (chatUI) =>
        {
            chatUI.ShowPrivateChat(() =>
            {
                GameUI.Instance.ReleaseUI(chatUI, true);
            });
        });
    }

    public void SendMessage(GuildRequestRow cell)
    {
        var member = listRequests[cell.Index];
        // The closures capture member, so the mail goes to the requester picked at click time even
        // if listRequests is rebuilt in the meantime.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<MailSendMessageUI>("UI/MailSendMessageUI", (sendUI) =>
        {
            sendUI.Show(member.UserId, (reTitle, reTarget, reContent) =>
            {
                GameFlow.Instance.NET_SendMsg(member.UserId, reTitle, reContent, (success) =>
                {
                    // The send dialog closes only on success, so a failed send keeps it open.
                    if (success)
                    {
                        sendUI.Close();
                    }
                });
            }, () =>
            {
                GameUI.Instance.ReleaseUI(sendUI, true);
            });
        });
    }

    void Refresh(bool visible)
    {
        guildVersion = guildData.JoinRequests.Version;

        numberOfRequests.text = string.Format("<color=#00ff00>{0}</color>/50", guildData.JoinRequests.Count);

        int func = guildData.GetFuncOfMember(GameFlow.Instance.ClientModel.IndexModel.UserId);
        permissions = (func == GuildFunction.Owner || func == GuildFunction.GroupLeader);
        // Update
        listRequests = new List<GuildMember>(guildData.JoinRequests.Dictionary.Values);

        // The rows are rebuilt from the dictionary on every refresh, so cell indices refer to the
        // new list only after the reload. Passing false triggers a full ReloadData.
        if (visible)
            m_tableView.ReloadVisible();
        else
            m_tableView.ReloadData();
    }

    public override void OnUIRefresh()
    {
        if (guildVersion != guildData.JoinRequests.Version)
            Refresh(false);
    }

    #region ITableViewDataSource implement
    public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
    {
        return listRequests.Count;
    }

    public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as GuildRequestRow;
        if (cell == null)
        {
            cell = GameObject.Instantiate<GuildRequestRow>(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }

        var request = listRequests[row];
        cell.Show(row, request, permissions);
        return cell;
    }
    #endregion
}
