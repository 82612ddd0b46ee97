/*
 * Shows a guide dialog in which each tab lists headers in one table and the selected header's
 * paragraphs in a second table. GameGuideUI builds, for each GuideGroupInfo group, the
 * GuideTabInfo ids to show, and answers IGameGuideTabDataSource queries from them, mapping tab
 * index i to group key i+1. GameGuideTab holds the selection state and serves both tables, asking
 * the data source for counts and texts; choosing a header reloads the content table. Header rows
 * take their sprites and colors from static fields that GameGuideUI.Show fills before the first
 * tab is shown.
 */
using System;
using System.Collections.Generic;

using Utility;

using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

/// <summary>
/// Queries are addressed by tab index, by header index within the tab, and by row within that
/// header's content.
/// </summary>
public interface IGameGuideTabDataSource {
	int NumHeaders (int tabIdx);
	int NumContents (int tabIdx, int index);
	string Header (int tabIdx, int index);
	bool IsHyperLink(int tabIdx, int index, int row);
	string Content (int tabIdx, int index, int row);
}

public class GameGuideContentRow : TableViewCell
{
	public const string ID_HYPER_LINK = "id-hyperlink";
	public const string ID_CONTENT = "id-content";
	
	public TextMeshProUGUI content;
	
	public bool hyperlink;
    
    public int Index { get; private set; }
	
	/// <summary>
	/// Plain rows and hyperlink rows use different ids so the table never reuses one kind as the
	/// other; the id must match the one GetCellForRowInTableView requests.
	/// </summary>
	public override string reuseIdentifier
	{
		get { return hyperlink ? ID_HYPER_LINK : ID_CONTENT; }
	}
	
	public void Show(int index, string text)
	{
        this.Index = index;
		content.text = text;
	}
}

public class GameGuideHeaderRow : TableViewCell 
{
	public TextMeshProUGUI header;
	public Image background;

    /// <summary>
    /// Shared by all header rows and must be assigned before any row calls SetSelected.
    /// </summary>
    public static Sprite backgroundNormal;
    public static Sprite backgroundSelected;

    public static Color colorNormal;
    public static Color colorSelected;

    public int Index { get; private set; }

    public bool Selected { get; private set; }
	
	public void Show(int index, string text, bool selected)
	{
        this.Index = index;
		header.text = text;
        this.SetSelected(selected);
	}

    public void SetSelected(bool selected)
    {
        this.background.sprite = selected ? GameGuideHeaderRow.backgroundSelected : GameGuideHeaderRow.backgroundNormal;
        this.Selected = selected;
        this.header.color = selected ? GameGuideHeaderRow.colorSelected : GameGuideHeaderRow.colorNormal;
    }
}

public class GameGuideTab : MonoBehaviour, ITableViewDataSource
{
	public TableView m_tableViewHeader;
	public GameGuideHeaderRow m_cellPrefabHeader;

	public TableView m_tableViewContent;
	public Text textSample;
	public GameGuideContentRow m_cellPrefabContent;
    public GameGuideContentRow m_cellPrefabHyperLink;

	public IGameGuideTabDataSource contentDataSource;

	/// <summary>
	/// Index of the tab shown, passed to every data source call.
	/// </summary>
	int _tabIndex;
    /// <summary>
    /// Row of the highlighted header. It starts at 0 and decides which content the second table
    /// shows.
    /// </summary>
    int selectedHeaderIdx;
    /// <summary>
    /// Counts are cached so row-count calls don't query the data source each time.
    /// </summary>
    int numHeaders;
    int numContents;
    
    public void ShowTab(int tabIndex) 
	{
        this._tabIndex = tabIndex;

        // Both tables are bound before the reload so their reload calls reach this object.
        this.m_tableViewHeader.dataSource = this;
        this.m_tableViewContent.dataSource = this;
 
        this.ReloadGuideTab();
    }

    public void SelectHeaderCell(GameGuideHeaderRow cell)
    {
        // The old highlight is cleared only when the table returns a cell for that row and that
        // cell is not the one clicked.
        GameGuideHeaderRow cell0 = this.m_tableViewHeader.GetCellAtRow(this.selectedHeaderIdx) as GameGuideHeaderRow;
        if (cell0 != cell && cell0 != null) 
            cell0.SetSelected(false);

        cell.SetSelected(true);
        this.SelectShowContent(cell.Index);
    }

