/*
 * Dialog that lists war logs in a TableView. ShowLogs copies and sorts the logs, then binds itself
 * as the data source. Each row is filled with its index, so ShowReport and PlayReport can read the
 * same log back from logsData by cell.Index. Both fetch a fighting script through the data source.
 * ShowReport opens it in a report dialog, while PlayReport and ExitBattle wrap entering and
 * leaving a battle view in fade transitions.
 */
using UnityEngine;
using Tacticsoft;
using System;
using System.Collections.Generic;


public class GuildWarLogsUI : UIController, ITableViewDataSource
{
	public TableView m_tableView;

	public GuildWarLogRow m_cellPrefab;
	public GuildWarLogRow m_cellPrefab2;

	DialogAnim dialogAnim;
	GuildWarLogsDataSource dataSource;
	LMCLogDataSource logSource;

	List<LMCLog> logsData;
	int guildId;
	int roomId;
	bool hideLogTileId;

	/// <summary>
	/// Picks the second row prefab when tile ids are hidden, and cells are pooled by that prefab's
	/// reuseIdentifier.
	/// </summary>
	private GuildWarLogRow CellPrefab { get{ return hideLogTileId == false ? m_cellPrefab : m_cellPrefab2; } }

	public void ShowLogs(int battleId, GuildWarLogsDataSource source, LMCLogDataSource _logSource, SyncMapModel<LMCLog> logs, bool hideTileId, Action onClose)
	{
		dialogAnim.PlayShow(onClose);
		hideLogTileId = hideTileId;
		dataSource = source;
		logSource = _logSource;
		guildId = dataSource.TeamId;
		roomId = battleId;
		logsData = new List<LMCLog>(logs.Dictionary.Values);
		// Sorts by descending Id, so row 0 holds the log with the highest Id.
		logsData.Sort((LMCLog x, LMCLog y) => {
			return y.Id.CompareTo(x.Id);
		});
		// Bound only after logsData is built, since the row callbacks read from it.
		m_tableView.dataSource = this;
	}

	public void ShowReport(GuildWarLogRow cell)
	{
		LMCLog report = logsData[cell.Index];
		// Uses the attacker's script when this guild attacked and the defender's otherwise. A null
		// script from PullScript ends the request without opening anything.
		int scriptId = guildId != report.AtkGuild ? report.DefScriptId : report.AtkSriptId;
		dataSource.PullScript(scriptId, roomId, (FightingScript Script) => {
			if(Script == null) return;
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BattleReportUI>("UI/BattleReportUI", (BattleReportUI reportUI)=>{
				bool isAttack = guildId == report.AtkGuild ? false : true;
				reportUI.Show(isAttack, Script, false, ()=>{
					GameUI.Instance.ReleaseUI(reportUI);
				});
			});
		});
	}

	public void PlayReport(GuildWarLogRow cell)
	{
		LMCLog report = logsData[cell.Index];
		int scriptId = guildId != report.AtkGuild ? report.DefScriptId : report.AtkSriptId;
		dataSource.PullScript(scriptId, roomId, (FightingScript Script) => {
			if(Script == null) return;

			// Input and music are shut off before the fade. The battle view is created in
			// onStepOutDidFinish, and input and battle music come back in onStepInDidFinish.
			GameUI.Instance.SetActiveInteraction(false);
			GameFlow.Instance.FadeOutSound();
			SceneDirector instance = SceneDirector.Instance;
			var transition = new TransitionFade();
			transition.duration = 0.5f;
			transition.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
			transition.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
			transition.onStepOutDidFinish = () => {
				bool isAttack = guildId == report.AtkGuild ? false : true;
				BattleUI battleUI = GameUI.Instance.ShowUIOnTop<BattleUI>("UI/BattleUI");
				// The battle view's exit callback hands back any extra controllers it opened, so
				// ExitBattle can release them.
				battleUI.Setup(isAttack, Script, false, (UIController[] releaseUIs)=>{
					ExitBattle(battleUI, releaseUIs);
				});
			};
			transition.onStepInDidFinish = () => {
				GameUI.Instance.SetActiveInteraction(true);
				GameFlow.Instance.PlaySoundBattle();
			};
			instance.Transtion(transition);

		});
	}

	void ExitBattle(UIController battleUI, UIController[] releaseUIs)
	{
		GameUI.Instance.SetActiveInteraction(false);
		GameFlow.Instance.FadeOutSound();
		SceneDirector instance = SceneDirector.Instance;
		var transition = new TransitionFade();
		transition.duration = 0.5f;
		transition.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
		transition.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
		// Extra controllers and the battle view are released at the midpoint of the fade. Input
		// and home music return only when the second step finishes.
		transition.onStepOutDidFinish = () => {
			if(releaseUIs != null)
			{
				for(int i = 0; i < releaseUIs.Length; i++)
				{
					GameUI.Instance.ReleaseUI(releaseUIs[i]);
				}
			}
			GameUI.Instance.ReleaseUI(battleUI);
		};
		transition.onStepInDidFinish = () => {
			GameUI.Instance.SetActiveInteraction(true);
			GameFlow.Instance.PlaySoundHome();
		};
		instance.Transtion(transition);
	}

	void Awake () {
		dialogAnim = GetComponent<DialogAnim>();
	}

	public override void OnUIActive()
	{
		m_tableView.Switch(true);
	}
	
	public override void OnUIDeactive()
	{
		m_tableView.Switch(false);
	}

	#region implemented abstract members of TableViewDataSource

	public int GetNumberOfRowsForTableView (TableView tableView)
	{
		return logsData.Count;
	}
	
	public float GetHeightForRowInTableView (TableView tableView, int row)
	{
		// Every row uses m_cellPrefab's height, including rows built from m_cellPrefab2.
		return m_cellPrefab.transform.AsRectTransform().rect.height;

	}
	
	public TableViewCell GetCellForRowInTableView (TableView tableView, int row)
	{
		LMCLog data = logsData[row];
		// Reuses a pooled cell when one exists. Otherwise a new instance is activated after
		// Instantiate and then filled like a reused one.
		GuildWarLogRow cell = tableView.GetReusableCell(CellPrefab.reuseIdentifier) as GuildWarLogRow;
		if(cell == null)
		{
			cell = MonoBehaviour.Instantiate(CellPrefab) as GuildWarLogRow;
			cell.gameObject.SetActive(true);
		}
		cell.Show(row, data, guildId, logSource);
		return cell;
	}
	#endregion
}
