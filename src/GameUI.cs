/*
 * Manages the game's screens as a stack of layers. UIVisible is the top layer, and each layer
 * links to the one beneath it through HiddenData. Prefabs are loaded by path into cachedUIData,
 * instantiated once under RootUI, and reused until they are released with the destroy flag.
 * Showing a screen with overlap disables the top layer's controllers and pushes a new layer.
 * Releasing the last controller of the top layer pops back to the layer beneath and re-enables its
 * controllers. Modal screens get a backdrop captured from cameraUI into a pooled render texture,
 * while loading, error and exit dialogs sit under a separate overlay root outside the stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Awake marks the object with DontDestroyOnLoad so it survives scene loads; other code reaches it
/// through Instance.
/// </summary>
public class GameUI : MonoBehaviour
{
	#region INSTANCE
	/// <summary>
	/// Assigned in Awake, so if a second GameUI wakes, it replaces the first as Instance.
	/// </summary>
	static GameUI _instance;
	public static GameUI Instance { get { return _instance; } }
	#endregion

	#region EDITOR FIELD
	/// <summary>
	/// Layer canvases are pointed at this camera when they are reparented under RootUI, and
	/// CaptureOverlayBG renders it by hand into backdrop textures.
	/// </summary>
	public Camera cameraUI;
	/// <summary>
	/// Parent of every stack-managed screen and of pooled backdrops, and the object whose layer new
	/// backdrops copy.
	/// </summary>
	public Transform RootUI;
	/// <summary>
	/// Parent of the shared dialogs; while it is active, IsVisible counts only its direct children
	/// as visible.
	/// </summary>
	public GameObject RootOverlayUI;
	/// <summary>
	/// Switched off during a backdrop capture so tutorial content never appears in the captured
	/// image.
	/// </summary>
	public GameObject RootTutorial;
	public EventSystem eventSystem;
	public LoadingUI loadingUI;
	public MessageUI netErrorUI;
	public MessageUI serverErrorUI;
	public MessageActionUI exitGameUI;
	public MessageActionUI messageActionUI;
	public GiftCodeRewardsUI giftcodeRewardsUI;
	#endregion

	/// <summary>
	/// Keyed by the path callers pass, while loading uses LocalizeHelper.GetUIPath(path). An entry
	/// holds an async request (PreloadUI, CheckAndLoadUI) or a synchronously loaded asset (the
	/// private ShowUIOnTop), plus the instance once one exists.
	/// </summary>
	private Dictionary<string, UICachedUnit> cachedUIData = new Dictionary<string, UICachedUnit>();
	/// <summary>
	/// Free backdrops, taken from the front and returned to the back.
	/// </summary>
	private LinkedList<RawImage> poolOverlayBackgrounds = new LinkedList<RawImage>();
	/// <summary>
	/// Units with an InstancetiateUI coroutine started by CheckAndLoadUI; HashSet.Add returns false
	/// for a unit already present, which blocks a second coroutine for the same path.
	/// </summary>
	private HashSet<UICachedUnit> instancingUnits = new HashSet<UICachedUnit>();
	/// <summary>
	/// Frame number of the last Escape press that a screen handled itself, compared against in
	/// CheckShowExitGame.
	/// </summary>
	private int consumedEscapeFrame = 0;
	/// <summary>
	/// Top of the layer stack; older layers hang off HiddenData.
	/// </summary>
	private UIVisibleData UIVisible;

	#region GENERAL EDITOR METHODS
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);

		// Starts with an empty top layer so Update and IsVisible can read ActiveControllers before
		// any screen is shown.
		UIVisible = new UIVisibleData()
		{
			ActiveControllers = new List<ActiveControllerData>(),
		};

		_instance = this;
	}

	void ShowOverlayLayer()
	{
		RootOverlayUI.SetActive(true);
	}

	/// <summary>
	/// Hides the overlay root only when none of the net error, server error, loading or exit
	/// dialogs is still active, ignoring objHide, the dialog now closing. For example, with a net
	/// error and loading both up, hiding loading leaves the root on because the net error is still
	/// active.
	/// </summary>
	void HideOverlayLayer(GameObject objHide)
	{
		if (netErrorUI.gameObject != objHide)
		{
			if (netErrorUI.gameObject.activeInHierarchy)
				return;
		}

		if (serverErrorUI.gameObject != objHide)
		{
			if (serverErrorUI.gameObject.activeInHierarchy)
				return;
		}

		if (loadingUI.gameObject != objHide)
		{
			if (loadingUI.gameObject.activeInHierarchy)
				return;
		}

		if(exitGameUI.gameObject != objHide)
        {
			if (exitGameUI.gameObject.activeInHierarchy)
				return;
        }

		RootOverlayUI.SetActive(false);
	}

	/// <summary>
	/// Renders the whole UI once into overlayTexture so a modal screen can show a frozen image of
	/// what was on screen behind it, then runs cb to continue opening the screen.
	/// </summary>
	IEnumerator CaptureOverlayBG(RawImage overlayBG, RenderTexture overlayTexture, System.Action cb)
	{
		// Waiting for the end of the frame lets the capture see the UI as it stands after this
		// frame's updates.
		yield return new WaitForEndOfFrame();

		RootTutorial.SetActive(false);
		// RootUI may be hidden; it is forced on for the render and then put back to its earlier
		// state.
		bool active = RootUI.gameObject.activeInHierarchy;
		RootUI.gameObject.SetActive(true);

		// With the camera disabled it skips its normal pass, and Render() draws exactly one frame
		// into the target texture.
		cameraUI.enabled = false;
		cameraUI.targetTexture = overlayTexture;
		cameraUI.Render();

		RootUI.gameObject.SetActive(active);
		RootTutorial.SetActive(true);
		overlayBG.gameObject.SetActive(true);

		// The camera must go back to rendering to the screen before cb shows the new screen.
		cameraUI.targetTexture = null;
		cameraUI.enabled = true;

		cb();
	}

	/// <summary>
	/// Deactivating the EventSystem's GameObject stops all UI input until it is turned back on.
	/// </summary>
	public void SetActiveInteraction(bool active)
    {
		this.eventSystem.gameObject.SetActive(active);
    }
    #endregion

    #region COMMON METHODS
    /// <summary>
    /// Projects the four world corners to screen space and returns their axis-aligned bounds. For
    /// example, corners landing at (100,50), (100,250), (300,250) and (300,50) give Rect(100, 50,
    /// 200, 200).
    /// </summary>
    public Rect GetScreenRect(RectTransform rectTransform, bool screenOverlay = false)
    {
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);

        float minX = float.PositiveInfinity, maxX = float.NegativeInfinity;
        float minY = float.PositiveInfinity, maxY = float.NegativeInfinity;
        for (int i = 0; i < 4; i++)
        {
            // A null camera is what RectTransformUtility expects for Screen Space Overlay
            // canvases, whose world positions already are screen positions.
            var screenP = RectTransformUtility.WorldToScreenPoint(screenOverlay ? null : cameraUI, corners[i]);
            if (screenP.x < minX)
            {
                minX = screenP.x;
            }

            if (screenP.x > maxX)
            {
                maxX = screenP.x;
            }

            if (screenP.y < minY)
            {
                minY = screenP.y;
            }

            if (screenP.y > maxY)
            {
                maxY = screenP.y;
            }

            corners[i] = screenP;
        }

        Rect result = new Rect(minX, minY, maxX - minX, maxY - minY);
        return result;
    }

    /// <summary>
    /// Starts an async load the first time a path is seen; later calls reuse the entry. With
    /// createInstance it also starts instantiation when no instance exists yet.
    /// </summary>
    public void PreloadUI(string path, bool createInstance = false)
    {
        UICachedUnit cachedUnit;
        if (!cachedUIData.TryGetValue(path, out cachedUnit))
        {
            cachedUnit = new UICachedUnit();
            cachedUnit.prefab = path;
            cachedUnit.resourceRequest = Resources.LoadAsync(LocalizeHelper.GetUIPath(path));
            cachedUIData.Add(path, cachedUnit);
        }

        if (createInstance && cachedUnit.instanceUI == null)
        {
            StartCoroutine(InstancetiateUI(cachedUnit));
        }
    }

    /// <summary>
    /// With creatInstance false, any cached entry counts as loaded, even if its async request is
    /// still running; with true, only a finished instance counts.
    /// </summary>
    public bool IsUILoaded(string path, bool creatInstance = false)
    {
        UICachedUnit cachedUnit;
        if (cachedUIData.TryGetValue(path, out cachedUnit))
        {
            if (!creatInstance)
                return true;

            return cachedUnit.instanceUI != null;
        }

        return false;
    }

    /// <summary>
    /// Returns null both for an unknown path and for a path whose instance has not been created
    /// yet.
    /// </summary>
    public GameObject GetLoadedUI(string path)
    {
        UICachedUnit cachedUnit;
        if (cachedUIData.TryGetValue(path, out cachedUnit))
        {
            return cachedUnit.instanceUI;
        }

        return null;
    }

    /// <summary>
    /// Returns true only when an instance already exists. While the load or instantiation is still
    /// running it returns false, so callers poll it. A call that finds no instance starts an
    /// instantiation only if none is already running.
    /// </summary>
    public bool CheckAndLoadUI(string path, bool loadIfNotExist = true)
    {
        UICachedUnit cachedUnit;
        if (!cachedUIData.TryGetValue(path, out cachedUnit))
        {
            if (loadIfNotExist)
            {
                cachedUnit = new UICachedUnit();
                cachedUnit.prefab = path;
                cachedUnit.resourceRequest = Resources.LoadAsync(LocalizeHelper.GetUIPath(path));
                cachedUIData.Add(path, cachedUnit);
            }
        }

        // With loadIfNotExist false and an unknown path, cachedUnit stays null and the call
        // returns false without starting anything.
        if (cachedUnit != null)
        {
            if (cachedUnit.instanceUI != null)
                return true;
        }

        // The unit stays in instancingUnits until InstancetiateUI finishes, so repeated polling
        // does not start extra coroutines.
        if (loadIfNotExist && cachedUnit.instanceUI == null && instancingUnits.Add(cachedUnit))
        {
            StartCoroutine(InstancetiateUI(cachedUnit));
        }

        return false;
    }

    /**
	 * Return whether the UI is visible (isn't covered by other UI)
	 */
    public bool IsVisible(UIController controller, bool ignoreRewardUI = false)
    {
        // no show
        if (controller == null)
            return false;

        // While the overlay root is up, only its direct children can be visible; any screen in the
        // layer stack counts as covered.
        if (RootOverlayUI.activeInHierarchy && controller.transform.parent == RootOverlayUI.transform)
            return controller.gameObject.activeInHierarchy;

        if (RootOverlayUI.activeInHierarchy && controller.transform.parent != RootOverlayUI.transform)
            return false;

        // An active gift-rewards popup covers every stack screen unless the caller asks to ignore
        // it.
        if(!ignoreRewardUI)
        {
            if (this.giftcodeRewardsUI.gameObject.activeInHierarchy)
                return false;
        }

        // Only controllers in the top layer are visible; a controller in a hidden layer returns
        // false even though its GameObject may still exist.
        return UIVisible.ActiveControllers.Find((visible) => visible.Controller == controller) != null;
    }
    #endregion

    #region INSTANCE UI
    /// <summary>
    /// Waits for the async prefab load, then builds the instance inactive under RootUI and
    /// stretched to fill it. The instance stays inactive until a ShowUIOnTop call activates it.
    /// </summary>
    IEnumerator InstancetiateUI(UICachedUnit cached)
    {
        yield return cached.resourceRequest;
        GameObject objInstance = Instantiate(cached.resourceRequest.asset) as GameObject;
        objInstance.SetActive(false);
        objInstance.transform.SetParent(RootUI, false);

        RectTransform rectTrans = objInstance.GetComponent<RectTransform>();
        rectTrans.anchorMin = Vector2.zero;
        rectTrans.anchorMax = Vector2.one;

        // Zero offsets with full-range anchors make the rect exactly cover its parent.
        rectTrans.offsetMin = rectTrans.offsetMax = Vector2.zero;
        // The extra frame passes before the instance is published, so CheckAndLoadUI keeps
        // returning false until then.
        yield return null;

        cached.instanceUI = objInstance;
        // Leaving the in-progress set lets a later CheckAndLoadUI start instantiation again if
        // this instance is destroyed.
        instancingUnits.Remove(cached);
        yield break;
    }
    #endregion

    #region COMMON UI
    /// <summary>
    /// A screen that handles Escape itself calls this in the same frame to stop CheckShowExitGame
    /// from also opening the exit dialog.
    /// </summary>
    public void ConsumedEscapeKey()
    {
        this.consumedEscapeFrame = Time.frameCount;
    }

    public void CheckShowExitGame()
    {
        // GetKeyUp is true only in the frame the key is released, so this check has to be polled
        // every frame to catch it.
        if(Input.GetKeyUp(KeyCode.Escape) && Time.frameCount != consumedEscapeFrame)
        {
            ShowOverlayLayer();
            exitGameUI.gameObject.SetActive(true);
            // The action callback ignores the action index and quits on any action; SetNameActions
            // below names just one. The cancel callback closes the dialog and lets the overlay
            // root hide.
            exitGameUI.Show(TextData.getClientText(431), TextData.getClientText(430), (actionUI, idx) =>
            {
                Application.Quit();
            }, () =>
            {
                HideOverlayLayer(exitGameUI.gameObject);
                exitGameUI.gameObject.SetActive(false);
            });
            exitGameUI.SetNameActions(new string[]
            {
                TextData.getClientText(431),
            });
            exitGameUI.SetNameCancel(TextData.getClientText(307));
        }
    }

    /// <summary>
    /// Uses the single dialog placed in the scene rather than a prefab instance, so a second call
    /// reuses and re-shows the same dialog.
    /// </summary>
    public MessageActionUI ShowOverlayMessageAction(string title, string message, System.Action<MessageActionUI, int> onConfirm)
    {
        ShowOverlayLayer();
        messageActionUI.gameObject.SetActive(true);
        messageActionUI.Show(title, message, onConfirm, () =>
        {
            HideOverlayLayer(exitGameUI.gameObject);
            messageActionUI.gameObject.SetActive(false);
        });

        return messageActionUI;
    }

	/// <summary>
	/// Show gift rewards with gift pack and title. Use for gift pack
	/// </summary>
	/// <param name="gift"></param>
	/// <param name="title"></param>
	public void ShowGiftRewards(GiftPack gift, string title = null, bool isBounty = false, bool autoHide = false)
    {
		// A null or empty title falls back to a client text entry.
		if (string.IsNullOrEmpty(title))
			title = TextData.getClientText(432);

		giftcodeRewardsUI.SetGiftTile(title);
		giftcodeRewardsUI.ShowGiftRewards(gift, autoHide, isBounty);
    }

	/// <summary>
	/// Show gift rewards with title
	/// </summary>
	/// <param name="rewards"></param>
	/// <param name="title"></param>
	public void ShowGiftRewards(int[][] rewards, string title = null, bool autoHide = false)
    {
		if (string.IsNullOrEmpty(title))
			title = TextData.getClientText(432);

		giftcodeRewardsUI.SetGiftTile(title);
		giftcodeRewardsUI.ShowGiftRewards(rewards, autoHide);
    }

	/// <summary>
	/// Passes the pack straight to the rewards popup's multi view, with no title or auto-hide
	/// handling.
	/// </summary>
	public void ShowRewardsMulti(GiftPack gift)
    {
		giftcodeRewardsUI.ShowGiftMulti(gift);
    }

	/// <summary>
	/// The overlay root and the loader are activated before Show so the loader's own show logic
	/// runs on an active object.
	/// </summary>
	public void ShowLoading(string message, bool delay = true, bool fadeIn = false)
    {
        ShowOverlayLayer();
        loadingUI.gameObject.SetActive(true);
		loadingUI.Show(message, delay, fadeIn);
    }
	
	/// <summary>
	/// If the loader is already hidden it is switched off at once; otherwise its hide animation
	/// runs and the overlay is cleaned up once it reports Hide.
	/// </summary>
	public void HideLoading()
    {
		if(loadingUI.IsHidden())
        {
			loadingUI.gameObject.SetActive(false);
			HideOverlayLayer(loadingUI.gameObject);
		}
		else
        {
			loadingUI.Hide();
			StartCoroutine(WaitUntilLoadingGUIHidden(() =>
			{
				HideOverlayLayer(loadingUI.gameObject);
				loadingUI.gameObject.SetActive(false);
			}));
		}
    }

	/// <summary>
	/// Same as HideLoading, but cb runs after the overlay root has had its chance to hide and
	/// before the loader object is deactivated.
	/// </summary>
	public void HideLoading(System.Action cb)
    {
		if (loadingUI.IsHidden())
		{
			HideOverlayLayer(loadingUI.gameObject);
			cb();
			loadingUI.gameObject.SetActive(false);
		}
		else
		{
			loadingUI.Hide();

			StartCoroutine(WaitUntilLoadingGUIHidden(() =>
			{
				HideOverlayLayer(loadingUI.gameObject);
				cb();
				loadingUI.gameObject.SetActive(false);
			}));
		}
	}

	/// <summary>
	/// Polls once per frame; if DisplayStatus never reaches Hide, cb never runs.
	/// </summary>
	IEnumerator WaitUntilLoadingGUIHidden(System.Action cb)
    {
		while(this.loadingUI.DisplayStatus != LoadingUI.eDisplayStatus.Hide)
        {
			yield return null;
        }

		cb?.Invoke();
    }

	/// <summary>
	/// Codes 1 to 3 pick fixed client texts, with 2 and 3 sharing one; code 4 shows the caller's
	/// message; any other code shows an empty body.
	/// </summary>
	public void ShowNetError(string title, int code, string message, System.Action onConfirm)
	{
		string msgContent = string.Empty;
		switch(code)
		{
			case 1:
				msgContent = TextData.getClientText(165);
				break;
			case 2:
				msgContent = TextData.getClientText(166);
				break;
			case 3:
				msgContent = TextData.getClientText(166);
				break;
			case 4:
				msgContent = message;
				break;
		}

        ShowOverlayLayer();
		netErrorUI.gameObject.SetActive(true);
		netErrorUI.Show(title, msgContent, () =>
		{
			HideOverlayLayer(netErrorUI.gameObject);
			netErrorUI.gameObject.SetActive(false);
			// onConfirm is called without a null check, after the dialog has closed.
			onConfirm();
		}, null);

		// Input is re-enabled so the error can be dismissed even if interaction was switched off
		// while waiting on the network.
		SetActiveInteraction(true);
	}

	public void ShowServerError(string title, string message, System.Action onConfirm)
    {
		ShowOverlayLayer();
		serverErrorUI.gameObject.SetActive(true);
		// Closing works as in ShowNetError: the overlay is cleaned up first, then onConfirm runs
		// without a null check.
		serverErrorUI.Show(title, message, () =>
		{
			HideOverlayLayer(serverErrorUI.gameObject);
			serverErrorUI.gameObject.SetActive(false);
			onConfirm();
		}, null);

		SetActiveInteraction(true);
	}

	/// <summary>
	/// Uses centred text and a width of 610.
	/// </summary>
	public void ShowMessage(string title, string message, System.Action<MessageUI> onConfirm = null)
    {
		this.ShowMessage(title, message, TextAlignmentOptions.Center, 610f, onConfirm);
    }

    /// <summary>
    /// Returns at once; the dialog appears after the end-of-frame capture. With no onConfirm,
    /// confirming destroys the dialog; with one, the callback gets the dialog and must release it
    /// itself.
    /// </summary>
    public void ShowMessage(string title, string message, TextAlignmentOptions alignment, float width, System.Action<MessageUI> onConfirm = null)
    {
        this.ShowUIWithOverlayBackgroundAsync<MessageUI>("UI/MessageUI", (messageUI) =>
        {
            messageUI.Show(title, message, alignment, width, () =>
            {
                if (onConfirm == null)
                {
                    this.ReleaseUI(messageUI, true);
                }
                else
                {
                    onConfirm(messageUI);
                }
            }, null);
        });
    }

    /// <summary>
    /// Same flow as ShowMessage, but with the InfoUI prefab, which has its own cache entry.
    /// </summary>
    public void ShowInfo(string title, string message, System.Action<MessageUI> onConfirm = null)
    {
        this.ShowInfo(title, message, TextAlignmentOptions.Center, 610f, onConfirm);
    }

    public void ShowInfo(string title, string message, TextAlignmentOptions alignment, float width, System.Action<MessageUI> onConfirm = null)
    {
        this.ShowUIWithOverlayBackgroundAsync<MessageUI>("UI/InfoUI", (messageUI) =>
        {
            messageUI.Show(title, message, alignment, width, () =>
            {
                if (onConfirm == null)
                {
                    this.ReleaseUI(messageUI, true);
                }
                else
                {
                    onConfirm(messageUI);
                }
            }, null);
        });
    }

    /// <summary>
    /// stopAt is passed through to ShowTimer unchanged; release on confirm follows the same rule as
    /// ShowMessage.
    /// </summary>
    public void ShowMessageTimer(string title, string message, long stopAt, System.Action<MessageUI> onConfirm = null)
    {
        this.ShowUIWithOverlayBackgroundAsync<MessageUI>("UI/MessageTimerUI", (messageUI) =>
        {
            messageUI.ShowTimer(title, message, stopAt, () =>
            {
                if (onConfirm == null)
                {
                    this.ReleaseUI(messageUI, true);
                }
                else
                {
                    onConfirm(messageUI);
                }
            }, null);
        });
    }

    /// <summary>
    /// Closing always destroys the dialog. onInstanceCreated runs right after Show and is called
    /// without a null check, so callers must pass one.
    /// </summary>
    public void ShowMessageAction(string title, string message, System.Action<MessageActionUI> onInstanceCreated, System.Action<MessageActionUI, int> onAction)
    {
        this.ShowUIWithOverlayBackgroundAsync<MessageActionUI>("UI/MessageActionUI", (messageUI) =>
        {
            messageUI.Show(title, message, onAction, () =>
            {
                this.ReleaseUI(messageUI, true);
            });

            onInstanceCreated(messageUI);
        });
    }

    /// <summary>
    /// Same as ShowMessageAction with the MessageAction2UI prefab.
    /// </summary>
    public void ShowMessageAction2(string title, string message, System.Action<MessageActionUI> onInstanceCreated, System.Action<MessageActionUI, int> onAction)
    {
        this.ShowUIWithOverlayBackgroundAsync<MessageActionUI>("UI/MessageAction2UI", (messageUI) =>
        {
            messageUI.Show(title, message, onAction, () =>
            {
                this.ReleaseUI(messageUI, true);
            });

            onInstanceCreated(messageUI);
        });
    }

    /// <summary>
    /// Confirming does not close the dialog; only the cancel path releases it, so onConfirm must
    /// call ReleaseUI itself. onInstanceCreated is optional here.
    /// </summary>
    public void ShowConfirmCash(string title, string message, int cash, System.Action<ConfirmCashUI> onInstanceCreated, System.Action<ConfirmCashUI> onConfirm)
    {
        this.ShowUIWithOverlayBackgroundAsync<ConfirmCashUI>("UI/ConfirmCashUI", (confirmUI) =>
        {
            confirmUI.Show(title, message, cash, () =>
            {
                onConfirm(confirmUI);
            }, () =>
            {
                this.ReleaseUI(confirmUI, true);
            });

            if (onInstanceCreated != null)
            {
                onInstanceCreated(confirmUI);
            }
        });
    }

    /// <summary>
    /// The dialog's noAskAgain choice is passed along with the dialog to onConfirm.
    /// </summary>
    public void ShowConfirmCash2(string title, string message, int cash, System.Action<ConfirmCash2UI> onInstanceCreated, System.Action<ConfirmCash2UI, bool> onConfirm)
    {
        this.ShowUIWithOverlayBackgroundAsync<ConfirmCash2UI>("UI/ConfirmCash2UI", (confirmUI) =>
        {
            confirmUI.Show(title, message, cash, (noAskAgain) =>
            {
                onConfirm(confirmUI, noAskAgain);
            }, () =>
            {
                this.ReleaseUI(confirmUI, true);
            });

            if (onInstanceCreated != null)
            {
                onInstanceCreated(confirmUI);
            }
        });
    }

    /// <summary>
    /// Shares the ConfirmCashUI path and cache entry with ShowConfirmCash, but fills it through
    /// ShowCost with a resource id and the available amount.
    /// </summary>
    public void ShowConfirmCashCost(string title, string message, int resourceId, int cash, long available, System.Action<ConfirmCashUI> onInstanceCreated, System.Action<ConfirmCashUI> onConfirm)
    {
        this.ShowUIWithOverlayBackgroundAsync<ConfirmCashUI>("UI/ConfirmCashUI", (confirmUI) =>
        {
            confirmUI.ShowCost(title, message, resourceId, cash, available, () =>
            {
                onConfirm(confirmUI);
            }, () =>
            {
                this.ReleaseUI(confirmUI, true);
            });

            if (onInstanceCreated != null)
            {
                onInstanceCreated(confirmUI);
            }
        });
    }
    #endregion

    #region TOP UI
    /// <summary>
    /// Pre-creates backdrops so the first modal screens need not allocate render textures; each
    /// costs one half-resolution texture.
    /// </summary>
    public void InitPoolBackgrounds(int count = 2)
    {
        for (int i = 0; i < count; i++)
        {
            RawImage background = CreateBackground();
            StoreBackgroundToPool(background);
        }
    }

    /// <summary>
    /// Walks every layer from the top down, pools each backdrop, and destroys each listed
    /// controller together with its cache entry. Cached instances not listed in any layer stay
    /// cached. The stack is then reset to a single empty layer.
    /// </summary>
    public void ReleaseAllUIInstances()
    {
        for (UIVisibleData target = UIVisible; target != null; target = target.HiddenData)
        {
            if (target.Background != null)
            {
                StoreBackgroundToPool(target.Background);
            }

            for (int i = 0; i < target.ActiveControllers.Count; i++)
            {
                var controller = target.ActiveControllers[i].Controller;
                // OnUIRemoved runs before the object is destroyed, while the controller can still
                // reach its children.
                controller.OnUIRemoved();

                UICachedUnit cachedUnit = FindCachedUnit(controller);
                if (cachedUnit != null)
                {
                    cachedUnit.instanceUI = null;
                    cachedUnit.resourceRequest = null;
                    cachedUnit.asset = null;

                    cachedUIData.Remove(cachedUnit.prefab);
                }

                // DestroyImmediate finishes the removal before the method returns rather than at
                // the end of the frame.
                DestroyImmediate(controller.gameObject);
            }

            target.ActiveControllers.Clear();
        }

        UIVisible = new UIVisibleData()
        {
            ActiveControllers = new List<ActiveControllerData>(),
        };

        // Lets Unity free prefab assets that no entry references any more.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Coroutine that releases and forgets each listed path, one frame apart. It finishes by
    /// clearing the whole cache, including paths that were not listed.
    /// </summary>
    public IEnumerator CleanCachedUIInstances(string[] uiPaths)
    {
        foreach (string path in uiPaths)
        {
            GameObject objUI = GetLoadedUI(path);
            if (objUI != null)
            {
                // Releasing with the destroy flag removes the instance and, when the instance sits
                // in a layer, its cache entry too.
                ReleaseUI(objUI.GetComponent<UIController>(), true);
                yield return null;
            }

            UICachedUnit cachedUnit;
            if (cachedUIData.TryGetValue(path, out cachedUnit))
            {
                // An entry that is still present loses its instance here, which covers instances
                // that were cached but not in any layer.
                if (cachedUnit.instanceUI != null)
                {
                    GameObject obj = cachedUnit.instanceUI;
                    cachedUnit.instanceUI = null;
                    cachedUnit.asset = null;
                    cachedUnit.resourceRequest = null;
                    Destroy(obj);
                }

                cachedUIData.Remove(path);
            }
        }

        // Drops every remaining entry, so later shows of any path load their prefab again.
        cachedUIData.Clear();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Linear search over all entries by instance GameObject; returns null for a controller created
    /// outside the cache.
    /// </summary>
    UICachedUnit FindCachedUnit(UIController controller)
    {
        foreach (var item in cachedUIData.Values)
        {
            if (item.instanceUI == controller.gameObject)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Adds the screen to the current top layer without covering it. OnUIStart runs only when the
    /// controller got a new entry, not when an entry was moved.
    /// </summary>
    public T ShowUIOnTop<T>(string path) where T : UIController
    {
        bool needStart;
        T controller = ShowUIOnTop<T>(path, false, null, out needStart);

        if(needStart)
        {
            controller.OnUIStart();
        }

        return controller;
    }
    /// <summary>
    /// Shows an existing instance in the current top layer without overlap.
    /// </summary>
    public void ShowUIOnTop(UIController instanceUI)
	{
		ShowUIOnTop(instanceUI, false);
	}

	/// <summary>
	/// addStack is passed on as the overlap flag, so true pushes a new layer above the current one.
	/// </summary>
	public T ShowUIOnTop<T>(string path, bool addStack) where T : UIController
    {
        bool needStart;
        T controller = ShowUIOnTop<T>(path, addStack, null, out needStart);

        if (needStart)
        {
            controller.OnUIStart();
        }

        return controller;
    }

    /// <summary>
    /// Works on an instance supplied by the caller rather than the cache. It always adds a new
    /// entry and calls OnUIStart, without searching the layers for an existing entry.
    /// </summary>
    public void ShowUIOnTop(UIController instanceUI, bool overlap)
	{
        if (overlap)
        {
            for (int i = 0; i < UIVisible.ActiveControllers.Count; i++)
            {
                if(instanceUI != null && UIVisible.ActiveControllers[i].Controller == instanceUI)
                {
                    continue;
                }

                var visibleData = UIVisible.ActiveControllers[i];
                DisableUI(visibleData);
            }

            // Empty layers are skipped so the new layer's HiddenData points at the nearest layer
            // that still has screens. For example, an empty top above a layer with two controllers
            // links straight to that layer.
            UIVisibleData target = UIVisible;
            while(target != null && target.ActiveControllers.Count == 0)
            {
                target = target.HiddenData;
            }

            UIVisible = new UIVisibleData()
            {
                ActiveControllers = new List<ActiveControllerData>(),
                HiddenData = target,
            };
        }

        // Reparented only on first show: it is stretched to fill RootUI, and its canvas is set to
        // render through cameraUI at plane distance 0.
        if(instanceUI.transform.parent != RootUI)
        {
            instanceUI.transform.SetParent(RootUI, false);

            RectTransform rectTransform = instanceUI.GetComponent<RectTransform>();
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;

            rectTransform.offsetMin = rectTransform.offsetMax = Vector2.zero;
            rectTransform.localScale = Vector3.one;

            var canvas = instanceUI.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = this.cameraUI;
            canvas.planeDistance = 0.0f;
        }

        ActiveControllerData activeData = new ActiveControllerData()
        {
            Controller = instanceUI,
        };

        UIVisible.ActiveControllers.Add(activeData);
        // The object is activated before EnableUI so OnUIActive and the listeners run on an active
        // hierarchy.
        if (!instanceUI.gameObject.activeSelf)
        {
            instanceUI.gameObject.SetActive(true);
        }
        EnableUI(activeData);

        instanceUI.OnUIStart();
    }

    /// <summary>
    /// Takes a backdrop, captures the current UI into it at the end of the frame, and only then
    /// shows the screen on a new layer with that backdrop. onInstanceCreated therefore runs a frame
    /// later, and it runs before OnUIStart.
    /// </summary>
    public void ShowUIWithOverlayBackgroundAsync<T>(string path, System.Action<T> onInstanceCreated) where T : UIController
    {
        RawImage background = GetBackgroundFromPool();

        StartCoroutine(CaptureOverlayBG(background, background.texture as RenderTexture, () =>
        {
            bool needStart;
            T controller = ShowUIOnTop<T>(path, true, background, out needStart);
            onInstanceCreated(controller);

            if(needStart)
            {
                controller.OnUIStart();

                // Only a newly started controller notifies its listeners through OnStartUI.
                if (controller.ActiveListeners != null)
                {
                    foreach (var item in controller.ActiveListeners)
                    {
                        item.OnStartUI(controller);
                    }
                }
            }
        }));
    }

    /// <summary>
    /// Takes the controller out of whichever layer holds it. With addStack (the destroy flag, set
    /// unless the caller passes false), the instance and its cache entry are removed, so the next
    /// show loads the prefab again. Without it, the instance stays cached and is only deactivated.
    /// A controller found in no layer is still destroyed when the flag is set.
    /// </summary>
    public void ReleaseUI(UIController controller, bool addStack = true)
    {
        if (controller == null)
            return;
        ActiveControllerData activeData = null;
        UIVisibleData target = UIVisible;
        UIVisibleData parent = null;
        // Searches from the top layer down; target ends at the layer that held the controller, or
        // null if none did.
        while (target != null)
        {
			bool found = false;
			for (int i = 0; i < target.ActiveControllers.Count; i++)
			{
				if (target.ActiveControllers[i].Controller == controller)
				{
					activeData = target.ActiveControllers[i];
					target.ActiveControllers.RemoveAt(i);
					// An emptied layer below the top is unlinked by pointing the layer above past
					// it; an emptied top layer is popped further down instead.
					if (parent != null)
					{
						if (target.ActiveControllers.Count == 0)
						{
							parent.HiddenData = target.HiddenData;
						}
					}
					found = true;
					break;
				}
			}

			if (found)
				break;

			parent = target;
			target = target.HiddenData;
		}

        if (activeData != null)
        {
            // The backdrop returns to the pool once its layer has no screens left, before the
            // controller it is parented to is destroyed.
            if (target.Background != null && target.ActiveControllers.Count == 0)
            {
                StoreBackgroundToPool(target.Background);
            }

            if (addStack)
            {
                controller.OnUIRemoved();

                UICachedUnit cachedUnit = FindCachedUnit(controller);
                if (cachedUnit != null)
                {
                    cachedUnit.instanceUI = null;
                    cachedUnit.resourceRequest = null;
                    cachedUnit.asset = null;
                    cachedUIData.Remove(cachedUnit.prefab);
                }

                DestroyImmediate(controller.gameObject);
            }
            else
            {
                // Without the destroy flag the instance is only deactivated. Listeners hear
                // OnRemoveUI before the controller's own OnUIRemoved, and the cached instance can
                // be shown again later.
                controller.gameObject.SetActive(false);

                if (activeData.Controller.ActiveListeners != null)
                {
                    foreach (var item in activeData.Controller.ActiveListeners)
                    {
                        item.OnRemoveUI(activeData.Controller);
                    }
                }

                activeData.Controller.OnUIRemoved();
                activeData.HiddenCanvas = null;
            }

            // When the top layer empties and something lies beneath, that layer becomes the top
            // again and its still-active controllers are re-enabled.
            if (target == UIVisible)
            {
                if (target.ActiveControllers.Count == 0 && target.HiddenData != null)
                {
                    UIVisible = target.HiddenData;

                    foreach (var item in UIVisible.ActiveControllers)
                    {
                        if (item.Controller.gameObject.activeInHierarchy)
                        {
                            EnableUI(item);
                        }
                    }
                }
            }
        }
        else
        {
            // A controller found in no layer is destroyed, but its cache entry is left in place.
            if (addStack)
            {
                DestroyImmediate(controller.gameObject);
            }
        }
    }

    /// <summary>
    /// Core show routine. It loads the prefab synchronously if the path is new, reuses an existing
    /// instance by moving its entry to the end of the top layer, and with overlap disables the
    /// current top layer and pushes a new one. needStart is true only when a new entry was made, so
    /// a moved screen is not started twice.
    /// </summary>
    private T ShowUIOnTop<T>(string path, bool overlap, RawImage background, out bool needStart) where T : UIController
    {
        T controller = null;

        GameObject obj = null;
        //NOTE: Check UI Loaded
        UICachedUnit cachedUnit;
        if (!cachedUIData.TryGetValue(path, out cachedUnit))
        {
            cachedUnit = new UICachedUnit();
            cachedUnit.prefab = path;

            // A synchronous load makes the prefab available to this call without waiting.
            cachedUnit.asset = Resources.Load<GameObject>(LocalizeHelper.GetUIPath(path));
            cachedUIData.Add(path, cachedUnit);
        }
        // A cached instance is reused rather than instantiated again.
        controller = cachedUnit.instanceUI != null ? cachedUnit.instanceUI.GetComponent<T>() : null;

        // Every current top-layer controller except the one being re-shown gets DisableUI before
        // the new layer is pushed.
        if (overlap)
        {
            for (int i = 0; i < UIVisible.ActiveControllers.Count; i++)
            {
                if (controller != null && UIVisible.ActiveControllers[i].Controller == controller)
                {
                    continue;
                }

				var activeData = UIVisible.ActiveControllers[i];
                DisableUI(activeData);
            }
        }

        ActiveControllerData activeData2 = null;
        if (controller == null)
        {
            // A still-running async request is bypassed with a synchronous load; a finished one
            // gives its asset; otherwise the synchronously loaded asset is used.
            if(cachedUnit.resourceRequest != null && !cachedUnit.resourceRequest.isDone)
            {
                obj = Resources.Load<GameObject>(LocalizeHelper.GetUIPath(path));
            }    
            else if(cachedUnit.resourceRequest != null)
            {
                obj = cachedUnit.resourceRequest.asset as GameObject;
            }
            else
            {
                obj = cachedUnit.asset as GameObject;
            }

            // The new instance is registered on the entry so later calls find and reuse it.
            controller = Instantiate(obj).GetComponent<T>();

            cachedUnit.instanceUI = controller.gameObject;
        }
        else
        {
            //NOTE Search and move to end
            UIVisibleData target = UIVisible;
            UIVisibleData parent = null;
            // Finds the reused controller's entry in whichever layer holds it and removes it,
            // keeping the entry so it can be re-added at the end of the top layer.
            while (target != null)
            {
                bool found = false;
                for (int i = 0; i < target.ActiveControllers.Count; i++)
                {
                    if (target.ActiveControllers[i].Controller == controller)
                    {
                        activeData2 = target.ActiveControllers[i];
                        target.ActiveControllers.RemoveAt(i);
                        // A layer emptied by the move gives up its backdrop when a new layer is
                        // about to be pushed or when it is not the top. A top layer without
                        // overlap keeps its backdrop because the controller re-joins it.
                        if (target.Background != null && target.ActiveControllers.Count == 0 && (overlap || target != UIVisible))
                        {
                            StoreBackgroundToPool(target.Background);
                            target.Background = null;
                        }
                        if (parent != null)
                        {
                            if (target.ActiveControllers.Count == 0)
                            {
                                parent.HiddenData = target.HiddenData;
                            }
                        }
                        found = true;
                        break;
                    }
                }

                if (found)
                    break;

                parent = target;
                target = target.HiddenData;
            }
        }

        if (overlap)
        {
            UIVisibleData target = UIVisible;
            while (target != null && target.ActiveControllers.Count == 0)
            {
                target = target.HiddenData;
            }

            UIVisible = new UIVisibleData()
            {
                ActiveControllers = new List<ActiveControllerData>(),
                HiddenData = target,
            };

            // The backdrop becomes the controller's first child at depth 1.5, so it draws behind
            // the controller's own content, and the new layer owns it for release.
            if (background != null)
            {
                background.transform.SetParent(controller.transform, false);
                background.transform.localPosition = new Vector3(0f, 0f, 1.5f);
                background.transform.SetAsFirstSibling();
                background.gameObject.SetActive(true);
                UIVisible.Background = background;
            }
        }

        if (controller.transform.parent != RootUI)
        {
            controller.transform.SetParent(RootUI, false);

            RectTransform rectTransform = controller.GetComponent<RectTransform>();
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;

            rectTransform.offsetMin = rectTransform.offsetMax = Vector2.zero;

            var canvas = controller.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = this.cameraUI;
            canvas.planeDistance = 0.0f;
        }

        // Stays false when an existing entry was moved, so callers skip OnUIStart.
        needStart = false;

        if(activeData2 == null)
        {
            activeData2 = new ActiveControllerData()
            {
                Controller = controller,
            };

            needStart = true;
        }

        UIVisible.ActiveControllers.Add(activeData2);
        if (!controller.gameObject.activeSelf)
        {
            controller.gameObject.SetActive(true);
        }
        // The re-added entry is enabled again, since the overlap loop may have skipped it or the
        // move may have come from a disabled layer.
        EnableUI(activeData2);

        return controller;
    }

    /// <summary>
    /// Creates a new backdrop when the pool is empty, so this never returns null.
    /// </summary>
    private RawImage GetBackgroundFromPool()
    {
        if (poolOverlayBackgrounds.Count == 0)
        {
            RawImage rect = CreateBackground();
            return rect;
        }
        else
        {
            RawImage rect = poolOverlayBackgrounds.First.Value;
            poolOverlayBackgrounds.RemoveFirst();
            return rect;
        }
    }

    /// <summary>
    /// Builds a full-stretch, inactive RawImage under RootUI on RootUI's layer, backed by its own
    /// render texture.
    /// </summary>
    private RawImage CreateBackground()
    {
        RectTransform compRectTransform = new GameObject("GameUI-Overlay", typeof(RectTransform)).GetComponent<RectTransform>();
        compRectTransform.SetParent(RootUI, false);
        compRectTransform.localPosition = new Vector3(0f, 0f, 1.5f);

        compRectTransform.anchorMin = Vector2.zero;
        compRectTransform.anchorMax = Vector2.one;
        compRectTransform.offsetMin = Vector2.zero;
        compRectTransform.offsetMax = Vector2.zero;
        compRectTransform.gameObject.SetActive(false);
        compRectTransform.gameObject.layer = RootUI.gameObject.layer;

        compRectTransform.SetAsFirstSibling();

        // Half the screen size in each axis, rounded down by integer division, with a 24-bit depth
        // buffer; a 1920x1080 screen gives 960x540.
        RenderTexture texture = new RenderTexture(Screen.width / 2, Screen.height / 2, 24, RenderTextureFormat.ARGB32);

        texture.name = "GameUI-Overlay";
        texture.autoGenerateMips = false;
        texture.filterMode = FilterMode.Bilinear;
        texture.Create();

        RawImage rawImage = compRectTransform.gameObject.AddComponent<RawImage>();
        rawImage.material = CaldaRenAssets.UnlitTextureColorMaterial;
        rawImage.texture = texture;

        return rawImage;
    }

    /// <summary>
    /// Moving the backdrop back under RootUI detaches it from the controller it was parented to, so
    /// destroying that controller does not destroy the backdrop.
    /// </summary>
    private void StoreBackgroundToPool(RawImage background)
    {
        background.gameObject.SetActive(false);
        background.transform.SetParent(RootUI, false);

        poolOverlayBackgrounds.AddLast(background);
    }

    /// <summary>
    /// The controller hears OnUIActive before its listeners hear OnActiveUI.
    /// </summary>
    void EnableUI(ActiveControllerData activeData)
    {
        activeData.Controller.OnUIActive();
        activeData.ActiveUI();
        if (activeData.Controller.ActiveListeners != null)
        {
            foreach (var item in activeData.Controller.ActiveListeners)
            {
                item.OnActiveUI(activeData.Controller);
            }
        }
    }

    /// <summary>
    /// The reverse of EnableUI: listeners hear OnDeactiveUI first, then the entry is disabled and
    /// the controller gets OnUIDeactive.
    /// </summary>
    void DisableUI(ActiveControllerData activeData)
    {
        if (activeData.Controller.ActiveListeners != null)
        {
            foreach (var item in activeData.Controller.ActiveListeners)
            {
                item.OnDeactiveUI(activeData.Controller);
            }
        }

        activeData.DisableUI();
        activeData.Controller.OnUIDeactive();
    }

    /// <summary>
    /// Runs one controller's OnUIRefresh and then each of its refresh listeners, in that order.
    /// </summary>
    void RefreshUI(ActiveControllerData activeData)
    {
        activeData.Controller.OnUIRefresh();
        if (activeData.Controller.RefreshListeners != null)
        {
            foreach (var item in activeData.Controller.RefreshListeners)
            {
                item.OnRefreshUI(activeData.Controller);
            }
        }
    }

    /// <summary>
    /// Each frame, refreshes only the controllers in the top layer, together with their refresh
    /// listeners; screens in hidden layers are not refreshed.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < UIVisible.ActiveControllers.Count; i++)
        {
            var controller = UIVisible.ActiveControllers[i].Controller;
            controller.OnUIRefresh();
            if (controller.RefreshListeners != null)
            {
                foreach (var item in controller.RefreshListeners)
                {
                    item.OnRefreshUI(controller);
                }
            }
        }
    }
    #endregion
}