	private void ReloadGuideTab()
    {        
        // Content is selected first so that the header reload draws row 0 as highlighted.
        this.SelectShowContent(0);        
        this.numHeaders = this.contentDataSource.NumHeaders(this._tabIndex);
        this.m_tableViewHeader.ReloadData();        
    }

    private void SelectShowContent(int index)
    {
        if (this.selectedHeaderIdx != index)
        {
            // When switching, the previous header cell is unhighlighted if the table returns one
            // for its row.
            GameGuideHeaderRow cell = this.m_tableViewHeader.GetCellAtRow(this.selectedHeaderIdx) as GameGuideHeaderRow;
            if (cell != null) cell.SetSelected(false);
        }

        this.selectedHeaderIdx = index;        
        this.numContents = this.contentDataSource.NumContents(this._tabIndex, this.selectedHeaderIdx);
        this.m_tableViewContent.ReloadData();
    }
	
	#region ITableViewDataSource
	public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Both tables share this data source; any table that is not the header table is treated as
        // the content table.
        if (tableView == this.m_tableViewHeader)
        {
            return this.numHeaders;
        }
        else
        {
            return this.numContents;
        }
    }
	
	public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        if (tableView == this.m_tableViewHeader)
        {
            return (this.m_cellPrefabHeader.transform as RectTransform).rect.height;
        } else 
        {
            // Content heights are measured with a legacy Text sample at scale 1, plus 20 padding,
            // with a minimum of 72. A paragraph measuring 40 gets 72, and one measuring 100 gets
            // 120.
            string content = this.contentDataSource.Content(this._tabIndex, this.selectedHeaderIdx, row);  
            
            TextGenerationSettings tgs = this.textSample.GetGenerationSettings(this.textSample.rectTransform.rect.size);
            tgs.scaleFactor = 1;
            float preferred = this.textSample.cachedTextGeneratorForLayout.GetPreferredHeight(content, tgs);

            return Mathf.Max(preferred + 20, 72.0f);
        }
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        if (tableView == this.m_tableViewHeader)
        {
            GameGuideHeaderRow cell = tableView.GetReusableCell(m_cellPrefabHeader.reuseIdentifier) as GameGuideHeaderRow;
            if (cell == null)
            {
                cell = UnityEngine.Object.Instantiate(m_cellPrefabHeader);
                cell.gameObject.SetActive(true);
            }

            cell.Show(row, this.contentDataSource.Header(this._tabIndex, row), row == this.selectedHeaderIdx);

            return cell;
        }
        else
        {
            // The cell kind follows the data source's hyperlink flag for this row, and the pool id
            // matches it, so reused cells keep their prefab's layout.
            bool isHyperLink = this.contentDataSource.IsHyperLink(this._tabIndex, this.selectedHeaderIdx, row);
            string id = isHyperLink ? GameGuideContentRow.ID_HYPER_LINK : GameGuideContentRow.ID_CONTENT;

            GameGuideContentRow cell = tableView.GetReusableCell(id) as GameGuideContentRow;
            if (cell == null)
            {
                cell = UnityEngine.Object.Instantiate(isHyperLink ? m_cellPrefabHyperLink : m_cellPrefabContent);
                cell.gameObject.SetActive(true);
            }

            cell.Show(row, this.contentDataSource.Content(this._tabIndex, this.selectedHeaderIdx, row));

            return cell;
        }                
    }
	#endregion
}

public class GameGuideUI : UIController, IGameGuideTabDataSource
{
	public Toggle[] toggles;
	public GameGuideTab guideContent;

	public Sprite sprNormal;
	public Sprite sprSelected;
	public Color colorNormal;
	public Color colorSelected;

	DialogAnim dialogAnim;
    /// <summary>
    /// Maps each group key to the GuideTabInfo ids shown for that group; refilled on each Show.
    /// </summary>
    private Dictionary<int, List<int>> guideContents = new Dictionary<int, List<int>>();

