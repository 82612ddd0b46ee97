/*
 * Shows the guild members ranked by guild points in a TableView of GuildMemberDonateCell rows.
 * Refresh copies the members out of GameFlow's guild data, sorts them and reloads the whole table.
 * OnUIRefresh calls Refresh again only when the guild's Version differs from the value stored at
 * the last refresh.
 */
using UnityEngine;
using Tacticsoft;
using System.Collections.Generic;

public class GuildMembersDonateUI : UIController, ITableViewDataSource
{
	public TableView m_tableView;
	public GuildMemberDonateCell m_cellPrefab;

	private DialogAnim dialogAnim;
	private GuildModel guildData;
	private List<GuildMember> listMembers;
	private int guildVersion;
	public void Show(System.Action onClose)
	{
		dialogAnim.PlayShow (onClose);
		guildData = GameFlow.Instance.GuildData;

		m_tableView.dataSource = this;
		Refresh (false);
	}

	private void Refresh(bool visible)
	{
		guildVersion = guildData.Version;
		listMembers = new List<GuildMember> (guildData.Members.Dictionary.Values);
		// Sorts on three keys, each highest first: GuildPoints, then role value, then Glory. Two
		// members with 100 points and roles 3 and 0 come out with role 3 first. The resulting row
		// order sets the rank each cell shows.
		listMembers.Sort((x, y) => {
			if(x.GuildPoints == y.GuildPoints){
				int px = guildData.GetFuncOfMember(x.UserId);
				int py = guildData.GetFuncOfMember(y.UserId);
				if(px == py){
					return y.Glory.CompareTo(x.Glory);
				}
				return py.CompareTo(px);
			}
			return y.GuildPoints.CompareTo(x.GuildPoints);
		});

		// visible true redraws only the rows on screen; false reloads the whole table with the new
		// row count.
		if (visible) {
			m_tableView.ReloadVisible ();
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
		GuildMemberDonateCell cell = tableView.GetReusableCell (m_cellPrefab.reuseIdentifier) as GuildMemberDonateCell;
		if (cell == null) {
			cell = GameObject.Instantiate (m_cellPrefab);
			cell.gameObject.SetActive (true);
		}

		GuildMember data = listMembers [row];
		// The row index is passed so the cell can show a rank of index plus one.
		cell.Show (row, data, guildData.GetFuncOfMember (data.UserId));
		return cell;
	}

	#endregion
}
