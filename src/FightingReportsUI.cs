/*
 * Lists combat and scout reports together in one table, newest first, and opens each as a report
 * dialog, a replayed battle or a scout report. Refresh merges the ids and times from BattleData's
 * CombatReports and ScoutReports into reports, sorts them and reloads the TableView. It also
 * records BattleData.Version, so that OnUIRefresh rebuilds only after the battle data changes.
 * Cells carry their row index, which the Show and Play methods map back through reports to the
 * stored report. Battles and revenge attacks fetch a script from the network, then swap UIs inside
 * a fade transition while input is disabled.
 */
using Tacticsoft;
using UnityEngine;

public class FightingReportsUI : UIController, ITableViewDataSource
{
	public TableView m_tableView;
	public FightingReportCell m_cellPrefab;
	public ScoutReportCell m_cellPrefab2;

	private DialogAnim dialogAnim;
	private System.Collections.Generic.List<ReportData> reports;
	private BattleModel battleData;
	/// <summary>
	/// Version of the battle data captured by the last Refresh; OnUIRefresh compares it with the
	/// live value to decide whether to rebuild.
	/// </summary>
	private int versionBattle;

	#region Interface
	public void ShowReports(System.Action onClose)
	{
		this.dialogAnim.PlayShow(onClose);
		// The data source is set before Refresh so that the reload inside Refresh queries this
		// instance for rows.
		this.m_tableView.dataSource = this;
		this.Refresh();
	}

	public void ShowReport(FightingReportCell cell)
	{
		// cell.Index is a position in reports as sorted at the last Refresh, and data.Id then keys
		// the CombatReports collection.
		ReportData data = this.reports[cell.Index];
		CombatReport report = GameFlow.Instance.ClientModel.BattleData.CombatReports[data.Id];
		// The script is fetched asynchronously; a null script means nothing opens.
		GameFlow.Instance.NET_PullFightingScript(report.Id, report.AttackerId, (Script) => {
			if (Script != null) {
				GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BattleReportUI>("UI/BattleReportUI", (reportUI) => {
					bool isAttacker = (Script.DefenderInfo.UserId == GameFlow.Instance.ClientModel.IndexModel.UserId);
					// The first callback closes the dialog; the second is the revenge action.
					reportUI.Show(isAttacker, Script, report.CanRevenge, () => { 
						GameUI.Instance.ReleaseUI(reportUI); 
					}, () => {
						// The revenge callback does nothing unless the report is flagged
						// CanRevenge; only then is the dialog released and a new attack set up
						// against the script's attacker.
						if (report.CanRevenge) {
							GameUI.Instance.ReleaseUI(reportUI);
							// The revenge targets the script's attacker on the map of the
							// attacker's kingdom, uses TroopSize as the base count and passes this
							// script's id as the revenge id.
							DoRevenge(Script.AttakerInfo.UserId, KingdomInfo.mapInfo[Script.AttakerInfo.KingdomId].Map, GameFlow.Instance.ClientModel.BattleData.TroopSize, Script.Id);
						}
					});
				});
			}
		});
	}

	public void PlayReport(FightingReportCell cell)
	{
		ReportData data = this.reports[cell.Index];
		CombatReport report = GameFlow.Instance.ClientModel.BattleData.CombatReports[data.Id];
		GameFlow.Instance.NET_PullFightingScript(report.Id, report.AttackerId, (Script) => {
			if (Script != null) {
				// Input stays off until onStepInDidFinish turns it back on after the transition
				// completes.
				GameUI.Instance.SetActiveInteraction(false);
				GameFlow.Instance.FadeOutSound();
				SceneDirector.Instance.Transtion(new TransitionFade() { duration = 0.5f, tweenIn = TweenFunc.TweenType.Cubic_EaseOut, tweenOut = TweenFunc.TweenType.Cubic_EaseOut, 
					onStepOutDidFinish = () => {
						bool isAttacker = (Script.DefenderInfo.UserId == GameFlow.Instance.ClientModel.IndexModel.UserId);
						var battleUI = GameUI.Instance.ShowUIOnTop<BattleUI>("UI/BattleUI", true);
						// Exiting goes through ExitBattle, while revenge goes through
						// BattleShowRevenge, which tears down the battle UI before opening the
						// attack setup.
						battleUI.Setup(isAttacker, Script, report.CanRevenge, (releaseUIs) => {
								ExitBattle(battleUI, releaseUIs);
						}, (releaseUIs2) => {
							BattleShowRevenge(Script.AttakerInfo.UserId, KingdomInfo.mapInfo[Script.AttakerInfo.KingdomId].Map, GameFlow.Instance.ClientModel.BattleData.TroopSize, Script.Id, battleUI, releaseUIs2);
						});
					}, onStepInDidFinish = () => { 
						GameUI.Instance.SetActiveInteraction(true);
						GameFlow.Instance.PlaySoundBattle();
					}
				});
			}
		});
	}

