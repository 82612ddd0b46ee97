using UnityEngine;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;
using Utility;
using System;

// giống InventoryGridBreakUI, phân loại trang bị trong túi, xem thuộc tính + mở chỉ tiết, chọn để thay thế trang bị
// phân loại sử dụng dropdown
public class InventoryGridEquipmentUI : UIController, ITableViewDataSource
{
	public TextMeshProUGUI title;
	public TMP_Dropdown filter;
	public InventoryRow m_cellPrefab;
	public TableView m_tableView;

	Equipment[] cellData = new Equipment[5];
	List<Equipment> listEquipments;
	Action<Equipment> _onSelectEquip;
	bool filterUpdated;
	int currentFilter;
	DialogAnim dialogAnim;

	public int NumSlots
	{
		// The row count comes from inventory capacity, not from the item count, so empty slots
		// still draw.
		get { return GameFlow.Instance.ClientModel.Inventory.EquipmentSize; }
	}

	public void Clean()
	{
		listEquipments = null;
	}

	public InventoryCell GetEquipCell(int index)
	{
		var row = index / 5;
		var rowCell = m_tableView.GetCellAtRow(row) as InventoryRow;
		// This assumes the row is visible in the table; a row outside view gives no cell.
		return rowCell.cells[index % 5];
	}

	// hiển thị danh sách có các ô trống còn mở rộng để chứa, lựa chọn sẽ đưa ra sự kiện để thực thi trang bị
	public void Show(List<Equipment> equipments, Action<Equipment> onSelectEquip, Action onClose)
	{
		listEquipments = equipments;
		_onSelectEquip = onSelectEquip;
		// The list passed in is sorted in place, so the caller's list order changes.
		SortEquipment(InventoryGridBreakUI.FILTER_ALL);
		if (dialogAnim != null)
			dialogAnim.PlayShow(onClose);
		m_tableView.ReloadData();
	}

	public void Close()
	{
		dialogAnim.Close();
	}

	// tùy chỉnh cập nhật tiêu đề
	public void SetTitle(string text)
	{
		title.text = text.ToUpper();
	}
	
	#region tùy chỉnh reload giữa làm mới nhỏ và toàn bộ

	/// <summary>
	/// cập nhật lại danh sách và chỉ hiển thị hình ảnh + chỉ số nếu có
	/// </summary>
	public void Reload(List<Equipment> equipments, bool visibleOnly, bool sort = true)
	{
		listEquipments = equipments;
		// With sort false, the caller's order is shown as given.
		if (sort) SortEquipment(currentFilter);

		if (visibleOnly)
			m_tableView.ReloadVisible();
		else
			m_tableView.ReloadData();
	}
	
	// tải lại toàn bộ số dòng và danh sách
	public void Refresh()
	{
		m_tableView.ReloadData();
	}
	#endregion

	public void OnFilterChanged()
	{
		if (filterUpdated)
		{
			filterUpdated = false;
			return;
		}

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
		// An index past the last item, i.e. an empty open slot, gives null to the callback.
		var equip = index < listEquipments.Count ? listEquipments[index] : null;
		_onSelectEquip(equip);
	}
	
	void SortEquipment(int mode)
	{
		filterUpdated = false;
		// Here the filter mode only sets the sort order; no items are removed.
		listEquipments.SortEquipmentsByAttribute(mode);
	}

	#region unity overwrite
	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
		m_tableView.dataSource = this;
	}

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		return Mathf.CeilToInt(NumSlots / 5f);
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
		// Rows beyond the item count show empty slots, since every cell is cleared first.
		Array.Clear(cellData, 0, 5);
		var outOfRange = index > listEquipments.Count - 1;
		for (var i = 0; !outOfRange && i < 5; i++)
		{
			cellData[i] = !outOfRange ? listEquipments[index + i] : null;
			outOfRange = outOfRange || (index + i + 1 > listEquipments.Count - 1);
		}

		cell.Show(row, cellData);

		return cell;
	}
	#endregion
}
