/*
 * Drives the match-schedule dialog. Refresh copies GameFlow.TDCMatchInfo into the row widgets and
 * finds the match that holds the player's room. It then sets the action label and the register
 * button from that match's start time. OnUIRefresh watches for a new data Version and, while the
 * joined match has not started, rechecks once per second so the view changes when it starts.
 * ShowRegister branches on joinedRoomIdx: players who have not joined go through a war-force check
 * to registration or force setup, while joined players load the map and enter the ThanhDamWar
 * state.
 */
using UnityEngine;
using TMPro;

public class ThanhDamWarUI : UIController {
	public ThanhDamTimeRow[] warMatches;
	public GrayscaleButton btnRegister;
	public TextMeshProUGUI actionName;
	public GameObject objNotifyForces;
	
	private int matchVersion;
	/// <summary>
	/// Index into data.Matches, not into warMatches, of the player's match, or -1 when no match has
	/// the player's room id.
	/// </summary>
	private int joinedRoomIdx;
	private int preSec;
	/// <summary>
	/// True only while the joined match is still before its start, which tells OnUIRefresh to poll
	/// the clock.
	/// </summary>
	private bool needUpdate;
	private DialogAnim dialogAnim;
	
	/// <summary>
	/// dialogAnim is fetched in Awake, so Awake must have run before Show is called.
	/// </summary>
	public void Show(System.Action onClose) {
		dialogAnim.PlayShow(onClose);
		Refresh();
	}
	
	public void ShowRegister() {
		if (joinedRoomIdx < 0) {
			if (GameFlow.Instance.ClientModel.GameModel.Level < 1) {
				GameUI.Instance.ShowMessage(TextData.getClientText(103), TextData.getClientText(162));
				return;
			}
			// A result of 0 opens registration directly and -1 offers only force setup. Any other
			// value offers both.
			int warForceState = DataHelper.CheckNotifyForces(GameFlow.Instance.ClientModel.BattleData.TDCData.WarForce);
			if (warForceState == 0) {
				//show supper registger
				GameUI.Instance.ShowUIWithOverlayBackgroundAsync<TDCRegisterRoomUI>("UI/TDCRegisterRoomUI", registerUI => {
					registerUI.Show(roomId => {
						// The register dialog closes only after a successful request and stays
						// open on failure. It is released through its close callback.
						GameFlow.Instance.NET_TDCRegister(roomId, success => {
							if (success) {
								Refresh();
								registerUI.Close();
							}
						});
					}, () => {
						GameUI.Instance.ReleaseUI(registerUI);
					});
				});
			} else if (warForceState == -1) {
				GameUI.Instance.ShowMessageAction(TextData.getClientText(103), TextData.getClientText(163), actionUI => {
					actionUI.SetNameActions(TextData.getClientText(107));
					actionUI.SetNameCancel(TextData.getClientText(307));
					actionUI.SetMessageAlignment(TextAlignmentOptions.Left);
				}, (actionUI, actionIdx) => {
					SetupWarForce();
					actionUI.Cancel();
				});
			} else {
				GameUI.Instance.ShowMessageAction2(TextData.getClientText(103), TextData.getClientText(164), actionUI => {
					actionUI.SetNameActions(TextData.getClientText(332), TextData.getClientText(107));
					actionUI.SetMessageAlignment(TextAlignmentOptions.Left);
				}, (actionUI, actionIdx) => {
					// Action 0 is the first name set above and opens registration; action 1 opens
					// force setup.
					if (actionIdx == 0) {
						GameUI.Instance.ShowUIWithOverlayBackgroundAsync<TDCRegisterRoomUI>("UI/TDCRegisterRoomUI", registerUI => {
							registerUI.Show(roomId => {
								GameFlow.Instance.NET_TDCRegister(roomId, success => {
									if (success) {
										Refresh();
										registerUI.Close();
									}
								});
							}, () => {
								GameUI.Instance.ReleaseUI(registerUI);
							});
						});
						actionUI.Cancel();
					} else if (actionIdx == 1) {
						SetupWarForce();
						actionUI.Cancel();
					}
				});
			}
		} else {
			// The game state is pushed only after the map for the joined match loads successfully.
			GameFlow.Instance.NET_Get_TDCMap(joinedRoomIdx, 0, success => {
				if (success) {
					GameFlow.Instance.PushGameState(GameFlow.GameState.ThanhDamWar);
				}
			});
		}
	}
	
