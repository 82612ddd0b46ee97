/*
 * Drives a tabbed social dialog with three lists shown through one TableView, for which this class
 * is the data source: students or teacher (tabType 3), friends (tabType 1) and incoming requests
 * (tabType 4). Each tab copies entries from GameFlow's ClientModel.CommunicationData into a
 * freshly sorted list, points listData at it and reloads the table. Row handlers read listData by
 * the cell's Index, so listData must always match the visible tab. Server actions go through
 * GameFlow's NET_ methods and, on success, rebuild the list they affected. OnUIRefresh compares
 * cached version numbers with the model's so lists are rebuilt only after the data changed.
 */
using System;
using System.Collections.Generic;
using Utility;

public class FriendsUI : UIController, Tacticsoft.ITableViewDataSource
{
    public TMPro.TextMeshProUGUI tabName;

    public UIGroup objGroupFriend;
    public UIGroup objGroupRequest;

    public UnityEngine.UI.Toggle toggleMaster;
    public UnityEngine.UI.Toggle toggleFriend;
    public UnityEngine.UI.Toggle toggleRequest;
    public UnityEngine.GameObject objNotifyRequest;

    public Tacticsoft.TableView m_tableView;
    public FriendRow m_cellPrefab;
    public FriendRowCash m_cellPrefabCash;
    public FriendRequestRow m_cellPrefabRequest;

    public TMPro.TextMeshProUGUI numRequests;
    public TMPro.TextMeshProUGUI numMembers;

    public UnityEngine.GameObject objActions;

    /// <summary>
    /// Tab lists rebuilt from the model by the Refresh methods; each rebuild replaces the list
    /// object rather than editing it in place.
    /// </summary>
    List<GuildMember> students;
    List<GuildMember> friends;
    List<GuildMember> requests;

    /// <summary>
    /// List currently bound to the table; every row index coming from a cell or from the table view
    /// is looked up in this list.
    /// </summary>
    List<GuildMember> listData;

    /// <summary>
    /// Which tab is shown: 1 friends, 3 students or teacher, 4 requests. Fetch callbacks check it
    /// so results arriving after the user switched tabs are dropped.
    /// </summary>
    int tabType;
    /// <summary>
    /// Set true at the end of Show and never cleared in this class, so the tab chosen during Show
    /// reads cached model data and every later tab switch fetches from the server.
    /// </summary>
    bool needFetch;

    /// <summary>
    /// Model version numbers seen at the last refresh; OnUIRefresh and RefreshData compare them
    /// with the live values to skip work when nothing changed.
    /// </summary>
    int versionCommunication;
    int versionFriends;
    int versionStudents;
    int versionRequests;

    /// <summary>
    /// Row index of the cell whose gift popup is open, stored by SendGift and read by SendGiftType.
    /// </summary>
    int actionIdx;

    DialogAnim dialogAnim;

    /// <summary>
    /// The table is bound before a tab is selected so the tab's reload has a data source. Assigning
    /// isOn = true to a toggle that is already on changes nothing, so in that case the tab handler
    /// is called directly.
    /// </summary>
    public void Show(Action onClose)
    {
        this.dialogAnim.PlayShow(onClose);

        this.m_tableView.dataSource = this;
       
        if (this.toggleMaster.isOn)
        {
            this.OnTabChanged(this.toggleMaster);
        }
        else
        {
            this.toggleMaster.isOn = true;
        }

        this.needFetch = true;

        this.RefreshNotify();
    }

    public void ShowHelp()
    {
        // The help panel follows the tab: the friends tab (1) gets the friend help, and any other
        // tab gets the student help.
        string name = "UI/StudentHelpUI";
        if (this.tabType == 1)
        {
            name = "UI/FriendHelpUI";
        }
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<UIController>(name, (UIController helpUI) =>
        {
            helpUI.GetComponent<DialogAnim>().PlayShow(() =>
            {
                // The help UI is released from the callback passed to its PlayShow, so it is freed
                // when that dialog finishes.
                GameUI.Instance.ReleaseUI(helpUI, true);
            });
        });
    }