	public void ShowScoutReport(ScoutReportCell cell)
	{
		ReportData data = this.reports[cell.Index];
		ScoutReport report = GameFlow.Instance.ClientModel.BattleData.ScoutReports[data.Id];
		// IsMyScout picks the prefab: true loads UI/ScoutEnemyReportUI, false loads
		// UI/EnemyScoutReportUI.
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ScoutEnemyReportUI>((!report.IsMyScout ? "UI/EnemyScoutReportUI" : "UI/ScoutEnemyReportUI"), (reportUI) => {
			reportUI.Show(report, () => { 
				GameUI.Instance.ReleaseUI(reportUI);
			});
		});
	}
	#endregion

	#region private methods
	/// <summary>
	/// With visible true only the shown rows reload, which is how OnUIRefresh calls it; the default
	/// does a full ReloadData.
	/// </summary>
	private void Refresh(bool visible = false)
	{
		this.reports = new System.Collections.Generic.List<ReportData>();
		this.battleData = GameFlow.Instance.ClientModel.BattleData;
		this.versionBattle = this.battleData.Version;
		// Combat Reports
		foreach (var it in this.battleData.CombatReports.Dictionary) {
			this.reports.Add(new ReportData() { CreateAt = it.Value.CreateAt, Id = it.Value.Id, IsScout = false });
		}
		// Scout Reports
		foreach (var it in this.battleData.ScoutReports.Dictionary) {
			this.reports.Add(new ReportData() { CreateAt = it.Value.CreateAt, Id = it.Value.Id, IsScout = true });
		}
		// Descending by CreateAt, so a report at 200 comes before one at 100, with combat and
		// scout entries interleaved by time.
		this.reports.Sort((x,y) => y.CreateAt.CompareTo(x.CreateAt));
		
		if (visible) {
		this.m_tableView.ReloadVisible();
		} else {
			this.m_tableView.ReloadData();
		}
	}

