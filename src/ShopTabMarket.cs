/*
 * Market browsing tab that filters trade records by kind through a dropdown and by type through
 * tabs. It fetches pages of PAGE_SIZE records from the server and lists them two to a table row.
 * RefreshCurrent is the single fetch path. While a request is pending, the fetching flag blocks
 * page turns. A response updates the records, the per-kind counts in the dropdown labels, the
 * per-type counts on the tabs and the page counter. Selecting a cell opens a buy view, and a
 * successful purchase shows a message and fetches again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using System;
using System.Text;
using Tacticsoft;
using System.Collections;

public partial class ShopTabMarket : UIGroup, ITableViewDataSource
{
	public List<Toggle> tabToggles;
	public List<TextMeshProUGUI> typeSummary;
	public ToggleGroup toggleGroup;
	public TMP_Dropdown dropdownKind;
	public TextMeshProUGUI pageText;

	public const int PAGE_SIZE = 6;
	public TableView m_tableView;
	public MarketItemRow m_cellPrefab;

	private int currentType;
	private int currentKind;
	private int currentPage;
	private List<TradeRecord> listRecords;
	/// <summary>
	/// Record count per kind, indexed like the dropdown options; sized 10 in Awake.
	/// </summary>
	private int[] summaryRecords;

	/// <summary>
	/// Record count per item type, indexed 0 through TYPE_MAX_COMMON_ITEM.
	/// </summary>
	private int[] summaryType;
	private int pageCount;
	private bool fetching;

	#region HELPER

	/// <summary>
	/// Resets filters and paging without fetching; the summary counts are kept.
	/// </summary>
	public void Clean()
	{
		dropdownKind.value = currentKind = 0;
		currentType = 0;
		listRecords = null;
		currentPage = 0;
		pageCount = 0;
	}

	public void NextPage()
	{
		if (fetching)
			return;
		// Example: with pageCount 3, page 2 is the last, so a further NextPage does nothing.
		if (currentPage < pageCount - 1)
		{
			++currentPage;
			RefreshCurrent();
		}
	}

	public void PrevPage()
	{
		if (fetching)
			return;
		if (currentPage > 0)
		{
			--currentPage;
			RefreshCurrent();
		}
	}

	public void RefreshCurrent()
	{
		// Type tabs appear only when a specific kind, not option 0, is chosen.
		toggleGroup.gameObject.SetActive(currentKind != 0);
		fetching = true;
		GameFlow.Instance.NET_FetchMarket(currentKind, currentType, currentPage, PAGE_SIZE, delegate(FetchFromMarketResponse response)
		{
			fetching = false;
			if (response.Success)
			{
				listRecords = response.Records.OriginalValues;
				summaryRecords = response.Summary.Values;
				// Type counts are replaced only when the server sends one per type; otherwise the
				// previous counts stay.
				if (response.Summary2.Count == summaryType.Length)
					summaryType = response.Summary2.Values;

				int numItems = response.BoardSize;
				// Example: BoardSize 13 gives ceil(13/6) = 3 pages. The page is clamped to 2 at
				// most, and an empty board gives -1, which is raised to 0.
				pageCount = Mathf.CeilToInt(numItems / (float)PAGE_SIZE);
				currentPage = Mathf.Min(currentPage, pageCount - 1);
				if (currentPage < 0)
					currentPage = 0;
			}
			else
			{
				// A failed fetch zeroes only the counts for the current kind and type and empties
				// the list.
				summaryRecords[currentKind] = 0;
				summaryType[currentType] = 0;
				listRecords = null;
			}

			// Option 0 uses a localized format with its total; each later option takes its name
			// from the ClothesKindInfo entry with the same index.
			dropdownKind.options[0].text = string.Format(TextData.getClientText(271), summaryRecords[0]);
			for (int i = 1; i < dropdownKind.options.Count; ++i)
			{
				ClothesKindInfo info = ClothesKindInfo.mapInfo[i];
				dropdownKind.options[i].text = string.Format("{0}({1})", info.Name.ToUpper(), summaryRecords[i]);
			}
			dropdownKind.captionText.text = dropdownKind.options[currentKind].text;

			for (int i = 0; i <= (int)ItemType.TYPE_MAX_COMMON_ITEM; ++i)
			{
				typeSummary[i].transform.parent.gameObject.SetActive(summaryType[i] > 0);
				if (summaryType[i] > 0)
					typeSummary[i].text = summaryType[i].ToString();
			}

			// Shows "--/--" when there are no pages, else the current page counted from one.
			pageText.text = pageCount != 0 ? string.Format("{0}/{1}", currentPage + 1, pageCount) : "--/--";
			m_tableView.ReloadData();
		});
	}
	#endregion
	#region LISTENER

	public void OnFilterChanged()
	{
		// Fetches only on a real change of kind, and defers it through LazyRefresh.
		if (currentKind != dropdownKind.value)
		{
			currentKind = dropdownKind.value;
			currentPage = 0;
			StartCoroutine(LazyRefresh());
		}
	}

	public void OnTabChanged(Toggle toggle)
	{
		if (toggle.isOn)
		{
			var image = toggle.image;
			var spriteState = toggle.spriteState;
			image.sprite = spriteState.highlightedSprite;

			// The type is the tab's position in tabToggles; reselecting the current type does not
			// fetch.
			int index = tabToggles.IndexOf(toggle);
			if (index != currentType)
			{
				currentType = index;
				currentPage = 0;
				RefreshCurrent();
			}
		}
		else
			toggle.image.sprite = toggle.spriteState.disabledSprite;
	}

	void Awake()
	{
		m_tableView.dataSource = this;
		summaryRecords = new int[10];
		summaryType = new int[(int)ItemType.TYPE_MAX_COMMON_ITEM + 1];
		// Setting isOn to its current value raises no change event, hence the direct call. Because
		// currentType is already 0 here, this only applies the on-state sprite and does not fetch.
		if (tabToggles[currentType].isOn)
			OnTabChanged(tabToggles[currentType]);
		else
			tabToggles[currentType].isOn = true;
	}

	public void SelectMarketCell(MarketItemCell cell)
	{
		// cell.Index is used directly as a position in listRecords.
		TradeRecord info = listRecords[cell.Index];
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentViewUI>("UI/EquipmentViewUI", (EquipmentViewUI buyUI) =>
		{
			buyUI.ShowMarketBuy(info.Equipment,
				info.EquipAttributes,
				info.Price,
				delegate
				{
					// A successful buy shows a message whose callback closes both views and
					// fetches again; on failure the buy view stays open.
					GameFlow.Instance.NET_BuyFromMarket(info.Id, info.OwnerId, info.Price, info.CreateAt, delegate(bool success)
						{
							if (success)
							{
								StringBuilder message = new StringBuilder();
								message.AppendFormat(TextData.getClientText(329), UIHelper.EquipmentNameLvl(info.Equipment.EquipmentInfo, info.Equipment.Quality, info.Equipment.Level));
								message.Append(TextData.getClientText(330));
								GameUI.Instance.ShowMessage(TextData.getClientText(115), message.ToString(), delegate(MessageUI messageUI)
								{
									GameUI.Instance.ReleaseUI(messageUI, true);
									GameUI.Instance.ReleaseUI(buyUI, false);
									RefreshCurrent();
								});
							}
						}, true);
				},
				delegate
				{
					GameUI.Instance.ReleaseUI(buyUI, false);
				});
		});
	}
	#endregion
	#region helper
	/// <summary>
	/// Waits frame by frame until the dropdown's list object is hidden or destroyed, then fetches
	/// once.
	/// </summary>
	IEnumerator LazyRefresh()
	{
		GameObject dropList = dropdownKind.GetComponentInChildren<ScrollRect>().gameObject;
		while (dropList != null && dropList.activeSelf)
			yield return null;
		RefreshCurrent();
	}
	#endregion
	#region OVERRIDE
	protected override void OnSwitch(bool active)
	{
		m_tableView.Switch(active);
	}
	#endregion
	#region ITableViewDataSource implementation
	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		if (listRecords == null)
			return 0;
		// Two records per row, so 5 records give 3 rows.
		return Mathf.CeilToInt(listRecords.Count / 2.0f);
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		return (m_cellPrefab.transform as RectTransform).rect.height;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		MarketItemRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as MarketItemRow;
		if (cell == null)
		{
			cell = GameObject.Instantiate<MarketItemRow>(m_cellPrefab);
			cell.gameObject.SetActive(true);
		}

		// The last row may hold one record, and its second slot then gets null.
		bool hasSecond = row * 2 + 1 < listRecords.Count;
		cell.ShowItems(row, listRecords[row * 2], hasSecond ? listRecords[row * 2 + 1] : null);
		return cell;
	}
	#endregion
}