    public void Show(Action onClose) 
	{
		this.dialogAnim.PlayShow(onClose);

        // Each group covers TabStart through TabEnd inclusive. Tabs with RevControl above 0 are
        // skipped, so header indices count only the tabs that were kept.
        foreach (KeyValuePair<int, GuideGroupInfo> pair in GuideGroupInfo.mapInfo)
        {
            List<int> items = new List<int>();
            for(int i = pair.Value.TabStart; i <= pair.Value.TabEnd; i++)
            {
                GuideTabInfo info = GuideTabInfo.mapInfo[i];
                if (info.RevControl > 0)continue;
                
                items.Add(i);
            }
            this.guideContents[pair.Key] = items;
        }
        
        
        this.guideContent.contentDataSource = this;

		// The statics are set before the first tab is selected, because selecting it draws header
		// rows.
		GameGuideHeaderRow.backgroundNormal = this.sprNormal;
		GameGuideHeaderRow.backgroundSelected = this.sprSelected;
		GameGuideHeaderRow.colorNormal = this.colorNormal;
		GameGuideHeaderRow.colorSelected = this.colorSelected;
        
        // If the first toggle is already on, assigning isOn = true changes nothing, so the tab is
        // shown by calling the handler directly.
        if (this.toggles[0].isOn)
        {
            this.OnTabChanged(this.toggles[0]);
        } 
        else
        {
			this.toggles[0].isOn = true;
		}
	}

	#region events
	public void OnTabChanged(Toggle toggle)
	{
		if (toggle.isOn) {
			toggle.image.sprite = toggle.spriteState.highlightedSprite;
			toggle.image.SetNativeSize ();
            toggle.GetComponentInChildren<TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOn;

			// The tab index is the toggle's position in the toggles array.
			for (int i = 0; i < this.toggles.Length; i++) {
				if(this.toggles[i] == toggle) {
					this.guideContent.ShowTab(i);
					break;
				}
			}
		} else {
			toggle.image.sprite = toggle.spriteState.disabledSprite;
			toggle.image.SetNativeSize ();
            toggle.GetComponentInChildren<TextMeshProUGUI>().color = CaldaRenAssets.ColorTabOff;
		}
	}

	public void OnTogglePointerEnter(Toggle toggle)
	{
		toggle.GetComponentInChildren<TextMeshProUGUI> ().color = CaldaRenAssets.ColorTabOn;
	}

	public void OnTogglePointerExit(Toggle toggle)
	{
		toggle.GetComponentInChildren<TextMeshProUGUI> ().color = toggle.isOn ? CaldaRenAssets.ColorTabOn : CaldaRenAssets.ColorTabOff;
	}
	#endregion

	#region UIController
	private void Awake()
	{
		this.dialogAnim = GetComponent<DialogAnim>();
    }
	#endregion

	#region IGameGuideTabDataSource
	public int NumHeaders(int tabIdx) 
	{
        // Tab i reads group key i+1, so tab 0 reads group 1.
        return this.guideContents[tabIdx + 1].Count;
	}

	public int NumContents(int tabIdx, int index)
	{
        List<int> items = this.guideContents[tabIdx + 1];
        GuideTabInfo info = GuideTabInfo.mapInfo[items[index]];
        // Inclusive range: ContentStart 10 and ContentEnd 14 give 5 rows.
        return info.ContentEnd - info.ContentStart + 1;
	}

	public string Header (int tabIdx, int index) 
	{
        List<int> items = this.guideContents[tabIdx + 1];
        GuideTabInfo info = GuideTabInfo.mapInfo[items[index]];
        return info.Header;
	}

    public bool IsHyperLink(int tabIdx, int index, int row)
    {
        List<int> items = this.guideContents[tabIdx + 1];
        GuideTabInfo info = GuideTabInfo.mapInfo[items[index]];
        if (info.HyperLinkIds == null || info.HyperLinkIds.Length == 0) return false;

        // A row maps to the absolute content id ContentStart + row, which is the value
        // HyperLinkIds lists. With ContentStart 10, row 2 is a link if 12 is listed.
        int index0 = info.ContentStart + row;
        for(int i = 0; i < info.HyperLinkIds.Length; i++)
        {
            if (info.HyperLinkIds[i] == index0) 
                return true;
        }

        return false;
    }

    public string Content (int tabIdx, int index, int row)
	{
        List<int> items = this.guideContents[tabIdx + 1];
        GuideTabInfo info = GuideTabInfo.mapInfo[items[index]];
		// Uses the same absolute id as IsHyperLink.
		return TextData.getGuideText(info.ContentStart + row);
	}
	#endregion	
}
