/*
 * Runs the home map screen. It keeps the castle map, resource counters, capacity bars, turn timer,
 * notification badges, research slots and activity timers in step with the shared client model,
 * and it opens other screens from its buttons. Awake builds a half-screen mask texture and the
 * cloud material. OnUIStart sets the scroll margins, draws the map, focuses the capital and starts
 * a coroutine that renders the reveal camera once, one frame late. After that, OnUIRefresh drives
 * RefreshUI, which compares stored version numbers with the model's and re-runs only the matching
 * update step; clock-driven work runs at most once per second. Heavier views are handed to the on*
 * callbacks, most of them only after a network fetch succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomeUI : UIController
{
    public RawImage playerAvatar;
    public TMPro.TextMeshProUGUI playerName;
    public TMPro.TextMeshProUGUI warlordTitle;
    public TMPro.TextMeshProUGUI cash;
    public TMPro.TextMeshProUGUI turn;
    public TMPro.TextMeshProUGUI turnTimer;
    public TMPro.TextMeshProUGUI gold;
    public TMPro.TextMeshProUGUI goldInc;
    public TMPro.TextMeshProUGUI food;
    public TMPro.TextMeshProUGUI foodInc;
    public TMPro.TextMeshProUGUI soliders;
    public TMPro.TextMeshProUGUI solidersInc;
    public TMPro.TextMeshProUGUI serverTime;
    public ScrollRect scrollRect;
    public RectTransform viewPort;
    public RectTransform backgroundWorld;
    public Color mapCloudColor;
    public RawImage clouds;
    public Camera cameraReveal;
    public GameObject objGroupReveal;

    public GameObject objNotifyMailBox;
    public GameObject objNotifyRecruit;
    public Image imgNotifyQuestDone;
    public GameObject objNotifyEventReward;
    public GameObject objNotifyJackpot;
    public GameObject objNotifyGuild;
    public GameObject objNotifyFriends;
    public Sprite sprQuestDone;
    public Sprite sprQuestLimit;

    public TMPro.TextMeshProUGUI vipLevel;
    public Image vipImage;

    public ChatLine latestChat;

    /// <summary>
    /// Awake sorts this list by id, and the rest of the class indexes it by castle Type - 1, so the
    /// sorted order must line up with the castle types. Index 16 is used directly as the CoLoa
    /// castle.
    /// </summary>
    public List<MapCastleUnit> listCastles;
    public RuntimeAnimatorController castleScaleController;

    public Image capTurn;
    public Image capGold;
    public Image capFood;
    public Image capSoldier;

    public SuggestMainQuestBar suggestMainQuest;
    public Image iconSeason;

    public ResearchSlot[] researchSlots;

    public GameObject objJackpot;
    public NumberRun bigJackpotCash;

    public HomeActivityTimer guildWarTimer;
    public HomeActivityTimer tdcTimer;
    public HomeActivityTimer arenaTimer;
    public HomeActivityTimer coloaTimer;
    public HomeEventIcon[] eventIcons;
    public Button btnCoLoa;
    public Image ownerCoLoaGuild;
    /// <summary>
    /// Receives the clicked castle and the map's current normalized scroll position, which the
    /// receiver can later pass back through ScrollTo to restore the view.
    /// </summary>
    public Action<MapCastleUnit, Vector2> onSelectCastleUnit;
    public Action onShowListHeroes;
    public Action onShowInventory;
    public Action<List<IndexModel>> onShowFighting;
    public Action onShowManagement;
    public Action<List<GuildModel>, int> onShowGuildList;
    public Action onShowGuild;
    public Action onShowActivity;
    public Action onShowGuildWar;
    public Action onShowThanhDamWar;
    public Action onShowArena;
    public Action onShowCoLoaWar;
    /// <summary>
    /// Receives the normalized scroll position in the same way as onSelectCastleUnit, so the map
    /// can be restored after the CoLoa view closes.
    /// </summary>
    public Action<Vector2> onShowCoLoaCastle;

    private UserCastles userCastles;
    /// <summary>
    /// Every version field below holds the model version that was last drawn. RefreshUI repaints a
    /// section only when the model's current number differs from the stored one.
    /// </summary>
    private int versionMap;
    private GameModel gameModel;
    /// <summary>
    /// Zero means nothing has been drawn yet, or the player logged out. RefreshUI returns at once
    /// while this is zero, and only RefreshGame(true) sets it again.
    /// </summary>
    private int versionGame;
    /// <summary>
    /// Set when the screen is deactivated, so the next activation does a full UpdateNotify and
    /// RefreshUI instead of waiting for version changes.
    /// </summary>
    private bool needRunTimer;
    /// <summary>
    /// Time.time after which RefreshGame(false) runs again to re-estimate gold, food and peasants,
    /// even if the game model version has not changed.
    /// </summary>
    private float nextRefreshDataTime;
    /// <summary>
    /// Half of how much the world image overhangs the viewport on each axis. FocusCastle clamps the
    /// world position to plus or minus this value so the map edge never comes inside the view.
    /// </summary>
    private float contentMarginX;
    private float contentMarginY;
    /// <summary>
    /// True from Awake until ScrollTo is called. It lets OnUIStart centre on the capital on first
    /// display without overriding a scroll position that a caller restored.
    /// </summary>
    private bool needFocusCapital;
    private Material cloudMaterial;
    /// <summary>
    /// Static, so every instance of this screen shares one mask texture that is built once at half
    /// the screen size. Awake recreates its GPU data if IsCreated reports it lost.
    /// </summary>
    private static RenderTexture sRevealMaskTexture;
    private int versionMail;
    private int versionMsgBox;
    private int versionActivity;
    private int versionInventory;
    private int versionGuild;
    private int versionCommunication;
    private int chatVersion;
    private int versionResearched;
    private int versionResearching;
    /// <summary>
    /// Whole seconds of Time.time at the last per-second pass in RefreshUI, so the clock, turns,
    /// VIP and timers update only when the integer second changes.
    /// </summary>
    private int prevSec;
    /// <summary>
    /// Turn count last drawn into the turn bar, so the bar's width and colour are recomputed only
    /// when the count changes.
    /// </summary>
    private int prevTurns;
    /// <summary>
    /// Jackpot amount last shown. RefreshUI compares it with the model and animates the counter
    /// when the two differ.
    /// </summary>
    private int numJackpotCash;

    #region public methods

    /// <summary>
    /// Looks up the kingdom's capital id in CastleInfo and returns the map unit at its Type - 1,
    /// which relies on the id-sorted list matching the castle types.
    /// </summary>
    public MapCastleUnit CapitalUnit()
    {
        var id = GameFlow.Instance.ClientModel.KingdomInfo.Capital;
        var capital = CastleInfo.mapInfo[id];
        return listCastles[capital.Type - 1];
    }

    /// <summary>
    /// Resolves the tutorial castle through DataHelper and maps it to a unit by Type - 1, in the
    /// same way as CapitalUnit.
    /// </summary>
    public MapCastleUnit TutorialUnit()
    {
        var id = DataHelper.TutorialCastleId(GameFlow.Instance.ClientModel);
        var castleInfo = CastleInfo.mapInfo[id];
        return listCastles[castleInfo.Type - 1];
    }

    /// <summary>
    /// Moves the world so the unit sits at the viewport centre by negating its anchored position,
    /// then clamps to the overhang. For example, a unit at (300, -200) with margins 200 and 100
    /// gives (-300, 200), which is clamped to (-200, 100).
    /// </summary>
    public void FocusCastle(MapCastleUnit unit)
    {
        var unitRT = unit.GetComponent<RectTransform>();
        float x = -unitRT.anchoredPosition.x;
        float y = -unitRT.anchoredPosition.y;
        x = Mathf.Clamp(x, -contentMarginX, contentMarginX);
        y = Mathf.Clamp(y, -contentMarginY, contentMarginY);
        backgroundWorld.anchoredPosition = new Vector2(x, y);
    }

    public void ShowListHeroes()
    {
        onShowListHeroes();
    }

    public void ShowInventory()
    {
        onShowInventory();
    }

    /// <summary>
    /// Fetches the players who target this one and opens the fighting view only when the result is
    /// non-null, so a failed fetch leaves the home screen as it was.
    /// </summary>
    public void ShowFighting()
    {
        GameFlow.Instance.NET_FetchOpponentsFocusMe(Opponents =>
        {
            if (Opponents != null)
                onShowFighting(Opponents);
        });
    }

    public void ShowManagement()
    {
        onShowManagement();
    }

    public void ShowRecruitHero()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<RecruitHeroUI>("UI/RecruitHeroUI", recruitUI =>
        {
            recruitUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(recruitUI);
            });
        });
    }

    public void ShowShop()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ShopUI>("UI/ShopUI", shopUI =>
        {
            shopUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(shopUI);
            });
        });
    }

    public void ShowActivity()
    {
        onShowActivity();
    }

    /// <summary>
    /// A guild id above zero means the player belongs to a guild: guild data is fetched and the
    /// guild view opened. Otherwise the guild list is fetched with the arguments 0 and 6, and the
    /// list and board size go to onShowGuildList, but only when the response reports success.
    /// </summary>
    public void ShowGuild()
    {
        if (GameFlow.Instance.ClientModel.CommunicationData.GuildId > 0)
        {
            GameFlow.Instance.NET_FetchGuildData(success =>
            {
                if (success)
                    onShowGuild();
            });
        }
        else
        {
            GameFlow.Instance.NET_FetchGuildList(0, 6,
                response =>
                {
                    if (response.Success)
                        onShowGuildList(response.ListGuild.OriginalValues, response.BoardSize);
                });
        }
    }

    /// <summary>
    /// Opens the system menu and dispatches on the index of the chosen entry. Each sub-dialog
    /// releases itself on cancel, and the system menu is released when its own close action runs.
    /// </summary>
    public void ShowSystem()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SystemUI>("UI/SystemUI", systemUI =>
        {
            systemUI.Show(index =>
            {
                switch (index)
                {
                    case 0: //Logout
                        {
                            // Clearing versionGame makes RefreshUI return early, so this screen
                            // stops repainting from the model while the login state takes over.
                            versionGame = 0;
                            GameFlow.Instance.ShowGameState(GameFlow.GameState.Login, null, false, () =>
                            {
                                GameUI.Instance.ReleaseUI(systemUI);
                                GameFlow.Instance.Relogin();
                            });
                        }
                        break;
                    case 1: //ChangePass
                        {
                            // Without an email on the account, a message is shown instead of the
                            // change-password dialog.
                            if (!GameFlow.Instance.ClientModel.GameModel.HasEmail)
                            {
                                GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(147), null);
                            }
                            else
                            {
                                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ChangePasswordUI>("UI/ChangePasswordUI", changepassUI =>
                                {
                                    changepassUI.Show((oldPass, newPass) =>
                                    {
                                        GameFlow.Instance.NET_ChangePassword(oldPass, newPass, success =>
                                        {
                                            // The dialog stays open on failure so the player can
                                            // retry; it is released only after a successful
                                            // change.
                                            if (success)
                                            {
                                                GameUI.Instance.ReleaseUI(changepassUI, true);
                                                GameUI.Instance.ShowMessage(TextData.getClientText(110), TextData.getClientText(148),null);
                                            }
                                        });
                                    }, () =>
                                    {
                                        GameUI.Instance.ReleaseUI(changepassUI, true);
                                    });
                                });
                            }
                        }
                        break;
                    case 2://Share Facebook
                        {
                            // The result message depends on success, and a failed share also logs
                            // out of Facebook.
                            GameFlow.Instance.FacebookShareReward(success =>
                            {
                                GameUI.Instance.ShowMessage(TextData.getClientText(111), success ? TextData.getClientText(435) : TextData.getClientText(436), null);
                                if (!success)
                                    GameFlow.Instance.FacebookLogOut();
                            });
                        }
                        break;
                    case 3://Reset account
                        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResetAccountUI>("UI/ResetAccountUI", resetAccountUI =>
                        {
                            resetAccountUI.Show((confirmText, cash) =>
                            {
                                GameFlow.Instance.NET_ResetAccount(confirmText, cash, success =>
                                {
                                    // A successful reset goes back to login and releases both the
                                    // reset dialog and the system menu before relogging, as logout
                                    // does.
                                    if (success)
                                    {
                                        GameFlow.Instance.ShowGameState(GameFlow.GameState.Login, null, false, () =>
                                        {
                                            GameUI.Instance.ReleaseUI(resetAccountUI, true);
                                            GameUI.Instance.ReleaseUI(systemUI);
                                            GameFlow.Instance.Relogin();
                                        });
                                    }
                                });
                            }, () =>
                            {
                                GameUI.Instance.ReleaseUI(resetAccountUI, true);
                            });
                        });
                        break;
                    case 4://Register account form
                        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<RegisterAccountUI>("UI/RegisterAccountUI", registerUI =>
                        {
                            registerUI.Show((email, pass) =>
                            {
                                GameFlow.Instance.NET_GetEmailReward(email, pass, success =>
                                {
                                    // On success the form closes and the system menu refreshes its
                                    // rewards, so the claimed reward is shown right away.
                                    if (success)
                                    {
                                        registerUI.Close();
                                        systemUI.RefreshRewards();
                                    }
                                });
                            }, () =>
                            {
                                GameUI.Instance.ReleaseUI(registerUI, true);
                            });
                        });
                        break;
                    case 5://Register account facebook
                        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<RegisterFBUI>("UI/RegisterFBUI", registerUIFB =>
                        {
                            registerUIFB.Show(() =>
                            {
                                GameFlow.Instance.NET_GetFacebookReward(success =>
                                {
                                    if (success)
                                    {
                                        registerUIFB.Close();
                                        systemUI.RefreshRewards();
                                    }
                                });
                            }, () =>
                            {
                                GameUI.Instance.ReleaseUI(registerUIFB, true);
                            });
                        });
                        break;
                }
            }, () =>
            {
                GameUI.Instance.ReleaseUI(systemUI);
            });
        });
    }

    public void ShowMailBox()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<MailBoxUI>("UI/MailBoxUI", mailUI =>
        {
            mailUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(mailUI, true);
            });
        });
    }

    public void ShowGameGuide()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GameGuideUI>("UI/GameGuideUI", gameGuideUI =>
        {
            gameGuideUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(gameGuideUI, true);
            });
        });
    }

    /// <summary>
    /// Fetches friends with the argument 3 before loading the friends screen; nothing opens if the
    /// fetch fails.
    /// </summary>
    public void ShowFriends()
    {
        GameFlow.Instance.NET_FriendFetch(3, success =>
        {
            if (success)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<FriendsUI>("UI/FriendsUI", friendsUI =>
                {
                    friendsUI.Show(() =>
                    {
                        GameUI.Instance.ReleaseUI(friendsUI, true);
                    });
                });
            }
        });
    }

    /// <summary>
    /// Loads the guild war map for the stored room id and switches views only on success. The
    /// trailing true is passed through to the fetch.
    /// </summary>
    public void ShowGuildWar()
    {
        GameFlow.Instance.NET_Get_LMCMap(GameFlow.Instance.ClientModel.BattleData.LMC_RoomId, 0, success =>
        {
            if (success)
            {
                onShowGuildWar();
            }
        }, true);
    }

    public void ShowThanhDamWar()
    {
        GameFlow.Instance.NET_Get_TDCMap(GameFlow.Instance.ClientModel.BattleData.TDCData.RoomId, 0, success =>
        {
            if (success)
            {
                onShowThanhDamWar();
            }
        }, true);
    }

    public void ShowArena()
    {
        GameFlow.Instance.NET_FetchArena(0, success =>
        {
            if (success)
                onShowArena();
        }, true);
    }

    /// <summary>
    /// Reads the CoLoa room id from battle data, fetches that map, and calls onShowCoLoaWar only if
    /// the fetch succeeds.
    /// </summary>
    public void ShowCoLoaWar()
    {
        int RoomId = GameFlow.Instance.ClientModel.BattleData.CoLoaData.RoomId;

        GameFlow.Instance.NET_COLOA_GetMap(RoomId, 0, success =>
        {
            if (success)
            {
                onShowCoLoaWar();
            }
        }, true);

    }

    public void ShowQuest()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<QuestUI>("UI/QuestUI", questUI =>
        {
            questUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(questUI);
            });
        });
    }

    public void ShowVIP()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<VipUI>("UI/VipUI", vipUI =>
        {
            vipUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(vipUI,true);
            });
        });
    }

    public void ShowRewardEvents()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EventRewardsUI>("UI/EventRewardsUI", eventUI =>
        {
            eventUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(eventUI);
            });
        });
    }

    /// <summary>
    /// Opens the event rewards screen like ShowRewardEvents, but passes the icon's eventId so the
    /// screen opens on that event.
    /// </summary>
    public void ShowEventIcon(HomeEventIcon iconEvent)
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EventRewardsUI>("UI/EventRewardsUI", eventUI =>
        {
            eventUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(eventUI);
            }, iconEvent.eventId);
        });
    }

    public void ShowEventTetFlower()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<Tet2018UI>("UI/Tet2018UI", tetUI =>
        {
            tetUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(tetUI, true);
            });
        });
    }
    /// <summary>
    /// Chat opens only while the chat client is connected. Otherwise a message is shown and no UI
    /// is loaded.
    /// </summary>
    public void ShowChat()
    {
        if (!GameFlow.Instance.NetChatClient.Connected)
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(69), null);
            return;
        }
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ChatUI>("UI/ChatUI", chatUI =>
        {
            chatUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(chatUI, true);
            });
        });
    }

    /// <summary>
    /// The turn detail screen has no typed controller, so its DialogAnim component plays the show
    /// animation and gets the release callback.
    /// </summary>
    public void ShowTurnInfo()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<UIController>("UI/TurnDetailUI", tunrInfoUI =>
        {
            tunrInfoUI.GetComponent<DialogAnim>().PlayShow(() =>
            {
                GameUI.Instance.ReleaseUI(tunrInfoUI, true);
            });
        });
    }

    public void ShowGoldInfo()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResourcesDetailUI>("UI/ResourcesDetailUI", goldInfoUI =>
        {
            goldInfoUI.ShowGold(() =>
            {
                GameUI.Instance.ReleaseUI(goldInfoUI);
            });
        });
    }

    public void ShowFoodInfo()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResourcesDetailUI>("UI/ResourcesDetailUI", foodInfoUI =>
        {
            foodInfoUI.ShowFood(() =>
            {
                GameUI.Instance.ReleaseUI(foodInfoUI);
            });
        });
    }

    public void ShowSoldiersInfo()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResourcesDetailUI>("UI/ResourcesDetailUI",
            soliderInfoUI =>
            {
                soliderInfoUI.ShowSoldier(() =>
                {
                    GameUI.Instance.ReleaseUI(soliderInfoUI);
                });
            });
    }

    public void ShowPayment()
    {
        GameFlow.Instance.DoExchange();
    }

    /// <summary>
    /// Asks for confirmation with renamed action and cancel buttons. Choosing the action, whatever
    /// its index, turns the suggestion off in GameFlow, hides the bar and cancels the dialog.
    /// </summary>
    public void CloseQuestSuggestion()
    {
        var diaglogText = TextData.getClientText(171);
        GameUI.Instance.ShowMessageAction(TextData.getClientText(101), diaglogText, confirmUI =>
        {
            confirmUI.SetNameActions(TextData.getClientText(320));
            confirmUI.SetNameCancel(TextData.getClientText(307));
        }, (actionUI, index) =>
        {
            GameFlow.Instance.SetShowQuestSuggestion(false);
            suggestMainQuest.gameObject.SetActive(false);
            actionUI.Cancel();
        });
    }

    public void ShowSeasonInfo()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SeasonInfoUI>("UI/SeasonInfoUI", seasonUI =>
        {
            seasonUI.Show(() =>
            {
                GameUI.Instance.ReleaseUI(seasonUI, true);
            });
        });
    }

    public void ShowJackpot()
    {
        GameFlow.Instance.NET_FetchJackpot(success =>
        {
            if (success)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<JackpotUI>("UI/JackpotUI", jackpotUI =>
                {
                    jackpotUI.Show(() =>
                    {
                        GameUI.Instance.ReleaseUI(jackpotUI, true);
                    });
                });
            }
        });
    }

    /// <summary>
    /// Opens the research building view on the capital castle with the value 7, and releases it on
    /// close.
    /// </summary>
    public void ShowResearchSlotEmpty()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>("UI/ResearchUI", buildingUI =>
        {
            buildingUI.Show(GameFlow.Instance.ClientModel.CapitalCastle, 7, GameFlow.Instance, () =>
            {
                GameUI.Instance.ReleaseUI(buildingUI);
            });
        });
    }

    public void ShowResearchSlotActiveVIP()
    {
        ShowVIP();
    }

    /// <summary>
    /// If the current newbie quest is finished, this tap claims its reward, shows the quest's
    /// rewards and refreshes the activity badges. Otherwise it starts the newbie guide.
    /// </summary>
    public void ShowNewBieGuideQuest()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        if (clientModel.IsCurrentNewBiewQuestFinished())
        {
            int currentQuestId = clientModel.GetCurrentNewbieQuest().QuestId;
            GameFlow.Instance.NET_NewBieQuestGetReward(currentQuestId, success =>
            {
                if (success)
                {
                    var questInfo = QuestInfo.mapInfo[currentQuestId];
                    GameUI.Instance.ShowGiftRewards(questInfo.Reward);
                    UpdateNotifyActivity();
                }
            });
        }
        else
        {
            GameFlow.Instance.StartNewBieGuide();
        }
    }

    /// <summary>
    /// Fetches the CoLoa registration data, then passes the current scroll position to
    /// onShowCoLoaCastle so the map can be restored afterwards.
    /// </summary>
    public void ShowCoLoa()
    {
        GameFlow.Instance.NET_COLOA_FetchRegisteredData(success =>
        {
            if (success)
            {
                onShowCoLoaCastle(new Vector2(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition));
            }
        });
    }
    #endregion
    #region ui lifecycle
    /// <summary>
    /// Restores a scroll position saved by SelectCastle or ShowCoLoa. Clearing needFocusCapital
    /// keeps OnUIStart from snapping back to the capital.
    /// </summary>
    public void ScrollTo(Vector2 scrollValue)
    {
        needFocusCapital = false;
        scrollRect.horizontalNormalizedPosition = scrollValue.x;
        scrollRect.verticalNormalizedPosition = scrollValue.y;
    }

    private void Awake()
    {
        needFocusCapital = true;

        // Sorting by id gives the order that every Type - 1 lookup in this class relies on.
        listCastles.Sort((MapCastleUnit x, MapCastleUnit y) =>
        {
            return x.id.CompareTo(y.id);
        });

        ClientModel clientModel = GameFlow.Instance.ClientModel;
        userCastles = clientModel.UserCastles;
        gameModel = clientModel.GameModel;
        playerAvatar.texture =  UIHelper.GetHeroIcon(clientModel.UserHeroes.WarlordId);
        // The name label shows the role id and, on a second line, the user id in parentheses.
        playerName.text = string.Format("{0}\n({1})",clientModel.IndexModel.RoleId, clientModel.IndexModel.UserId);

        if (sRevealMaskTexture == null)
        {
            sRevealMaskTexture = new RenderTexture(Screen.width / 2, Screen.height / 2, 24);
            sRevealMaskTexture.name = "RevealMaskTexture";
            sRevealMaskTexture.autoGenerateMips = false;
            sRevealMaskTexture.wrapMode = TextureWrapMode.Clamp;
            sRevealMaskTexture.useMipMap = false;
            sRevealMaskTexture.filterMode = FilterMode.Bilinear;
        }

        if (!sRevealMaskTexture.IsCreated())
            sRevealMaskTexture.Create();

        // The reveal camera now draws into the shared mask, which the cloud material below reads
        // as its alpha texture.
        cameraReveal.targetTexture = sRevealMaskTexture;

        // Each screen gets its own material that uses the clouds image as colour and the reveal
        // mask as alpha. OnDestroy destroys it.
        cloudMaterial = new Material(Shader.Find("Unlit/AlphaMask"));
        cloudMaterial.mainTexture = clouds.texture;
        cloudMaterial.SetTexture("_AlphaTex", sRevealMaskTexture);
        float width = backgroundWorld.rect.size.x;
        float height = backgroundWorld.rect.size.y;
        // Compares the map's aspect ratio with the camera's, to choose whether the mask is cropped
        // vertically or horizontally to fit the map.
        float c = width / height;
        float orthoHeight = 1280;
        float delta = orthoHeight / cameraReveal.aspect;

        // If the map is wider than the camera, the mask's full width is used and only a centred
        // band of its height. For example, a 2000 x 1000 map with aspect 1.5 gives mapWidth
        // 1333.3, delta 853.3, orthographicSize 11.25 and rePosY 0.75, so the offset is 0.125 and
        // the middle 75% of the mask height is sampled.
        if (c > cameraReveal.aspect)
        {
            float mapWidth = width / cameraReveal.aspect;
            cameraReveal.orthographicSize = mapWidth * 7.2f / delta;
            float rePosY = height / mapWidth;
            cloudMaterial.SetTextureOffset("_AlphaTex", new Vector2(0, (1 - rePosY) / 2));
            cloudMaterial.SetTextureScale("_AlphaTex", new Vector2(1, rePosY));
        }
        else
        {
            // Otherwise the full height is used and a centred band of the width. For example, a
            // 1000 x 1000 map with aspect 1.5 gives fullwidth 1500 and rePosX 0.667, so the offset
            // is about 0.167.
            cameraReveal.orthographicSize = height * 7.2f / delta;
            float fullwidth = cameraReveal.aspect * height;
            float rePosX = width / fullwidth;
            cloudMaterial.SetTextureOffset("_AlphaTex", new Vector2((1 - rePosX) / 2, 0));
            cloudMaterial.SetTextureScale("_AlphaTex", new Vector2(rePosX, 1));
        }
        clouds.material = cloudMaterial;
        // The clouds image now comes through the material's main texture. Clearing the RawImage
        // texture and marking the material dirty makes the graphic rebuild with the new material.
        clouds.texture = null;
        clouds.SetMaterialDirty();
    }

    public override void OnUIStart()
    {
        // Margins are computed here rather than in Awake, when the layout rects have their sizes.
        // For example, a 3000-wide world in a 1280-wide viewport gives 860.
        contentMarginX = 0.5f * (backgroundWorld.rect.width - viewPort.rect.width);
        contentMarginY = 0.5f * (backgroundWorld.rect.height - viewPort.rect.height);
        
        // The map is drawn and the capital focused only when castle data exists. The focus is
        // skipped if ScrollTo has already set a position.
        if (userCastles != null)
        {
            RefreshMap();
            if (needFocusCapital)
            {
                int id = GameFlow.Instance.ClientModel.KingdomInfo.Capital;
                var capital = CastleInfo.mapInfo[id];
                FocusCastle(capital.Type - 1);
            }
        }
        // Sets the UI camera background to the cloud colour, so any area the map does not cover
        // matches the clouds.
        GameUI.Instance.cameraUI.backgroundColor = mapCloudColor;

        // Passing true records versionGame, which lets RefreshUI start comparing versions on later
        // frames.
        RefreshGame(true);

        // Each event icon is registered for refresh callbacks. UpdateNotifyActivity later
        // registers or unregisters icons as they are shown or hidden.
        foreach(var eventIcon in eventIcons)
        {
            RegisterRefreshListener(eventIcon);
        }
        UpdateNotify();
        // The reveal render waits for the first frame to finish, so the map has been laid out
        // before the mask is captured.
        StartCoroutine(CaptureMap());
    }

    /// <summary>
    /// Renders the reveal camera once into the mask, then hides the reveal group. The mask is a
    /// one-time snapshot, and later changes to those objects do not reach it unless this runs
    /// again.
    /// </summary>
    IEnumerator CaptureMap()
    {
        yield return new WaitForEndOfFrame();
        cameraReveal.Render();
        objGroupReveal.SetActive(false);
    }

    void OnDestroy()
    {
        Destroy(cloudMaterial);
    }

    public override void OnUIActive()
    {
        // On return from another screen, the flag triggers a full notification and UI pass, so
        // anything that changed while hidden is drawn at once.
        if (needRunTimer)
        {
            needRunTimer = false;
            UpdateNotify();
            RefreshUI();
        }
        // Castle unit components are re-enabled on activation and disabled in OnUIDeactive, so
        // they do no work while this screen is covered.
        foreach (var c in listCastles)
        {
            if (!c.enabled)
            {
                c.enabled = true;
            }
        }
    }

    public override void OnUIDeactive()
    {
        needRunTimer = true;
        foreach (var c in listCastles)
        {
            if (c.enabled)
            {
                c.enabled = false;
            }
        }
    }

    public override void OnUIRefresh()
    {
        GameUI.Instance.CheckShowExitGame();
        RefreshUI();
    }

    /// <summary>
    /// Runs on each refresh and redraws only the sections whose model version differs from the
    /// stored one. Every Update step stores the new version, so an unchanged model costs only
    /// comparisons. It does nothing until RefreshGame(true) has recorded versionGame.
    /// </summary>
    void RefreshUI()
    {
        if (versionGame == 0) return;

        // A map version of zero or less is skipped, so the map is not redrawn from castle data
        // that has no version yet.
        if (userCastles != null && versionMap != userCastles.Version && userCastles.Version > 0)
        {
            RefreshMap();
        }
        // A version change redraws everything, including cash and season. Otherwise the gold, food
        // and peasant estimate is refreshed on the timer set in RefreshGame.
        if (versionGame != gameModel.Version)
        {
            RefreshGame(true);
        }
        else if (nextRefreshDataTime < Time.time)
        {
            RefreshGame(false);
        }
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        if (versionActivity != clientModel.Activity.Version)
        {
            UpdateNotifyActivity();
        }
        if (versionInventory != clientModel.Inventory.Version)
        {
            UpdateNotifyRecruit();
        }
        // versionGuild stays zero until UpdateNotifyGuild has seen guild data, so players who
        // never loaded a guild skip this check.
        if (versionGuild > 0 && GameFlow.Instance.GuildData != null && versionGuild != GameFlow.Instance.GuildData.Version)
        {
            UpdateNotifyGuild();
        }
        if (versionMail != clientModel.MailInbox.Version ||
            versionMsgBox != clientModel.MailMsg.Version)
        {
            UpdateNotifyMailBox();
        }
        if (chatVersion != GameFlow.Instance.ChatVersion)
        {
            UpdateLatestChat();
        }
        if (versionResearched != clientModel.GameModel.Researched.Version ||
            versionResearching != clientModel.GameModel.Reseaching.Version)
        {
            UpdateResearchSlots();
        }
        if (numJackpotCash != clientModel.BigJackpotCash)
        {
            RefreshBigJackpot(true);
        }
        if (versionCommunication != clientModel.CommunicationData.Version)
        {
            UpdateNotifyFriends();
        }
        // The block below runs at most once per whole second of Time.time, which is enough for the
        // h:mm:ss clock, the turn countdown and the activity timers.
        int sec = (int)Time.time;
        if (sec != prevSec)
        {
            prevSec = sec;
            ShowServerTime();
            RefreshTurns();
            UpdateVip();
            // Exactly two research slots are refreshed, so researchSlots must hold at least two
            // entries.
            for (int i = 0; i < 2; ++i)
            {
                researchSlots[i].RefreshProgressTimer();
            }
            var battleData = clientModel.BattleData;
            // A timer is refreshed while it is running, or when its battle data version has moved
            // on. Passing false here and true in UpdateNotify tells Refresh which caller it is.
            if (guildWarTimer.IsRunning || guildWarTimer.Version != battleData.Version)
            {
                guildWarTimer.Refresh(false, battleData.Version, battleData.GuildWarTime[0], battleData.GuildWarTime[1]);
            }
            if (tdcTimer.IsRunning || tdcTimer.Version != battleData.TDCData.Version)
            {
                tdcTimer.Refresh(false, battleData.TDCData.Version, battleData.TDCData.WarTime[0], battleData.TDCData.WarTime[1]);
            }
            if (arenaTimer.IsRunning || arenaTimer.Version != battleData.ArenaData.Version)
            {
                arenaTimer.Refresh(false, battleData.ArenaData.Version, battleData.ArenaData.StartTime[0], battleData.ArenaData.StartTime[1]);
            }
            if (coloaTimer.IsRunning || coloaTimer.Version != battleData.CoLoaData.Version)
            {
                coloaTimer.Refresh(false, battleData.CoLoaData.Version, battleData.CoLoaData.WarTime[0], battleData.CoLoaData.WarTime[1]);
            }
        }
    }
    #endregion

    /// <summary>
    /// Passes the scroll position along with the castle so the receiver can restore the map through
    /// ScrollTo when it returns.
    /// </summary>
    void SelectCastle(MapCastleUnit castle)
    {
        onSelectCastleUnit(castle, new Vector2(scrollRect.horizontalNormalizedPosition, scrollRect.verticalNormalizedPosition));
    }

    /// <summary>
    /// Full pass that rebuilds every badge, label, slot and timer and records their versions. It
    /// runs on start and after reactivation, while RefreshUI then handles changes one section at a
    /// time.
    /// </summary>
    void UpdateNotify()
    {
        ShowServerTime();
        RefreshTurns();
        UpdateNotifyMailBox();
        UpdateNotifyActivity();
        UpdateNotifyRecruit();
        UpdateVip();
        UpdateLatestChat();
        UpdateResearchSlots();
        UpdateNotifyGuild();
        BattleModel battleData = GameFlow.Instance.ClientModel.BattleData;
        guildWarTimer.Refresh(true, battleData.Version, battleData.GuildWarTime[0], battleData.GuildWarTime[1]);
        tdcTimer.Refresh(true, battleData.TDCData.Version, battleData.TDCData.WarTime[0], battleData.TDCData.WarTime[1]);

        // When feature 10 is locked, the arena timer gets 0 as its second time. The CoLoa timer
        // does the same with feature 11.
        var pauseArena = GameFlow.Instance.ClientModel.IsGameFeatureLocked(10);
        ArenaModel arena = battleData.ArenaData;
        arenaTimer.Refresh(true, arena.Version, arena.StartTime[0], pauseArena ? 0 : arena.StartTime[1]);

        TDCModel co = battleData.CoLoaData;
        var pauseCoLoa = GameFlow.Instance.ClientModel.IsGameFeatureLocked(11);
        coloaTimer.Refresh(true, co.Version, co.WarTime[0], pauseCoLoa ? 0 : co.WarTime[1]);

        UpdateNotifyFriends();
    }

    void UpdateNotifyFriends()
    {
        var req = GameFlow.Instance.ClientModel.CommunicationData;
        versionCommunication = req.Version;
        objNotifyFriends.SetActive(req.IsHasRequest);
    }

    void UpdateNotifyMailBox()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        objNotifyMailBox.SetActive(GameFlow.Instance.IsNotifyNews() ||
                                    clientModel.MailInbox.CheckGotNewGift() ||
                                    clientModel.MailMsg.CheckGotNewGift());
        versionMail = clientModel.MailInbox.Version;
        versionMsgBox = clientModel.MailMsg.Version;
    }

    void UpdateNotifyRecruit()
    {
        var cm = GameFlow.Instance.ClientModel;
        // Any available patrol shows the recruit badge straight away. Otherwise the badge depends
        // on holding at least one normal or valuable gachapon item.
        var existAvailable = cm.IsPatrolAvailable();

        if (existAvailable)
        {
            objNotifyRecruit.SetActive(true);
            return;
        }

        var countItem = cm.Inventory.GetItemCount((int)ItemData.EType.NormalGachapon);
        countItem += cm.Inventory.GetItemCount((int)ItemData.EType.ValueableGachapon);

        objNotifyRecruit.SetActive(countItem > 0);
        versionInventory = cm.Inventory.Version;
    }

    /// <summary>
    /// The guild badge shows only for guild members whose role value from GetFuncOfMember is 3 and
    /// whose guild has at least one join request. Without guild data the badge is off and
    /// versionGuild is left unchanged.
    /// </summary>
    void UpdateNotifyGuild()
    {
        bool notify = false;
        var cm = GameFlow.Instance.ClientModel;
        if (cm.CommunicationData.GuildId > 0)
        {
            var guildData = GameFlow.Instance.GuildData;
            if (guildData != null)
            {
                notify = guildData.GetFuncOfMember(cm.IndexModel.UserId) == 3 && guildData.JoinRequests.Count > 0;
                versionGuild = guildData.Version;
            }
        }

        objNotifyGuild.SetActive(notify);
    }

    void UpdateNotifyActivity()
    {
        var clientModel = GameFlow.Instance.ClientModel;
        bool questDone = clientModel.IsQuestDone();
        imgNotifyQuestDone.gameObject.SetActive(questDone || !clientModel.IsFinishedDelayQuests(4) || !clientModel.IsFinishedDelayQuests(5));
        imgNotifyQuestDone.sprite = !questDone && !clientModel.IsDelayQuestAvailable(4) && !clientModel.IsDelayQuestAvailable(5) ? sprQuestLimit : sprQuestDone;
        UpdateSuggestQuest();

        bool notify = clientModel.Activity.IsNotifyGetRewards();
        objNotifyEventReward.SetActive(notify);
        // Each icon is shown or hidden according to whether its event is active. Refresh
        // registration follows the visibility change, so hidden icons do not receive refreshes,
        // and visible icons are updated with their reward flag and expiry time.
        foreach(var eventIcon in eventIcons)
        {
            bool deactive = clientModel.IsEventDeactived(eventIcon.eventId);
            if (!deactive)
            {
                if (!eventIcon.gameObject.activeInHierarchy)
                {
                    eventIcon.gameObject.SetActive(true);
                    RegisterRefreshListener(eventIcon);
                }
                eventIcon.Show(clientModel.IsNotifyGetReward(eventIcon.eventId), clientModel.EventExpiredTime(eventIcon.eventId));
            }
            else if (eventIcon.gameObject.activeInHierarchy)
            {
                eventIcon.gameObject.SetActive(false);
                UnregisterRefreshListener(eventIcon);
            }
        }

        // The jackpot entry exists only while price 11 is above zero. Its badge shows free
        // tickets, and the amount is set without the running animation.
        bool isJackpotOpen = clientModel.GetPrice(11) > 0;
        objJackpot.SetActive(isJackpotOpen);
        if (isJackpotOpen)
        {
            objNotifyJackpot.SetActive(clientModel.Activity.Jackpot.FreeTickets > 0);
            RefreshBigJackpot();
        }
        objNotifyRecruit.SetActive(clientModel.IsPatrolAvailable());
        versionActivity = clientModel.Activity.Version;
    }

    /// <summary>
    /// Before the tutorial ends the bar stays hidden. After the newbie quests, it suggests one
    /// unfinished main quest, kept in local storage so the choice stays the same between refreshes.
    /// During the newbie quests, it shows the current step if suggestions are enabled.
    /// </summary>
    void UpdateSuggestQuest()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        if (!clientModel.IsTutorialFinished)
        {
            suggestMainQuest.gameObject.SetActive(false);
            return;
        }
        bool dontActiveSuggestQuest = true;
        if (clientModel.IsFinshedNewBieQuests())
        {
            int suggestQuestId = GameFlow.Instance.GetLocalMainQuest();
            if (suggestQuestId >= 0)
            {
                var mainQuests = clientModel.Activity.QuestLines[1].ActiveGroups;
                var questNotDone = new HashSet<int>(mainQuests.Dictionary.Keys);
                // Removes the listed quest ids and every quest with Done at or above Need, so only
                // open, suggestible quests remain.
                questNotDone.RemoveWhere(id =>
                {
                    var action = mainQuests[id];
                    return action.QuestId == 127 || action.QuestId == 169 || action.QuestId == 141 || action.QuestId == 155 || action.QuestId == 183 || action.QuestId == 216 || action.Done >= action.Need;
                });
                if (questNotDone.Count > 0)
                {
                    // A stored id of 0, or one that is no longer open, is replaced by a random
                    // open quest, and the new id is saved for next time.
                    if (suggestQuestId == 0 || !questNotDone.Contains(suggestQuestId))
                    {
                        var keys = new int[questNotDone.Count];
                        questNotDone.CopyTo(keys);
                        int randomIdx = UnityEngine.Random.Range(0, keys.Length);
                        suggestQuestId = keys[randomIdx];
                        GameFlow.Instance.SaveLocalMainQuest(suggestQuestId);
                    }
                    var questAction = mainQuests[suggestQuestId];
                    
                    suggestMainQuest.ShowQuest(questAction);
                    dontActiveSuggestQuest = false;
                }
            }
        }
        else if (GameFlow.Instance.IsShowQuestSuggestion())
        {
            var newbieQuestInfo = NewBieQuestInfo.mapInfo[clientModel.GetCurrentNewbieQuest().QuestId];
            string detail = string.Empty;
            string progess = string.Empty;
            UIHelper.GetNewbieQuestInfo(newbieQuestInfo, clientModel, out detail, out progess);
            // A finished newbie step gets its detail text wrapped in a colour tag, marking it as
            // ready to claim.
            if (clientModel.IsCurrentNewBiewQuestFinished())
            {
                detail = string.Format("<color=#{0}>{1}</color>", "4AEE41FF", detail);
            }
            suggestMainQuest.ShowQuest(0, detail, progess, true);
            dontActiveSuggestQuest = false;
        }
        suggestMainQuest.gameObject.SetActive(!dontActiveSuggestQuest);
    }

    /// <summary>
    /// Stores the amount that was shown so RefreshUI can detect changes. run is true only when
    /// called from RefreshUI, which makes the counter animate toward the new value.
    /// </summary>
    void RefreshBigJackpot(bool run = false)
    {
        numJackpotCash = GameFlow.Instance.ClientModel.BigJackpotCash;
        bigJackpotCash.SetValue(numJackpotCash, run);
    }

    void UpdateVip()
    {
        PackVipInfo vipPack = GameFlow.Instance.ClientModel.GameModel.VipInfo;
        // Seconds of VIP left, measured against server time. Zero or less switches the label
        // colour and greys out the VIP icon with the grayscale material.
        int arg = (int)(vipPack.ExpiredAt - ClientModel.ServerNow);
        int vipLv = vipPack.Level;
        vipLevel.text = string.Format("<color=#{0}>VIP {1}</color>", arg <= 0 ? "D6D6D8FF" : "FFD409FF", vipLv);
        vipImage.material = arg <= 0 ? CaldaRenAssets.GrayscaleMaterial : CaldaRenAssets.UIDefaultMaterial;
    }

    void UpdateLatestChat()
    {
        ChatRecord record = GameFlow.Instance.LatestChat;
        if (record != null)
        {
            // Compares user ids so the chat line can format the player's own messages differently.
            // Without a record, the line is cleared.
            var myChat = GameFlow.Instance.ClientModel.IndexModel.UserId.Equals(record.UserId);
            latestChat.Show(0, 40, UIHelper.ChatLineContent(record, false, myChat));
        }
        else
        {
            latestChat.Show(0, 40, string.Empty);
        }
        chatVersion = GameFlow.Instance.ChatVersion;
    }

    void UpdateResearchSlots()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        versionResearched = clientModel.GameModel.Researched.Version;
        versionResearching = clientModel.GameModel.Reseaching.Version;
        int numOfSlot = clientModel.GameModel.NumOfResearchSlots;
        var researchingIds = new List<int>();
        clientModel.FillResearchingIds(researchingIds);
        // For example, with NumOfResearchSlots 1 and one item being researched, slot 0 shows that
        // item and slot 1 gets Show(-1, 0). With two slots and nothing researching, both get
        // Show(0, 0).
        for (int i = 0; i < 2; ++i)
        {
            if (i < numOfSlot)
            {
                if (i < researchingIds.Count)
                {
                    var itemId = researchingIds[i];
                    var researchInfo = clientModel.GameModel.Reseaching[itemId];
                    researchSlots[i].Show(itemId, researchInfo, () =>
                    {
                        //skip
                    });
                }
                else
                {
                    researchSlots[i].Show(0,0);
                }
            }
            else
            {
                researchSlots[i].Show(-1,0);
            }
        }
    }

    /// <summary>
    /// Syncs the map units with the user's castles. Units that are already occupied redraw only
    /// when their castle version changed, and newly occupied castles are shown and made clickable.
    /// It also totals the hourly gold, food and peasant gains for the income labels, then handles
    /// castles in progress and the CoLoa castle.
    /// </summary>
    void RefreshMap()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        versionMap = userCastles.Version;
        int idCapital = GameFlow.Instance.ClientModel.KingdomInfo.Capital;

        long goldPerHourSum = 0;
        long foodPerHourSum = 0;
        long peasantsPerHourSum = 0;
        foreach (var item in userCastles.OccupiedCastles.Dictionary.Values)
        {
            int idx = item.CastleInfo.Type - 1;
            MapCastleUnit unit = listCastles[idx];
            if (unit.Occupied)
            {
                if (unit.VersionCastle != item.Version)
                {
                    unit.RefreshOccupied();
                }
            }
            else
            {
                unit.ShowOccupiedCastle(item, item.Id == idCapital);
                SetupSelectCastleUnitState(item.CastleInfo);
            }

            goldPerHourSum += DataHelper.GoldPerHour(item, clientModel);
            foodPerHourSum += DataHelper.FoodPerHour(item, clientModel);
            peasantsPerHourSum += DataHelper.PeasantPerHour(item, clientModel);
        }

        goldInc.text = string.Format("+{0}/h", goldPerHourSum.FormatNumber());
        foodInc.text = string.Format("+{0}/h", foodPerHourSum.FormatNumber());
        solidersInc.text = string.Format("+{0}/h", peasantsPerHourSum.FormatNumber());

        foreach (var inProgress in userCastles.InProgressCastles.Dictionary)
        {
            CastleInfo castleInfo = CastleInfo.mapInfo[inProgress.Key];
            int idx = castleInfo.Type - 1;
            MapCastleUnit unit = listCastles[idx];
            // A unit with no castle yet is drawn for the first time and made clickable. An
            // existing one is refreshed only when its stored version differs from the in-progress
            // value.
            if (unit.Castle == null)
            {
                unit.ShowInProgressCastle(inProgress.Key, inProgress.Value);
                SetupSelectCastleUnitState(castleInfo);
            }
            else if (unit.VersionCastle != inProgress.Value)
            {
                unit.RefreshInProgress(inProgress.Value);
            }
        }
        RefreshCoLoaCastle();
    }

    /// <summary>
    /// Feature 11 controls the CoLoa button and the CoLoa unit at list index 16. The owner flag is
    /// shown only when the flag icon id is above zero.
    /// </summary>
    void RefreshCoLoaCastle()
    {
        var unlock = !GameFlow.Instance.ClientModel.IsGameFeatureLocked(11);
        btnCoLoa.interactable = unlock;
        if (unlock)
        {
            var id = 16;
            MapCastleUnit unitCoLoa = listCastles[id];
            unitCoLoa.ShowCoLoaUnlocked();
            int guildFlagId = GameFlow.Instance.CoLoaFlagIcon;
            ownerCoLoaGuild.transform.parent.gameObject.SetActive(guildFlagId > 0);
            if (guildFlagId > 0)
            {
                ownerCoLoaGuild.sprite = UIHelper.GetGuildIcon(guildFlagId);
            }
        }
    }

    /// <summary>
    /// Makes a castle unit clickable once. The Button check returns early on repeat calls, so each
    /// unit gets at most one Animator, Button and click listener, and castle types that DataHelper
    /// reports as disabled are skipped.
    /// </summary>
    void SetupSelectCastleUnitState(CastleInfo castleInfo)
    {
        if (DataHelper.IsCastleDisabled(castleInfo.Type))
            return;

        var id = castleInfo.Type - 1;
        MapCastleUnit unit = listCastles[id];

        Button btn = unit.gameObject.GetComponent<Button>();
        if (btn != null)
        {
            return;
        }
        Animator animator = unit.gameObject.AddComponent<Animator>();
        animator.runtimeAnimatorController = castleScaleController;
        btn = unit.gameObject.AddComponent<Button>();
        btn.onClick.AddListener(() => SelectCastle(unit));

        btn.transition = Selectable.Transition.Animation;
        btn.animationTriggers = new AnimationTriggers
        {
            normalTrigger = "Normal",
            pressedTrigger = "Pressed",
            highlightedTrigger = "Highlighted",
            disabledTrigger = "Disabled"
        };

    }

    /// <summary>
    /// Estimates current gold, food and peasants between server updates. For each occupied castle,
    /// it adds that castle's hourly rate over the time since its building last updated, capped at
    /// warehouse or training capacity. It then updates the labels and the three capacity bars and
    /// schedules the next estimate.
    /// </summary>
    void RefreshGame(bool versionUpdate)
    {
        // Any call pushes the next timed estimate a full RefreshDataRate away, including calls
        // made because of a version change.
        nextRefreshDataTime = Time.time + CaldaRenSettings.RefreshDataRate;
        long _gold = gameModel.Gold;
        long _food = gameModel.Food;
        long _peasants = gameModel.Peasants;

        long serverNow = ClientModel.ServerNow;

        long goldPerHour = 0;
        long foodPerHour = 0;
        long peasantsPerHour = 0;
        float newSeconds = 0;

        ClientModel clientModel = GameFlow.Instance.ClientModel;
        long warehouseCapacityCastle = 0;
        // Capacity comes from the total over all occupied castles, so the cap applies to the whole
        // kingdom and not to each castle.
        foreach (var item in userCastles.OccupiedCastles.Dictionary.Values)
        {
            warehouseCapacityCastle += DataHelper.WarehouseCapacityCastle(item, clientModel);
        }
        long warehouseCapacityGold = DataHelper.WarehouseCapacityGold(warehouseCapacityCastle);
        long warehouseCapacityFood = DataHelper.WarehouseCapacityFood(warehouseCapacityCastle);
        long peasantMax = DataHelper.TrainingGroupPeasants(clientModel);
        foreach (var item in userCastles.OccupiedCastles.Dictionary.Values)
        {
            goldPerHour = DataHelper.GoldPerHour(item, clientModel);
            foodPerHour = DataHelper.FoodPerHour(item, clientModel);
            peasantsPerHour = DataHelper.PeasantPerHour(item, clientModel);
            if (item.Buildings.Dictionary.ContainsKey((int)CastleBuilding.EType.TradingHouse))
            {
                // Dividing by 36 and then by 100 is the same as elapsed time times the hourly rate
                // over 3600. For example, 1800 seconds at 1000 gold per hour gives newSeconds 50
                // and adds floor(50 * 1000 / 100) = 500.
                newSeconds = (serverNow - item.Buildings[(int)CastleBuilding.EType.TradingHouse].LastUpdateAt) / 36f;
                // Amounts are added only while below capacity, and then clamped to it. A value
                // already at or above capacity is left unchanged.
                if (_gold < warehouseCapacityGold)
                {
                    _gold += (long)Mathf.Floor(newSeconds * goldPerHour / 100f);
                    if (_gold > warehouseCapacityGold)
                    {
                        _gold = warehouseCapacityGold;
                    }
                }
            }
            if (item.Buildings.Dictionary.ContainsKey((int)CastleBuilding.EType.Orchard))
            {
                newSeconds = (serverNow - item.Buildings[(int)CastleBuilding.EType.Orchard].LastUpdateAt) / 36f;
                if (_food < warehouseCapacityFood)
                {
                    _food += (long)Mathf.Floor(newSeconds * foodPerHour / 100f);
                    if (_food > warehouseCapacityFood)
                    {
                        _food = warehouseCapacityFood;
                    }
                }
            }
            if (item.Buildings.Dictionary.ContainsKey((int)CastleBuilding.EType.TrainingGround))
            {
                newSeconds = (serverNow - item.Buildings[(int)CastleBuilding.EType.TrainingGround].LastUpdateAt) / 36f;
                if (_peasants < peasantMax)
                {
                    _peasants += (long)Mathf.Floor(newSeconds * peasantsPerHour / 100f);
                    if (_peasants > peasantMax)
                    {
                        _peasants = peasantMax;
                    }
                }
            }
        }
        // Cash, season and the recorded game version change only with a new model version, so the
        // timed estimates skip them.
        if (versionUpdate)
        {
            versionGame = gameModel.Version;
            cash.text = gameModel.Cash.FormatNumberDecimal();
            iconSeason.sprite = CaldaRenAssets.GetSeasonIcon(gameModel.Season);
        }

        gold.text = _gold.FormatNumberDecimal();
        food.text = _food.FormatNumberDecimal();
        // The soldier label is the estimated peasants plus every trained unit type, while the
        // soldier bar below measures peasants alone against peasantMax.
        soliders.text = (_peasants + gameModel.Infantries + gameModel.Archers + gameModel.Cavalries + gameModel.ElephantSoldiers + gameModel.Navies).FormatNumberDecimal();
        var percent = _gold / (float)warehouseCapacityGold;
        if (percent > 1) percent = 1;
        // Bars are 108 units wide when full, and their colour goes from green when empty to red
        // when full, at a fixed low alpha.
        var w = percent * 108;
        capGold.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
        var c = Color.Lerp(Color.green, Color.red, percent);
        c.a = 50 / 255f;
        capGold.color = c;

        percent = _food / (float)warehouseCapacityFood;
        if (percent > 1) percent = 1;
        w = percent * 108;
        capFood.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
        c = Color.Lerp(Color.green, Color.red, percent);
        c.a = 50 / 255f;
        capFood.color = c;

        percent = _peasants / (float)peasantMax;
        if (percent > 1) percent = 1;
        w = percent * 108;
        capSoldier.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
        c = Color.Lerp(Color.green, Color.red, percent);
        c.a = 50 / 255f;
        capSoldier.color = c;
        var wt = WarlordTitleInfo.mapInfo[gameModel.Level];
        warlordTitle.text = string.Format("{0}({1})", wt.Name, gameModel.Level);

        RefreshTurns();
    }

    /// <summary>
    /// Turns regenerate up to 600 from the turns added since the last update. The timer shows time
    /// to the next turn in m:ss, or --:-- at the cap. For example, if GetAddedTurns returns 1 and
    /// ServerNow is 250 past LastUpdateTurn, lastUpdateTurn moves 180 forward, time is 180 - 70 =
    /// 110, and the timer shows 1:50.
    /// </summary>
    void RefreshTurns()
    {
        int turns = gameModel.Turn;
        if (turns < 600)
        {
            int lstTurns = gameModel.GetAddedTurns(ClientModel.ServerNow);
            turns += lstTurns;
            if (turns > 600) turns = 600;
            long lastUpdateTurn = gameModel.LastUpdateTurn + lstTurns * 180;
            int time = 180 - (int)(ClientModel.ServerNow - lastUpdateTurn);
            turnTimer.text = turns < 600 ? string.Format("{0}:{1:00}", time / 60, time % 60) : "--:--";
        }
        else
        {
            turnTimer.text = "--:--";
        }

        turn.text = turns.FormatNumberDecimal();
        // The bar is redrawn only when the count changes. Since prevTurns starts at zero, a first
        // count of zero leaves the bar as laid out in the scene.
        if (turns != prevTurns)
        {
            prevTurns = turns;
            float percent = Mathf.Min(1, turns / 600f);
            float w = percent * 108;
            capTurn.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
            Color c = Color.Lerp(Color.green, Color.red, percent);
            c.a = 50 / 255f;
            capTurn.color = c;
        }
    }
	
    void FocusCastle(int idx)
    {
        MapCastleUnit unit = listCastles[idx];
        FocusCastle(unit);
    }

    /// <summary>
    /// Formats the model's server clock as h:mm:ss. Minutes and seconds are zero-padded to two
    /// digits, and hours are left unpadded.
    /// </summary>
    void ShowServerTime()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        serverTime.text = string.Format("{0}:{1:00}:{2:00}", clientModel.Hour, clientModel.Minute, clientModel.Second);
    }
}