	/// <summary>
	/// Opens the attack setup; confirming sends a PVP request tagged with revengeScriptId, and
	/// cancelling releases the setup UI. If the response is not a success, the code takes no action
	/// and the setup UI stays open.
	/// </summary>
	private void DoRevenge(string opponentId, int mapId, int numBases, int revengeScriptId)
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SetupAttackUI>("UI/SetupAttackUI", (setupAttackUI) => {
			setupAttackUI.ShowAttack(mapId, numBases, (forcesData) => {
				GameFlow.Instance.NET_PVP(opponentId, forcesData, revengeScriptId, (response) => {
					if (response.Success) {
						GameUI.Instance.SetActiveInteraction(false);
						GameFlow.Instance.FadeOutSound();
						SceneDirector.Instance.Transtion(new TransitionFade() { duration = 0.5f, tweenIn = TweenFunc.TweenType.Cubic_EaseOut, tweenOut = TweenFunc.TweenType.Cubic_EaseOut, 
							onStepOutDidFinish = () => {
								GameUI.Instance.ReleaseUI(setupAttackUI, false);
								var battleUI = GameUI.Instance.ShowUIOnTop<BattleUI>("UI/BattleUI", true);
								// The new battle is set up with both flags false and a null
								// revenge callback, so it offers no further revenge.
								battleUI.Setup(false, response.Script, false, (releaseUIs) => {
									ExitBattle(battleUI, releaseUIs);
								}, null);
							}, onStepInDidFinish = () => { 
									GameUI.Instance.SetActiveInteraction(true);
									GameFlow.Instance.PlaySoundBattle();
							}
						});
					}
				});
			}, () => { 
				GameUI.Instance.ReleaseUI(setupAttackUI, false);
			});
		});
	}

	/// <summary>
	/// Extra UIs, which may be null, are released before the battle UI, and home sound starts once
	/// the fade back in is done.
	/// </summary>
	private void ExitBattle(UIController battleUI, UIController[] releaseUIs)
	{
		GameUI.Instance.SetActiveInteraction(false);
		GameFlow.Instance.FadeOutSound();
		SceneDirector.Instance.Transtion(new TransitionFade() { duration = 0.5f, tweenIn = TweenFunc.TweenType.Cubic_EaseOut, tweenOut = TweenFunc.TweenType.Cubic_EaseOut, 
			onStepOutDidFinish = () => {
				if (releaseUIs != null) {
					foreach (var controller in releaseUIs) {
						GameUI.Instance.ReleaseUI(controller, true);
					}
				}
				GameUI.Instance.ReleaseUI(battleUI, true);
			}, onStepInDidFinish = () => { 
				GameUI.Instance.SetActiveInteraction(true);
				GameFlow.Instance.PlaySoundHome();
			}
		});
	}

	/// <summary>
	/// Does the same teardown as ExitBattle, then opens the revenge setup while the transition is
	/// still running.
	/// </summary>
	private void BattleShowRevenge(string userId, int mapId, int troopSize, int scriptId, UIController battleUI, UIController[] releaseUIs)
	{
		GameUI.Instance.SetActiveInteraction(false);
		GameFlow.Instance.FadeOutSound();
		SceneDirector.Instance.Transtion(new TransitionFade() { duration = 0.5f, tweenIn = TweenFunc.TweenType.Cubic_EaseOut, tweenOut = TweenFunc.TweenType.Cubic_EaseOut, 
			onStepOutDidFinish = () => {
				if (releaseUIs != null) {
					foreach (var controller in releaseUIs) {
						GameUI.Instance.ReleaseUI(controller, true);
					}
				}
				GameUI.Instance.ReleaseUI(battleUI, true);
				DoRevenge(userId, mapId, troopSize, scriptId);
			}, onStepInDidFinish = () => { 
				GameUI.Instance.SetActiveInteraction(true);
				GameFlow.Instance.PlaySoundHome();
			}
		});
	}
	#endregion

	/// <summary>
	/// Id keys ScoutReports when IsScout is true and CombatReports otherwise; CreateAt is only the
	/// sort key.
	/// </summary>
	public class ReportData
	{
		public int Id;
		public long CreateAt;
		public bool IsScout;
	}

	#region UIController implementation
	void Awake()
	{
		this.dialogAnim = GetComponent<DialogAnim>();
	}

	public override void OnUIActive()
	{
		this.m_tableView.Switch(true);
	}

	public override void OnUIDeactive()
	{
		this.m_tableView.Switch(false);
	}

	public override void OnUIRefresh()
	{
		// battleData is set only by Refresh, so this check depends on ShowReports having run
		// first.
		if (this.versionBattle != this.battleData.Version) {
			this.Refresh(true);
		}
	}

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		return this.reports.Count;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		// Each row, including scout rows, takes the height of the combat cell prefab.
		return (((this.m_cellPrefab as Component).transform as RectTransform).rect).height;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		var report = this.reports[row];
		if (report.IsScout) {
			// A pooled cell with the scout identifier is reused; otherwise a new copy of the
			// prefab is instantiated and activated.
			var cell2 = tableView.GetReusableCell(this.m_cellPrefab2.reuseIdentifier) as ScoutReportCell;
			if (cell2 == null) {
				cell2 = GameObject.Instantiate(this.m_cellPrefab2);
				cell2.gameObject.SetActive(true);
			}			
			// Passing the row lets the cell's Index lead ShowScoutReport back to this entry.
			cell2.Show(row, GameFlow.Instance.ClientModel.BattleData.ScoutReports[report.Id]);
			return cell2;
		}
		var cell = tableView.GetReusableCell(this.m_cellPrefab.reuseIdentifier) as FightingReportCell;
		if (cell == null) {
			cell = GameObject.Instantiate(this.m_cellPrefab);
			cell.gameObject.SetActive(true);
		}
		cell.Show(row, GameFlow.Instance.ClientModel.BattleData.CombatReports[report.Id]);
		return cell;
	}
	#endregion
}
