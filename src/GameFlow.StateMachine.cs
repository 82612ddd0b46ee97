/*
 * Drives the game's top-level screen flow as a state machine. Once settings, server and language
 * detection, AppsFlyer and Facebook are set up, it advances the state machine and the network
 * every frame. OnGameStateChange maps each GameState to a handler that is called with Enter,
 * Execute or Exit events. Screens move between states through fade transitions: ShowGameState or
 * PushGameState go forward, BackToHome or PopGameState go back, and each one locks input until the
 * fade ends. Shared fields carry data from the Home callbacks into the state that opens next, such
 * as the chosen castle, the opponents, the cached guild list and the map scroll position.
 */
using LitJson;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GameFlow : MonoBehaviour, IBuildingUIDelegate, IBuildingDeployWorkersUIDelegate
{
    #region Instance
    /// <summary>
    /// Singleton access. The value is set in Awake and cleared in OnDestroy, so it is null before
    /// the first Awake and after destruction.
    /// </summary>
    public static GameFlow Instance {
        get {
            return _instance;
        }
    }
    #endregion

    #region GameState

    /// <summary>
    /// Callback when game state changes.
    /// </summary>
    /// <returns>The update state delegate.</returns>
    /// <param name="state">State.</param>
    private GSMachine.UpdateStateDelegate OnGameStateChange(Enum state) {
        GSMachine.UpdateStateDelegate step = null;
        switch ((GameState)state) {
        case GameState.Init:
            step = GameInit;
            break;
        case GameState.Patching:
            step = GamePatching;
            break;
        case GameState.Login:
            step = GameLogin;
            break;
        case GameState.Home:
            step = GameHome;
            break;
        case GameState.Castle:
            step = GameCastle;
            break;
        case GameState.ListHero:
            step = GameListHeroes;
            break;
        case GameState.Inventory:
            step = GameInventory;
            break;
        case GameState.Fighting:
            step = GameFighting;
            break;
        case GameState.Management:
            step = GameManagement;
            break;
        case GameState.Guild:
            step = GameGuild;
            break;
        case GameState.Activity:
            step = GameActivity;
            break;
        case GameState.GuildWar:
            step = GameGuildWar;
            break;
        case GameState.ThanhDamWar:
            step = GameTDC;
            break;
        case GameState.Arena:
            step = GameArena;
            break;
        case GameState.CoLoaWar:
            step = GameCoLoaWar;
            break;
        case GameState.CoLoaCastle:
            step = GameCoLoaCastle;
            break;
        }
        return step;
    }
    #endregion

    #region Guild war

    /// <summary>
    /// Read-only view of the guild model held in _guildData.
    /// </summary>
    public GuildModel GuildData
    {
        get
        {
            return _guildData;
        }
    }

    #endregion
    /// <summary>
    /// Runs before Start. It applies frame rate, single-touch input and FPS counter visibility from
    /// the static settings, then keeps this object alive across scene loads so the state machine
    /// and the network clients survive the scene changes that transitions with a scene loader
    /// trigger.
    /// </summary>
    private void Awake() {
        Application.targetFrameRate = CaldaRenSettings.TargetFramerate;
        Input.multiTouchEnabled = false;
        objFPSCounter.SetActive(CaldaRenSettings.ShowFPS);
        DontDestroyOnLoad(gameObject);

        _instance = this;
    }

    /// <summary>
    /// Runs as a coroutine because CaldaRenSettings.Instance may not exist yet when Start is called.
    /// The state machine and the network are only driven after settings, server/language detection,
    /// AppsFlyer and Facebook are initialised.
    /// </summary>
    private IEnumerator Start() {
        while (CaldaRenSettings.Instance == null) {
            yield return null;
        }

        // Reloads the app configuration before the server and language checks, because the
        // IsMultiServers and IsMultiLanguages flags come from it.
        CaldaRenSettings.RefreshAppConfig();

        // Runs before the state machine exists, so any server or language it fills in from the
        // phone settings is already in place when GameInit's Enter checks SelectedServer and
        // SelectedLanguage.
        if (CaldaRenSettings.IsMultiServers && SelectedServer == CaldaRenSettings.ConfigId.UNKNOW)
        {
            GetServerConfigByPhoneSettings();
        }

        if (CaldaRenSettings.IsMultiLanguages && SelectedLanguage < 0)
        {
            GetLanguageByPhoneSettings();
        }

        LogTagManager.LogI("Device Id: " + CaldaRenSettings.DeviceID);

        AppsFlyer.setAppsFlyerKey (CaldaRenSettings.AppsflyerDevKey);
		AppsFlyer.setAppID (CaldaRenSettings.GooglePackageId);
		AppsFlyer.trackAppLaunch ();

        FacebookInit();

        // The machine starts in Init, so GameInit's Enter decides between the selection screens
        // and Patching.
        _gameStateMachine = new GSMachine();
        _gameStateMachine.Init(OnGameStateChange, GameState.Init);
        // Endless per-frame loop that ends only when the object is destroyed. The yield comes
        // first, so the first StateUpdate and UpdateNetwork run one frame after Init. The state
        // logic always runs before the network pump within a frame.
        while (true) {
            yield return null;
            _gameStateMachine.StateUpdate();
            UpdateNetwork();
        }
    }
    /// <summary>
    /// Shuts the machine down before disconnecting. Each client's disconnected delegate is cleared
    /// before Disconnect, so the handlers set during login (such as DisconnectedWhileLoggingIn) are
    /// not left attached when this teardown closes the connection. NetClient is disconnected only
    /// while connected, but NetChatClient is disconnected whenever it exists.
    /// </summary>
    private void OnDestroy() {
        _gameStateMachine.Shutdown();
        if (NetClient != null && NetClient.Connected) {
            NetClient.SetDisconnectedDelegate(null);
            NetClient.Disconnect("Exit game!");
        }
        if (NetChatClient != null) {
            NetChatClient.SetDisconnectedDelegate(null);
            NetChatClient.Disconnect("Exit game!");
        }

        CleanUpGoogleBilling();

        _instance = null;
    }

    /// <summary>
    /// Loads GuildSceneUI asynchronously the first time and caches it in _guildSceneUI. Later calls
    /// reuse the cached screen and only refresh its contents.
    /// </summary>
    public void ShowGuildUI()
    {
        if (_guildSceneUI == null)
        {
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildSceneUI>("UI/GuildSceneUI", delegate(GuildSceneUI guildSceneUI)
                {
                    _guildSceneUI = guildSceneUI;
                    RefreshGuildUI();
                });
        }
        else
        {
            RefreshGuildUI();
        }
    }

    /// <summary>
    /// Chooses between the player's own guild and the guild browser. A GuildId above 0 means the
    /// player has a guild, so the cached list is dropped and the guild view is shown. Otherwise the
    /// list comes from the cache (for example, one ShowGuildList stored from Home) or is fetched
    /// from the server. Every close path returns to Home and clears _guildSceneUI, so the next
    /// visit loads a fresh screen.
    /// </summary>
    private void RefreshGuildUI()
    {
        if (ClientModel.CommunicationData.GuildId > 0)
        {
            // Clears the cached list so that, if the player later has no guild, the browser
            // fetches a current list instead of showing the old one.
            _guildList = null;
            _guildSceneUI.ShowGuild(delegate
                {
                    // Called with 0 and false when the guild view closes, before returning to
                    // Home.
                    NET_ListenGuildSync(0, false);
                    BackToHome(_guildSceneUI, false);
                    _guildSceneUI = null;
                });
            return;
        }
        if (_guildList == null)
        {
            // The fetch is asynchronous. On a failed response nothing is shown and _guildList
            // stays null, so the next refresh tries the fetch again.
            NET_FetchGuildList(0, 6, delegate (FetchListGuildResponse response)
                {
                    if (response.Success)
                    {
                        _guildList = response.ListGuild.OriginalValues;
                        // BoardSize is stored as the total guild count that is passed to the list
                        // view along with the page of guilds.
                        _numberOfGuilds = response.BoardSize;
                        _guildSceneUI.ShowGuildList(_guildList, _numberOfGuilds, delegate()
                            {
                                BackToHome(_guildSceneUI, false);
                                _guildSceneUI = null;
                            });
                    }
                });
        }
        else
        {
            _guildSceneUI.ShowGuildList(_guildList, _numberOfGuilds, delegate()
                {
                    BackToHome(_guildSceneUI, false);
                    _guildSceneUI = null;
                });
        }
    }

    /// <summary>
    /// Guild state reacts only to Enter. Leaving the state is handled by the close callbacks in
    /// RefreshGuildUI, which call BackToHome.
    /// </summary>
    private void GameGuild(GSMachine.StateEvent stateEvent) {
        switch (stateEvent) {
        case GSMachine.StateEvent.Enter:
            ShowGuildUI();
            break;
        }
    }

    #region Home game

    /// <summary>
    /// On Enter it hides any loading overlay and creates HomeUI again. Every transition releases
    /// homeUI with destroy set to true, so each return to Home builds a new instance. Each
    /// navigation callback is wired to a Show method that starts a transition to the matching
    /// state.
    /// </summary>
    private void GameHome(GSMachine.StateEvent stateEvent) {
        switch (stateEvent) {
        case GSMachine.StateEvent.Enter:
            GameUI.Instance.HideLoading();
            homeUI = GameUI.Instance.ShowUIOnTop<HomeUI>("UI/HomeUI", true);
            homeUI.onSelectCastleUnit = this.ShowSelectCastle;
            homeUI.onShowListHeroes = this.ShowListHeroes;
            homeUI.onShowInventory = this.ShowInventory;
            homeUI.onShowFighting = this.ShowFighting;
            homeUI.onShowManagement = this.ShowManagement;
            homeUI.onShowGuildList = this.ShowGuildList;
            homeUI.onShowGuild = this.ShowGuild;
            homeUI.onShowActivity = this.ShowActivity;
            homeUI.onShowGuildWar = this.ShowGuildWar;
            homeUI.onShowThanhDamWar = this.ShowThanhDamWar;
            homeUI.onShowArena = this.ShowArena;
            homeUI.onShowCoLoaWar = this.ShowCoLoaWar;
            homeUI.onShowCoLoaCastle = this.ShowCoLoaCastle;
            break;
        }
    }

    /// <summary>
    /// Works out the castle id for the Castle state from the tapped map unit. For an occupied
    /// castle it searches the owned castles by CastleInfo.Type and takes the model's Id. Otherwise
    /// it searches the in-progress castles, whose keys are ids looked up in CastleInfo.mapInfo. The
    /// first match wins. With no match, _selectedCastleId keeps its previous value.
    /// </summary>
    private void ShowSelectCastle(MapCastleUnit castle, Vector2 scrollValue) {
        if (castle.Occupied) {
            foreach (KeyValuePair<int, CastleModel> kv in ClientModel.UserCastles.OccupiedCastles.Dictionary) {
                if (kv.Value.CastleInfo.Type == castle.id) {
                    _selectedCastleId = kv.Value.Id;
                    break;
                }
            }
        }
        else {
            foreach (KeyValuePair<int, int> kv in ClientModel.UserCastles.InProgressCastles.Dictionary) {
                if (CastleInfo.mapInfo[kv.Key].Type == castle.id) {
                    _selectedCastleId = kv.Key;
                    break;
                }
            }
        }
        // Saves the home map scroll so BackToHome or PopGameState can restore it once, on the next
        // fade-in of Home.
        needScrollMap = true;
        mapScrollValue = scrollValue;
        // Castle is the only state here that passes a scene loader, so the transition loads the
        // castle scene while the screen is faded out.
        ShowGameState(GameState.Castle, new GameCastleSceneLoader());
    }

    private void ShowListHeroes() {
        ShowGameState(GameState.ListHero);
    }

    private void ShowInventory() {
        ShowGameState(GameState.Inventory);
    }

    private void ShowActivity() {
        ShowGameState(GameState.Activity);
    }

    /// <summary>
    /// Stores the opponent list for GameFighting's Enter to read; GameFighting's Exit clears it
    /// again.
    /// </summary>
    private void ShowFighting(List<IndexModel> _opponents) {
        opponents = _opponents;
        ShowGameState(GameState.Fighting);
    }

    private void ShowManagement() {
        ShowGameState(GameState.Management);
    }

    private void ShowGuildWar() {
        ShowGameState(GameState.GuildWar);
    }

    private void ShowThanhDamWar() {
        ShowGameState(GameState.ThanhDamWar);
    }

    private void ShowArena() {
        ShowGameState(GameState.Arena);
    }

    private void ShowCoLoaWar() {
        ShowGameState(GameState.CoLoaWar);
    }
    /// <summary>
    /// Saves the scroll position the same way as ShowSelectCastle, but enters CoLoaCastle without a
    /// scene loader.
    /// </summary>
    private void ShowCoLoaCastle(Vector2 scrollValue) {
        needScrollMap = true;
        mapScrollValue = scrollValue;
        ShowGameState(GameState.CoLoaCastle);
    }

    /// <summary>
    /// Caches the list Home already has, so RefreshGuildUI shows it without fetching again.
    /// </summary>
    private void ShowGuildList(List<GuildModel> listGuild, int numberGuilds) {
        _guildList = listGuild;
        _numberOfGuilds = numberGuilds;
        ShowGameState(GameState.Guild);
    }

    private void ShowGuild() {
        ShowGameState(GameState.Guild);
    }

    #endregion
    #region Switch state

    /// <summary>
    /// Fades to another state and replaces the current one (ChangeState). Input stays off from the
    /// start of the fade until it ends. Call order: onStepOut, then the state change at the start
    /// of the fade-in, then onStepIn. With captureHome true, HomeUI stays visible under the fade
    /// and is destroyed only after the new state has faded in. With false, it is destroyed while
    /// the screen is dark. Entering Castle fades out the current sound first and starts the castle
    /// sound once the fade-in ends.
    /// </summary>
    public void ShowGameState(GameState state, SceneLoader sceneLoader = null, bool captureHome = true, Action onStepOut = null, Action onStepIn = null)
    {
        if (state == GameState.Castle)
        {
            FadeOutSound();
        }
        GameUI.Instance.SetActiveInteraction(false);
        SceneDirector sceneDirector = SceneDirector.Instance;
        TransitionFade transition = new TransitionFade();
        transition.sceneLoader = sceneLoader;
        transition.duration = 0.66f;
        transition.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
        transition.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
        transition.onStepOutDidFinish = delegate()
        {
            if (onStepOut != null)
            {
                onStepOut();
            }
            if (!captureHome)
            {
                GameUI.Instance.ReleaseUI(homeUI, true);
            }
        };
        transition.onStepInEnter = delegate()
        {
            // The state changes only here, once the screen is fully faded out, so the old state's
            // Exit and the new state's Enter happen while nothing is visible.
            _gameStateMachine.ChangeState(state);
        };
        transition.onStepInDidFinish = delegate()
        {
            if (onStepIn != null)
            {
                onStepIn();
            }
            if (captureHome)
            {
                GameUI.Instance.ReleaseUI(homeUI, true);
            }
            GameUI.Instance.SetActiveInteraction(true);
            if (state == GameState.Castle)
            {
                PlaySoundCastle();
            }
        };
        sceneDirector.Transtion(transition);
    }

    /// <summary>
    /// Same as ShowGameState but calls PushState, so the current state stays on the machine's stack
    /// and PopGameState can return to it. Both methods must be changed together to keep their fade
    /// timing and HomeUI handling the same.
    /// </summary>
    public void PushGameState(GameState state, SceneLoader sceneLoader = null, bool captureHome = true, Action onStepOut = null, Action onStepIn = null)
    {
        if (state == GameState.Castle)
        {
            FadeOutSound();
        }
        GameUI.Instance.SetActiveInteraction(false);
        SceneDirector sceneDirector = SceneDirector.Instance;
        TransitionFade transition = new TransitionFade();
        transition.sceneLoader = sceneLoader;
        transition.duration = 0.66f;
        transition.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
        transition.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
        transition.onStepOutDidFinish = delegate()
        {
            if (onStepOut != null)
            {
                onStepOut();
            }
            if (!captureHome)
            {
                GameUI.Instance.ReleaseUI(homeUI, true);
            }
        };
        transition.onStepInEnter = delegate()
        {
            _gameStateMachine.PushState(state);
        };
        transition.onStepInDidFinish = delegate()
        {
            if (onStepIn != null)
            {
                onStepIn();
            }
            if (captureHome)
            {
                GameUI.Instance.ReleaseUI(homeUI, true);
            }
            GameUI.Instance.SetActiveInteraction(true);
            if (state == GameState.Castle)
            {
                PlaySoundCastle();
            }
        };
        sceneDirector.Transtion(transition);
    }

    /// <summary>
    /// Releases the given screen and switches to Home once the screen is faded out; Home's Enter
    /// then builds a new HomeUI. The fade lasts 0.5 s, shorter than the 0.66 s used for forward
    /// transitions. Any saved map scroll is applied once at the start of the fade-in and the flag
    /// is then cleared.
    /// </summary>
    private void BackToHome(UIController controller, bool destroy = false)
    {
        GameUI.Instance.SetActiveInteraction(false);
        SceneDirector sceneDirector = SceneDirector.Instance;
        TransitionFade transition = new TransitionFade();
        transition.duration = 0.5f;
        transition.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
        transition.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
        transition.onStepOutDidFinish = delegate() {
            GameUI.Instance.ReleaseUI(controller, destroy);
            _gameStateMachine.ChangeState(GameState.Home);
        };
        transition.onStepInEnter = delegate() {
            if (needScrollMap)
            {
                needScrollMap = false;
                // homeUI is not null-checked here, because the Home Enter run in
                // onStepOutDidFinish has just assigned it.
                homeUI.ScrollTo(mapScrollValue);
            }
        };
        transition.onStepInDidFinish = delegate() {
            GameUI.Instance.SetActiveInteraction(true);
            PlaySoundHome();
        };
        sceneDirector.Transtion(transition);
    }

    /// <summary>
    /// Reverse of PushGameState: it releases the screen and pops back to the previous state. The
    /// state it returns to may not be Home, so homeUI is checked for null before scrolling. The
    /// home sound plays after every pop, whichever state is restored.
    /// </summary>
    private void PopGameState(UIController controller, bool destroy)
    {
        GameUI.Instance.SetActiveInteraction(false);
        SceneDirector sceneDirector = SceneDirector.Instance;
        TransitionFade transition = new TransitionFade();
        transition.duration = 0.5f;
        transition.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
        transition.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
        transition.onStepOutDidFinish = delegate()
        {
            GameUI.Instance.ReleaseUI(controller, destroy);
            _gameStateMachine.PopState();
        };
        transition.onStepInEnter = delegate ()
        {
            if (homeUI != null && needScrollMap)
            {
                needScrollMap = false;
                homeUI.ScrollTo(mapScrollValue);
            }
        };
        transition.onStepInDidFinish = delegate()
        {
            GameUI.Instance.SetActiveInteraction(true);
            PlaySoundHome();
        };
        sceneDirector.Transtion(transition);
    }
    #endregion

    #region Game Init
    /// <summary>
    /// Game initialize.
    /// </summary>
    /// <param name="stateEvent">StateEvent.</param>
    private void GameInit(GSMachine.StateEvent stateEvent) {
        // Enter picks the first step still needed: server choice, then language choice, then
        // Patching. In multi-server mode, choosing a server in SelectServer goes straight to
        // Patching without checking the language. In single-server mode the first configured
        // server is used. If only one language is configured, the first one is forced.
        switch (stateEvent) {
        case GSMachine.StateEvent.Enter:
            if (CaldaRenSettings.IsMultiServers)
            {
                if (SelectedServer == CaldaRenSettings.ConfigId.UNKNOW)
                {
                    selectServerUI = Instantiate<SelectServerUI>(Resources.Load<SelectServerUI>("UI/SelectServerUI"));
                    GameUI.Instance.ShowUIOnTop(selectServerUI);
                    selectServerUI.Show(SelectServer);
                }
                else
                {
                    ServerConfigInfo = CaldaRenSettings.GetConfigInfo(SelectedServer);
                    if (SelectedLanguage < 0)
                    {
                        selectLanguageUI = Instantiate<SelectLanguageUI>(Resources.Load<SelectLanguageUI>("UI/SelectLanguageUI"));
                        GameUI.Instance.ShowUIOnTop(selectLanguageUI);
                        selectLanguageUI.Show(SelectLanguage);
                    }
                    else
                    {
                        LanguageName = CaldaRenSettings.GetLanguageName(SelectedLanguageId);
                        _gameStateMachine.ChangeState(GameState.Patching);
                    }
                }
            }
            else
            {
                // Index 0 assumes ConfigServers has at least one entry.
                List<CaldaRenSettings.ConfigId> configIds = CaldaRenSettings.ConfigServers;
                SelectedServer = configIds[0];
                ServerConfigInfo = CaldaRenSettings.GetConfigInfo(SelectedServer);
                if (SelectedLanguage < 0 && CaldaRenSettings.IsMultiLanguages)
                {
                    selectLanguageUI = Instantiate<SelectLanguageUI>(Resources.Load<SelectLanguageUI>("UI/SelectLanguageUI"));
                    GameUI.Instance.ShowUIOnTop(selectLanguageUI);
                    selectLanguageUI.Show(SelectLanguage);
                }
                else
                {
                    if (!CaldaRenSettings.IsMultiLanguages)
                    {
                        List<CaldaRenSettings.UILanguage> languges = CaldaRenSettings.ConfigLanguagues;
                        // Stores the enum's integer value. A negative SelectedLanguage means no
                        // language has been chosen yet.
                        SelectedLanguage = (int)languges[0];
                    }
                    LanguageName = CaldaRenSettings.GetLanguageName(SelectedLanguageId);
                    _gameStateMachine.ChangeState(GameState.Patching);
                }
            }
            break;
        // Polled every frame. It moves on only after a language change set both flags in
        // SelectLanguage and WaitFinishedCleanCachedUIInstances has confirmed that every preloaded
        // UI is unloaded.
        case GSMachine.StateEvent.Execute:
            if (waitingCleanCachedUIInstances && doneCleanCachedUIInstances)
            {
                // Both flags are reset before the state change so this branch cannot fire again on
                // a later frame.
                waitingCleanCachedUIInstances = false;
                doneCleanCachedUIInstances = false;
                GameUI.Instance.HideLoading();

                _gameStateMachine.ChangeState(GameState.Patching);

            }
            break;
        // Destroys whichever selection screens were opened during Enter. A screen that was never
        // opened leaves its field null, and its release is skipped.
        case GSMachine.StateEvent.Exit:
            if (selectServerUI != null)
            {
                GameUI.Instance.ReleaseUI(selectServerUI, true);
            }
            if (selectLanguageUI != null)
            {
                GameUI.Instance.ReleaseUI(selectLanguageUI, true);
            }
            break;
        }
    }

    /// <summary>
    /// Select the server.
    /// </summary>
    /// <param name="serverId">Server id.</param>
    private void SelectServer(CaldaRenSettings.ConfigId serverId) {
        // Callback from SelectServerUI. It resolves the config for the chosen id and goes straight
        // to Patching.
        SelectedServer = serverId;
        ServerConfigInfo = CaldaRenSettings.GetConfigInfo(SelectedServer);

        _gameStateMachine.ChangeState(GameState.Patching);
    }

    /// <summary>
    /// Select the language.
    /// </summary>
    /// <param name="language">Language.</param>
    private void SelectLanguage(CaldaRenSettings.UILanguage language) {
        // Callback from SelectLanguageUI. If the language really changed, cached UI instances
        // built with the old language are cleared before patching, and GameInit's Execute performs
        // the state change once this is done. Choosing the same language goes straight to
        // Patching.
        int lastLanguageId = SelectedLanguage;
        SelectedLanguage = (int)language;
        LanguageName = CaldaRenSettings.GetLanguageName(SelectedLanguageId);
        if (lastLanguageId != SelectedLanguage)
        {

            waitingCleanCachedUIInstances = true;
            doneCleanCachedUIInstances = false;
            // The waiter is started before the cleanup. With an empty PreloadUIs list it sets the
            // done flag at once, before its first yield.
            StartCoroutine(WaitFinishedCleanCachedUIInstances());
            StartCoroutine(GameUI.Instance.CleanCachedUIInstances(CaldaRenAssets.PreloadUIs));
        }
        else
        {
            _gameStateMachine.ChangeState(GameState.Patching);
        }
    }

    /// <summary>
    /// Shows a loading overlay and waits for each preloaded UI path, in list order, until the UI
    /// reports it is no longer loaded. For example, with paths A and B it yields every frame while
    /// A is loaded, then does the same for B, and only then sets the done flag.
    /// </summary>
    IEnumerator WaitFinishedCleanCachedUIInstances()
    {
        GameUI.Instance.ShowLoading(TextData.getClientText(409), true, false);
        // Copies the list so entries can be removed one by one without touching
        // CaldaRenAssets.PreloadUIs itself.
        List<string> uiPaths = new List<string>(CaldaRenAssets.PreloadUIs);
        while (uiPaths.Count > 0)
        {
            while (GameUI.Instance.IsUILoaded(uiPaths[0], false))
            {
                yield return null;
            }
            uiPaths.RemoveAt(0);
        }
        doneCleanCachedUIInstances = true;
    }
    #endregion

    #region Inventory

    /// <summary>
    /// Inventory opens asynchronously over an overlay. Its close callback returns to Home and
    /// releases the screen without destroying it.
    /// </summary>
    private void GameInventory(GSMachine.StateEvent stateEvent) {
        switch (stateEvent) {
        case GSMachine.StateEvent.Enter:
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<InventoryUI>("UI/InventoryUI", delegate(InventoryUI inventoryUI) {
                    inventoryUI.ShowInventory(delegate() {
                        BackToHome(inventoryUI, false);
                    });
                });
            break;
        }
    }

    #endregion

    #region List heroes

    /// <summary>
    /// Opens the hero list with 0 and no extra callbacks. Closing it returns to Home and releases
    /// the screen without destroying it.
    /// </summary>
    private void GameListHeroes(GSMachine.StateEvent stateEvent) {
        switch (stateEvent) {
        case GSMachine.StateEvent.Enter:
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroListUI>("UI/HeroListUI", delegate(HeroListUI heroListUI) {   
                    heroListUI.Show(0, delegate() {
                        BackToHome(heroListUI, false);
                    }, null, null, false);
                });
            break;
        }
    }

    #endregion
    #region Game Login

    /// <summary>
    /// Enter hides the tutorial and resets the three role flags that Execute reads. It creates
    /// StartUI once and reuses it afterwards, hides its server and language buttons, sets up Google
    /// billing, then starts the login with DoLogin.
    /// </summary>
    private void GameLogin(GSMachine.StateEvent stateEvent) {
        switch (stateEvent) {
        case GSMachine.StateEvent.Enter:
            tutorialStepUI.gameObject.SetActive(false);
            tutorialStepUI.HideAll();
            IsRoleLoaded = false;
            createNewRole = false;
            didShowRoleLoaded = false;
            // show start screen
            if (startUI == null) {
                startUI = GameUI.Instance.ShowUIOnTop<StartUI>("UI/StartUI");
                startUI.Show(ShowChangeServer, ShowChangeLanguage);
            }
            startUI.ShowChangeServer(false);
            startUI.ShowChangeLanguage(false);

            ConfigGoogleBilling();
            DoLogin();
            break;
        case GSMachine.StateEvent.Execute:
            // The exit-game prompt check runs every frame unless the role screen is visible.
            if ((roleLoadUI == null) || !GameUI.Instance.IsVisible(roleLoadUI, false)) {
                GameUI.Instance.CheckShowExitGame();
            }
            // IsRoleLoaded is set elsewhere once login data arrives. didShowRoleLoaded makes this
            // block run only once per load, until ShowRoleLoaded's back callback clears it.
            if (IsRoleLoaded && !didShowRoleLoaded) {
                didShowRoleLoaded = true;
                // An existing role gets the role screen after the loading overlay hides, plus the
                // update prompt if one is pending. A new role skips that screen and fades for 2 s
                // straight into Home.
                if (!createNewRole) {
                    GameUI.Instance.HideLoading(delegate() {
                        ShowRoleLoaded();  
                        if (showUpdateClient) {
                            ShowUpdateClient(); 
                        }
                    });
                }
                else {
                    // show new page and change state
                    GameUI.Instance.HideLoading();

                    FadeOutSound();
                    GameUI.Instance.SetActiveInteraction(false);
                    SceneDirector sceneDirector = SceneDirector.Instance;
                    TransitionFade transition = new TransitionFade();
                    transition.duration = 2f;
                    transition.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
                    transition.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
                    transition.onStepOutDidFinish = delegate() {
                        Resources.UnloadUnusedAssets();

                        // The tutorial check runs after the switch to Home, so it starts on the
                        // new home screen.
                        _gameStateMachine.ChangeState(GameState.Home);
                        CheckPlayTutorial();  
                    };
                    transition.onStepInEnter = delegate() {
                        
                    };
                    transition.onStepInDidFinish = delegate() {
                        GameUI.Instance.SetActiveInteraction(true);
                        PlaySoundHome();
                    };
                    sceneDirector.Transtion(transition);
                }  
                // The tutorial dialogue is loaded whenever the tutorial is unfinished, for both
                // new and existing roles.
                if (!ClientModel.IsTutorialFinished)
                {
                    LoadTutorialHeroTalk();
                }
            }
            break;
        // Destroys the login-flow screens on leaving Login. ShowRoleLoaded's enter-game path
        // destroys roleLoadUI separately.
        case GSMachine.StateEvent.Exit:
            if (createRoleUI != null) {
                GameUI.Instance.ReleaseUI(createRoleUI, true);
            }
            if (loginUI != null) {
                GameUI.Instance.ReleaseUI(loginUI, true);
            }
            if (startUI != null) {
                GameUI.Instance.ReleaseUI(startUI, true);
            }
            break;
        }
    }

    /// <summary>
    /// Shows a force-update error. Its button opens the store page and then returns to the login
    /// UI.
    /// </summary>
    private void RequireClientUpdate() {
        GameUI.Instance.HideLoading();
        GameUI.Instance.ShowNetError(TextData.getClientText(487),
                                     (int)ErrorCode.FORCE_UPDATE,
                                     TextData.getClientText(488),
                                     delegate() {
                                         // open store link
                                         Application.OpenURL(CaldaRenSettings.StoreURL);
                                         ShowLoginUI();
                                     });
    }



    /// <summary>
    /// Used as the disconnect handler during login. It shows the network error, and the dialog's
    /// button runs DoLogin again from the start.
    /// </summary>
    private void DisconnectedWhileLoggingIn() {
        GameUI.Instance.HideLoading();
        GameUI.Instance.ShowNetError(TextData.getClientText(406), NetClient.NetErrorCode, NetClient.NetError,
                                     delegate() {
                                         DoLogin();
                                     });
    }

    /// <summary>
    /// Hides, without destroying, the create-role and login screens and shows the loaded role.
    /// Entering the game fades for 2 s, destroys the role screen, unloads unused assets and
    /// switches to Home. Going back resets the flags that Execute checks, destroys the role screen,
    /// logs in again and shows the login UI.
    /// </summary>
    private void ShowRoleLoaded() {
        if (createRoleUI != null) {
            GameUI.Instance.ReleaseUI(createRoleUI, false);
        }
        if (loginUI != null) {
            GameUI.Instance.ReleaseUI(loginUI, false);
        }
        roleLoadUI = GameUI.Instance.ShowUIOnTop<RoleLoadUI>("UI/RoleLoadUI");
        roleLoadUI.ShowRole(ClientModel.IndexModel.RoleId,
                            ClientModel.UserHeroes.WarlordId,
                            delegate() {
                                GameUI.Instance.SetActiveInteraction(false);
                                SceneDirector sceneDirector = SceneDirector.Instance;
                                TransitionFade transition = new TransitionFade();
                                transition.duration = 2f;
                                transition.tweenOut = TweenFunc.TweenType.Cubic_EaseOut;
                                transition.tweenIn = TweenFunc.TweenType.Cubic_EaseOut;
                                transition.onStepOutDidFinish = delegate() {
                                    GameUI.Instance.ReleaseUI(roleLoadUI, true);
                                    Resources.UnloadUnusedAssets();

                                    _gameStateMachine.ChangeState(GameState.Home);
                                    CheckPlayTutorial();
                                };
                                transition.onStepInEnter = delegate() {
                                    
                                };
                                transition.onStepInDidFinish = delegate() {
                                    GameUI.Instance.SetActiveInteraction(true);
                                    PlaySoundHome();
                                };
                                sceneDirector.Transtion(transition);
                            },
                            delegate() {
                                didShowRoleLoaded = false;
                                createNewRole = false;
                                GameUI.Instance.ReleaseUI(roleLoadUI, true);
                                Relogin();
                                ShowLoginUI();
                            });
    }
    
    /// <summary>
    /// With a stored session it connects with 30f, then validates the session and passes the reply
    /// to HandleLoginResponse. A failed connect shows an error whose button calls DoLogin again. A
    /// disconnect during login goes to DisconnectedWhileLoggingIn. Without a session it shows the
    /// login UI.
    /// </summary>
    private void DoLogin() {
        if (!string.IsNullOrEmpty(NetSession.Value)) {
            GameUI.Instance.ShowLoading(TextData.getClientText(407), false, true);
            ConnectServer(30f,
                          delegate() {
                              GameUI.Instance.ShowLoading(TextData.getClientText(408), false, true);
                              NET_CheckSession(delegate(LoginResponse response) {
                                                   HandleLoginResponse(response);
                                               });
                          },
                          delegate() {
                              GameUI.Instance.HideLoading(delegate() {
                                  GameUI.Instance.ShowNetError(TextData.getClientText(406), NetClient.NetErrorCode,
                                                               NetClient.NetError, delegate() {
                                                                   DoLogin();
                                                               });
                              });
                          },
                          DisconnectedWhileLoggingIn);
        }
        else {
            ShowLoginUI();
        }
    }

    /// <summary>
    /// Same connect, error and retry flow as DoLogin. After connecting it calls NET_Login with
    /// empty strings and true instead of checking a session, and its error dialog retries PlayNow.
    /// </summary>
    private void PlayNow()
    {
        GameUI.Instance.ShowLoading(TextData.getClientText(407), false, true);
        ConnectServer(30f,
            delegate()
            {
                GameUI.Instance.ShowLoading(TextData.getClientText(408), true, true);
                NET_Login(string.Empty, string.Empty, true, delegate(LoginResponse response)
                          {
                              HandleLoginResponse(response);
                          });
            },
            delegate()
            {
                GameUI.Instance.HideLoading(delegate()
                                            {
                                                GameUI.Instance.ShowNetError(TextData.getClientText(406), NetClient.NetErrorCode,
                                                                             NetClient.NetError, delegate()
                                                                             {
                        PlayNow();
                    });
                });
            },
            DisconnectedWhileLoggingIn);
    }
    #endregion
    // IBuildingUIDelegate
    
    #region IBuildingUIDelegate implementation
    public void ShowAssignHero(CastleModel castleData, int buildingType, BuildingUI buildingUI) {
        // Opens the hero-assignment screen for a building type. Each known type maps to its own
        // prefab, types 10 to 14 share the factory prefab, and any other type leaves prefabPath
        // empty. A successful assignment refreshes the building view and closes the dialog. A
        // failed one leaves the dialog open for another try.
        BuildingModel buildingData = castleData.Buildings[buildingType];
        string prefabPath = string.Empty;
        switch (buildingType) {
        case 1:
            prefabPath = "UI/TuongPhuAssignHeroUI";
            break;
        case 2:
            prefabPath = "UI/FarmAssignHeroUI";
            break;
        case 3:
            prefabPath = "UI/WorkshopAssignHeroUI";
            break;
        case 4:
            prefabPath = "UI/HouseAssignHeroUI";
            break;
        case 5:
            prefabPath = "UI/TrainingGroupAssignHeroUI";
            break;
        case 6:
            prefabPath = "UI/BarrackAssignHeroUI";
            break;
        case 8:
            prefabPath = "UI/WarehouseAssignHeroUI";
            break;
        case 10:
        case 11:
        case 12:
        case 13:
        case 14:
            prefabPath = "UI/FactoryEquipAssignHeroUI";
            break;
        case 7:
            prefabPath = "UI/ResearchAssignHeroUI";
            break;
        case 9:
            // Sorts the shared SelectHeroes list in place, so the new order stays after this
            // dialog closes. Comparing y against x gives descending agility: heroes with agility 5
            // and 9 end up as 9, then 5.
            SelectHeroes.Sort(delegate(HeroModel x, HeroModel y) {
                int agilityX = x.Agility;
                // Sort from High to Low
                return y.Agility.CompareTo(agilityX);
            });
            prefabPath = "UI/SpyCenterAssignHeroUI";
            break;
        }
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingAssingHeroUI>(prefabPath, delegate(BuildingAssingHeroUI assignHeroUI)
            {
                assignHeroUI.ShowHero(SelectHeroes, buildingData, delegate(int heroId, int funcId)
                        {
                            NET_AssignHeroFunc(castleData.Id, funcId, heroId, delegate(bool success) {
                                if (success) {
                                    buildingUI.Refresh();
                                    buildingUI.RefresHero();
                                    assignHeroUI.Close();
                                }
                            });
                        },
                        delegate()
                        {
                            GameUI.Instance.ReleaseUI(assignHeroUI, true);
                        });
            });
    }

    /// <summary>
    /// Hourly production for the building's effect value. Type 2 gives food, 3 gold and 5 peasants;
    /// every other type returns 0.
    /// </summary>
    public long EffectIncVal(CastleModel castleData, int buildingType, float effect) {
        ClientModel clientModel = ClientModel;
        switch (buildingType) {
        case 2:
            return DataHelper.FoodPerHour(castleData, clientModel, effect);
        case 3:
            return DataHelper.GoldPerHour(castleData, clientModel, effect);
        case 5:
            return DataHelper.PeasantPerHour(castleData, clientModel, effect);
        }
        return 0;
    }
    #endregion
    
    #region IBuildingDeployWorkersUIDelegate implementation
    /// <summary>
    /// Worker cap from the building level and the castle's land for farms (2), workshops (3) and
    /// training groups (5). Every other type returns 0. The Buildings lookup runs before the type
    /// is checked.
    /// </summary>
    public long MaxDeployWorkers(CastleModel castleData, int buildingType) {
        BuildingModel buildingData = castleData.Buildings[buildingType];
        switch (buildingType) {
        case 2:
            return DataHelper.FarmWorkers(buildingData.Level, castleData.LandFarm);
        case 3:
            return DataHelper.WorkshopWorkers(buildingData.Level, castleData.LandWorkshop);
        case 5:
            return DataHelper.TrainingGroupWorkers(buildingData.Level, castleData.LandTrainingGroup);
        }
        return 0;
    }
    #endregion
    #region  Game Fighting
    
    /// <summary>
    /// Enter shows the fighting screen with the opponents that ShowFighting stored. Exit clears
    /// them so a later visit cannot reuse an old list.
    /// </summary>
    private void GameFighting(GSMachine.StateEvent stateEvent) {
        switch (stateEvent) {
        case GSMachine.StateEvent.Enter:
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<FightingUI>("UI/FightingUI", delegate(FightingUI fightingUI) {
                    fightingUI.ShowFighting(opponents, delegate() {
                            BackToHome(fightingUI, false);
                        });
                });
            break;
        case GSMachine.StateEvent.Exit:
            opponents = null;
            break;
        }
    }

    #endregion
   
}
