/*
 * Dialog for choosing which guild members join a guild war. The caller's HashSet is filled and
 * edited in place, so it holds the final choice. Show seeds it from members flagged
 * SelectedGuildWar, filters replace it wholesale, and SelectMember toggles single rows. Refresh
 * rebuilds and sorts the member list, drops selected members no longer in the guild, keeps the
 * president selected and updates the count and power labels. OnUIRefresh repeats Refresh only when
 * the guild model's Version changes.
 */
using UnityEngine;
using Tacticsoft;
using System;
using TMPro;
using Utility;
using System.Collections.Generic;

public class GuildWarMembersUI : UIController, ITableViewDataSource
{
	/// <summary>
	/// Filter indexes accepted by SelectFilter and RefreshFilter. Any other index leaves the
	/// selection unchanged.
	/// </summary>
	public const int FILTER_ALL = 0;
	public const int FILTER_EMPTY = 1;
	public const int FILTER_ONLINE = 2;
	public const int FILTER_TOP10 = 3;
	public const int FILTER_PREVIOUS = 4;

	public TableView m_tableView;
	public GuildWarMemberRowUI m_cellPrefab;

	public TextMeshProUGUI numberOfMembers;
	public TextMeshProUGUI power;

	public GameObject objActions;

	DialogAnim dialogAnim;
	GuildModel guildData;
	List<GuildMember> listMembers;
	HashSet<GuildMember> listSelected;
	int guildVersion;
	/// <summary>
	/// Raised while a row is being filled, so SelectMember ignores calls caused by setting that
	/// row's toggle.
	/// </summary>
	bool ignoreSelect;

	public void Show(HashSet<GuildMember> selectedMembers, Action onClose)
	{
		dialogAnim.PlayShow(onClose);
		
		listSelected = selectedMembers;

		guildData = GameFlow.Instance.GuildData;
		m_tableView.dataSource = this;
		
		// load previous selected
		listMembers = new List<GuildMember>(guildData.Members.Dictionary.Values);
		listSelected.Clear();
		foreach(var member in listMembers)
		{
			if(member.SelectedGuildWar)
				listSelected.Add(member);
		}
		// The president is always added, even when not flagged.
		GuildMember president = guildData.GetMember(guildData.President);
		if(listSelected.Contains(president) == false)
		{
			listSelected.Add(president);
		}
		
		Refresh(false);
	}

	public void ShowFilter()
	{
		objActions.SetActive(true);
	}

	public void SelectFilter(int index)
	{
		RefreshFilter(index);
		Refresh(false);
		HideFilter();
	}

	public void HideFilter()
	{
		objActions.SetActive(false);
	}

	public void SelectMember(GuildWarMemberRowUI cell)
	{
		if(ignoreSelect)
			return;

		// cell.Index is a row in listMembers. It matches the member only while listMembers keeps
		// the order used when the rows were filled.
		GuildMember member = listMembers[cell.Index];

		if(listSelected.Contains(member) == true)
		{
			cell.ShowSelected(false);
			listSelected.Remove(member);
		}
		else
		{
			listSelected.Add(member);
			cell.ShowSelected(true);
		}

		numberOfMembers.text = string.Format("<color=#00ff00>{0}</color>/{1}", listSelected.Count, guildData.NumOfMembers);
		// Power is summed afresh over the whole selection on each toggle rather than adjusted by
		// one member.
		int p = 0;
		foreach(GuildMember _member in listSelected)
		{
			p += _member.Power;
		}

		power.text = StringHelper.FormatNumberDecimal(p);
	}

