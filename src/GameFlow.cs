/*
 * Connects the game controller to the Facebook SDK: it starts the SDK, logs the player in with a
 * permission they ask for, and posts a reward share to the player's feed. FacebookLogin is the
 * single entry point that both the caller and FacebookShareReward use. It starts the SDK if
 * needed, asks for login again when the current token lacks the permission, and hands control to
 * _fbLogin to show the dialog. Each result comes back through a callback and never as a return
 * value. The class also declares state for guild and colosseum battles, newbie and tutorial steps,
 * billing, chat, news and audio, and none of the Facebook methods here read any of it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class GameFlow : MonoBehaviour, IBuildingUIDelegate, IBuildingDeployWorkersUIDelegate
{
    private List<string> _battleNofityMsgs = new List<string>();
	private int _guildBattleId = 0;
    private GuildWarMapModel _guildBattleData = null;

    private List<string> _TDCNofityMsgs = new List<string>();
    private int _TDCBattleId = 0;
    private GuildWarMapModel _TDCBattleData = null;
    private ArenaSessionModel _ArenaSessionData = null;

	private CoLoaRegisterData _CoLoaRegisterData = null;
    private List<string> _CoLoaBattleNofityMsgs = new List<string>();

    private int _CoLoaBattleId = 0;
    private CoLoaSessionModel _CoLoaBattleData = null;
    private int _selectedCastleId = 0;
    private List<HeroModel> listHeroes;

    private List<IndexModel> opponents;
    public GameObject objFPSCounter;
    private static GameFlow _instance;
    private GSMachine _gameStateMachine;
    private List<GuildModel> _guildList;
    private int _numberOfGuilds;
    private GuildModel _guildData;
    private GuildSceneUI _guildSceneUI;
    private HomeUI homeUI;
    private bool needScrollMap = false;
    private Vector2 mapScrollValue = new Vector2();

    private SelectServerUI selectServerUI;
    private SelectLanguageUI selectLanguageUI;
    private bool waitingCleanCachedUIInstances;
    private bool doneCleanCachedUIInstances;

    private LoginUI loginUI;
    private CreateRoleUI createRoleUI;
    private RoleLoadUI roleLoadUI;
    private bool didShowRoleLoaded;
    private bool createNewRole;
    private bool showUpdateClient = false;
    private int currentNewbieStep;
    private NewBieQuestInfo currentNewbieInfo = null;
    public NewbieStepUI newbieStepUI;
    private int currentNewbieClickIndex;
    private NewBieQuestStepInfo currentNewBieClickInfo = null;
    private bool playingNewbieGuide = false;
    private List<int> replayParentSteps = new List<int>();

    private StartUI startUI;
    private bool donePatchingResources;
    private bool loadedAssetBundles;

    public TutorialStepUI tutorialStepUI;
    public GameObject objButtonSkipClickStep;
    private int currentTutorialStep;
    private TutorialStepInfo currentStepInfo = null;
    private int talkHeroId = 0;
    private int clickRectTutorialStepId;

    private Button lastButtonClicked = null;
    private EventTrigger lastPointerClicked = null;
    private EventTrigger.Entry lastClickedEntry = null;
    private Toggle lastToggleClicked = null;
    private Slider lastSliderClicked = null;
    private int _heroId = 0;
    private bool showTouch;
    private RectTransform rectClick;
    private Vector2 spotExtra;
    private int arrowDir = 0;

    private float nextTimeRetryConnectChat;
    private bool shouldReconnectChat;
    private bool networkRetryOK;
    private bool shouldUpdateNetwork = false;
    private bool doingConnectServer;
    private bool netConnected;

    private Dictionary<string, object> mNativePacks;
    private AndroidJavaObject GOOGLE_BILLING_PUB_KEY;
    private AndroidJavaObject mNotifyObject;
    private AndroidJavaObject mProcessPurchaseMethod;
    private AndroidJavaObject mProcessPurchasesMethod;
    private AndroidJavaObject mSetupErrorMethod;
    private AndroidJavaObject mQueryErrorMethod;
    private AndroidJavaObject mPurchaseErrorMethod;
    private AndroidJavaObject mConsumeErrorMethod;
    private AndroidJavaClass clsPaymentActivity;
    private AndroidJavaClass unityPlayer;
    private AndroidJavaObject activity;
    private System.Action mBuySuccessCb;
    private System.Action<string> mBuyFailedCb;
    private System.Action mOnStartVerify;
    private const int IABHELPER_ERROR_BASE = -1000;
    /// <summary>
    /// Each entry has the form "code:message". The codes run from 0 to 8 in index order, so the
    /// position of an entry equals its response code.
    /// </summary>
    private string[] iab_msgs = new string[] { "0:OK", "1:User Canceled", "2:Unknown", "3:Billing Unavailable", "4:Item unavailable", "5:Developer Error", "6:Error", "7:Item Already Owned", "8:Item not owned" };
    /// <summary>
    /// Uses the same "code:message" form. After the 0 entry the codes drop by one each step from
    /// -1001 to -1010, so index i (i ≥ 1) holds code IABHELPER_ERROR_BASE - i. For example, index 3
    /// holds -1003.
    /// </summary>
    private string[] iabhelper_msgs = new string[] { "0:OK", "-1001:Remote exception during initialization", "-1002:Bad response received", "-1003:Purchase signature verification failed", "-1004:Send intent failed", "-1005:User cancelled", "-1006:Unknown purchase response", "-1007:Missing token", "-1008:Unknown error", "-1009:Subscriptions not available", "-1010:Invalid consumption attempt" };

    private const int IABHELPER_ERROR_EX = -2000;

    public const int ERROR_SUCCESS = 0;
    public const int ERROR_FAILED = 1;
    public const int ERROR_TRANSACTION_ID = 2;
    public const int ERROR_TRANSACTION_USED = 3;

    public Dictionary<string, Dictionary<string, object>> mUnfullfilledPurchases = new Dictionary<string, Dictionary<string, object>>();

    public static Action<bool> mShowLoadingLogin = null;
    public static Action<bool> mShowErrorLogin = null;
    public static Action<bool> mShowErrorRegis = null;
    public static Action<bool> mShowLoadingRegis = null;


    public const string KEY_NEWS = "NEWS";
    public const string KEY_READ_NEWS = "READ_NEWS";
    public const string KEY_CHAT_FILTER = "ChatFilterVersion";
    public const string KEY_CHAT_BAD_WORDS = "ChatBadWords";
    public const string KEY_LOCAL_USER = "LocalUser";
    public const string KEY_LOCAL_ATTACK_DATA = "LocalAttackInfo";
    public const string KEY_MUSIC_ON = "MusicOn";
    public const string KEY_SFX_ON = "SfxOn";
    public const string KEY_MAIN_QUEST = "MainQuest";
    public const string KEY_SUGGEST_QUEST = "SuggestQuest";
    public const string KEY_SELECT_SHOW_HERO_BUSY = "SelectHeroBusy";
    public const string KEY_SERVER = "SelectedServer";
    public const string KEY_LANGUAGE = "SelectedLanguage";
    public const string KEY_ASSETS_REV = "RevAssets";

    public const int MAX_NOTIFICATIONS = 10;
    private HashSet<char> mSupportedCharacters;
    private Ganss.Text.AhoCorasick mBadWordsFilter;
    private Ganss.Text.AhoCorasick mInvalidRoleNameFilter;
    private int m_LatestNewsId = 0;
    private int m_readNewsId = 0;

    private bool mMusicOn;
    private bool mSfxOn;

    public AudioSource audioPlayer;
    public List<AudioSource> audioSfxPlayers;
    public SoundSceneConfig homeSound;
    public SoundSceneConfig battleSound;
    public SoundSceneConfig castleSound;
    public SoundSceneConfig campaignSound;
    private SoundSceneConfig currentSound;
    private float nextTimeTheme = 0;
    private List<float> nextTimeSfx;
    private bool playingSound = false;
	private bool fadingOut = false;

    private List<TopBarNotificationData> mListTopBarNotifications = new List<TopBarNotificationData>();
    private Dictionary<int, bool> mActionsNeedShowConfirmCash = new Dictionary<int, bool>();

    /// <summary>
    /// Does nothing when no user is logged in. It takes no callback, so callers get no signal when
    /// logout is done.
    /// </summary>
    public void FacebookLogOut()
    {
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }
    }

    /// <summary>
    /// Calls ActivateApp on both paths. When the SDK is not yet initialized, it calls ActivateApp
    /// only after Init reports success.
    /// </summary>
    public void FacebookInit()
    {
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(() =>
            {
                // Checks FB.IsInitialized inside the callback because the callback still runs
                // after a failed init. A failure is only logged, and no event is sent.
                if (FB.IsInitialized)
                {
                    // Signal an app activation App Event
                    FB.ActivateApp();
                }
                else
                {
                    Debug.Log("Failed to Initialize the Facebook SDK");
                }
            }, OnHideUnity);
        }
        else
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// Passes the result to loginCallback as (success, userId, tokenString, extra). The extra
    /// string is always empty on success and null on failure.
    /// </summary>
    public void FacebookLogin(Action<bool, string, string, string> loginCallback, string permission = "user_friends")
    {
        // Runs the whole method again from the Init callback, so every check below repeats once
        // the SDK is up rather than going straight to the dialog.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(() =>
            {
                FacebookLogin(loginCallback, permission);
            }, OnHideUnity);
        }
        else
        {
            // A user who is not logged in goes through _fbLogin with the requested permission.
            if (!FB.IsLoggedIn)
            {
                _fbLogin(loginCallback, permission);
            }
            else
            {
                // An existing session is reused only if its token already grants the requested
                // permission. For example, with the default "user_friends" and a token that holds
                // only public_profile, the code falls through to _fbLogin to ask for the missing
                // permission.
                if (!string.IsNullOrEmpty(permission))
                {
                    if (AccessToken.CurrentAccessToken == null || !AccessToken.CurrentAccessToken.Permissions.Contains(permission))
                    {
                        _fbLogin(loginCallback, permission);
                    }
                    else
                    {
                        // The token already has the permission, so the callback gets the current
                        // token at once without any dialog.
                        loginCallback(true, AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString, string.Empty);
                    }
                }
                else
                {
                    // An empty or null permission needs no check, so the current token is returned
                    // as it is.
                    loginCallback(true, AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString, string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Opens the login dialog. The success or failure it reports depends on FB.IsLoggedIn after the
    /// dialog closes, not on the fields of the result object.
    /// </summary>
    private void _fbLogin(Action<bool, string, string, string> loginCallback, string permission)
    {

        // "publish_actions" is requested on its own through the publish-permission call. Every
        // other permission goes through the read-permission call instead.
        if (permission == "publish_actions")
        {
            List<string> listpubactions = new List<string>();
            listpubactions.Add(permission);

            FB.LogInWithPublishPermissions(listpubactions, result => {
                if (FB.IsLoggedIn)
                {
                    // Sends an activation event after a successful publish login, as the read
                    // branch does too, before it passes on the user id and token string.
                    FB.ActivateApp();
                    loginCallback(true, AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString, string.Empty);
                }
                else
                {
                    // A failure passes nulls for every string, so callers must check the bool
                    // before they use the id or the token.
                    loginCallback(false, null, null, null);
                }
            });

        }
        else
        {
            // public_profile always comes first. For example, "user_friends" builds
            // ["public_profile", "user_friends"], while an empty permission builds
            // ["public_profile"] alone.
            List<string> permissions = new List<string>();
            permissions.Add("public_profile");
            if (!string.IsNullOrEmpty(permission))
            {
                permissions.Add(permission);
            }

            FB.LogInWithReadPermissions(permissions, result =>
            {
                if (FB.IsLoggedIn)
                {
                    FB.ActivateApp();
                    loginCallback(true, AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString, string.Empty);
                }
                else
                {
                    loginCallback(false, null, null, null);
                }
            });
        }
    }

    /// <summary>
    /// Reports only true or false through cb. A login failure and a failed post both give false,
    /// and the caller cannot tell them apart.
    /// </summary>
    public void FacebookShareReward(System.Action<bool> cb)
    {
        // Logs in with "publish_actions" first because the feed post below needs that permission.
        // The post is sent only when login succeeds.
        FacebookLogin((success, id, token, signedRequest) => {
            if (success)
            {
                // Takes the caption, name and description texts from the client text table by id
                // (390, 391, 392). The link and picture are fixed strings.
                UnityEngine.WWWForm form = new UnityEngine.WWWForm();
                form.AddField("link", "https://www.facebook.com/examplegamepage");
                form.AddField("caption", TextData.getClientText(390));
                form.AddField("name", TextData.getClientText(391));
                form.AddField("description", TextData.getClientText(392));
                form.AddField("picture", "https://farm6.staticflickr.com/5259/29757423582_0d8cca022b_m.jpg");
                // Posts the form to the player's own feed. cb gets true when result.Error is null
                // or empty, so any error text counts as a failure.
                FB.API("me/feed", HttpMethod.POST, result => {
                    cb(string.IsNullOrEmpty(result.Error));
                }, form);
            }
            else
            {
                // Sends no request when login fails and reports false at once.
                cb(false);
            }

        }, permission: "publish_actions");
    }

    /// <summary>
    /// Writes the login state to the log once initialization completes.
    /// </summary>
    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
    }

    /// <summary>
    /// Every FB.Init call here passes this method as the visibility callback. It only logs the
    /// state and does not pause the game or change audio.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }
}
