/*
 * Lets the player pick which soldier type to deploy from a table of the deployable types that
 * still have troops. Show keeps the ids from canDeploySoldiers whose count in totalSoldiers is not
 * zero, and stores the soldier levels and the selection callback. Each table row maps to one of
 * those ids, and its cell shows the icon, name, level, count, bonus text, attack and HP.
 * SelectSoldier hands the cell's SoldierId to the callback.
 */
using UnityEngine;
using Tacticsoft;
using Utility;

public class FightingSelectSoldierCell : TableViewCell
{
	/// <summary>
	/// Set by Show so that SelectSoldier can report which type the cell displays.
	/// </summary>
	public int SoldierId { get; private set; }
	public UnityEngine.UI.Image soldierIcon;
	public TMPro.TextMeshProUGUI soldierName;
	public TMPro.TextMeshProUGUI effectText;
	public TMPro.TextMeshProUGUI atk;
	public TMPro.TextMeshProUGUI hp;
	public TMPro.TextMeshProUGUI amount;

	public void Show(int soldierId, int soldierLevel, long num)
	{
		this.SoldierId = soldierId;
		this.soldierIcon.sprite = UIHelper.GetSoldierIcon(soldierId);
		this.soldierIcon.SetNativeSize();
		SoldierInfo soldierInfo = SoldierInfo.mapInfo[soldierId];
		this.soldierName.text = string.Format("{0} (Lv.{1})", soldierInfo.Name, soldierLevel);
		this.amount.text = StringHelper.FormatNumber(num);
		this.effectText.gameObject.SetActive((soldierInfo.GiveMoreDamageTo != null && soldierInfo.GiveMoreDamageTo.Length > 0));
		// GiveMoreDamageTo is read as a pair: element 1 fills the first slot of text 309 and
		// element 0 is the target soldier id whose name fills the second. For example, {3, 20}
		// gives 20 and the name of soldier 3.
		if (soldierInfo.GiveMoreDamageTo != null && soldierInfo.GiveMoreDamageTo.Length > 0) {
			this.effectText.text = string.Format(TextData.getClientText(309), soldierInfo.GiveMoreDamageTo[1], SoldierInfo.mapInfo[soldierInfo.GiveMoreDamageTo[0]].Name);
		}
		// Attack and HP are derived from the id, the level and the client model.
		this.atk.text = StringHelper.FormatNumberDecimal(DataHelper.SoldierDmg(soldierId, soldierLevel, GameFlow.Instance.ClientModel));
		this.hp.text = StringHelper.FormatNumberDecimal(DataHelper.SoldierHP(soldierId, soldierLevel, GameFlow.Instance.ClientModel));
	}
}

public class FightingSelectSoldierUI : UIController, ITableViewDataSource
{
	public TableView m_tableView;
	public FightingSelectSoldierCell m_cellPrefab;

	private SyncArrayPrimive<long> _totalSoldiers;
	private System.Collections.Generic.List<int> _canDeploySoldiers;
	private System.Action<int> _onSelectSoldier;
	private PackSoldierLevel _soldiersLevel;

	private DialogAnim dialogAnim;

	void Awake()
	{
		this.dialogAnim = GetComponent<DialogAnim>();
	}

	public override void OnUIStart()
	{
		// Setting the data source at start lets the table ask this controller for rows once Show
		// has filled the list.
		this.m_tableView.dataSource = this;
	}

	public void Show(int[] canDeploySoldiers, SyncArrayPrimive<long> totalSoldiers, System.Action<int> onSelectSoldier, System.Action onClose)
	{
		this.dialogAnim.PlayShow(onClose);
		this._onSelectSoldier = onSelectSoldier;
		this._canDeploySoldiers = new System.Collections.Generic.List<int>(canDeploySoldiers);
		// Soldier ids index totalSoldiers; with candidates {1, 2, 3} and counts 5, 0 and 7, the
		// rows become ids 1 and 3.
		this._canDeploySoldiers.RemoveAll((s) => totalSoldiers[s] == 0);
		this._totalSoldiers = totalSoldiers;
		this._soldiersLevel = GameFlow.Instance.ClientModel.BattleData.SoldierLevel;
	}

	public void Close()
	{
		this.dialogAnim.Close();
	}

	public void SelectSoldier(FightingSelectSoldierCell soldierCell)
	{
		this._onSelectSoldier(soldierCell.SoldierId);
	}

	public FightingSelectSoldierCell GetSoldierCell(int index)
	{
		// index is a row in the filtered list, not a soldier id.
		var cell = m_tableView.GetCellAtRow(index) as FightingSelectSoldierCell;
		return cell;
	}

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		return this._canDeploySoldiers.Count;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		return (((this.m_cellPrefab as Component).transform as RectTransform).rect).height;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		var cell = tableView.GetReusableCell(this.m_cellPrefab.reuseIdentifier) as FightingSelectSoldierCell;
		if (cell == null) {
			cell = GameObject.Instantiate(this.m_cellPrefab);
			cell.gameObject.SetActive(true);
		}
		int soldierId = this._canDeploySoldiers[row];
		// The level and troop count are both looked up by soldier id, not by row.
		cell.Show(soldierId, _soldiersLevel[soldierId], this._totalSoldiers[soldierId]);
		return cell;
	}
}