	public void SetupWarForce() {
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SetupGuildWarUI>("UI/SetupGuildWarUI", setupUI => {
			setupUI.ShowSetup(GameFlow.Instance.ClientModel.BattleData.TDCData.WarForce, forcesData => {
				// Saved with the TDC_SETUP_FORCE command. On success only the notification marker
				// is refreshed, not the schedule.
				GameFlow.Instance.NET_SetupGuildWarForce(forcesData, sucess => {
					if (sucess) {
						RefreshForces();
						setupUI.Close();
					}
				}, Command.TDC_SETUP_FORCE);
			}, () => {
				GameUI.Instance.ReleaseUI(setupUI);
			});
		});
	}
	
	private void Refresh() {
		TDCMatchesData data = GameFlow.Instance.TDCMatchInfo;
		matchVersion = data.Version;
		ClientModel client = GameFlow.Instance.ClientModel;
		int myMatchId = client.BattleData.TDCData.RoomId;
		joinedRoomIdx = -1;
		// Row i shows Matches[i + 1], so Matches[0] is never displayed. For example, with 3
		// matches and 4 rows, rows 0 and 1 show matches 1 and 2, and rows 2 and 3 are hidden.
		for (int i = 0; i < warMatches.Length; i++) {
			if (i + 1 >= data.Matches.Count) {
				warMatches[i].gameObject.SetActive(false);
			} else {
				warMatches[i].Show(data.Matches[i + 1].MatchId, data.Matches[i + 1].JoinedMembers, 
					data.Matches[i + 1].StartAt, myMatchId);
				if (myMatchId == data.Matches[i + 1].MatchId) {
					joinedRoomIdx = i + 1;
				}
			}
		}
		if (joinedRoomIdx < 0) {
			actionName.text = TextData.getClientText(103);
			needUpdate = false;
		} else {
			long startAt = data.Matches[joinedRoomIdx].StartAt;
			if (startAt > ClientModel.ServerNow) {
				actionName.text = TextData.getClientText(280);
				btnRegister.SetEnableButton(false);
				needUpdate = true;
			} else if (startAt <= ClientModel.ServerNow) {
				// A started match stays open for 1800 seconds (30 minutes) after StartAt. Inside
				// that window the button is enabled; after it, the button is disabled and the
				// label changes.
				long finish = startAt + 1800;
				actionName.text = finish > ClientModel.ServerNow ? TextData.getClientText(282) : TextData.getClientText(281);
				btnRegister.SetEnableButton(finish > ClientModel.ServerNow);
			}
		}
		RefreshForces();
	}
	
	private void RefreshForces() {
		// The marker shows whenever the war-force check returns anything but 0.
		objNotifyForces.SetActive(DataHelper.CheckNotifyForces(GameFlow.Instance.ClientModel.BattleData.TDCData.WarForce) != 0);
	}
	
	public override void OnUIRefresh() {
		if (matchVersion != GameFlow.Instance.TDCMatchInfo.Version) {
			Refresh();
		}
		if (needUpdate) {
			// Truncating Time.time to whole seconds limits the clock check to once per second.
			int nowSec = (int)UnityEngine.Time.time;
			if (nowSec != preSec) {
				preSec = nowSec;
				needUpdate = GameFlow.Instance.TDCMatchInfo.Matches[joinedRoomIdx].StartAt > ClientModel.ServerNow;
				if (!needUpdate) {
					Refresh();
				}
			}
		}
	}
	
	void Awake() {
		dialogAnim = GetComponent<DialogAnim>();
	}
}
