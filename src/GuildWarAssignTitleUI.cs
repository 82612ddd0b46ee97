/*
 * Lists guild members in a table so a guild-war title can be given to one of them. Show plays the
 * dialog animation, caches the guild model, makes this object the table's data source and builds
 * the sorted member list; the TableView then calls the three handlers to size rows and fill
 * recycled GuildWarTitleRow cells. EditMemberTitle stores a row index and places the actions popup
 * beside that row; SetMemberTitle sends the chosen title for that member to the server and hides
 * the popup on success. OnUIRefresh rebuilds the list only when the guild Version changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Tacticsoft;

public class GuildWarAssignTitleUI : UIController, ITableViewDataSource
{
	public TableView m_tableView;
	public GuildWarTitleRow m_cellPrefab;
	public GameObject objActions;
	private GuildModel guildData;
	private List<GuildMember> listMembers;
	private int myFunc;
	private int guildVersion;
	/// <summary>
	/// Row index set by EditMemberTitle and read by SetMemberTitle against the current order of
	/// listMembers.
	/// </summary>
	private int actionIdx;

	private DialogAnim dialogAnim;

	public void Show(Action onClose)
	{
		dialogAnim.PlayShow(onClose);

		guildData = GameFlow.Instance.GuildData;
		m_tableView.dataSource = this;
		Refresh(false);
	}

	public void ShowHelp()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<UIController>("UI/GuildWarTitleHelpUI", (helpUI) => {
			helpUI.GetComponent<DialogAnim>().PlayShow(() => {
				GameUI.Instance.ReleaseUI(helpUI, true);
			});
		});
	}

	public void HideEditTitle()
	{
		objActions.transform.parent.gameObject.SetActive(false);
	}

	public void EditMemberTitle(GuildWarTitleRow cell)
	{
		actionIdx = cell.Index;
		objActions.transform.parent.gameObject.SetActive(true);
		var vAnchor = cell.transform.position;
		var vLocal = objActions.transform.parent.InverseTransformPoint(vAnchor);
		// Keeps the popup no lower than -360 plus its own height: with a 200 high popup fMin is
		// -160, so an anchor at y -300 becomes -160. The x position keeps the popup in its current
		// column.
		var fMin = -360 + (objActions.transform as RectTransform).rect.size.y;
		vLocal.y = Mathf.Max(fMin, vLocal.y);
		vLocal.x = objActions.transform.localPosition.x;
		objActions.transform.localPosition = vLocal;
	}

	public void SetMemberTitle(int titleId)
	{
		SetFunc(actionIdx, titleId);
	}
	
	private void SetFunc(int memberIdx, int titleId)
	{
		var member = listMembers[memberIdx];
		GameFlow.Instance.NET_SetupGuildWarTitle(member.UserId, titleId, (success) => {
			if(success)
			{
				HideEditTitle();
			}
		});
	}
	
	
	private void Refresh(bool visible)
	{
		guildVersion = guildData.Version;
		myFunc = guildData.GetFuncOfMember(GameFlow.Instance.ClientModel.IndexModel.UserId);

		listMembers = new List<GuildMember>(guildData.Members.Dictionary.Values);
		// Orders by function value descending, then by Power descending; two members with equal
		// function and powers 500 and 300 list 500 first.
		listMembers.Sort((x, y) => {
			int xFunc = guildData.GetFuncOfMember(x.UserId);
			int yFunc = guildData.GetFuncOfMember(y.UserId);
			if(xFunc == yFunc)
				return y.Power.CompareTo(x.Power);
			return yFunc.CompareTo(xFunc);
		});
		// Later refreshes reload only the visible cells, while the first Show reloads all data.
		if(visible)
		{
			m_tableView.ReloadVisible();
		}
		else
		{
			m_tableView.ReloadData();
		}
	}
	
	
	public override void OnUIRefresh()
	{
		if (guildVersion != guildData.Version)
		{
			Refresh(true);
		}
	}
	
	/// <summary>
	/// Show uses dialogAnim straight away, so it is fetched here.
	/// </summary>
	private void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}

	//--TableView handlers---------------------------------------
	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		return listMembers.Count;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		return (m_cellPrefab.transform as RectTransform).rect.height;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		// Recycles an offscreen cell when one is free; a new instance is activated explicitly.
		var cell = tableView.GetReusableCell (m_cellPrefab.reuseIdentifier) as GuildWarTitleRow;
		if(cell == null) {
			cell = GameObject.Instantiate(m_cellPrefab) as GuildWarTitleRow;
			cell.gameObject.SetActive(true);
		}
		var member = listMembers[row];
		// Each row gets its index, member, function and title, plus the viewer's own function.
		cell.Show(row, member, guildData.GetFuncOfMember(member.UserId), guildData.GetTileOfMember(member.UserId), myFunc);
		return cell;
	}
}