    public void AddFriend()
    {
        string path = "UI/InviteFriendUI";
        // Friend type sent with the request is 1 on the friends tab. On the other tabs a player
        // below level 8 invites a teacher (2) and a player at level 8 or above invites a student
        // (3), each with its own invite UI.
        int friendType = 1;
        if (this.tabType != 1)
        {
            bool isTeacher = GameFlow.Instance.ClientModel.GameModel.Level < 8;

            path = isTeacher ? "UI/InviteTeacherUI" : "UI/InviteStudentUI";

            friendType = isTeacher ? 2 : 3;
        }

        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<AddNewChatPrivateUI>(path, (AddNewChatPrivateUI addUI) => {
            addUI.Show((string userId) =>
            {
                GameFlow.Instance.NET_FriendRequest(userId, friendType, (bool success) => {
                    if (success)
                    {
                        // Only the list of the tab that sent the invite is rebuilt. The invite
                        // dialog closes only on success, so after a failure it stays open.
                        if (this.tabType == 1)
                        {
                            this.RefreshFriends();
                            this.listData = this.friends;
                        }
                        else
                        {
                            this.RefreshStudents();
                            this.listData = this.students;
                        }
                        this.m_tableView.ReloadData();
                        addUI.Close();
                    }                   
                });
            }, () =>
            {
                // The second callback given to Show releases the invite UI.
                GameUI.Instance.ReleaseUI(addUI, true);
            });
        });
    }

