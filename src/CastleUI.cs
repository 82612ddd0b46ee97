/*
 * Runs the castle selection dialog. It builds a sorted list of owned and in-progress castles,
 * serves that list as the data source of a TableView, shows the matching detail panel for the
 * selected row, and launches attacks on a castle's camps. Show sets the shared cell styling;
 * RefreshList then rebuilds the list, reloads the table and shows the selected castle. OnUIActive
 * compares the counts and versions saved by RefreshList to choose between a rebuild and a redraw,
 * and OnUIRemoved clears that state so the next Show starts afresh. Music and sound effects follow
 * whether the selection moves between owned and in-progress castles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Tacticsoft;
using UnityEngine.UI;

/// <summary>
/// List entry: a castle id, and whether the castle is owned (true) or still being conquered.
/// </summary>
public class CastleUnit
{
	public int id;
	public bool occupied;
};

public class CastleUI : UIController, ITableViewDataSource
{

	public CastleSelectCell m_cellPrefab;
	public TableView m_tableView;

	public Sprite sprNomalOccupied;
	public Sprite sprNormalInProgress;

	public Color colorTimerNormal;
	public Color colorTimerSelected;
	public Color colorNameNormal;
	public Color colorNameSelected;

	public CastleBuildingsDetail selectedCastleDetail;
	public CastleInprogressDetail inprogressCastleDetail;

	public List<AudioClip> sounds;

	public List<RectTransform> buildingClickOrder;

	List<CastleUnit> listCastles = new List<CastleUnit>();
	SyncMapModel<CastleModel> occupiedCastles;
	SyncMapPrimitive<int> inprogressCastles;
	private int mainCastleId;

	/// <summary>
	/// Index into listCastles; RefreshList keeps the same castle selected across rebuilds by
	/// matching its id.
	/// </summary>
	int selectedCastleIdx = 0;
	CastleSelectCell selectedCastleCell = null;

	int focusCastleId;
	bool needFocus = false;

	/// <summary>
	/// Counts and versions seen by the last RefreshList; OnUIActive compares them with the live
	/// maps.
	/// </summary>
	int numOccupied;
	int numInprogress;
	int versionOccupied;
	int versionInprogress;

	DialogAnim dialogAnim;

	#region Interface

	public void Show(int castleId, Action onClose)
	{
		focusCastleId = castleId;

		dialogAnim.ShowInstantlyAndHideNoAnim(onClose);

		mainCastleId = GameFlow.Instance.ClientModel.KingdomInfo.Capital;

		// The static cell styling must be set before RefreshList, because its ReloadData builds
		// cells.
		CastleSelectCell.sprNomalOccupied = sprNomalOccupied;
		CastleSelectCell.sprNormalInProgress = sprNormalInProgress;
		CastleSelectCell.colorTimerNormal = colorTimerNormal;
		CastleSelectCell.colorTimerSelected = colorTimerSelected;
		CastleSelectCell.colorNameNormal = colorNameNormal;
		CastleSelectCell.colorNameSelected = colorNameSelected;

		m_tableView.dataSource = this;

		RefreshList();
		// FocusCastle can start a coroutine, and Unity does not run coroutines on an inactive
		// object.
		if (gameObject.activeInHierarchy)
		{
			FocusCastle();
		}

		if (GameFlow.Instance.ClientModel.IsTutorialFinished)
		{
			// Once the tutorial is finished, the buildings' sibling order is reset to the order in
			// buildingClickOrder.
			for (int i = 0; i < buildingClickOrder.Count; ++i)
			{
				buildingClickOrder[i].SetSiblingIndex(i);
			}
		}

	}

	public void Close()
	{
		dialogAnim.Close();
	}

	public void AttackTroop(int troopIdx)
	{
		// troopIdx indexes the CampForces of the selected castle.
		CastleUnit castle = listCastles[selectedCastleIdx];

		AttackNPCForce(castle.id, troopIdx);
	}

	public void SelectCastleCell(CastleSelectCell cell)
	{
		cell.ShowSelect(true);
		// GetCellAtRow can return null when the previously selected row is not visible; in that
		// case nothing is deselected and no sound plays.
		selectedCastleCell = (m_tableView.GetCellAtRow(selectedCastleIdx)) as CastleSelectCell;

		bool playSound = false;
		if (selectedCastleCell != null && selectedCastleCell != cell)
		{
			selectedCastleCell.ShowSelect(false);
			playSound = true;
		}

		this.selectedCastleCell = cell;
		ShowCastleDetail(cell.Index, playSound: playSound);
	}

	#endregion

	void AttackNPCForce(int castleId, int troopIdx)
	{
		CastleInfo castleInfo = CastleInfo.mapInfo[castleId];
		PveForceInfo forceInfo = PveForceInfo.mapInfo[castleInfo.CampForces[troopIdx]];

		// Flow: the setup screen loads, and on confirm the campaign request is sent. On success,
		// input and sound are faded out, the setup screen is swapped for the battle screen in the
		// middle of the fade, and input and battle music return once the fade ends. A failed
		// response leaves the setup screen open. The second callback releases the setup screen.
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SetupAttackUI>("UI/SetupAttackUI", (setupAttackUI) =>
		{
			setupAttackUI.ShowAttack(forceInfo.Map, GameFlow.Instance.ClientModel.BattleData.TroopSize, (forcesData) =>
			{
				GameFlow.Instance.NET_PVECampaign(castleId, troopIdx, forcesData, (response) =>
				{
					if (response.Success)
					{
						GameUI.Instance.SetActiveInteraction(false);
						GameFlow.Instance.FadeOutSound();

						SceneDirector.Instance.Transtion(new TransitionFade()
						{
							duration = 0.5f,
							tweenIn = TweenFunc.TweenType.Cubic_EaseOut,
							tweenOut = TweenFunc.TweenType.Cubic_EaseOut,

							onStepOutDidFinish = () =>
							{
								GameUI.Instance.ReleaseUI(setupAttackUI, false);

								BattleUI battleUI = GameUI.Instance.ShowUIOnTop<BattleUI>("UI/BattleUI", addStack: true);
								battleUI.Setup(false, response.Script, false, (releaseUIs) =>
								{
									ExitBattle(castleId, battleUI, releaseUIs);
								}, null);
							},
							onStepInDidFinish = () =>
							{
								GameUI.Instance.SetActiveInteraction(true);
								GameFlow.Instance.PlaySoundBattle();
							}
						});
					}
				});
			}, () =>
			{
				GameUI.Instance.ReleaseUI(setupAttackUI, addStack: false);
			});

			// Sets the map name after ShowAttack has been called on the screen.
			setupAttackUI.SetNPCMapName(castleInfo.Name);
		});
	}

	void ExitBattle(int castleId, UIController battleUI, UIController[] releaseUIs)
	{
		GameFlow.Instance.FadeOutSound();
		GameUI.Instance.SetActiveInteraction(false);

		SceneDirector.Instance.Transtion(new TransitionFade()
		{
			duration = 0.5f,
			tweenIn = TweenFunc.TweenType.Cubic_EaseOut,
			tweenOut = TweenFunc.TweenType.Cubic_EaseOut,

			onStepOutDidFinish = () =>
			{
				if (releaseUIs != null)
				{
					foreach (var ui in releaseUIs)
					{
						GameUI.Instance.ReleaseUI(ui, addStack: true);
					}
				}
				GameUI.Instance.ReleaseUI(battleUI, addStack: true);

				// A captured castle has moved into the owned map, so the whole list is rebuilt.
				// Otherwise only the troop states of the in-progress panel change, using the new
				// count of taken camps.
				if (occupiedCastles.Dictionary.ContainsKey(castleId))
				{
					RefreshList();
				}
				else
				{
					inprogressCastleDetail.Refresh(inprogressCastles[castleId]);
				}
			},

			onStepInDidFinish = () =>
			{
				GameUI.Instance.SetActiveInteraction(true);

				// The same test as above chooses between castle sounds and campaign music.
				if (occupiedCastles.Dictionary.ContainsKey(castleId))
				{
					int index = UnityEngine.Random.Range(0, sounds.Count);
					GameFlow.Instance.PlayCastleSfx(sounds[index]);
					GameFlow.Instance.PlaySoundCastle();
				}
				else
				{
					GameFlow.Instance.PlaySoundCampaign();
				}
			}
		});
	}

	void FocusCastle()
	{
		// Falls back to the current selection when the focus id is not listed; an empty list
		// returns without showing anything.
		int focusIdx = listCastles.FindIndex((u) => u.id == focusCastleId);
		if (focusIdx < 0)
		{
			focusIdx = selectedCastleIdx;
		}
		if (focusIdx >= listCastles.Count)
		{
			return;
		}
		ShowCastleDetail(focusIdx, scrollTo: true);
	}

	void RefreshList()
	{
		// Id of the castle to keep selected; before the list has any entries, the focus id is
		// used.
		int selectedId = selectedCastleIdx >= listCastles.Count ? focusCastleId : listCastles[selectedCastleIdx].id;

		listCastles.Clear();

		occupiedCastles = GameFlow.Instance.ClientModel.UserCastles.OccupiedCastles;

		foreach (int castleId in occupiedCastles.Dictionary.Keys)
		{
			// Castles of a disabled type are left out of the list.
			if (DataHelper.IsCastleDisabled(occupiedCastles[castleId].CastleInfo.Type))
			{
				continue;
			}

			listCastles.Add(new CastleUnit() { id = castleId, occupied = true });
		}

		// These counts come from the maps rather than from listCastles, so they include castles
		// left out of the list.
		numOccupied = occupiedCastles.Count;
		versionOccupied = occupiedCastles.Version;

		inprogressCastles = GameFlow.Instance.ClientModel.UserCastles.InProgressCastles;

		foreach (int castleId in inprogressCastles.Dictionary.Keys)
		{
			// A castle found in both maps is listed once, as owned.
			if (occupiedCastles.Dictionary.ContainsKey(castleId))
			{
				continue;
			}

			CastleInfo info = CastleInfo.mapInfo[castleId];

			if (DataHelper.IsCastleDisabled(info.Type))
			{
				continue;
			}

			listCastles.Add(new CastleUnit() { id = castleId, occupied = false });
		}

		numInprogress = inprogressCastles.Dictionary.Count;
		versionInprogress = inprogressCastles.Version;

		// Order: the main castle first, then owned castles before in-progress ones, then ascending
		// difficulty, then name. For example, two in-progress castles with difficulty 2 and 1 list
		// the difficulty-1 castle first.
		listCastles.Sort((CastleUnit x, CastleUnit y) => {

			if (x.id == mainCastleId)
			{
				return -1;
			}
			else if (y.id == mainCastleId)
			{
				return 1;
			}

			int xstatus = x.occupied ? 1 : 0;
			int ystatus = y.occupied ? 1 : 0;

			if (xstatus.Equals(ystatus))
			{
				var xInfo = CastleInfo.mapInfo[x.id];
				var yInfo = CastleInfo.mapInfo[y.id];

				if (xInfo.Difficulty == yInfo.Difficulty)
				{
					return xInfo.Name.CompareTo(yInfo.Name);
				}
				else
				{
					return xInfo.Difficulty.CompareTo(yInfo.Difficulty);
				}
			}

			return ystatus.CompareTo(xstatus);
		});

		// Clears the highlight on the old cell; the reload below redraws the rows with the new
		// selection.
		if (selectedCastleCell != null)
		{
			selectedCastleCell.ShowSelect(false);
		}

		// If the kept castle is no longer listed the first row is selected instead.
		selectedCastleIdx = listCastles.FindIndex((u) => u.id == selectedId);
		if (selectedCastleIdx < 0)
		{
			selectedCastleIdx = 0;
		}

		// Rebuilds the rows; GetCellForRowInTableView marks the row at selectedCastleIdx as
		// selected.
		m_tableView.ReloadData();

		if (listCastles.Count > 0)
		{
			ShowCastleDetail(selectedCastleIdx, scrollTo: true, playSound: true);
		}
	}

	void ShowCastleDetail(int idx, bool scrollTo = false, bool playSound = true)
	{
		// The previous index is captured before it is overwritten, because it decides whether the
		// music has to change.
		int prevIdx = selectedCastleIdx;
		selectedCastleIdx = idx;

		CastleUnit castle = listCastles[idx];
		// Only one detail panel is switched on: the buildings panel for owned castles, and the
		// in-progress panel otherwise.
		if (castle.occupied)
		{
			inprogressCastleDetail.Switch(false);
			selectedCastleDetail.Switch(true);
			selectedCastleDetail.ShowCastleBuildings(occupiedCastles[castle.id], castle.id == mainCastleId);
		}
		else
		{
			selectedCastleDetail.Switch(false);
			inprogressCastleDetail.Switch(true);
			inprogressCastleDetail.ShowCastle(castle.id, inprogressCastles[castle.id]);
		}

		if (scrollTo)
		{
			StartCoroutine(ScrollToCellIndex(idx));
		}

		if (playSound)
		{
			// An owned castle plays a random effect and starts castle music only when the
			// selection comes from an in-progress castle. An in-progress castle fades the sound
			// when the selection comes from an owned castle, and then plays campaign music.
			if (castle.occupied)
			{
				int index = UnityEngine.Random.Range(0, sounds.Count);
				GameFlow.Instance.PlayCastleSfx(sounds[index]);

				if (prevIdx != selectedCastleIdx)
				{
					if (!listCastles[prevIdx].occupied)
					{
						GameFlow.Instance.PlaySoundCastle();
					}
				}
			}
			else
			{
				if (prevIdx != selectedCastleIdx)
				{
					if (listCastles[prevIdx].occupied)
					{
						GameFlow.Instance.FadeOutSound();
					}
				}

				GameFlow.Instance.PlaySoundCampaign();
			}
		}

	}

	IEnumerator ScrollToCellIndex(int idx)
	{
		// Waits for the end of the frame so that the table has laid out its rows after a reload
		// before scrolling.
		yield return new WaitForEndOfFrame();
		m_tableView.ScrollToRow(idx);
	}

	#region Unity

	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}

	public override void OnUIActive()
	{
		// No data source means Show has not run since creation or since the last removal, so there
		// is nothing to refresh.
		if (m_tableView.dataSource == null)
		{
			return;
		}

		m_tableView.Switch(true);

		// A change in how many castles are owned or in progress rebuilds and resorts the list; a
		// Version change alone only redraws visible rows. Zero versions mean the list was never
		// built.
		if (numInprogress != inprogressCastles.Dictionary.Count || numOccupied != occupiedCastles.Dictionary.Count)
		{
			RefreshList();
		}
		else if ((versionOccupied > 0 && versionOccupied != occupiedCastles.Version) || (versionInprogress > 0 && versionInprogress != inprogressCastles.Version))
		{
			m_tableView.ReloadVisible();
		}
	}

	public override void OnUIDeactive()
	{
		m_tableView.Switch(false);
	}

	public override void OnUIRemoved()
	{
		// Clearing the data source makes OnUIActive return early until Show runs again.
		m_tableView.dataSource = null;

		selectedCastleIdx = 0;

		listCastles = new List<CastleUnit>();

		versionOccupied = 0;
		occupiedCastles = null;

		versionInprogress = 0;
		inprogressCastles = null;

		numOccupied = 0;
		numInprogress = 0;

		selectedCastleDetail.Clean();
		inprogressCastleDetail.Clean();

		selectedCastleDetail.gameObject.SetActive(false);
		inprogressCastleDetail.gameObject.SetActive(false);
	}

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		return listCastles.Count;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		// Every row uses the prefab's height.
		return (m_cellPrefab.transform as RectTransform).rect.height;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		// Takes a reusable cell when the table has one, and otherwise makes a new one from the
		// prefab.
		CastleSelectCell cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CastleSelectCell;
		if (cell == null)
		{
			cell = GameObject.Instantiate(m_cellPrefab);
			cell.gameObject.SetActive(true);
		}

		CastleUnit unit = listCastles[row];
		CastleInfo info = CastleInfo.mapInfo[unit.id];

		// In-progress castles get 0 here, which leaves the timer hidden, and level 0 below; they
		// count as fighting once at least one camp is taken.
		long finishedUpgrade = unit.occupied ? occupiedCastles[unit.id].FinishedUpgradeAt : 0;
		bool isFighting = unit.occupied ? false : inprogressCastles[unit.id] > 0;

		cell.ShowCastle(row, info.Name, unit.id == mainCastleId, unit.occupied, info.SpecialResource, unit.occupied ? occupiedCastles[unit.id].CastleLevel : 0, row == selectedCastleIdx, finishedUpgrade, isFighting);

		return cell;
	}

	#endregion

}
