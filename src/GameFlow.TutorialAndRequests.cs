/*
 * Runs a scripted tutorial and builds the client's server requests. Each tutorial step comes from
 * TutorialStepInfo.mapInfo. PlayTutorialStep stores it in currentTutorialStep and currentStepInfo,
 * then starts either a talk coroutine or a click coroutine. The click coroutine waits for a named
 * UI, picks a target rect and hooks a listener on its Button, EventTrigger, Toggle or Slider. That
 * listener calls NextTutorialStep, which advances through the replayParentSteps queue or the
 * step's NextStep until step 1000 ends the tutorial. Each NET_ method writes numbered fields into
 * an FBEncode, wraps it in a request and sends it; login replies go through ReceiveLoginResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class GameFlow : MonoBehaviour, IBuildingUIDelegate, IBuildingDeployWorkersUIDelegate
{
	/// <summary>
	/// Saves main quest 0, then opens the test UI. Its result callback asks the server for the
	/// reward and closes the UI only when that call succeeds, so on failure it stays open. Its
	/// second callback releases the UI.
	/// </summary>
	private void ShowTutorialTest()
	{
		SaveLocalMainQuest(0);

		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<TutorialTestUI>("UI/TutorialTestUI", delegate(TutorialTestUI testUI)
			{
				testUI.Setup(delegate(bool isPassed, int status)
				{
					NET_GetTutorialReward(isPassed, status, success =>
					{
						if (success)
						{
							testUI.Close();
						}
					});
				}, delegate
				{
					GameUI.Instance.ReleaseUI(testUI, true);
				});
			}
		);
	}

	/// <summary>
	/// Builds a queue of parent steps followed by the replay step, then plays the head. For
	/// example, parents {3,4} and replay step 7 on an empty list give [3,4,7], and step 3 plays
	/// first. Entries already in the list stay ahead of the new ones.
	/// </summary>
	private void StartReplayTutorial(int step)
	{
		var info = TutorialStepInfo.mapInfo[step];
		if (info.ReplayParentSteps != null && info.ReplayParentSteps.Length > 0)
		{
			replayParentSteps.AddRange(info.ReplayParentSteps);
		}

		replayParentSteps.Add(info.ReplayStep);
		PlayTutorialStep(this.replayParentSteps[0]);
	}

	/// <summary>
	/// Step 1000 marks the end: the overlay is hidden, 1000 is saved, and the reward test opens if
	/// the reward was not yet taken.
	/// </summary>
	private void PlayTutorialStep(int step)
	{
		if (step == 1000)
		{
			tutorialStepUI.gameObject.SetActive(false);
			SaveTutorialStep(1000);
			// end tutorial
			if (!this.ClientModel.IndexModel.GotTutorialReward)
			{
				ShowTutorialTest();
			}

			return;
		}

		// Input stays off until the started coroutine turns it back on, either at its end or on a
		// 10-second timeout.
		GameUI.Instance.SetActiveInteraction(false);
		this.currentTutorialStep = step;
		currentStepInfo = TutorialStepInfo.mapInfo[this.currentTutorialStep];
		// Type 0 shows a talk bubble; any other type waits for a UI and points at a clickable
		// target.
		if (currentStepInfo.Type == 0)
		{
			StartCoroutine(ShowTutorialTalk());
		}
		else
		{
			StartCoroutine(ShowTutorialClickUI());
		}
	}

	/// <summary>
	/// Only steps with Marked &gt; 0 are saved to the server. The head of the replay queue is the
	/// step that just ran, so it is dropped first. For example, with [7] while replaying step 7,
	/// the queue empties and play falls back to step 7's NextStep.
	/// </summary>
	private void NextTutorialStep()
	{
		if (currentStepInfo.Marked > 0)
		{
			SaveTutorialStep(currentTutorialStep);
		}

		if (replayParentSteps.Count > 0)
		{
			replayParentSteps.RemoveAt(0);
		}

		int newStep = replayParentSteps.Count <= 0 ? currentStepInfo.NextStep : replayParentSteps[0];
		PlayTutorialStep(newStep);
	}
	
	/// <summary>
	/// Sorts heroes by Intelligence in descending order and uses the first one as the talking hero,
	/// so at least one hero is expected.
	/// </summary>
	private void LoadTutorialHeroTalk()
	{
		var heroes = new List<HeroModel>(this.ClientModel.UserHeroes.Heroes.Dictionary.Values);
		heroes.Sort(delegate(HeroModel x, HeroModel y)
		{
			return y.HeroInfo.Intelligence.CompareTo(x.HeroInfo.Intelligence);
		});
		talkHeroId = heroes[0].Id;
		var heroId = talkHeroId;
		if (_heroId == 0)
		{
			heroId = talkHeroId;
		}

		// The image reloads only when the chosen hero differs from the one shown. The previous
		// hero's "hero"+id bundle is unloaded before the new image is requested.
		if (_heroId != heroId && heroId > 0)
		{
			if (_heroId > 0)
			{
				AssetBundleManager.UnloadAssetBundle("hero" + _heroId, true);
			}

			_heroId = heroId;
			StartCoroutine(RefreshTalkImage());
		}
	}

	/// <summary>
	/// Shows the talk text in StrParam. The hero portrait is used only when IntParams is non-null;
	/// otherwise id 0 is passed.
	/// </summary>
	private IEnumerator ShowTutorialTalk()
	{
		var talkId = currentStepInfo.IntParams != null ? talkHeroId : 0;
		// When WaitForUI is set, the talk waits until that UI is loaded and visible. These waits
		// have no timeout.
		if (!string.IsNullOrEmpty(currentStepInfo.WaitForUI))
		{
			var path = "UI/" + currentStepInfo.WaitForUI;
			while (!GameUI.Instance.IsUILoaded(path, true))
			{
				yield return null;
			}

			var objUI = GameUI.Instance.GetLoadedUI(path);
			var controller = objUI.GetComponent<UIController>();
			while (!GameUI.Instance.IsVisible(controller, false))
			{
				yield return null;
			}
		}

		tutorialStepUI.ShowTalk(currentStepInfo.StrParam, talkId);
		this.tutorialStepUI.gameObject.SetActive(true);
		GameUI.Instance.SetActiveInteraction(true);
	}

	/// <summary>
	/// Here StrParam names the UI to wait for. IntParams[0] selects how the target is found,
	/// IntParams[1] is a region index for type 1, and IntParams[2] is an optional arrow direction.
	/// IntParams must therefore have at least one entry.
	/// </summary>
	private IEnumerator ShowTutorialClickUI()
	{
		tutorialStepUI.HideAll();
		float waitTime = 0;
		var path = "UI/" + currentStepInfo.StrParam;
		while (!GameUI.Instance.IsUILoaded(path, true))
		{
			yield return null;
			// Time counts only while the loading screen is hidden, so a long load does not use up
			// the 10 seconds.
			if (GameUI.Instance.loadingUI.IsHidden())
			{
				waitTime += Time.deltaTime;
			}

			// On timeout the skip button appears and the pointer is hidden. The overlay is still
			// shown and input re-enabled, and the coroutine ends without hooking any listener.
			if (waitTime > 10)
			{
				objButtonSkipClickStep.SetActive(true);
				tutorialStepUI.HideTouch();
				tutorialStepUI.gameObject.SetActive(true);
				GameUI.Instance.SetActiveInteraction(true);
				yield break;
			}
		}

		// Resets the timer so each waiting phase gets its own 10 seconds.
		waitTime = 0;
		var objUI = GameUI.Instance.GetLoadedUI(path);
		var controller = objUI.GetComponent<UIController>();
		while (!GameUI.Instance.IsVisible(controller, true))
		{
			yield return null;
			if (GameUI.Instance.loadingUI.IsHidden())
			{
				waitTime += Time.deltaTime;
			}

			if (waitTime > 10)
			{
				objButtonSkipClickStep.SetActive(true);
				tutorialStepUI.HideTouch();
				tutorialStepUI.gameObject.SetActive(true);
				GameUI.Instance.SetActiveInteraction(true);
				yield break;
			}
		}

		var clickUI = objUI.GetComponent<TutorialClickUI>();
		rectClick = null;
		spotExtra = Vector2.zero;
		// Arrow direction defaults to 0 when IntParams has two or fewer entries. Cases 2, 4 and 7
		// override it.
		arrowDir = currentStepInfo.IntParams.Length <= 2 ? 0 : currentStepInfo.IntParams[2];
		var isSlider = false;
		var clickType = currentStepInfo.IntParams[0];
		switch (clickType)
		{
			// Type 1 takes a preset rect from the UI's regionRects list, using IntParams[1] as the
			// index.
			case 1:
			{
				var idxRect = currentStepInfo.IntParams[1];
				rectClick = clickUI.regionRects[idxRect];
			}
				break;
			case 2:
			{
				var homeUI = objUI.GetComponent<HomeUI>();
				rectClick = homeUI.CapitalUnit().GetComponent<RectTransform>();
				arrowDir = 1;
			}
				break;
			// Type 3 points at the hero cell at index 1, which is the second cell.
			case 3:
			{
				var selectListUI = clickUI.heroSelectList;
				var cellSelect = selectListUI.GetHeroCellAtIndex(1);
				rectClick = cellSelect.GetComponent<RectTransform>();
			}
				break;
			// Type 4 targets the slider. spotExtra (20,40) is passed on to ShowTouch as an extra
			// offset. Because isSlider is set, the step completes through the slider's value
			// rather than a click.
			case 4:
			{
				rectClick = clickUI.slider.GetComponent<RectTransform>();
				spotExtra = new Vector2(20, 40);
				isSlider = true;
				arrowDir = 2;
			}
				break;
			// Cases 5, 8, 6 and 9 poll once per frame until the list cell or map exists. These
			// polls have no timeout.
			case 5:
			{
				var questUI = clickUI.questMain;
				MainQuestCell cellQuest = null;
				while (true)
				{
					cellQuest = questUI.GetQuestCell(0);
					if (cellQuest != null)
					{
						break;
					}

					yield return null;
				}

				rectClick = cellQuest.objGetReward.GetComponent<RectTransform>();
			}
				break;
			case 8:
			{
				var heroListUI = clickUI.GetComponent<HeroListUI>();
				HeroListCell cellHero = null;
				while (true)
				{
					cellHero = heroListUI.GetHeroCell(0);
					if (cellHero != null)
					{
						break;
					}

					yield return null;
				}

				rectClick = cellHero.GetComponent<RectTransform>();
			}
				break;
			case 6:
			{
				InventoryCell cellEquip = null;
				while (true)
				{
					cellEquip = clickUI.gridEquipment.GetEquipCell(0);
					if (cellEquip != null)
					{
						break;
					}

					yield return null;
				}

				rectClick = cellEquip.GetComponent<RectTransform>();
			}
				break;
			case 7:
			{
				// The castle is focused before its rect is read, so the pointer targets the unit
				// after the view moves.
				var homeUI = objUI.GetComponent<HomeUI>();
				MapCastleUnit unit = homeUI.TutorialUnit();
				homeUI.FocusCastle(unit);
				rectClick = unit.GetComponent<RectTransform>();
				arrowDir = 1;
			}
				break;
			case 9:
				{
					FightingMap fightingMap = null;
					while (true)
					{
						fightingMap = objUI.GetComponentInChildren<FightingMap>();
						if (fightingMap != null)
						{
							break;
						}

						yield return null;
					}

					rectClick = fightingMap.listBases[0].GetComponent<RectTransform>();
				}
				break;
		}

		// The third wait is for the target to become active. On timeout this loop does not end the
		// coroutine; it only clears rectVisible, so the overlay is still shown without a pointer.
		waitTime = 0;
		bool rectVisible = true;
		while (!rectClick.gameObject.activeInHierarchy)
		{
			yield return null;
			if (GameUI.Instance.loadingUI.IsHidden())
			{
				waitTime += Time.deltaTime;
			}

			if (waitTime > 10)
			{
				objButtonSkipClickStep.SetActive(true);
				tutorialStepUI.HideTouch();
				rectVisible = false;
				break;
			}
		}

		// A rect listed in lastSiblingRects is moved to the end of its parent's children. In Unity
		// UI this draws it above its siblings and lets it receive raycasts first.
		if (clickUI.lastSiblingRects.Count > 0 && clickUI.lastSiblingRects.Contains(rectClick))
		{
			rectClick.SetAsLastSibling();
		}

		// showTouch controls the UpdateTouchPos loop, so it must be set before that coroutine
		// starts.
		this.showTouch = rectVisible;
		if (showTouch)
		{
			StartCoroutine(UpdateTouchPos());
			if (isSlider)
			{
				lastSliderClicked = clickUI.slider;
				lastSliderClicked.onValueChanged.AddListener(AdjustTutorialSliderValue);
			}
			else
			{
				// Tries Button, then EventTrigger, then Toggle on the target. Each branch either
				// sets found or breaks, so the body runs once. On success it waits one frame
				// before the overlay appears. A target that is missing or not clickable gets the
				// skip button instead.
				var found = false;
				while (!found)
				{
					lastButtonClicked = rectClick.GetComponent<Button>();
					// subscribe click event
					if (lastButtonClicked != null)
					{
						if (!CheckClickable(lastButtonClicked.gameObject))
						{
							objButtonSkipClickStep.SetActive(true);

							tutorialStepUI.HideTouch();
							showTouch = false;
							break;
						}

						lastButtonClicked.onClick.AddListener(ClickTutorialRect);
						// The step id is recorded so ClickTutorialRect ignores a click that
						// arrives after the step has changed.
						clickRectTutorialStepId = currentStepInfo.id;
						found = true;
					}
					else
					{
						lastPointerClicked = rectClick.GetComponent<EventTrigger>();
						if (lastPointerClicked != null)
						{
							if (!CheckClickable(lastPointerClicked.gameObject))
							{
								objButtonSkipClickStep.SetActive(true);

								tutorialStepUI.HideTouch();
								showTouch = false;
								break;
							}

							// The entry is kept in lastClickedEntry so the same object can be
							// removed from triggers later.
							var clickEntry = new EventTrigger.Entry();
						
							clickEntry.eventID = EventTriggerType.PointerClick;
							clickEntry.callback.AddListener((eventData) => ClickTutorialRect());
							lastPointerClicked.triggers.Add(clickEntry);
							lastClickedEntry = clickEntry;
							clickRectTutorialStepId = currentStepInfo.id;
							found = true;
						}
						else
						{
							lastToggleClicked = rectClick.GetComponent<Toggle>();
							if (lastToggleClicked != null)
							{
								if (!CheckClickable(lastToggleClicked.gameObject))
								{
									objButtonSkipClickStep.SetActive(true);

									tutorialStepUI.HideTouch();
									showTouch = false;
									break;
								}

								lastToggleClicked.onValueChanged.AddListener(ToggleValueChanged);
								found = true;
							}
							else
							{
								objButtonSkipClickStep.SetActive(true);
								tutorialStepUI.HideTouch();
								showTouch = false;
								break;
							}
						}
					}

					yield return null;
				}
			}
		}

		this.tutorialStepUI.gameObject.SetActive(true);
		GameUI.Instance.SetActiveInteraction(true);
	}

	/// <summary>
	/// Checks the first Graphic found on the object or its active children. The target counts as
	/// clickable only if that Graphic receives raycasts.
	/// </summary>
	private bool CheckClickable(GameObject rectObject)
	{
		var graphic = rectObject.GetComponentInChildren<Graphic>();
		return graphic != null && graphic.raycastTarget;
	}

	/// <summary>
	/// Unhooks the Button or EventTrigger listener, stops the pointer loop by clearing showTouch,
	/// hides the overlay and advances. Toggle and slider targets use their own handlers below.
	/// </summary>
	private void ClickTutorialRect()
	{
		if (clickRectTutorialStepId != currentStepInfo.id)
		{
			return;
		}

		showTouch = false;
		if (lastButtonClicked != null)
		{
			lastButtonClicked.onClick.RemoveListener(ClickTutorialRect);
			lastButtonClicked = null;
		}

		if (lastPointerClicked != null)
		{
			lastPointerClicked.triggers.Remove(lastClickedEntry);
			lastPointerClicked = null;
			lastClickedEntry = null;
		}

		tutorialStepUI.HideAll();
		NextTutorialStep();
	}

	/// <summary>
	/// Only a value of exactly 1f completes the step. Any other value leaves the listener attached.
	/// </summary>
	private void AdjustTutorialSliderValue(float value)
	{
		if (value == 1f && lastSliderClicked != null)
		{
			showTouch = false;
			lastSliderClicked.onValueChanged.RemoveListener(AdjustTutorialSliderValue);
			lastSliderClicked = null;
			tutorialStepUI.HideAll();
			NextTutorialStep();
		}
	}

	/// <summary>
	/// Only switching the toggle on completes the step; switching it off is ignored.
	/// </summary>
	private void ToggleValueChanged(bool value)
	{
		if (value && lastToggleClicked != null)
		{
			showTouch = false;
			lastToggleClicked.onValueChanged.RemoveListener(ToggleValueChanged);
			lastToggleClicked = null;
			tutorialStepUI.HideAll();
			NextTutorialStep();
		}
	}

	/// <summary>
	/// Waits for the asset request to finish, then passes the loaded texture to the talk image.
	/// </summary>
	private IEnumerator RefreshTalkImage()
	{
		var request = UIHelper.GetHeroImage(_heroId);
		yield return request;
		tutorialStepUI.SetTalkImage(request.GetAsset<Texture>());
	}

	/// <summary>
	/// Repositions the pointer every frame, so it follows a target that moves. It stops when
	/// showTouch is cleared or the rect is null.
	/// </summary>
	private IEnumerator UpdateTouchPos()
	{
		while (showTouch && rectClick != null)
		{
			tutorialStepUI.ShowTouch(rectClick, spotExtra, arrowDir);
			yield return null;
		}
	}

	/// <summary>
	/// Each time the server reports failure, the same step is sent again, until a send succeeds.
	/// </summary>
	public void SaveTutorialStep(int step)
	{
		NET_SaveTutorialStep(step, delegate(bool success)
		{
			if (!success)
			{
				SaveTutorialStep(step);
			}
		});
	}

	/// <summary>
	/// On success the send timeout drops to 20 from the 30 used during login. The session and
	/// client model are then stored, and unconsumed purchases are queried. On failure the session
	/// is invalidated.
	/// </summary>
	private void ReceiveLoginResponse(LoginResponse response)
	{
		if (response.Success)
		{
			NetClient.SetSendTimeout(20);
			NetSession.UserId = response.UserId;
			NetSession.Value = response.Session;
			this.ClientModel.Reset(response, this.ServerTimeZoneShiftSeconds);
			IsBanIAP = response.IsBanIAP;
			QuerryUnconsumedPurchases();
		}
		else
		{
			NetSession.Invalidate();
		}
	}

	/// <summary>
	/// Logs in again using the stored UserId in field 0 instead of credentials. The fields share
	/// one index layout across login requests: 0 user id, 1 username, 2 password, 3 Facebook id, 4
	/// token, 6 register flag, 7 platform, 8 version, 9 device, 10 signed request, 11 language.
	/// </summary>
	public void NET_CheckSession(Action<LoginResponse> cb = null)
	{
		NetClient.SetSendTimeout(30);
		NetSession.ResetStatus();
		FBEncode fb = new FBEncode();
		fb.addString(0, NetSession.UserId);
		fb.addInt(7, CaldaRenSettings.ClientPlatform);
		fb.addString(9, CaldaRenSettings.DeviceID);
		// Builds the version string "major.minor.build", for example 1, 2 and 3 give "1.2.3".
		var version = String.Format("{0}.{1}.{2}", CaldaRenSettings.VerMajor,
			CaldaRenSettings.VerMinor, CaldaRenSettings.VerBuild);
		fb.addString(8, version);
		fb.addInt(11, GetSelectedLanguageLogin());
		LoginRequest request = new LoginRequest(fb);
		MessageHandler<LoginResponse> handler = new MessageHandler<LoginResponse>();
		this.SendRequest(request, handler, (LoginResponse response) =>
		{
			ReceiveLoginResponse(response);
			if (cb != null)
			{
				cb.Invoke(response);
			}
		});
	}

	/// <summary>
	/// Any Facebook session is logged out before a username login. The email is stored only on
	/// success, before the shared handler runs. Unlike NET_CheckSession, cb must not be null.
	/// </summary>
	public void NET_Login(string username, string password, bool isRegister, Action<LoginResponse> cb)
	{
		NetClient.SetSendTimeout(30);
		if (FB.IsLoggedIn)
		{
			FB.LogOut();
		}

		NetSession.Initializing();
		FBEncode fb = new FBEncode();
		fb.addString(1, username);
		fb.addString(2, password);
		fb.addBoolean(6, isRegister);
		fb.addInt(7, CaldaRenSettings.ClientPlatform);
		fb.addString(9, CaldaRenSettings.DeviceID);
		var version = String.Format("{0}.{1}.{2}", CaldaRenSettings.VerMajor,
			CaldaRenSettings.VerMinor, CaldaRenSettings.VerBuild);
		fb.addString(8, version);
		fb.addInt(11, GetSelectedLanguageLogin());
		LoginRequest request = new LoginRequest(fb);
		MessageHandler<LoginResponse> handler = new MessageHandler<LoginResponse>();
		this.SendRequest(request, handler, (LoginResponse response) =>
		{
			if (response.Success)
			{
				NetSession.Email = username;
			}

			ReceiveLoginResponse(response);
			cb.Invoke(response);
		});
	}
	
	/// <summary>
	/// Sends the Facebook id, access token and signed request in fields 3, 4 and 10. The rest of
	/// the login fields follow the same layout.
	/// </summary>
	public void NET_LoginByFacebook(string facebookId, string facebook_access_token, 
		string signed_request, Action<LoginResponse> cb)
	{
		NetClient.SetSendTimeout(30);
		NetSession.Initializing();
		FBEncode fb = new FBEncode();
		fb.addString(3, facebookId);
		fb.addString(4, facebook_access_token);
		fb.addInt(7, CaldaRenSettings.ClientPlatform);
		fb.addString(9, CaldaRenSettings.DeviceID);
		fb.addString(10, signed_request);
		var version = String.Format("{0}.{1}.{2}", CaldaRenSettings.VerMajor,
			CaldaRenSettings.VerMinor, CaldaRenSettings.VerBuild);
		fb.addString(8, version);
		fb.addInt(11, GetSelectedLanguageLogin());
		LoginRequest request = new LoginRequest(fb);
		MessageHandler<LoginResponse> handler = new MessageHandler<LoginResponse>();
		this.SendRequest(request, handler, (LoginResponse response) =>
		{
			ReceiveLoginResponse(response);
			cb.Invoke(response);
		});
	}

	/// <summary>
	/// Clears local settings before sending. The request uses the loading variant, and the server's
	/// model sync is applied through SyncClientModel.
	/// </summary>
	public void NET_CreateRole(string roleId, int suquanId, Action<bool> onResponse)
	{
		ClearSettings();
		FBEncode fb = new FBEncode();
		fb.addString(0, roleId);
		fb.addInt(1, suquanId);
		RoleCreateRequest request = new RoleCreateRequest(fb);
		MessageHandler<RoleCreateResponse> handler = new MessageHandler<RoleCreateResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (RoleCreateResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	/// <summary>
	/// The request methods from here on follow one pattern: encode the fields, let SyncClientModel
	/// apply the server's model changes, and pass only response.Success to onResponse.
	/// </summary>
	public void NET_FillWorkers(int castleId, int buildingId, int workers, Action<bool> onResponse)
	{
		FBEncode fb = new FBEncode();
		fb.addInt(0, castleId);
		fb.addInt(1, buildingId);
		fb.addInt(2, workers);
		FillPopToBuildingRequest request = new FillPopToBuildingRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	/// <summary>
	/// When needCheck is set, a cash cost is first checked against the player's cash. Failing that
	/// check returns without calling onResponse.
	/// </summary>
	public void NET_UpgradeBuilding(int castleId, int buildingId, int level, int cash, Action<bool> onResponse, bool needCheck = true)
	{
		if (needCheck)
		{
			if (cash > 0 && !UIHelper.CheckRequireCash(cash, this.ClientModel.GameModel.Cash))
			{
				return;
			}

			// Action 5 may require a confirm dialog. On confirm, the "don't ask again" choice is
			// stored inverted. The method then calls itself with needCheck false, so both checks
			// are skipped on the second pass.
			if (cash > 0 && ActionNeedShowConfirmCash(5))
			{
				GameUI.Instance.ShowConfirmCash2(TextData.getClientText(72), TextData.getClientText(73), cash, null,
					(confirmUI, noAskAgain) =>
					{
						SetActionNeedShowConfirmCash(5, !noAskAgain);
						GameUI.Instance.ReleaseUI(confirmUI, true);
						NET_UpgradeBuilding(castleId, buildingId, level, cash, onResponse, false);
					});
				return;
			}
		}

		FBEncode fb = new FBEncode();
		fb.addInt(0, castleId);
		fb.addInt(1, buildingId);
		fb.addInt(2, level);
		fb.addInt(3, cash);
		UpgradeBuildingRequest request = new UpgradeBuildingRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_ManageLand(int castleId, int buildingId, int land, int heroId, Action<bool> onResponse)
	{
		FBEncode fb = new FBEncode();
		// Field indexes, not call order, define the message layout; here land is field 0 even
		// though it is written third.
		fb.addInt(1, castleId);
		fb.addInt(2, buildingId);
		fb.addInt(0, land);
		fb.addInt(3, heroId);
		ManagingLandRequest request = new ManagingLandRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_AssignHeroFunc(int castleId, int funcId, int heroId, Action<bool> onResponse)
	{
		FBEncode fb = new FBEncode();
		fb.addInt(0, castleId);
		fb.addInt(1, funcId);
		fb.addInt(2, heroId);
		SetBuildingStaffRequest request = new SetBuildingStaffRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_MoBinh(int soliderType, int count, int heroId,
		Action<bool> onResponse)
	{
		FBEncode fb = new FBEncode();
		fb.addInt(1, soliderType);
		fb.addInt(0, count);
		fb.addInt(2, heroId);
		MobinhRequest request = new MobinhRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_SkipMobinhTime(int soldierType, int cash, Action<bool> onResponse)
	{
		// Same cash check as the building upgrade, but with no confirm dialog. With too little
		// cash it returns without calling onResponse.
		if (cash > 0 && !UIHelper.CheckRequireCash(cash, this.ClientModel.GameModel.Cash))
		{
			return;
		}
		
		FBEncode fb = new FBEncode();
		fb.addInt(1, soldierType);
		fb.addInt(0, cash);
		SkipMobinhRequest request = new SkipMobinhRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_LuyenBinh(int nhiethuyet, int heroId, Action<bool> onResponse)
	{
		FBEncode fb = new FBEncode();
		fb.addInt(0, nhiethuyet);
		fb.addInt(1, heroId);
		LuyenBinhRequest request = new LuyenBinhRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_EquipmentUnlockSocket(int equipId, int socketId, int heroId, Action<bool> onResponse)
	{
		FBEncode fb = new FBEncode();
		fb.addInt(0, equipId);
		fb.addInt(1, socketId);
		fb.addInt(2, heroId);
		UnlockSocketRequest request = new UnlockSocketRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_EquipmentPlaceGem(int equipId, int gemId, int heroId, int socketId, Action<bool> onResponse)
	{
		// A gemId of -1 is sent as 0.
		if (gemId == -1)
		{
			gemId = 0;
		}

		FBEncode fb = new FBEncode();
		fb.addInt(1, equipId);
		fb.addInt(0, gemId);
		fb.addInt(3, socketId);
		fb.addInt(2, heroId);
		PlaceGemRequest request = new PlaceGemRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_EquipmentLevelUp(int equipId, int level,  int heroId, Action<bool> onResponse)
	{
		FBEncode fb = new FBEncode();
		fb.addInt(0, equipId);
		fb.addInt(1, level);
		fb.addInt(2, heroId);
		LevelUpRequest request = new LevelUpRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_EquipmentEnhanceQuality(int equipId, int quality, int heroId, Action<bool> onResponse)
	{
		FBEncode fb = new FBEncode();
		fb.addInt(0, equipId);
		fb.addInt(1, quality);
		fb.addInt(2, heroId);
		EnhanceQualityRequest request = new EnhanceQualityRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_EquipmentPromote(int equipId, int star, int heroId, Action<bool> onResponse)
	{
		FBEncode fb = new FBEncode();
		fb.addInt(0, equipId);
		fb.addInt(1, star);
		fb.addInt(2, heroId);
		PromoteRequest request = new PromoteRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_EquipmentBreakdown(int[] equipIds, int heroId, Action<bool> onResponse)
	{
		FBEncode fb = new FBEncode();
		// All equipment ids go in a single array field 0, with the hero in field 1.
		fb.addArrayInt(0, equipIds);
		fb.addInt(1, heroId);
		BreakdownRequest request = new BreakdownRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}

	public void NET_EquipmentUse(int equipId, int heroId, bool isRemove, Action<bool> onResponse)
	{
		FBEncode fb = new FBEncode();
		fb.addInt(0, equipId);
		fb.addInt(1, heroId);
		// Field 2 tells the server whether the item is being removed rather than put on.
		fb.addBoolean(2, isRemove);
		UseClothesRequest request = new UseClothesRequest(fb);
		MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
		handler.onSyncModel = this.SyncClientModel;
		this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
		{
			onResponse.Invoke(response.Success);
		});
	}
}
