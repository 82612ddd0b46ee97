/*
 * Shows the guild's member list with member and online counts, and lets a member whose role value
 * is 3 change others' roles, chat privately or send mail. Refresh copies the members from
 * GameFlow's guild data into listMembers, sorts them and reloads the table. OnUIRefresh repeats
 * this only when the guild's Version differs from the stored one. Row buttons pass their
 * GuildMemberRow, whose Index is its position in the sorted listMembers. EditMemberFunc records
 * that index in actionIdx and places the role panel beside the row, and SetMemberFunc then uses
 * actionIdx to pick the member.
 */
using UnityEngine;
using Tacticsoft;
using System.Collections.Generic;

public class GuildMemberListUI : UIController, ITableViewDataSource
{
	public TableView m_tableView;
	public GuildMemberRow m_cellPrefab;
	public TMPro.TextMeshProUGUI numberOfMembers;
	public TMPro.TextMeshProUGUI numberOfOnline;
	public GameObject objActions;

	private DialogAnim dialogAnim;
	private GuildModel guildData;
	private List<GuildMember> listMembers;
	/// <summary>
	/// Role value of the local user, passed to every row to decide whether its edit button shows.
	/// </summary>
	private int myFunc;
	/// <summary>
	/// guildData.Version at the last Refresh, used to skip rebuilding when it has not changed.
	/// </summary>
	private int guildVersion;

	/// <summary>
	/// Row index of the member whose role is being edited.
	/// </summary>
	private int actionIdx;

	public void Show(System.Action onClose)
	{
		dialogAnim.PlayShow (onClose);
		guildData = GameFlow.Instance.GuildData;

		m_tableView.dataSource = this;
		Refresh (false);
	}

	public void HideEditFunc ()
	{
		objActions.transform.parent.gameObject.SetActive (false);
	}

	public void EditMemberFunc(GuildMemberRow cell)
	{
		actionIdx = cell.Index;

		objActions.transform.parent.gameObject.SetActive (true);
		// The cell position is moved into world space and then into the panel parent's space, so
		// the panel lines up with the row.
		Vector3 cellWorldPos = cell.transform.parent.TransformPoint (cell.transform.localPosition);
		Vector3 toParentPos = objActions.transform.parent.InverseTransformPoint (cellWorldPos);

		// Keeps the panel no lower than -360 plus its own height. With a height of 200 the floor
		// is -160, so a row at -300 puts the panel at -160.
		float minY = -360f + (objActions.transform as RectTransform).rect.size.y;
		toParentPos.y = Mathf.Max (minY, toParentPos.y);
		objActions.transform.localPosition = toParentPos;
	}

	public void SetMemberFunc(int funcId)
	{
		GuildMember member = listMembers [actionIdx];
		// Role values 3 and 0 ask for confirmation first; any other value is applied at once to
		// the row in actionIdx.
		if (funcId == 3) {
			string text = TextData.getClientText (366);
			string content = string.Format (text, member.UserName);
			GameUI.Instance.ShowMessageAction (TextData.getClientText (98), content, 
				(messageUI) => {
					messageUI.SetNameActions (new string[] { TextData.getClientText(98) });
					messageUI.SetNameCancel (TextData.getClientText (308));
				}, (messageUI, idx) => {
					messageUI.Cancel ();
					// Applies the role to the member captured when the dialog opened, located
					// again in the current list.
					SetFuncOf (member, funcId);
				});
		} else if (funcId == 0){
			string text = TextData.getClientText (367);
			string content = string.Format (text, member.UserName);
			GameUI.Instance.ShowMessageAction (TextData.getClientText (99), content, 
				(messageUI) => {
					messageUI.SetNameActions (new string[] { TextData.getClientText(99) });
					messageUI.SetNameCancel (TextData.getClientText (308));
				}, (messageUI, idx) => {
					messageUI.Cancel ();
					SetFuncOf (member, funcId);
				});
		}else{
			SetFunc (actionIdx, funcId);
		}
	}

