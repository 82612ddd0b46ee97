/*
 * Multi-select grid dialog over a list of equipment. Show and each dropdown change rebuild a
 * filtered, sorted copy with one selection flag per entry, and selections are capped at numSlots.
 * The table draws five items per row, and a tap toggles the flag at the cell's flat index and
 * redraws only that cell's highlight. Confirm passes the flagged items of the current filtered
 * view to the callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TMPro;
using Tacticsoft;

// màn hình chọn các trang bị vụn từ túi trang bị để bán
// phân loại hàm tùy chỉnh
public class InventoryGridBreakUI : UIController, ITableViewDataSource
{
	#region filter
	/// <summary>
	/// These values are compared directly with the dropdown's selected index.
	/// </summary>
	public const int FILTER_ALL = 0;
	public const int FILTER_HELMET = 1;
	public const int FILTER_ARMOR = 2;
	public const int FILTER_GLOVES = 3;
	public const int FILTER_WEAPON = 4;
	public const int FILTER_BOOTS = 5;
	public const int FILTER_RIDING = 6;
	#endregion

	public TextMeshProUGUI title;
	public TMP_Dropdown filter;
	public InventoryRow m_cellPrefab;
	public TableView m_tableView;

	/// <summary>
	/// Per-row scratch buffers, overwritten for each row the table view requests.
	/// </summary>
	Equipment[] cellData = new Equipment[5];
	bool[] cellSelected = new bool[5];
	List<Equipment> listEquipments;
	List<Equipment> listFilter;
	/// <summary>
	/// Parallel to listFilter by index and rebuilt together with it.
	/// </summary>
	bool[] listSelected;
	int numSelected;
	int maxSelected;
	Action<List<Equipment>> _onSelectEquips;
	/// <summary>
	/// While set, the next dropdown change is ignored once and the flag is cleared.
	/// </summary>
	bool filterUpdated;
	int currentFilter;
	DialogAnim dialogAnim;
	
	public void Show(int numSlots, List<Equipment> equipments, Action<List<Equipment>> onSelectEquips, Action onClose)
	{
		listEquipments = equipments;
		_onSelectEquips = onSelectEquips;
		SortEquipment(FILTER_ALL);
		maxSelected = numSlots;

		if (dialogAnim != null)
		{
			dialogAnim.PlayShow(onClose);
		}
	}

	public void Close()
	{
		dialogAnim.Close();
	}

	public void Confirm()
	{
		var selectedList = new List<Equipment>();
		for (var i = 0; i < listSelected.Length; i++)
		{
			if (listSelected[i])
			{
				selectedList.Add(listFilter[i]);
			}
		}
		_onSelectEquips(selectedList);
	}

	public void OnFilterChanged()
	{
		if (filterUpdated)
		{
			filterUpdated = false;
			return;
		}

		// Picking the current filter again keeps the list and its selections.
		if (currentFilter != filter.value)
		{
			currentFilter = filter.value;
			SortEquipment(filter.value);
			m_tableView.ReloadData();
		}
	}

	public void ShowSelectedEquip(InventoryCell cellEquip)
	{
		var index = cellEquip.Index;
		if (index < listFilter.Count)
		{
			// Deselecting is always allowed, selecting only below the cap: with maxSelected 3 and
			// three chosen, an unselected tap does nothing and a selected one drops the count to
			// 2.
			var canChange = !listSelected[index] && numSelected < maxSelected || listSelected[index];
			if (canChange)
			{
				// Five items per row, so index 12 maps to row 2, column 2.
				var row = index / 5;
				var column = index % 5;

				listSelected[index] = !listSelected[index];
				var cell = m_tableView.GetCellAtRow(row) as InventoryRow;
				cell.cells[column].RefreshSelected(listSelected[index]);

				numSelected += listSelected[index] ? 1 : -1;
			}
		}
	}
	
	void SortEquipment(int mode)
	{
		filterUpdated = false;
		// Filtering works on a copy, so the caller's list is left intact.
		listFilter = new List<Equipment>(listEquipments);
		switch (mode)
		{
			case FILTER_ALL:
				title.text = TextData.getClientText(253);
				break;
			case FILTER_HELMET:
				title.text = UIHelper.EquipmentType((int)HeroInfo.EPart.Helmet);
				listFilter.RemoveAll(x => x.EquipmentInfo.Type != (int)EquipmentType.Helmet);
				break;
			case FILTER_ARMOR:
				title.text = UIHelper.EquipmentType((int)HeroInfo.EPart.Clothes);
				listFilter.RemoveAll(x => x.EquipmentInfo.Type != (int)EquipmentType.Clothes);
				break;
			case FILTER_WEAPON:
				title.text = UIHelper.EquipmentType((int)HeroInfo.EPart.Weapon);
				listFilter.RemoveAll(x => x.EquipmentInfo.Type != (int)EquipmentType.Weapon);
				break;
			case FILTER_GLOVES:
				title.text = UIHelper.EquipmentType((int)HeroInfo.EPart.Glove);
				listFilter.RemoveAll(x => x.EquipmentInfo.Type != (int)EquipmentType.Glove);
				break;
			case FILTER_BOOTS:
				title.text = UIHelper.EquipmentType((int)HeroInfo.EPart.Shoes);
				listFilter.RemoveAll(x => x.EquipmentInfo.Type != (int)EquipmentType.Shoes);
				break;
			case FILTER_RIDING: // riding
				title.text = UIHelper.EquipmentType((int)HeroInfo.EPart.Separated);
				listFilter.RemoveAll(x => x.EquipmentInfo.Type != (int)EquipmentType.Separated);
				break;
		}

		// Indices change with every rebuild, so all selections are cleared.
		listSelected = new bool[listFilter.Count];
		numSelected = 0;
		// Sorting is always called with FILTER_ALL, because type filtering already happened above.
		listFilter.SortEquipmentsByAttribute(FILTER_ALL);
	}

	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}

	public override void OnUIStart()
	{
		m_tableView.dataSource = this;
	}

	#region implement interface for the Table View
	// inherit from interface ITableViewDataSource
	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		// Rows of five, rounded up: 12 items give 3 rows, and none give 0.
		return Mathf.CeilToInt(listFilter.Count / 5f);
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		return ((RectTransform)m_cellPrefab.transform).rect.height;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		// try to find a cell to reuse
		var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as InventoryRow;

		// if there are no cells to reuse, create a new one
		if (cell == null)
		{
			cell = Instantiate(m_cellPrefab);
			cell.gameObject.SetActive(true);
		}

		// set the text label for the cell
		var index = row * 5;
		cellData[0] = listFilter[index];
		cellSelected[0] = listSelected[index];
		// Slots 1 to 4 start empty so a short last row shows blanks.
		Array.Clear(cellData, 1, 4);
		Array.Clear(cellSelected, 1, 4);

		// For 12 items and row 2, the index is 10 and 11 is in range, so slot 1 gets item 11; then
		// 12 is past the end, the loop stops, and slots 2 to 4 stay empty.
		var outOfRange = index + 1 > listFilter.Count - 1;
		for (var i = 1; !outOfRange && i < 5; i++)
		{
			cellData[i] = !outOfRange ? listFilter[index + i] : null;
			cellSelected[i] = !outOfRange ? listSelected[index + i] : false;
			outOfRange = outOfRange || (index + i + 1 > listFilter.Count - 1);
		}

		cell.Show(row, cellData, cellSelected);

		return cell;
	}
	#endregion
}