	private void RefreshFilter(int index)
	{
		GuildMember guildBoss = guildData.GetMember(guildData.President);
		if(index == FILTER_ALL)
		{
			listSelected.Clear();
			foreach(GuildMember member in listMembers)
			{
				listSelected.Add(member);
			}
		}
		else if(index == FILTER_EMPTY)
		{
			listSelected.Clear();
			listSelected.Add(guildBoss);
		}
		else if(index == FILTER_ONLINE)
		{
			listSelected.Clear();
			foreach(GuildMember member in listMembers)
			{
				if(member.Status == 0)
				{
					listSelected.Add(member);
				}
			}

			if(listSelected.Contains(guildBoss) == false)
			{
				listSelected.Add(guildBoss);
			}
		}
		else if(index == FILTER_TOP10)
		{
			listSelected.Clear();
			// Sorts a copy by descending Power so listMembers keeps its display order. The loop
			// stops after index 9, so at most ten members are taken: 25 members give 10, and 6
			// give 6, plus the president if missing.
			List<GuildMember> list = new List<GuildMember>(listMembers);
			list.Sort((GuildMember x, GuildMember y)=>{
				return y.Power.CompareTo(x.Power);
			});
			for(int i=0; i<list.Count; i++)
			{
				listSelected.Add(list[i]);
				if(i == 9) break;
			}

			if(listSelected.Contains(guildBoss) == false)
			{
				listSelected.Add(guildBoss);
			}
		}
		else if(index == FILTER_PREVIOUS)
		{
			listSelected.Clear();
			foreach(GuildMember member in listMembers)
			{
				if(member.SelectedGuildWar)
				{
					listSelected.Add(member);
				}
			}

			if(listSelected.Contains(guildBoss) == false)
			{
				listSelected.Add(guildBoss);
			}
		}

	}

	private void Refresh(bool visible)
	{
		guildVersion = guildData.Version;
		// president
		GuildMember president = guildData.GetMember(guildData.President);
		listMembers = new List<GuildMember>(guildData.Members.Dictionary.Values);
		
		int p = 0;
		List<GuildMember> cached = new List<GuildMember>();
		foreach(GuildMember member in listSelected)
		{
			// Members missing from the guild dictionary are gathered first and removed after the
			// loop, since a HashSet cannot be changed while it is enumerated.
			if(guildData.Members.Dictionary.ContainsKey(member.Id) == false)
			{
				cached.Add(member);
			}
			else
			{
				p += member.Power;
			}
		}
		power.text = StringHelper.FormatNumberDecimal(p);
		foreach(GuildMember member in cached)
		{
			listSelected.Remove(member);
		}
		
		if(listSelected.Contains(president) == false)
		{
			listSelected.Add(president);
		}
		numberOfMembers.text = string.Format("<color=#00ff00>{0}</color>/{1}", listSelected.Count, guildData.NumOfMembers);

		// Orders by higher func value first, then by higher Glory within equal func values.
		listMembers.Sort((GuildMember x, GuildMember y)=>{
			int funcX = guildData.GetFuncOfMember(x.UserId);
			int funcY = guildData.GetFuncOfMember(y.UserId);
			if(funcX == funcY)
			{
				return y.Glory.CompareTo(x.Glory);
			}
			else
			{
				return funcY.CompareTo(funcX);
			}
		});

		// Version-driven refreshes reload only the visible rows, while Show and the filters do a
		// full ReloadData.
		if(visible)
			m_tableView.ReloadVisible();
		else
			m_tableView.ReloadData();
	}


	public override void OnUIRefresh()
	{
		if(guildVersion != guildData.Version)
		{
			Refresh(true);
		}
	}

	void Awake () {
		dialogAnim = GetComponent<DialogAnim>();
	}

	#region implemented abstract members of TableViewDataSource
	public int GetNumberOfRowsForTableView (TableView tableView)
	{
		return listMembers.Count;
	}
	
	public float GetHeightForRowInTableView (TableView tableView, int row)
	{
		return m_cellPrefab.transform.AsRectTransform().rect.height;
	}
	
	public TableViewCell GetCellForRowInTableView (TableView tableView, int row)
	{
		GuildWarMemberRowUI cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as GuildWarMemberRowUI;
		if(cell == null)
		{
			cell = MonoBehaviour.Instantiate(m_cellPrefab) as GuildWarMemberRowUI;
			cell.gameObject.SetActive(true);
		}
		ignoreSelect = true;
		GuildMember member = listMembers[row];
		cell.Show(row, member, guildData.GetFuncOfMember(member.UserId), listSelected.Contains(member));
		ignoreSelect = false;
		return cell;
	}
	#endregion
}
