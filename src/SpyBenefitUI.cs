/*
 * Dialog listing 14 spy center levels in a TableView and highlighting the row that matches the
 * level given to Show. Row heights are measured by laying out each level's description in
 * textSample, and cells are reused by level.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class SpyBenefitUI : UIController, Tacticsoft.ITableViewDataSource 
{
	public Tacticsoft.TableView m_tableView;
	public SpyBenefitCell m_cellPrefab;
	public Text textSample;
	public Sprite sprCurrentCell, sprNormalCell;
	private DialogAnim dialogAnim;
	private int spyLevel;

	public void Show(int level, System.Action onClose)
	{
		m_tableView.dataSource = this;
		dialogAnim.PlayShow(onClose);
		this.spyLevel = level;
	}

	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}

	public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
	{
		// Fixed row count, so SpyCenterLevel.mapInfo needs keys 1 to 14.
		return 14;
	}
	
	public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
	{
		var data = SpyCenterLevel.mapInfo[row+1];
		var settings = textSample.GetGenerationSettings(textSample.rectTransform.rect.size);
		settings.scaleFactor = 1f;
		float preferH = textSample.cachedTextGeneratorForLayout.GetPreferredHeight(data.Des, settings);

		// Including padding top+bottom
		return Mathf.Max(preferH + 25, 90);
	}	
	
	public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
	{		
		// The key row + 1 equals SpyBenefitCell.reuseIdentifier, so a cell is reused only for its
		// own level.
		var m_cell = tableView.GetReusableCell(Mathf.CeilToInt(row + 1).ToString()) as SpyBenefitCell;		
		if (m_cell == null)
		{
			m_cell = GameObject.Instantiate(m_cellPrefab) as SpyBenefitCell;
			m_cell.gameObject.SetActive(true);
		}	

		m_cell.Show(row, row + 1 == this.spyLevel, sprCurrentCell, sprNormalCell);
		
		return m_cell;
	}
}