	public void ChatPrivate(GuildMemberRow cell)
	{
		GuildMember member = listMembers [cell.Index];
		ClientModel client = GameFlow.Instance.ClientModel;
		// If CommunicationData already holds this user id, only a message is shown and no channel
		// is added.
		if (client.CommunicationData.Contains (member.UserId)) {
			GameUI.Instance.ShowMessage (TextData.getClientText (70), TextData.getClientText (71), null);
		} else {
            GameFlow.Instance.AddPrivateChatChannel(member.UserId, member.UserName);

			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ChatUI> ("UI/ChatUI", (chatUI)=>{
				chatUI.ShowPrivateChat (() => {
					GameUI.Instance.ReleaseUI (chatUI, true);
				});
			});
		}
	}

	public void SendMessage (GuildMemberRow cell)
	{
		GuildMember member = listMembers [cell.Index];
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<MailSendMessageUI> ("UI/MailSendMessageUI", (sendUI) => {
			sendUI.Show (member.UserId, (reTitle, reTarget, reContent) =>{
				// The send dialog is closed only when the server reports success; the second
				// delegate releases it when it is dismissed.
				GameFlow.Instance.NET_SendMsg(member.UserId,reTitle,reContent,(success) => {
						if(success == true)
						{
							sendUI.Close();
						}
				});
			}, () => {
				GameUI.Instance.ReleaseUI (sendUI, true);
			});
		});
	}

	private void SetFuncOf(GuildMember member, int funcId)
	{
		// Looks the member up by user id, because the list may have been rebuilt and reordered
		// while the dialog was open. If the member is no longer there, nothing is sent.
		int idx = listMembers.FindIndex (x => x.UserId == member.UserId);
		if (idx >= 0) {
			SetFunc (idx, funcId);
		}
	}

	private void SetFunc(int memberIdx, int funcId)
	{
		GuildMember member = listMembers [memberIdx];
		GameFlow.Instance.NET_GuildSetFuncMember (member.UserId, funcId, (success) => {
			if (success) {
				// Only the role panel is hidden here; this callback does not refresh the list
				// itself.
				HideEditFunc ();
			}
		});
	}

	private void Refresh(bool visible)
	{
		guildVersion = guildData.Version;
		numberOfMembers.text = string.Format ("<color=#00ff00>{0}</color>/{1}", guildData.NumOfMembers, guildData.MaxMembers);
		myFunc = guildData.GetFuncOfMember (GameFlow.Instance.ClientModel.IndexModel.UserId);
		listMembers = new List<GuildMember> (guildData.Members.Dictionary.Values);
		// Orders by role value, highest first, then by Glory, highest first. For example, two
		// members of role 0 with Glory 500 and 900 come out as 900 and then 500.
		listMembers.Sort ((x, y) => {
			int px = guildData.GetFuncOfMember(x.UserId);
			int py = guildData.GetFuncOfMember(y.UserId);
			if(px == py){
				return y.Glory.CompareTo(x.Glory);
			}
			return py.CompareTo(px);
		});
		// A Status of 0 counts as online; GuildMemberRow treats any other value as the time the
		// member went offline.
		List<GuildMember> online = listMembers.FindAll(x => x.Status == 0);
		numberOfOnline.text = string.Format ("<color=#00ff00>{0}</color>", online.Count);

		// visible true redraws only the rows on screen; false reloads the whole table with the new
		// row count.
		if (visible) {
			m_tableView.ReloadVisible();
		} else {
			m_tableView.ReloadData ();
		}
	}

	public override void OnUIRefresh ()
	{
		if (this.guildVersion != guildData.Version) {
			Refresh (false);
		}
	}

	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim> ();
	}

	#region ITableViewDataSource

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		return listMembers.Count;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		RectTransform rowTransform = m_cellPrefab.transform as RectTransform;
		return rowTransform.rect.height;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		GuildMemberRow cell = tableView.GetReusableCell (m_cellPrefab.reuseIdentifier) as GuildMemberRow;
		if (cell == null) {
			cell = GameObject.Instantiate (m_cellPrefab);
			cell.gameObject.SetActive (true);
		}

		GuildMember data = listMembers [row];
		// The last argument hides the message and chat buttons on the local user's own row.
		cell.Show (row, data, guildData.GetFuncOfMember (data.UserId), myFunc, data.UserId != GameFlow.Instance.ClientModel.IndexModel.UserId);
		return cell;
	}

	#endregion
}
