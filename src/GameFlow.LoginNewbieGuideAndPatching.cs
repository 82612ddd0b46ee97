/*
 * Drives the start of a session in three stages: startup patching, login, and the scripted newbie
 * guide and tutorial. On the patching state, game data and gate settings are loaded, then the chat
 * filter, news and payment info are fetched in a chain, and asset bundles and preload UIs are
 * loaded before the state machine moves to Login. The account, password and Facebook logins share
 * one pattern: connect, send the login request, and hand the reply to HandleLoginResponse, which
 * opens role creation or waits for the role to load. The newbie guide keeps its progress in shared
 * fields (step, click index, target rect, hooked controls). Each click step hooks a listener onto
 * the target control and then calls NextNewbieClickStep, and EndNewbieGuideStep clears all of
 * those fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using MiniJSON;
using Ganss.Text;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using AssetBundles;

public partial class GameFlow : MonoBehaviour, IBuildingUIDelegate, IBuildingDeployWorkersUIDelegate
{
    /// <summary>
    /// Creates an account on the server. If the connection fails, it shows a network error whose
    /// retry action calls this method again with the same account and password.
    /// </summary>
    void CreateAccount(string account, string password)
    {
        GameUI.Instance.ShowLoading(TextData.getClientText(407), false, true);
		ConnectServer(30, () =>
			{
			GameUI.Instance.ShowLoading(TextData.getClientText(408), true, true);
                // The third argument true marks this login as account creation, while Login passes
                // false to the same request.
                NET_Login(account, password, true, (response) =>
					{
						HandleLoginResponse(response);
				});
			}, () =>
			{
				GameUI.Instance.HideLoading(() =>
				{
					GameUI.Instance.ShowNetError(TextData.getClientText(406), NetClient.NetErrorCode, NetClient.NetError, () => 
					{
						CreateAccount(account, password);
					});
				});
			}, DisconnectedWhileLoggingIn);
    }

    /// <summary>
    /// Same connect, login, retry flow as CreateAccount, but the login request is sent with the
    /// create flag set to false. The retry action repeats this login with the same credentials.
    /// </summary>
    void Login(string account, string password)
    {
		GameUI.Instance.ShowLoading(TextData.getClientText(407), false, true);
		ConnectServer(30, () =>
		{
			GameUI.Instance.ShowLoading(TextData.getClientText(408), true, true);
                NET_Login(account, password, false, (response) =>
					{
						HandleLoginResponse(response);
				});
        }, () =>
			{
				GameUI.Instance.HideLoading(() =>
				{
					GameUI.Instance.ShowNetError(TextData.getClientText(406), NetClient.NetErrorCode, NetClient.NetError, () => 
					{
						Login(account, password);
					});
				});
			}, DisconnectedWhileLoggingIn);
    }

    /// <summary>
    /// Asks the Facebook SDK wrapper for a login with the "user_friends" permission. On success it
    /// continues to the server login with the returned user id, token and signed request. On
    /// failure it logs out of Facebook and shows a message instead.
    /// </summary>
    void LoginFB()
    {
        GameUI.Instance.ShowLoading(TextData.getClientText(410), false, true);
			FacebookLogin((success, userId, token, signed_request) => 
			{
				if (success)
				{
					_loginFB(userId, token, signed_request);
				}
				else
				{
					GameUI.Instance.HideLoading(()=>{
						FacebookLogOut();
						GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(58));
					});
				}
			}, "user_friends");
    }

    /// <summary>
    /// Connects to the game server and sends the Facebook credentials. If the connection fails, the
    /// retry action calls this method again with the same three values, so no new Facebook prompt
    /// appears.
    /// </summary>
    void _loginFB(string userId, string token, string signed_request)
    {
		GameUI.Instance.ShowLoading(TextData.getClientText(407), false, true);
		ConnectServer(30, () =>
		{
			GameUI.Instance.ShowLoading(TextData.getClientText(408), true, true);
                NET_LoginByFacebook(userId, token, signed_request, (response) =>
					{
						HandleLoginResponse(response);
				});
			}, () =>
			{
				GameUI.Instance.HideLoading(() =>
				{
					GameUI.Instance.ShowNetError(TextData.getClientText(406), NetClient.NetErrorCode, NetClient.NetError, () => 
					{
						_loginFB(userId, token, signed_request);
					});
				});
			}, DisconnectedWhileLoggingIn);
    }
				
    #region Login Game Flow

    /// <summary>
    /// A successful reply hides the server and language pickers. An empty RoleId means the account
    /// has no role yet, so the role creation UI opens. Otherwise only the loading screen stays up,
    /// and the rest of the login continues elsewhere. A failed reply goes back to the login UI.
    /// </summary>
    void HandleLoginResponse(LoginResponse response)
    {
    if (response.Success)
		{
			startUI.ShowChangeServer(false);
			startUI.ShowChangeLanguage(false);
			
            if (string.IsNullOrEmpty(response.RoleId))
            {
				GameUI.Instance.HideLoading(() =>
				{
					Debug.Log("Create role");
					// The check is made before createRoleUI is reassigned, so the create and
					// cancel callbacks are registered only the first time the UI is built.
					// Reopening it later does not add a second set.
					bool existedUI = createRoleUI != null;
					
					createRoleUI = GameUI.Instance.ShowUIOnTop<CreateRoleUI>("UI/CreateRoleUI", true);
					if (!existedUI)
					{
					createRoleUI.Show((roleId, kingdomId) =>
					{
						NET_CreateRole(roleId, kingdomId, (bool success) =>
						{
							if (success)
							{
								GameUI.Instance.ShowLoading(TextData.getClientText(411), true, true);
							}
						});
						}, () =>
						{
							didShowRoleLoaded = false;
							createNewRole = false;
							
							GameUI.Instance.ReleaseUI(createRoleUI, true);
							Relogin();
							ShowLoginUI();
						});
					}
					
					createNewRole = true;
					// When no role exists, the update prompt is shown at once. On the role-exists
					// branch the flag is only stored in showUpdateClient for a later check.
					if (response.IsNewVersion)
					{
						ShowUpdateClient();
					}
				});
			}
			else
			{
				showUpdateClient = response.IsNewVersion;
				GameUI.Instance.ShowLoading(TextData.getClientText(411), true, true);
			}
        }
		else
		{
			ShowLoginUI();
		}
    }
	
	/// <summary>
	/// Clears showUpdateClient first, so the stored flag does not trigger the prompt a second time.
	/// Choosing the action opens the store page and closes the dialog.
	/// </summary>
	void ShowUpdateClient()
	{
		showUpdateClient = false;
		GameUI.Instance.ShowMessageAction(TextData.getClientText(487), TextData.getClientText(488), (actionUI) =>
		{
			actionUI.SetNameActions(TextData.getClientText(487));
			actionUI.SetNameCancel(TextData.getClientText(308));
		}, (actionUI, idx) =>
		{
			Application.OpenURL(CaldaRenSettings.StoreURL);
			actionUI.Cancel();
		});
	}

    /// <summary>
    /// The server and language pickers are shown again only when the settings allow several servers
    /// or languages.
    /// </summary>
    void ShowLoginUI()
    {
        GameUI.Instance.HideLoading();
		
		startUI.ShowChangeServer(CaldaRenSettings.IsMultiServers);
		startUI.ShowChangeLanguage(CaldaRenSettings.IsMultiLanguages);
		
        // On the first show, the four login entry points are wired into the LoginUI. Later shows
        // reuse those callbacks through ShowNew.
        bool loaded = loginUI != null;
        loginUI = GameUI.Instance.ShowUIOnTop<LoginUI>("UI/LoginUI");
        if (loaded)
            loginUI.ShowNew();
        else
            loginUI.Show(PlayNow, CreateAccount, Login, LoginFB);
    }

    /// <summary>
    /// State handler. On Enter it shows the title bar, whose back action returns home through
    /// BackToHome.
    /// </summary>
    void GameManagement(GSMachine.StateEvent stateEvent)
    {
        if (stateEvent == GSMachine.StateEvent.Enter)
        {
			GeneralTitleUI titleUI = GameUI.Instance.ShowUIOnTop<GeneralTitleUI>("UI/GeneralTitleUI", true);
			titleUI.Show(() =>
			{
				BackToHome(titleUI);
			});
        }
	}

    #endregion

    #region Newbie Guide

    /// <summary>
    /// Acts as a toggle: calling it while the guide is playing ends the guide. Otherwise it starts
    /// the player's current unfinished newbie quest from its first click step, and does nothing if
    /// that quest is already finished.
    /// </summary>
    public void StartNewBieGuide()
    {
        if (playingNewbieGuide)
        {
            EndNewbieGuideStep();
            return;
        }

        if (ClientModel.IsCurrentNewBiewQuestFinished())
        {
            return;
        }

		currentNewbieStep = ClientModel.GetCurrentNewbieQuest().QuestId;
        currentNewbieInfo = NewBieQuestInfo.mapInfo[currentNewbieStep];
        playingNewbieGuide = true;
        currentNewbieClickIndex = 0;
        StartCoroutine(ShowNewBieClickUI());
    }

    /// <summary>
    /// Watches the player's input for the current click step. The 0.5 second delay keeps the press
    /// that opened the step from counting. A mouse press outside the target rect ends the guide.
    /// The loop also stops once rectClick points to another step's target or the guide is no longer
    /// playing.
    /// </summary>
    IEnumerator NewbiePollingUserInput(RectTransform objRect)
    {
        yield return new WaitForSeconds(0.5f);
        while (playingNewbieGuide && objRect == rectClick)
        {
            if (objRect != null)
            {
                Vector3 posCheck = Input.mousePosition;
                Rect rectArea = GameUI.Instance.GetScreenRect(objRect);
                if (Input.GetMouseButton(0) && !rectArea.Contains(posCheck))
                {
                    EndNewbieGuideStep();
                    break;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Moves to the next click step of the quest. When the index reaches Steps.Length, the quest's
    /// last step is done and the guide ends. For example, a quest with 3 steps ends after the click
    /// at index 2.
    /// </summary>
    void NextNewbieClickStep()
    {
		currentNewbieClickIndex++;
        if (currentNewbieClickIndex == currentNewbieInfo.Steps.Length)
        {
            EndNewbieGuideStep();
        }
        else
        {
            StartCoroutine(ShowNewBieClickUI());
        }
    }

    /// <summary>
    /// Ends the whole guide, not only one step. It detaches every listener that ShowNewBieClickUI
    /// may have hooked onto the button, event trigger, slider or toggle, then resets the step
    /// fields. Clearing rectClick also stops the polling and touch coroutines on their next frame.
    /// </summary>
    void EndNewbieGuideStep()
    {
        if (lastButtonClicked != null)
        {
            lastButtonClicked.onClick.RemoveListener(ClickNewbieRect);
            lastButtonClicked = null;
        }

        if (lastPointerClicked != null)
        {
            lastPointerClicked.triggers.Remove(lastClickedEntry);
            lastPointerClicked = null;
            lastClickedEntry = null;
        }

		if (lastSliderClicked != null)
		{
			lastSliderClicked.onValueChanged.RemoveListener(Newbie_AdjustTutorialSliderValue);
			lastSliderClicked = null;
		}

        if (lastToggleClicked != null)
        {
            lastToggleClicked.onValueChanged.RemoveListener(Newbie_ToggleValueChanged);
            lastToggleClicked = null;
        }

        rectClick = null;
        showTouch = false;

        currentNewbieStep = 0;
        currentNewbieInfo = null;
        currentNewbieClickIndex = 0;
        currentNewBieClickInfo = null;
        newbieStepUI.gameObject.SetActive(false);

        playingNewbieGuide = false;
    }

    /// <summary>
    /// Sets up one click step. It waits until the UI named in the step's StrParam is loaded and
    /// visible. IntParams[0] picks how the target rect is found, IntParams[1] is a region index for
    /// type 1, and IntParams[2] (if present) is the arrow direction. It then hooks a completion
    /// listener onto the target control.
    /// </summary>
    IEnumerator ShowNewBieClickUI()
    {
        newbieStepUI.HideAll();

        lastButtonClicked = null;
        lastClickedEntry = null;
        lastPointerClicked = null;
		lastSliderClicked = null;
        lastToggleClicked = null;
        currentNewBieClickInfo = NewBieQuestStepInfo.mapInfo[currentNewbieInfo.Steps[currentNewbieClickIndex]];

        string path = "UI/" + currentNewBieClickInfo.StrParam;
        while (!GameUI.Instance.IsUILoaded(path))
            yield return null;

        GameObject objUI = GameUI.Instance.GetLoadedUI(path);
        UIController controller = objUI.GetComponent<UIController>();
        while (!GameUI.Instance.IsVisible(controller))
            yield return null;

        TutorialClickUI clickUI = objUI.GetComponent<TutorialClickUI>();
        rectClick = null;
        spotExtra = Vector2.zero;
        // With two or fewer IntParams, the arrow direction defaults to 0. Some click types below
        // override it anyway.
        arrowDir = currentNewBieClickInfo.IntParams.Length <= 2 ? 0 : currentNewBieClickInfo.IntParams[2];
		bool isSlider = false;
        int clickType = currentNewBieClickInfo.IntParams[0];
        switch (clickType)
        {
            case 1:
                    int idxRect = currentNewBieClickInfo.IntParams[1];
                    rectClick = clickUI.regionRects[idxRect];
                break;
            case 2:
                {
                    HomeUI homeUI = objUI.GetComponent<HomeUI>();
                    MapCastleUnit castle = homeUI.CapitalUnit();
                    homeUI.FocusCastle(castle);
                    rectClick = castle.GetComponent<RectTransform>();
                    arrowDir = 1;
                }
                break;
            case 3:
                {
                    HeroSelectCell cellSelect = null;
                    HeroSelectList selectListUI = clickUI.heroSelectList;
                    // Hero cells can appear a frame or more after the list becomes visible, so the
                    // loop polls each frame. It yields once more even after a cell is found.
                    while (cellSelect == null)
                    {
                        cellSelect = selectListUI.GetHeroCellAtIndex(0);
                        yield return null;
                    }

                    rectClick = cellSelect.GetComponent<RectTransform>();
                }
                break;
			case 4:
				rectClick = clickUI.slider.GetComponent<RectTransform>();
				// The slider target gets an extra padding of 20 by 40 around the highlight and
				// arrow direction 2. The step completes on a slider value change, not on a click.
				spotExtra = new Vector2(20, 40);
				isSlider = true;
				arrowDir = 2;
				break;
            case 8:
                HeroListUI heroListUI = clickUI.GetComponent<HeroListUI>();
                {
                    HeroListCell cellHero = null;
                    while (true)
                    {
                        cellHero = heroListUI.GetHeroCell(0);
                        if (cellHero != null)
                            break;
                        yield return null;
                    }
                    rectClick = cellHero.GetComponent<RectTransform>();
                }
                break;
            case 6:
                InventoryCell cellEquip = null;
                while (true)
                {
                    cellEquip = clickUI.gridEquipment.GetEquipCell(0);
                    if (cellEquip != null)
                        break;
                    yield return null;
                }
                rectClick = cellEquip.GetComponent<RectTransform>();
                break;
            case 7:
                {
                    HomeUI homeUI = objUI.GetComponent<HomeUI>();
                    MapCastleUnit castle = homeUI.TutorialUnit();
                    homeUI.FocusCastle(castle);
                    rectClick = castle.GetComponent<RectTransform>();
                    arrowDir = 1;
                }
                break;
            case 9:
                FightingMap fightingMap = null;
                while (true)
                {
                    fightingMap = objUI.GetComponentInChildren<FightingMap>();
                    if (fightingMap != null)
                        break;
                    yield return null;
                }
                rectClick = fightingMap.listBases[0].GetComponent<RectTransform>();
                break;
            case 10:
                {
                    CastleUI castleUI = objUI.GetComponent<CastleUI>();
                    CastleInprogressDetail inprogressCastleDetail = castleUI.inprogressCastleDetail;
                    rectClick = inprogressCastleDetail.GetActiveTroop();
                    arrowDir = 1;
                }
                break;
            case 11:
                // Research and recruit cells are indexed by the player's kingdom id minus one. For
                // example, kingdom 1 uses element 0.
                RectTransform researchCell = clickUI.kingdomMainSoldierResearchCells[ClientModel.KingdomInfo.id - 1];
                rectClick = researchCell.GetComponent<RectTransform>();
                break;
            case 12:
                RectTransform recruitCell = clickUI.kingdomRecruitMainSoldiers[ClientModel.KingdomInfo.id - 1];
                rectClick = recruitCell.GetComponent<RectTransform>();
                arrowDir = 1;
                break;
            case 13:
                {
                    HeroListUI listUI = clickUI.GetComponent<HeroListUI>();
                    HeroListCell cellHero = null;
                    while (true)
                    {
                        cellHero = listUI.GetHeroCell(1);
                        if (cellHero != null)
                            break;
                        yield return null;
                    }
                    rectClick = cellHero.GetComponent<RectTransform>();
                }
                break;
            case 14:
                {
                    FightingSelectHeroTacticsUI tacticsListUI = clickUI.GetComponent<FightingSelectHeroTacticsUI>();
                    rectClick = tacticsListUI.GetDefaultTacticsCell();
                }
                break;
            case 15:
                {
                    FightingSelectSoldierUI selectSoldierUI = clickUI.GetComponent<FightingSelectSoldierUI>();
                    FightingSelectSoldierCell soldierCell = selectSoldierUI.GetSoldierCell(0);
                    rectClick = soldierCell.GetComponent<RectTransform>();
                }
                break;
            case 16:
                {
                    HeroSelectList heroSelectlistUI = clickUI.heroSelectList;
                    HeroSelectCell heroCell = heroSelectlistUI.GetHeroCellAtIndex(1);
                    rectClick = heroCell.GetComponent<RectTransform>();
                }
                break;
            case 17:
                {
                    FightingUI fightingUI = clickUI.GetComponent<FightingUI>();
                    FightingOpponentCell opponentCell = fightingUI.GetOpponentCell(0);
                    rectClick = opponentCell.GetComponent<RectTransform>();
                }
                break;
        }

        bool rectVisible = true;
        // Waits until the target is active in the hierarchy before highlighting it, for example
        // while a panel is still opening.
        while (rectClick != null && !rectClick.gameObject.activeInHierarchy)
            yield return null;

        if (rectClick == null)
        {
            EndNewbieGuideStep();
            yield break;
        }

        // Only rects listed in lastSiblingRects are moved to the end of their parent, so they draw
        // above their siblings during the step.
        if (clickUI.lastSiblingRects.Count > 0 && clickUI.lastSiblingRects.Contains(rectClick))
            rectClick.SetAsLastSibling();

        // rectVisible is always true here, so the touch highlight always starts once a target is
        // found.
        showTouch = rectVisible;
        if (showTouch)
        {
            StartCoroutine(Newbie_UpdateTouchPos());
			
			if (isSlider)
			{
				lastSliderClicked = clickUI.slider;
				lastSliderClicked.onValueChanged.AddListener(Newbie_AdjustTutorialSliderValue);
			}
			else
			{
				// Tries a Button first, then an EventTrigger, then a Toggle on the target. If none
				// is present, it retries each frame until one is found. The added EventTrigger
				// entry is kept in lastClickedEntry so it can be removed later.
				bool found = false;
				while (!found)
				{
					lastButtonClicked = rectClick.GetComponent<Button>();
					if (lastButtonClicked != null)
					{
						lastButtonClicked.onClick.AddListener(ClickNewbieRect);
						clickRectTutorialStepId = currentNewBieClickInfo.id;
						found = true;
					}
					else
					{
						lastPointerClicked = rectClick.GetComponent<EventTrigger>();
						if (lastPointerClicked != null)
						{
							EventTrigger.Entry entry = new EventTrigger.Entry();
							entry.eventID = EventTriggerType.PointerClick;
							entry.callback.AddListener((eventData) => { ClickNewbieRect(); });
							lastPointerClicked.triggers.Add(entry);
							lastClickedEntry = entry;
							clickRectTutorialStepId = currentNewBieClickInfo.id;

							found = true;
						}
						else
						{
							lastToggleClicked = rectClick.GetComponent<Toggle>();
							if (lastToggleClicked != null)
							{
								lastToggleClicked.onValueChanged.AddListener(Newbie_ToggleValueChanged);
								found = true;
							}
						}
					}
					yield return null;
				}
			}
			
			// Input polling starts only after the listener is in place, so an outside press cannot
			// end a step that has no completion hook yet.
			if (rectClick != null)
			{
				newbieStepUI.gameObject.SetActive(true);
				StartCoroutine(NewbiePollingUserInput(rectClick));
			}
        }
    }

    /// <summary>
    /// Completion handler for Button and EventTrigger targets. It removes its own hooks before
    /// advancing, so the next step's hooks are the only ones left live.
    /// </summary>
    private void ClickNewbieRect()
    {
        showTouch = false;
        if (lastButtonClicked != null)
        {
            lastButtonClicked.onClick.RemoveListener(ClickNewbieRect);
            lastButtonClicked = null;
        }

        if (lastPointerClicked != null)
        {
            lastPointerClicked.triggers.Remove(lastClickedEntry);
            lastPointerClicked = null;
            lastClickedEntry = null;
        }

        newbieStepUI.HideAll();

        NextNewbieClickStep();
    }

    /// <summary>
    /// The slider step completes only when the value reaches exactly 1. Any lower value leaves the
    /// listener in place.
    /// </summary>
    void Newbie_AdjustTutorialSliderValue(float value)
    {
        if (value == 1 && lastSliderClicked != null)
        {
            showTouch = false;
            lastSliderClicked.onValueChanged.RemoveListener(Newbie_AdjustTutorialSliderValue);
            lastSliderClicked = null;
            newbieStepUI.HideAll();

            NextNewbieClickStep();
        }
    }

    /// <summary>
    /// The toggle step completes only when the toggle is switched on. Switching it off is ignored.
    /// </summary>
    void Newbie_ToggleValueChanged(bool value)
    {
        if (value && lastToggleClicked != null)
        {
            showTouch = false;
            lastToggleClicked.onValueChanged.RemoveListener(Newbie_ToggleValueChanged);
            lastToggleClicked = null;
            newbieStepUI.HideAll();

            NextNewbieClickStep();
        }
    }

    /// <summary>
    /// Repositions the touch highlight each frame, so it follows a target that moves or scrolls. It
    /// stops when a completion handler clears showTouch or the guide clears rectClick.
    /// </summary>
    IEnumerator Newbie_UpdateTouchPos()
    {
        while (showTouch && rectClick != null)
        {
            newbieStepUI.ShowTouch(rectClick, spotExtra, arrowDir);
            yield return null;
        }
    }

    #endregion

    #region Start Game Flow

    /// <summary>
    /// Patching state. On Enter it loads data and server configs, creates StartUI only once, and
    /// begins preloading. On each Execute tick it checks whether to show the exit dialog.
    /// </summary>
    void GamePatching(GSMachine.StateEvent stateEvent)
    {
        if (stateEvent == GSMachine.StateEvent.Enter)
        {
			LoadGameData();
			LoadServerConfigs();
			
			if (startUI == null)
			{
				startUI = GameUI.Instance.ShowUIOnTop<StartUI>("UI/StartUI");
				startUI.Show(ShowChangeServer, ShowChangeLanguage);
			}
			
			PreloadResources();
		}
        else if (stateEvent == GSMachine.StateEvent.Execute)
        {
            GameUI.Instance.CheckShowExitGame();
        }
    }
	
	/// <summary>
	/// Clearing the selected server and going back to Init makes the startup flow choose a server
	/// again. ShowChangeLanguage does the same for the language, using -1.
	/// </summary>
	void ShowChangeServer()
	{
		SelectedServer = CaldaRenSettings.ConfigId.None;
		_gameStateMachine.ChangeState(GameState.Init);
	}
	
	void ShowChangeLanguage()
	{
		SelectedLanguage = -1;
		_gameStateMachine.ChangeState(GameState.Init);
	}
	
	/// <summary>
	/// Passing -1 as the version means the filter list is downloaded only when no local version is
	/// stored. The same coroutine then goes on to fetch news and payment info.
	/// </summary>
	void LoadServerConfigs()
	{
		ResetGateConfigs();
		SetupNetwork();
		StartCoroutine(CheckUpdateChatFilter(-1));
		
		if (startUI != null)
		{
			startUI.ShowVersionNotify();
		}
	}

	/// <summary>
	/// If the bundle preload reports an error, the whole preload starts again at once.
	/// loadedAssetBundles is still false at that point, so initialization is repeated.
	/// </summary>
	void PreloadResources()
	{
		StartCoroutine(PreloadAssetBundles((error) =>
		{
			if (string.IsNullOrEmpty(error))
			{
				StartCoroutine(LoadResources());
			}
			else
			{
				PreloadResources();
			}
		}));
	}
	
	/// <summary>
	/// Requests each preload UI with a 0.15 second gap. It then gives one extra frame for each UI
	/// not yet reported loaded before setting up background pools and switching to Login.
	/// </summary>
	IEnumerator LoadResources()
	{
		yield return new WaitForSeconds(0.5f);
		
		GameUI.Instance.ShowLoading(TextData.getClientText(417), true);
		
		foreach (var uiName in CaldaRenAssets.PreloadUIs)
		{
			GameUI.Instance.PreloadUI(uiName);
			yield return new WaitForSeconds(0.15f);
		}
		
		foreach (var uiName in CaldaRenAssets.PreloadUIs)
		{
			if (!GameUI.Instance.IsUILoaded(uiName))
			{
				yield return null;
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		GameUI.Instance.InitPoolBackgrounds();
		
		_gameStateMachine.ChangeState(GameState.Login);
	}
	
	/// <summary>
	/// &amp;&amp; binds tighter than ||, so the list is downloaded when there is no local version
	/// (0), or when a positive version differs from the local one. For example, local 3 and version
	/// 5 downloads, while local 3 and version -1 does not. In every branch, news and then payment
	/// info are loaded after the filter.
	/// </summary>
	IEnumerator CheckUpdateChatFilter(int version)
	{
		int localVer = ChatFilterVersion;
		if (localVer == 0 || localVer != version && version > 0)
		{
			var www = new WWW(ChatFilterURL);
			yield return www;

			if (www.error == null)
			{
				ChatBadWords = www.text;
				ChatFilterVersion = version;
				InitFilterChat(true);
			}
			else
			{
				InitFilterChat(false);
			}
		}
		else
		{
			InitFilterChat(false);
		}

		yield return StartCoroutine(CheckNews());
		yield return StartCoroutine(LoadPaymentInfo());
	}

	IEnumerator CheckNews()
	{
		// IsNewsLoaded is cleared before the request and set only after a successful parse, so a
		// failed parse leaves it false.
		LoadReadNews();

		IsNewsLoaded = false;
		string url = string.Format("{0}?id={1}", NewsURL, 0);
		var www = new WWW(url);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			try
			{
				NewsData = Json.Deserialize(www.text) as Dictionary<string, object>;
				UpdateLatestNewsId();
				IsNewsLoaded = true;
			}
			catch (Exception)
			{
			}
		}
		else
		{
			NewsData = new Dictionary<string, object>();
		}
	}
	
	/// <summary>
	/// Expects JSON shaped like {"native":{"payment_data":{...}}}. Any parse or key failure is
	/// ignored and leaves mNativePacks unchanged.
	/// </summary>
	IEnumerator LoadPaymentInfo()
	{
		if (!string.IsNullOrEmpty(PurchaseInfoURL))
		{
			var www = new WWW(PurchaseInfoURL);
			yield return www;
			
			try
			{
				Dictionary<string, object> data = Json.Deserialize(www.text) as Dictionary<string, object>;
				Dictionary<string, object> native_data = data["native"] as Dictionary<string, object>;
				
				mNativePacks = native_data["payment_data"] as Dictionary<string, object>;
			}
			catch (Exception)
			{
			}
		}
	}
	
	/// <summary>
	/// Runs at most once successfully, guarded by loadedAssetBundles. It picks the "hd" variant,
	/// reads bundles from AssetBundles/&lt;platform&gt;, initializes the manifest, downloads each
	/// preload bundle and loads UI sprites. It reports null on success and the error text on
	/// failure.
	/// </summary>
	IEnumerator PreloadAssetBundles(Action<string> cb)
	{
		AssetBundleManager.logMode = AssetBundleManager.LogMode.JustErrors;
		if (!loadedAssetBundles)
        {
			GameUI.Instance.ShowLoading(TextData.getClientText(416), true);
			GameUI.Instance.loadingUI.StartAnimating();

			AssetBundleManager.Reset();
			AssetBundleManager.ActiveVariants = new string[]{"hd"};
			AssetBundleManager.SetSourceAssetBundleDirectory(string.Format("AssetBundles/{0}",AssetBundles.Utility.GetPlatformName()));
			var request = AssetBundleManager.Initialize();
			// A null request skips the manifest and bundle downloads, but UI sprites still load
			// and the preload is marked done.
			if (request != null)
			{
				yield return StartCoroutine(request);
				
				if (request.IsError())
				{
					// Returning before loadedAssetBundles is set means a retry goes through the
					// full initialization again.
					cb.Invoke(request.Error);
					yield break;
				}

				foreach (string bundleName in CaldaRenAssets.PreloadBundles)
				{
					var operation = AssetBundleManager.DownLoadAssetBundle(bundleName);
					yield return operation;
				}
			}

			yield return StartCoroutine(UIHelper.LoadUISprites());
			
			loadedAssetBundles = true;

			cb.Invoke(null);
        }
		else
		{
			cb.Invoke(null);
		}
	}

	/// <summary>
	/// Fills the server endpoints and URLs from the gate's JSON reply. game_ip and chat_ip are
	/// "host:port" strings, and the port is parsed as ushort, so a missing colon, bad number or
	/// port above 65535 throws. Any exception sets chatFilterVer to -1 and returns the message in
	/// error.
	/// </summary>
	void ParseGateResponse(string response, out int chatFilterVer, out string error)
	{
		chatFilterVer = 0;
		error = string.Empty;
		ServerMaintainInfo = string.Empty;
		
		try
		{
			Dictionary<string, object> dict = Json.Deserialize(response) as Dictionary<string, object>;
			ServerMaintainInfo = dict["maintain_text"] as string;

            ServerEnv = dict["environment"] as string;
			
			string addr = dict["game_ip"] as string;
			var parts = addr.Split(':');
			GameServerIP = parts[0];
			GameServerPort = ushort.Parse(parts[1]);
			
			addr = dict["chat_ip"] as string;
			parts = addr.Split(':');
			ChatServerIP = parts[0];
			ChatServerPort = ushort.Parse(parts[1]);
			
			VerifyPurchaseURL = dict["payment_ip"] as string;
			NewsURL = dict["news_ip"] as string;
			NewVersionURL = dict["update_url"] as string;
			MaintainInfo = dict["maintain_text"] as string;
			FanpageURL = dict["fanpage_url"] as string;
			PurchaseInfoURL = dict["payment_info_url"] as string;
			chatFilterVer = int.Parse(dict["badword_v"] as string);
			ChatFilterURL = dict["badword_url"] as string;
            DownloadAssetsURL = string.Empty;
			
			// Kiem tra version tren store
			if (dict.ContainsKey("latest_vs"))
			{
				string storeVer = dict["latest_vs"] as string;
				var storeParts = storeVer.Split('.');
				int storeRev = int.Parse(storeParts[3]);
				bool isLatest = storeRev <= CaldaRenSettings.VerRevision;
				
				if (isLatest)
				{
					ClientVersionStatus = 0;
				}
				else
				{
					ClientVersionStatus = 1;
				}
			}
		}
		catch (Exception ex)
		{
			chatFilterVer = -1;
			error = "Invalid response format!\n" + ex.Message;
		}
	}

	/// <summary>
	/// Rebuilds both case-insensitive Aho-Corasick filters only after a fresh download or on first
	/// use. Words are split on CRLF, with empty lines dropped, and the role-name filter also gets
	/// the fixed list of filtered role names. The supported character set is rebuilt on every call.
	/// </summary>
	void InitFilterChat(bool updated)
	{
		if (updated || mBadWordsFilter == null)
		{
			mBadWordsFilter = new AhoCorasick(CharComparer.OrdinalIgnoreCase);
			mInvalidRoleNameFilter = new AhoCorasick(CharComparer.OrdinalIgnoreCase);
			
			var words = ChatBadWords.Split(new[]{"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
			mBadWordsFilter.Add(words);
			
			mInvalidRoleNameFilter.Add(words);
			mInvalidRoleNameFilter.Add(CaldaRenAssets.FilteredRoleNames);
		}
		
		var supportedChars = TextData.getClientText(514);
        mSupportedCharacters = new HashSet<char>(supportedChars);
	}

    #endregion

    #region Tutorial Flow

    public int TutorialStep
    {
        get
        {
			return ClientModel.IndexModel.TutorialStep;
		}
    }
	
	/// <summary>
	/// Follows NextStep links from the current step until it reaches a step with Marked set, or one
	/// whose NextStep is 1000 or more. It saves that step and reloads. For example, unmarked step 5
	/// pointing to marked step 6 saves 6.
	/// </summary>
	public void SkipCurrentClickStep()
	{
		objButtonSkipClickStep.SetActive(false);

        TutorialStepInfo last = currentStepInfo;
        while (last.Marked == 0 && last.NextStep < 1000)
        {
            last = TutorialStepInfo.mapInfo[last.NextStep];
        }

        SaveTutorialStep(last.id);

		StartCoroutine(ReloadTutorial());
	}
	
	/// <summary>
	/// After a one second pause it shows a message. Confirming it blocks input and runs a 2 second
	/// fade. Mid-fade, all UI is released, the player logs in again and the state becomes Login,
	/// and input is allowed again when the fade-in ends.
	/// </summary>
	IEnumerator ReloadTutorial()
	{
		tutorialStepUI.HideAll();
		tutorialStepUI.gameObject.SetActive(false);
		yield return new WaitForSeconds(1);
		
		GameUI.Instance.ShowMessage(TextData.getClientText(59), TextData.getClientText(60), (messageUI) =>
		{
			GameUI.Instance.ReleaseUI(messageUI);
			GameUI.Instance.SetActiveInteraction(false);
			
			var director = SceneDirector.Instance;
			var fade = new TransitionFade();
			fade.duration = 2;
			fade.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
			fade.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
			fade.onStepOutDidFinish = () =>
			{
				GameUI.Instance.ReleaseAllUIInstances();
				Relogin();
				_gameStateMachine.ChangeState(GameState.Login);
			};
			fade.onStepInDidFinish = () =>
			{
				GameUI.Instance.SetActiveInteraction(true);
			};
			director.Transtion(fade);
		});
	}
	
	/// <summary>
	/// When tutorials are disabled, an unfinished tutorial is saved as step 1000 and nothing plays.
	/// Otherwise a stored step of 0 starts the tutorial at step 1, and any other stored step is
	/// replayed from there. A finished tutorial whose reward is unclaimed shows the tutorial test
	/// instead.
	/// </summary>
	void CheckPlayTutorial()
	{
        if (!CaldaRenSettings.EnableTutorial)
        {
            if (!ClientModel.IsTutorialFinished)
            {
                SaveTutorialStep(1000);
            }
            return;
        }

        if (!ClientModel.IsTutorialFinished)
		{
			tutorialStepUI.Setup(NextTutorialStep);
			tutorialStepUI.gameObject.SetActive(false);
			objButtonSkipClickStep.SetActive(false);
			if (TutorialStep == 0)
			{
				PlayTutorialStep(1);
			}
			else
			{
				StartReplayTutorial(TutorialStep);
			}
		}
		else if (!ClientModel.IndexModel.GotTutorialReward)
		{
			ShowTutorialTest();
		}
	}

    #endregion
}
