/*
 * Drives the chat window. A left table lists the world and guild channels, the private
 * conversations and an add button, while three tab groups show the selected channel's messages.
 * The selected channel index doubles as its table row, and SelectChatChannel is where tabs are
 * switched and refreshed. Version numbers copied from GameFlow let OnUIRefresh rebuild only what
 * changed. Clicking a name link in a world or guild message opens a small player panel. Its
 * buttons start a private chat, show details with an attack option, blacklist the player, or send
 * friend and teacher requests.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using System.Linq;

using Tacticsoft;
using TMPro;



public class ChatUI : UIController, ITableViewDataSource
{
	public TableView m_tableView;
	public ChatCommonChannelRow m_cellPrefabCommon;
	public TableViewCell m_cellAddPrivate;
	public ChatPrivateRow m_cellPrefab;

	public ChatTabContent tabWorld;
	public ChatTabContent tabGuild;
	public ChatTabContent tabPrivate;

	public TMP_InputField inputChat;
	public InputWSA inputChatWSA;

	public TextMeshProUGUI blacklistCount;

    public Sprite sprCommonNormal;
    public Sprite sprCommonSelected;
    public Color colorCommonNormal;
    public Color colorCommonSelected;

    public Sprite sprPrivateNormal;
    public Sprite sprPrivateSelected;
    public Color colorPrivateNormal;
    public Color colorPrivateSelected;

	public CanvasGroup objOpponentDetail;
    public GameObject objDetailContent;
    public GameObject objActionStudent;
    public GameObject objActionFriend;
    public TextMeshProUGUI textTeacherRole;
    public TextMeshProUGUI opponentName;

    /// <summary>
    /// The tab group currently shown. OnUIActive and OnUIDeactive switch it together with the
    /// table.
    /// </summary>
    private UIGroup activeGroup;

	/// <summary>
	/// The id and name from the last clicked message link, used by every Opponent action button.
	/// </summary>
	private string hrefUserId;
	private string hrefUserName;

    public string TextChat
	{
		get { return inputChat.text; }
		set { inputChat.text = value; }
	}

	/// <summary>
	/// 0 is world, 1 is guild, and 2 or more is the private channel at list position index - 2. The
	/// value equals the row of the selected cell.
	/// </summary>
	private int selectedChannelIdx;

	/// <summary>
	/// User ids of the private conversations, kept in table order by RefreshChannels.
	/// </summary>
	private List<string> privateChannels;
	private Dictionary<string, PrivateChatChannel> PrivateChatData
	{
		get
        {
            return GameFlow.Instance.PrivateChat;
        }
	}

	/// <summary>
	/// Versions last read from GameFlow. OnUIRefresh compares them with current values to decide
	/// how much to redraw.
	/// </summary>
	private int channlesVersion;
	private int chatVersion;
    /// <summary>
    /// Seen versions keyed by user id. A private row counts as new while its version differs from
    /// the entry here.
    /// </summary>
    private Dictionary<string, int> SeenPrivateChatVersion;

    private int communicationVersion;
    private CommunicationModel communicationData;

    private DialogAnim dialogAnim;

	public void Show(System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);

		// Row styles are set before RefreshChannels loads the table, so every cell built from then
		// on uses them.
		ChatCommonChannelRow.colorNormal = colorCommonNormal;
		ChatCommonChannelRow.colorSelected = colorCommonSelected;
		ChatCommonChannelRow.sprNormal = sprCommonNormal;
		ChatCommonChannelRow.sprSelected = sprCommonSelected;
		ChatPrivateRow.colorNormal = colorPrivateNormal;
		ChatPrivateRow.colorSelected = colorPrivateSelected;
		ChatPrivateRow.sprNormal = sprPrivateNormal;
		ChatPrivateRow.sprSelected = sprPrivateSelected;

        // One event object is shared by all tabs through a static field, so links in any message
        // reach ClickHREF.
        TextMeshProHyperLink.HrefClickEvent click = new TextMeshProHyperLink.HrefClickEvent();
        click.AddListener(ClickHREF);
		ChatTabContent.clickHREF = click;

        SeenPrivateChatVersion = GameFlow.Instance.SeenPrivateChatVersions;

        m_tableView.dataSource = this;
		RefreshChannels();

        communicationData = GameFlow.Instance.ClientModel.CommunicationData;
        RefreshCommunication();
	}

    public void ShowPrivateChat(System.Action onClose)
    {
        // Setting the index before Show makes RefreshChannels select row 2, the first private
        // conversation.
        selectedChannelIdx = 2;
        Show(onClose);
    }

	/// <summary>
	/// Empty input does nothing, and a down chat connection shows a message instead. Otherwise the
	/// text is filtered, stripped of rich-text tags and sent to the selected channel. A private
	/// index beyond the list sends nothing, but the input is still cleared.
	/// </summary>
	public void SubmitChat()
    {
		if(string.IsNullOrEmpty(TextChat))
        {
			return;
		}

        if(!GameFlow.Instance.NetChatClient.Connected)
        {
			GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(69), null);
			return;
		}

        string str = GameFlow.Instance.GetFilteredInputString(TextChat);
        str = UIHelper.RemoveRichTextFormat(str);
        if(selectedChannelIdx == 0)
        {
            // Send responses are ignored here.
            GameFlow.Instance.CHAT_SendWorld(str, (response) => {});
		}
        else if(selectedChannelIdx == 1)
        {
            GameFlow.Instance.CHAT_SendGuild(str, (response) => {});
		}
        else if(privateChannels.Count > selectedChannelIdx - 2)
        {
			string userId = privateChannels[selectedChannelIdx - 2];
			GameFlow.Instance.CHAT_SendPrivate(str, userId, PrivateChatData[userId].ChannelName, (response) => {});
		}
        
        TextChat = string.Empty;
	}

    public void ShowBlacklist()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BlacklistUI>("UI/BlacklistUI",delegate(BlacklistUI blackUI) {

            blackUI.Show(delegate()
            {
                GameUI.Instance.ReleaseUI(blackUI,true);
            });
        });
    }

	/// <summary>
	/// Rebuilds the private list from GameFlow's data, reloads the table and reselects the current
	/// index, which also refreshes the message tab.
	/// </summary>
	public void RefreshChannels()
	{
		channlesVersion = GameFlow.Instance.ChatChannelVersion;
		chatVersion = GameFlow.Instance.ChatVersion;

		privateChannels = new List<string>(PrivateChatData.Keys);
        // Comparing y to x sorts by createAt in descending order, so the most recently created
        // channel sits at row 2.
        privateChannels.Sort(delegate(string x, string y)
        {
            return PrivateChatData[y].createAt.CompareTo(PrivateChatData[x].createAt);
        });

        m_tableView.ReloadData();
		
		SelectChatChannel(selectedChannelIdx);
	}

	/// <summary>
	/// Only the tab for the selected channel is refreshed. Each branch calls GameFlow's Read method
	/// for that channel, then passes its version and history to the tab, which reloads only if they
	/// changed.
	/// </summary>
	public void RefreshChat()
	{
		chatVersion = GameFlow.Instance.ChatVersion;

		if(selectedChannelIdx == 0) {

            GameFlow.Instance.ReadWorldChat();

            tabWorld.Refresh("World", 
                            GameFlow.Instance.WorldChatVersion, 
                            GameFlow.Instance.WorldChatHistory);

		} else if(selectedChannelIdx == 1) {

            GameFlow.Instance.ReadGuildChat();

            tabGuild.Refresh("Guild",
							GameFlow.Instance.GuildChatVersion, 
							GameFlow.Instance.GuildChatHistory);

		} else if(privateChannels.Count > selectedChannelIdx - 2) {

            string selectedChannel = privateChannels[selectedChannelIdx - 2];
			PrivateChatChannel chat = PrivateChatData[selectedChannel];

            GameFlow.Instance.ReadPrivateChat(selectedChannel);

			tabPrivate.Refresh(chat.ChannelId, chat.Version, chat.ChatRecords);
		}
	}

	public void SelectCommonChat(ChatCommonChannelRow channel)
	{
		// The chosen row is restyled here because SelectChatChannel only clears the old row's
		// look.
		SelectChatChannel(channel.Index);

		channel.SetNew(false);
		channel.SetSelected(true);
	}

	public void SelectPrivateChat(ChatPrivateRow channel)
	{
		SelectChatChannel(channel.Index);

		channel.SetNew(false);
		channel.SetSelected(true);
	}

	/// <summary>
	/// Asks for confirmation, then removes the conversation at row index - 2 and falls back to the
	/// world channel. The action index is not used, and the table is not redrawn here.
	/// </summary>
	public void RemovePrivateChat(ChatPrivateRow channel)
	{
		GameUI.Instance.ShowMessageAction(TextData.getClientText(86), TextData.getClientText(364), delegate(MessageActionUI messageUI) {
            
			messageUI.SetNameActions(TextData.getClientText(86));

		}, delegate(MessageActionUI actionUI, int idx) {
			
			GameFlow.Instance.RemovePrivateChatChannel(privateChannels[channel.Index - 2]);
			selectedChannelIdx = 0;

			actionUI.Cancel();

		});
	}

	/// <summary>
	/// Opens a dialog that takes a user id. If communicationData already contains that user, a
	/// message appears and the dialog stays open. Otherwise the opponent is fetched. On success the
	/// channel is added, row 2 is marked for selection and the dialog closes. A failed fetch leaves
	/// the dialog open.
	/// </summary>
	public void AddPrivateChat()
    {

        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<AddNewChatPrivateUI>("UI/AddNewChatPrivateUI",delegate(AddNewChatPrivateUI addUI) {

            addUI.Show(delegate(string userId) {

                if(communicationData.Contains(userId))
                {
                    GameUI.Instance.ShowMessage(TextData.getClientText(70), TextData.getClientText(71), null);
                    return;
                }

                GameFlow.Instance.NET_FetchOpponentInfo(userId, delegate(FetchOppInfoResponse response) {

                    if(response.Success)
                    {
                        selectedChannelIdx = 2;
                        GameFlow.Instance.AddPrivateChatChannel(userId, response.Opponent.RoleId);
                        GameUI.Instance.ReleaseUI(addUI, true);
                    }
                });
                
            }, delegate() {
                
                GameUI.Instance.ReleaseUI(addUI, true);

            });
        });
	}

	// ITableViewDataSource

	public int GetNumberOfRowsForTableView(TableView tableView)
    {
		// The table has two shared channels, one row per private conversation and a final add row.
		// With 3 conversations there are 6 rows, and row 5 is the add button.
		return privateChannels.Count + 3;
	}

	/// <summary>
	/// Each height comes from the matching prefab: rows 0 and 1 use the shared row, the last row
	/// uses the add cell, and the rest use the private row.
	/// </summary>
	public float GetHeightForRowInTableView(TableView tableView, int row)
    {
		if(row < 2)
        {
			RectTransform rtf = m_cellPrefabCommon.rectTransform;
			Rect rect = rtf.rect;
			return rect.height;
		}
        else if(row == privateChannels.Count + 2)
        {
			RectTransform rtf = m_cellAddPrivate.rectTransform;
			Rect rect = rtf.rect;
			return rect.height;
		}

		RectTransform rt = m_cellPrefab.transform as RectTransform;
		Rect r = rt.rect;
		return r.height;
	}

	// For each row in the table, return the tableview cell.
	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
		if(row == privateChannels.Count + 2)
        {
			// The add row always returns the same cell instance rather than a pooled one.
			return m_cellAddPrivate;
		}

		bool isSelected;
		int version, seen;

		if(row < 2)
        {
            ChatCommonChannelRow cell = tableView.GetReusableCell(m_cellPrefabCommon.reuseIdentifier) as ChatCommonChannelRow;

			if(cell == null)
            {
                cell = Instantiate(m_cellPrefabCommon);
                cell.gameObject.SetActive(true);
            }

			// A row is marked new only when it is not selected and its seen version differs. For
			// example, world version 7 with seen 5 shows the marker, and selecting the row hides
			// it.
			isSelected = (row == selectedChannelIdx);
			version = (row == 0) ? GameFlow.Instance.WorldChatVersion : GameFlow.Instance.GuildChatVersion;
			seen = (row == 0) ? GameFlow.Instance.SeenWorldChatVersion : GameFlow.Instance.SeenGuildChatVersion;
			cell.Show(row, (row == 0) ? TextData.getClientText(371) : TextData.getClientText(372), !isSelected && seen != version, isSelected);

            return cell;
        }
        else
        {
            ChatPrivateRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as ChatPrivateRow;

            if(cell == null)
            {
                cell = Instantiate(m_cellPrefab);
                cell.gameObject.SetActive(true);
            }

			isSelected = (row == selectedChannelIdx);

			PrivateChatChannel chat = PrivateChatData[privateChannels[row - 2]];
			version = chat.Version;
			seen = 0;
			// A conversation with no seen entry reads as 0, so any nonzero version marks it as
			// new.
			SeenPrivateChatVersion.TryGetValue(privateChannels[row - 2], out seen);
			cell.Show(row, chat.ChannelName, !isSelected && seen != version, row == selectedChannelIdx);

            return cell;
        }
	}

    /// <summary>
    /// Handles a name link of the form id|name. Links are ignored while a private conversation is
    /// selected, and when they point to the player. Otherwise the opponent is fetched, and on
    /// success the panel's text and buttons are set and LazyLayout places it.
    /// </summary>
    public void ClickHREF(string href, PointerEventData eventData)
    {
		if(selectedChannelIdx > 1)
        {
			return;
		}

		string[] split = href.Split('|');
		hrefUserId = split[0];
		hrefUserName = split[1];

        if(hrefUserId == GameFlow.Instance.ClientModel.IndexModel.UserId)
        {
            return;
        }

        GameFlow.Instance.NET_FetchOpponentInfo(hrefUserId, delegate(FetchOppInfoResponse response) {
            if(response.Success)
            {
                int gloryLevel = DataHelper.GloryLevel(response.Opponent.Glory);

                // The panel shows the name, the glory level computed by DataHelper and the user
                // id.
                opponentName.text = string.Format("<b><color=#17BDD1FF>{0}</color>({1})</b>\n({2})", hrefUserName, gloryLevel, hrefUserId);

                var clientModel = GameFlow.Instance.ClientModel;
                var communicationModel = GameFlow.Instance.ClientModel.CommunicationData;

                bool isFriend = communicationModel.IsFriend(hrefUserId);

                // The friend button appears only for players who are not yet friends.
                objActionFriend.SetActive(!isFriend);

                bool isStudent = communicationModel.IsStudentOrTeacher(hrefUserId);
                // The student/teacher button is hidden when a link already exists, when the
                // player's level counts as neither teacher nor student, or when both players count
                // as teachers or both as students.
                if(isStudent || (!(DataHelper.IsTeacher(clientModel.GameModel.Level) || DataHelper.IsStudent(clientModel.GameModel.Level)) ||
                    ((DataHelper.IsTeacher(clientModel.GameModel.Level) && DataHelper.IsTeacher(gloryLevel)) ||
                     (DataHelper.IsStudent(clientModel.GameModel.Level) && DataHelper.IsStudent(gloryLevel)))))
                {
                    objActionStudent.SetActive(false);
                }
                else
                {
                    objActionStudent.SetActive(true);

                    // A player level above 7 picks text 198, otherwise 199. OpponentAddTeacher
                    // uses the same test.
                    bool isPlayerTeacher = clientModel.GameModel.Level > 7;
                    textTeacherRole.text = isPlayerTeacher ? TextData.getClientText(198) : TextData.getClientText(199);
                }

                StartCoroutine(LazyLayout(eventData));
            }
        });
	}

	/// <summary>
	/// Waits until the end of the frame so the panel content is laid out with the new text, then
	/// moves it to the tap point and fades the panel in.
	/// </summary>
	private IEnumerator LazyLayout(PointerEventData eventData)
    {
		yield return new WaitForEndOfFrame();

		Vector2 localPoint;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(objOpponentDetail.transform as RectTransform, 
                                                                eventData.position, 
                                                                eventData.pressEventCamera, 
                                                                out localPoint);

		// Keeps the content's local y at or above -360 plus its own height. With a content height
		// of 200, minY is -160, so a tap at y -250 is raised to -160.
		float minY = -360.0f + (objDetailContent.transform as RectTransform).rect.size.y;
		localPoint.y = Mathf.Max(minY, localPoint.y);

		objDetailContent.transform.localPosition = localPoint;

		// Makes the CanvasGroup visible and clickable. HideOpponentInfo undoes these three
		// settings.
		objOpponentDetail.alpha = 1.0f;
		objOpponentDetail.interactable = true;
		objOpponentDetail.blocksRaycasts = true;
	}

    public void HideOpponentInfo()
    {
		objOpponentDetail.alpha = 0.0f;
		objOpponentDetail.interactable = false;
		objOpponentDetail.blocksRaycasts = false;
	}

	public void OpponentPrivateChat()
    {
		// Marks row 2 for selection, as AddPrivateChat does, then adds a channel using the clicked
		// link's id and name.
		selectedChannelIdx = 2;
		GameFlow.Instance.AddPrivateChatChannel(hrefUserId, hrefUserName);
		HideOpponentInfo();
	}

	/// <summary>
	/// Fetches the clicked player again and opens the details dialog. Its attack button starts
	/// DoAttack on the opponent's kingdom map with the player's troop size. The small panel hides
	/// only when the fetch succeeds.
	/// </summary>
	public void OpponentInfo()
    {
        GameFlow.Instance.NET_FetchOpponentInfo(hrefUserId, delegate(FetchOppInfoResponse response) {

            if(response.Success)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<OpponentInfoUI>("UI/OpponentInfoUI", delegate(OpponentInfoUI opponentUI) {

                    opponentUI.Show(response.Opponent, delegate() {

                        DoAttack(response.Opponent.UserId, KingdomInfo.mapInfo[response.Opponent.KingdomId].Map, GameFlow.Instance.ClientModel.BattleData.TroopSize, opponentUI);

                    }, delegate() {

                        GameUI.Instance.ReleaseUI(opponentUI,true);
                    });
                });

                HideOpponentInfo();
            }
        });
	}

    public void OpponentBlacklist()
    {
        // The panel hides at once, whatever the result. A success also updates the blacklist
        // counter.
        GameFlow.Instance.NET_UpdateBlacklist(hrefUserId, true, delegate(bool success) {

            if(success)
            {
                RefreshCommunication();
            }
        });

		HideOpponentInfo();
	}

	public void OpponentAddFriend()
    {
        // Sends request type 1. On success a message appears and the panel hides; on failure the
        // panel stays open.
        GameFlow.Instance.NET_FriendRequest(hrefUserId, 1, delegate(bool success) {
            
			if(success)
            {
				GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(123), null);
				HideOpponentInfo();
			}
		});
	}

	public void OpponentAddTeacher()
    {
        bool isPlayerTeacher = GameFlow.Instance.ClientModel.GameModel.Level > 7;
        // The request type is 3 for a player above level 7, and 2 otherwise.
        GameFlow.Instance.NET_FriendRequest(hrefUserId, isPlayerTeacher ? 3 : 2, delegate(bool success) {
			
			if(success)
            {
				GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(123), null);
				HideOpponentInfo();
			}
		});
	}

	/// <summary>
	/// Opens the attack setup dialog, and cancelling it releases the dialog. Confirming sends a PvP
	/// request; a failed request leaves the setup open. On success, input is blocked and a fade
	/// runs. When the screen has faded out, the setup dialog is released and BattleUI starts with
	/// the returned script. When it fades back in, input returns and battle sound plays.
	/// </summary>
	private void DoAttack(string opponentId, int mapId, int numBases, UIController objUI)
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SetupAttackUI>("UI/SetupAttackUI", delegate(SetupAttackUI setupAttackUI) {

            setupAttackUI.ShowAttack(mapId, numBases, delegate(ArmyForceParams forcesData) {

                GameFlow.Instance.NET_PVP(opponentId, forcesData, 0, delegate(PvPResponse response) {
                    if(response.Success)
                    {
                        GameUI.Instance.SetActiveInteraction(false);

                        GameFlow.Instance.FadeOutSound();
                        SceneDirector director = SceneDirector.Instance;
                        TransitionFade trans = new TransitionFade();
				        trans.duration = 0.5f;
				        trans.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
				        trans.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
				        trans.onStepOutDidFinish = delegate() {
					        GameUI.Instance.ReleaseUI(setupAttackUI,false);
					
					        BattleUI battleUI = GameUI.Instance.ShowUIOnTop<BattleUI>("UI/BattleUI",true);
                            battleUI.Setup(false, response.Script, false, delegate(UIController[] releaseUIs) {

                                // Leaving the battle goes through ExitBattle, which also releases
                                // the details dialog passed in as objUI.
                                ExitBattle(battleUI, releaseUIs, objUI, delegate() { });

                            }, null);
				        };
				        trans.onStepInDidFinish = delegate() {
					        GameUI.Instance.SetActiveInteraction(true);
							GameFlow.Instance.PlaySoundBattle();
				        };
				        director.Transtion(trans);
                    }
                });
            }, delegate() {

                GameUI.Instance.ReleaseUI(setupAttackUI,false);
            });
        });
	}

    /// <summary>
    /// Follows the same fade pattern as DoAttack. Input is blocked during the fade. While the
    /// screen is dark, the extra dialogs, the battle and the details dialog are released and cb
    /// runs. Input and home sound return after the fade back in.
    /// </summary>
    private void ExitBattle(UIController battleUI, UIController[] releaseUIs, UIController opponentInfoUI, System.Action cb)
    {
        GameFlow.Instance.FadeOutSound();

		GameUI.Instance.SetActiveInteraction(false);
		SceneDirector director = SceneDirector.Instance;
        TransitionFade trans = new TransitionFade();
		trans.duration = 0.5f;
		trans.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
        trans.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
        trans.onStepOutDidFinish = delegate () {
            if (releaseUIs != null)
            {
				foreach(UIController release in releaseUIs)
                {
					GameUI.Instance.ReleaseUI(release, true);
				}
			}
            GameUI.Instance.ReleaseUI(battleUI, true);
            GameUI.Instance.ReleaseUI(opponentInfoUI, true);
			cb();
		};
        trans.onStepInDidFinish = delegate () {
			GameUI.Instance.SetActiveInteraction(true);

			GameFlow.Instance.PlaySoundHome();
		};
		director.Transtion(trans);
	}

	/// <summary>
	/// The old row's look is cleared before selectedChannelIdx is overwritten, because
	/// DeselectCurrentChannel reads that field. The matching tab is then switched on and stored as
	/// activeGroup, and RefreshChat fills it.
	/// </summary>
	private void SelectChatChannel(int channelIdx)
	{
		if(selectedChannelIdx != channelIdx)
        {
			DeselectCurrentChannel();
		}

		selectedChannelIdx = channelIdx;

		tabWorld.Switch(channelIdx == 0);
		tabGuild.Switch(channelIdx == 1);
		tabPrivate.Switch(channelIdx > 1);
		if(channelIdx == 0)
        {
			activeGroup = tabWorld;
		}
        else if(channelIdx == 1)
        {
			activeGroup = tabGuild;
		}
        else if(channelIdx > 1)
        {
			activeGroup = tabPrivate;
		}

		RefreshChat();
	}

	private void DeselectCurrentChannel()
	{
		TableViewCell cell = m_tableView.GetCellAtRow(selectedChannelIdx);
		// A null cell means there is nothing to clear.
		if(cell == null)
        {
			return;
		}

		if(selectedChannelIdx < 2)
        {
			(cell as ChatCommonChannelRow).SetSelected(false);
		}
        else
        {
			// The checked cast skips any cell that is not a ChatPrivateRow.
			ChatPrivateRow privateCell = cell as ChatPrivateRow;
			if(privateCell != null)
			{
				privateCell.SetSelected(false);
			}
		}
	}

    private void RefreshCommunication()
    {
        communicationVersion = communicationData.Version;
        // Shows half the Blacklist count over the configured limit. Integer division makes 5
        // entries read as 2.
        blacklistCount.text = string.Format("{0}/{1}", communicationData.Blacklist.Count / 2, CaldaRenSettings.BlacklistCount);
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

	public override void OnUIActive()
    {
		m_tableView.Switch(true);
		if(activeGroup != null)
        {
			activeGroup.Switch(true);
		}
	}

	public override void OnUIDeactive()
    {
		m_tableView.Switch(false);
		activeGroup.Switch(false);
	}

	/// <summary>
	/// A channel change rebuilds everything through RefreshChannels, which already refreshes the
	/// chat. Only when channels are unchanged does a chat change refresh the tab and reload the
	/// visible rows, so their new markers update. The blacklist counter is checked separately.
	/// </summary>
	public override void OnUIRefresh()
    {
		if(channlesVersion != GameFlow.Instance.ChatChannelVersion)
        {
			RefreshChannels();
		}
        else if(chatVersion != GameFlow.Instance.ChatVersion)
        {
			RefreshChat();
			m_tableView.ReloadVisible();
		}

        if(communicationVersion != communicationData.Version)
        {
            RefreshCommunication();
        }
	}
}