    public void ShowChatFriend(Tacticsoft.TableViewCell cell)
    {
        // Rows are either FriendRowCash (members with FriendType 3) or FriendRow; the index is
        // read from whichever of the two the cell is.
        int index = 0;
        if (cell is FriendRowCash)
        {
            index = (cell as FriendRowCash).Index;
        }
        else
        {
            index = (cell as FriendRow).Index;
        }

        GuildMember member = this.listData[index];
        ClientModel clientModel = GameFlow.Instance.ClientModel; 
        // When CommunicationData.Contains matches this user, client texts 70 and 71 are shown and
        // no chat channel is opened.
        if (clientModel.CommunicationData.Contains(member.UserId))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(70), TextData.getClientText(71), null);
            return;
        }

        // The private channel is added to GameFlow before ChatUI loads; ChatUI is then released in
        // its close callback.
        GameFlow.Instance.AddPrivateChatChannel(member.UserId, member.UserName);

        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ChatUI>("UI/ChatUI", (ChatUI chatUI)=> {
            chatUI.ShowPrivateChat(() => {
                GameUI.Instance.ReleaseUI(chatUI, true);
            });
        });
    }

    public void ShowSendMail(Tacticsoft.TableViewCell cell)
    {
        // Same cell-to-index lookup as ShowChatFriend.
        int index = 0;
        if (cell is FriendRowCash)
        {
            index = (cell as FriendRowCash).Index;
        }
        else
        {
            index = (cell as FriendRow).Index;
        }

        GuildMember member = this.listData[index];

        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<MailSendMessageUI>("UI/MailSendMessageUI", (MailSendMessageUI sendUI)=> {
            // The send dialog closes only after the server reports success; on failure it stays
            // open with what was typed.
            sendUI.Show(member.UserId, (string reTitle, string reTarget, string reContent) => {
                GameFlow.Instance.NET_SendMsg(member.UserId, reTitle, reContent, (bool success) => {
                    
                    if (success)
                    {
                        sendUI.Close();
                    }
                });
            }, () => {
                GameUI.Instance.ReleaseUI(sendUI, true);
            });
        });
    }

    public void DeleteFriend(Tacticsoft.TableViewCell cell)
    {
        int index = 0;
        if (cell is FriendRowCash)
        {
            index = (cell as FriendRowCash).Index;
        }
        else
        {
            index = (cell as FriendRow).Index;
        }

        GuildMember member = this.listData[index];

        // The confirmation text depends on FriendType: 1 uses client text 310, 2 uses 311, and any
        // other value uses 312; each is formatted with the name and then the id.
        string message = string.Empty;
        if (member.FriendType == 1)
        {
            message = string.Format(TextData.getClientText(310), member.UserName, member.UserId);
        }
        else if (member.FriendType == 2)
        {
            message = string.Format(TextData.getClientText(311), member.UserName, member.UserId);
        }
        else
        {
            message = string.Format(TextData.getClientText(312), member.UserName, member.UserId);
        }
        // Only one action button is configured, so the action callback runs the unfriend without
        // checking idx.
        GameUI.Instance.ShowMessageAction(TextData.getClientText(95), message, (MessageActionUI actionUI) => {
            actionUI.SetNameActions(new String[] { TextData.getClientText(313) });
            actionUI.SetNameCancel(TextData.getClientText(308));
        }, (MessageActionUI actionUI, int idx) => {
            GameFlow.Instance.NET_Unfriend(member.FriendType, member.UserId, (bool success) => {
                if (success)
                {
                    // The list to rebuild follows the removed member's type: type 1 refreshes
                    // friends, and any other type refreshes the students or teacher list.
                    if (member.FriendType == 1)
                    {
                        this.RefreshFriends();
                        this.listData = this.friends;
                    }
                    else
                    {
                        this.RefreshStudents();
                        this.listData = this.students;
                    }

                    this.m_tableView.ReloadData();
                    // The confirmation dialog is released only on success; on failure it stays
                    // open.
                    GameUI.Instance.ReleaseUI(actionUI, true);
                }                
            });
                  
        });
    }

    public void DeleteRequest(FriendRequestRow requestCell)
    {
        // Request rows index into listData, which holds the requests list while tabType is 4.
        GuildMember member = this.listData[requestCell.Index];

        // Passing false declines the request. The list is rebuilt from the model and the table
        // reloaded only when the server reports success.
        GameFlow.Instance.NET_FriendResponse(member.UserId, member.FriendType, false, (bool success) => {
            if (success)
            {
                this.RefreshRequests();
                this.listData = this.requests;
                this.m_tableView.ReloadData();
            }         
        });
    }

    public void AcceptRequest(FriendRequestRow requestCell)
    {
        // Same flow as DeleteRequest, but passes true to accept the request.
        GuildMember member = this.listData[requestCell.Index];      

        GameFlow.Instance.NET_FriendResponse(member.UserId, member.FriendType, true, (bool success) => {
            if (success)
            {
                this.RefreshRequests();
                this.listData = this.requests;
                this.m_tableView.ReloadData();
            }      
        });
    }

    public void SendGift(FriendRowCash cell)
    {
        // The row is remembered so that the gift picked in the popup goes to this member.
        this.actionIdx = cell.Index;

        this.objActions.transform.parent.gameObject.SetActive(true);

        // The cell's position is converted to world space and then into the popup parent's local
        // space, so the popup lines up with the row.
        UnityEngine.Vector3 pos = cell.transform.parent.TransformPoint(cell.transform.localPosition);
        UnityEngine.Vector3 localPosition = this.objActions.transform.parent.InverseTransformPoint(pos);
        // Used as a lower bound: the popup's y may not go below -360 plus the popup height. With a
        // height of 200, y is raised to at least -160.
        var maxY = -360.0f + (this.objActions.transform as UnityEngine.RectTransform).rect.size.y;

        localPosition.y = UnityEngine.Mathf.Max(maxY, localPosition.y);
        this.objActions.transform.localPosition = localPosition;
    }

    public void SendGiftType(int type)
    {
        // Maps the button index to a gift id: 1 gives 2, 2 gives 3, and anything else, including
        // 0, gives 1. The id keys TeacherGiftInfo.mapInfo and is the value sent to the server.
        int giftType = 1;
        if (type == 1) {
            giftType = 2;
        } else if (type == 2) {
            giftType = 3;
        }

        TeacherGiftInfo giftSel = TeacherGiftInfo.mapInfo[giftType];
       

        GuildMember giftTarget = this.listData[this.actionIdx];
        // The message shows the formatted gift amount, the resource name looked up by the gift's
        // ResType, and the recipient's name.
        string message = string.Format(TextData.getClientText(314), Utility.StringHelper.FormatNumber(giftSel.ResValue), ResourceTypeInfo.mapInfo[giftSel.ResType].Name, giftTarget.UserName);
        GameUI.Instance.ShowMessageAction(TextData.getClientText(96), message, (MessageActionUI actionUI) => {
            actionUI.SetNameActions(new String[] { TextData.getClientText(313) });
            actionUI.SetNameCancel(TextData.getClientText(307));
        }, (MessageActionUI actionUI, int idxAction) => {
            GameFlow.Instance.NET_TeacherSendGift(giftTarget.UserId, giftType, (bool success) => {
                if (success)
                {
                    // On success both the confirmation dialog and the gift popup close; on failure
                    // both stay open.
                    actionUI.Cancel();
                    this.HideSendGift();
                }               
            });
        });
    }

    public void HideSendGift()
    {
        // Hides the popup's parent, which is the same object SendGift activates.
        this.objActions.transform.parent.gameObject.SetActive(false);
    }

    #region events
    public void OnTabChanged(UnityEngine.UI.Toggle toggle)
    {
        // A toggle turning off only gets restyled; data is loaded only for the toggle turning on.
        if (toggle.isOn)
        {
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            toggle.image.SetNativeSize();
            toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOn;

            // The request tab uses its own group, while the friends and students tabs share the
            // other group.
            this.objGroupFriend.Switch(toggle == this.toggleRequest ? false : true);
            this.objGroupRequest.Switch(toggle == this.toggleRequest ? true : false);

            if (toggle == this.toggleRequest)
            {
                this.tabName.text = TextData.getClientText(241);
                this.tabType = 4;

                // A fetch result is applied only if tabType is still 4 when the callback runs; a
                // failed fetch shows an empty list.
                if (this.needFetch)
                {
                    GameFlow.Instance.NET_FriendFetch(this.tabType, (bool success) => {
                        if (this.tabType != 4)
                        {
                            return;
                        }
                        if (success)
                        {
                            this.RefreshRequests();
                            this.listData = this.requests;
                        }
                        else
                        {
                            this.listData = new List<GuildMember>();
                        }
                        
                        this.m_tableView.ReloadData();
                    });
                }
                else
                {
                    this.RefreshRequests();
                    this.listData = this.requests;
                }               
               
            }
            else if (toggle == this.toggleFriend)
            {
                this.tabName.text = TextData.getClientText(242);
                this.tabType = 1;

                if (this.needFetch)
                {
                    GameFlow.Instance.NET_FriendFetch(this.tabType, (bool success) => {
                        if (this.tabType != 1)
                        {
                            return;
                        }
                        if (success)
                        {
                            this.RefreshFriends();
                            this.listData = this.friends;
                        }
                        else
                        {
                            this.listData = new List<GuildMember>();
                        }
                        
                        this.m_tableView.ReloadData();
                    });
                }
                else
                {
                    this.RefreshFriends();
                    this.listData = this.friends;
                }             
            }
            else
            {
                this.tabName.text = TextData.getClientText(243);
                this.tabType = 3;

                if (this.needFetch)
                {
                    GameFlow.Instance.NET_FriendFetch(this.tabType, (bool success) => {
                        if (this.tabType != 3)
                        {
                            return;
                        }
                        if (success)
                        {
                            this.RefreshStudents();
                            this.listData = this.students;
                        }
                        else
                        {
                            this.listData = new List<GuildMember>();
                        }
                        
                        this.m_tableView.ReloadData();
                    });
                }
                else
                {
                    this.RefreshStudents();
                    this.listData = this.students;
                }                             
            }
        }
        else
        {
            // Off state: the disabled sprite and the off text color.
            toggle.image.sprite = toggle.spriteState.disabledSprite;
            toggle.image.SetNativeSize();
            toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOff;
        }
    }

    public void OnTogglePointerEnter(UnityEngine.UI.Toggle toggle)
    {
        toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOn;
    }

    public void OnTogglePointerExit(UnityEngine.UI.Toggle toggle)
    {
        // Restores the color that matches isOn, undoing the hover color set by
        // OnTogglePointerEnter.
        toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>().color = toggle.isOn ? CaldaRenAssets.ColorTabOn : CaldaRenAssets.ColorTabOff;
    }
    #endregion

    private void RefreshStudents()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        // Below level 8 the list holds at most the teacher, added only when its Id is positive,
        // and the counter reads n/1. From level 8 up it holds all students, shown against 30.
        if (clientModel.GameModel.Level < 8)
        {           
            this.students = new List<GuildMember>();
            if (clientModel.CommunicationData.Teacher.Id > 0)
            {
                this.students.Add(clientModel.CommunicationData.Teacher);
            }
            this.numMembers.text = string.Format("{0}/1", this.students.Count);
        }
        else if (clientModel.GameModel.Level > 7)
        {
            this.students = new List<GuildMember>(clientModel.CommunicationData.Students.Dictionary.Values);

            this.numMembers.text = string.Format("{0}/30", this.students.Count);

            if (this.students.Count > 0)
            {
                // Order is Status ascending, then FriendCash descending, then Glory descending.
                // For example, two members with Status 0, FriendCash 5 and Glory 10 and 40 are
                // ordered with the Glory 40 member first, and a member with Status 1 comes after
                // both.
                this.students.Sort(delegate (GuildMember x, GuildMember y) {
                    if (x.Status == y.Status)
                    {
                        if (x.FriendCash == y.FriendCash)
                        {
                            return y.Glory.CompareTo(x.Glory);
                        }

                        return y.FriendCash.CompareTo(x.FriendCash);
                    }

                    return x.Status.CompareTo(y.Status);
                });
            }
        }
        else
        {
            this.students = new List<GuildMember>();
            this.numMembers.text = "--/--";
        }
    }

    private void RefreshFriends()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        // The version is stored with the copy so RefreshData can tell when the friends dictionary
        // has changed.
        this.versionFriends = clientModel.CommunicationData.Friends.Version;
        this.friends = new List<GuildMember>(clientModel.CommunicationData.Friends.Dictionary.Values);

        if (this.friends.Count > 0)
        {
            // Status ascending, then FriendCash descending, with no further tie-break. List.Sort
            // is not stable, so equal members may swap places between refreshes.
            this.friends.Sort(delegate (GuildMember x, GuildMember y) {
                if (x.Status == y.Status)
                    return y.FriendCash.CompareTo(x.FriendCash);

                return x.Status.CompareTo(y.Status);
            });
        }

        this.numMembers.text = string.Format("{0}/30", this.friends.Count);
    }

    private void RefreshRequests()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        this.versionRequests = clientModel.CommunicationData.Requests.Version;
        this.requests = new List<GuildMember>(clientModel.CommunicationData.Requests.Dictionary.Values);
        // Requests sort by Status descending, the reverse of the friend lists.
        this.requests.Sort(delegate (GuildMember x, GuildMember y) {
            return y.Status.CompareTo(x.Status);
        });

        // The request count goes to its own label, not to numMembers.
        this.numRequests.text = string.Format("{0}/30", this.requests.Count);
    }

    private void RefreshNotify()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        // Storing the version here stops OnUIRefresh from repeating work until the model's version
        // changes again.
        this.versionCommunication = clientModel.CommunicationData.Version;
        this.objNotifyRequest.SetActive(clientModel.CommunicationData.IsHasRequest);
    }

    /// <summary>
    /// Only the tab on screen is rebuilt. ReloadData redraws the table with the new row count.
    /// </summary>
    private void RefreshData()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        // Friends and requests reload only when their own version changed. The students tab is
        // rebuilt every time this runs while it is shown, because no version is compared for it.
        if (this.tabType == 1 && this.versionFriends != clientModel.CommunicationData.Friends.Version)
        {
            this.RefreshFriends();
            this.listData = this.friends;
            this.m_tableView.ReloadData();
        }
        else if (this.tabType == 4 && this.versionRequests != clientModel.CommunicationData.Requests.Version)
        {
            this.RefreshRequests();
            this.listData = this.requests;
            this.m_tableView.ReloadData();
        } else if (this.tabType == 3 || this.tabType == 3)
        {
            this.RefreshStudents();
            this.listData = this.students;
            this.m_tableView.ReloadData();
        }
    }

    #region UIController
    void Awake()
    {
        // Cached in Awake because Show uses it before anything else.
        this.dialogAnim = GetComponent<DialogAnim>();
    }

    public override void OnUIRefresh()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        // The communication version gates both the request badge and the list refresh.
        if (this.versionCommunication != clientModel.CommunicationData.Version)
        {
            this.RefreshNotify();
            this.RefreshData();
        }      
    }
    #endregion

    #region ITableViewDataSource
    public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
    {
        // Reads listData, so a tab must have assigned it before the table asks for rows.
        return this.listData.Count;
    }

    public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        // All rows use the FriendRow prefab's height, including request rows and cash rows.
        return (this.m_cellPrefab.transform as UnityEngine.RectTransform).rect.height;
    }

    public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        GuildMember member = this.listData[row];

        // The request tab uses request rows. The other tabs use the cash row for FriendType 3 and
        // the plain row otherwise. Each kind is reused by its prefab's reuseIdentifier, and new
        // instances are activated after creation.
        if (this.tabType == 4)
        {
            FriendRequestRow requestRow = tableView.GetReusableCell(this.m_cellPrefabRequest.reuseIdentifier) as FriendRequestRow;
            if (requestRow == null)
            {
                requestRow = UnityEngine.Object.Instantiate(this.m_cellPrefabRequest);
                requestRow.gameObject.SetActive(true);
            }

            requestRow.Show(row, member);

            return requestRow;
        }
        else
        {
            if (member.FriendType == 3)
            {
                FriendRowCash cell = tableView.GetReusableCell(m_cellPrefabCash.reuseIdentifier) as FriendRowCash;
                if (cell == null)
                {
                    cell = UnityEngine.Object.Instantiate(m_cellPrefabCash);
                    cell.gameObject.SetActive(true);
                }

                cell.Show(row, member);

                return cell;
            }
            else
            {
                FriendRow cell = tableView.GetReusableCell(this.m_cellPrefab.reuseIdentifier) as FriendRow;
                if (cell == null)
                {
                    cell = UnityEngine.Object.Instantiate(this.m_cellPrefab);
                    cell.gameObject.SetActive(true);
                }

                cell.Show(row, member);

                return cell;
            }            
        }
    }
    #endregion       
}
