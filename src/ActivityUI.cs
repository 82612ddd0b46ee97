/*
 * Shows a dialog that lets the player scroll between activity cards and open the guild war,
 * ThanhDam war, arena or Coloa war screens. OnUIStart must run first: it turns on the lock overlay
 * of each card whose feature is locked and works out how far the content strip may scroll. Next
 * and Prev pick a neighbouring card, wrapping at either end, and start the AnimFocusActivity
 * coroutine. While that coroutine runs, isPlayingFocus blocks further moves. Each entry method
 * checks the feature lock, fetches data from the server, and opens its screen only when the fetch
 * succeeds.
 */
using System.Collections;
using UnityEngine;

public class ActivityUI : UIController
{
    /// <summary>
    /// Each card's lock overlay, indexed by ActivityLockedEnum.ACTIVITY; the overlay's parent is
    /// the card that focusing scrolls to.
    /// </summary>
    public GameObject[] objLockedActivities;
    public RectTransform viewportRect;
    public RectTransform contentRect;
    
    /// <summary>
    /// The furthest the content may be shifted either way on X; derived in OnUIStart.
    /// </summary>
    private float contentMarginX;
    private float contentMarginY;
    /// <summary>
    /// Index of the focused card; it starts at 1 in OnUIStart.
    /// </summary>
    private int activityIdx;
    private bool isPlayingFocus;

    /// <summary>
    /// Taken from the same GameObject in Awake; ShowActivity and Close depend on it.
    /// </summary>
    private DialogAnim dialogAnim;

    public void ShowActivity(System.Action onClose)
    {
        this.dialogAnim.ShowInstantlyAndHideNoAnim(onClose);
    }

    public void Next()
    {
        // A new move is ignored until the current scroll finishes, so activityIdx and the content
        // position stay in step.
        if (this.isPlayingFocus) return;
        var next = this.activityIdx + 1;
        // Wraps to the first card; with 4 cards, index 3 moves to 0.
        if(next == this.objLockedActivities.Length)
        {
            next = 0;
        }
        StartCoroutine(this.AnimFocusActivity(next));
    }

    public void Prev()
    {
        if (this.isPlayingFocus) return;
        var prev = this.activityIdx - 1;
        // Wraps to the last card; with 4 cards, index 0 moves to 3.
        if (prev == -1)
        {
            prev = this.objLockedActivities.Length - 1;
        }
        StartCoroutine(this.AnimFocusActivity(prev));
    }

    public void GuildWar()
    {
        var client = GameFlow.Instance.ClientModel;

        // A locked feature shows a message and makes no network call.
        if (client.IsGameFeatureLocked((int)GameFeatureLevel.GameFeatureEnum.GUILD_WAR))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(158), null);
            return;
        }
        
        GameFlow.Instance.NET_FetchGuildWarRooms(0, 7, (response) =>
        {
            // A failed fetch opens nothing and shows nothing.
            if (response.Success)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarRoomUI>("UI/GuildWarRoomUI", (roomUI) => {
                    roomUI.Show(response.ListRoom.OriginalValues, response.BoardSize, () =>
                    {
                        GameUI.Instance.ReleaseUI(roomUI);
                    });
                });
            }
        });
    }
    
    public void ThanhDamWar()
    {
        var client = GameFlow.Instance.ClientModel;

        if (client.IsGameFeatureLocked((int)GameFeatureLevel.GameFeatureEnum.TDC))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(158), null);
            return;
        }
        
        GameFlow.Instance.NET_TDCFetchRooms((response) =>
        {
            if (response.Success)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ThanhDamWarUI>("UI/ThanhDamWarUI", (registerUI) =>
                {
                    registerUI.Show(() =>
                    {
                        GameUI.Instance.ReleaseUI(registerUI);
                    });
                });
            }
        });
    }
    
    public void Arena()
    {
        var client = GameFlow.Instance.ClientModel;
        
        if (client.IsGameFeatureLocked((int)GameFeatureLevel.GameFeatureEnum.ARENA))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(158), null);
            return;
        }
        
        // The callback only reports success; the closing handler also calls NET_ListenGuildSync
        // before it releases the screen.
        GameFlow.Instance.NET_FetchArena(0, (success) =>
        {
            if (success)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ArenaUI>("UI/ArenaUI", (arenaUI) =>
                {
                    arenaUI.Show(() =>
                    {
                        GameFlow.Instance.NET_ListenGuildSync(3, false);
                        GameUI.Instance.ReleaseUI(arenaUI);
                    });
                });
            }
        }, init: true);
    }
    
    public void ColoaWar()
    {
        var client = GameFlow.Instance.ClientModel;
        
        if (client.IsGameFeatureLocked((int)GameFeatureLevel.GameFeatureEnum.CO_LOA))
        {
            GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(158), null);
            return;
        }
        
        GameFlow.Instance.NET_COLOA_FetchRegisteredData((success) =>
        {
            if (success)
            {
                GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ColoaWarRegisterUI>("UI/ColoaWarRegisterUI", (registerUI) =>
                {
                    registerUI.Show(() =>
                    {
                        GameFlow.Instance.NET_ListenGuildSync(5, false);
                        GameUI.Instance.ReleaseUI(registerUI);
                    });
                });
            }
        });
    }

    public override void OnUIStart()
    {
        var client = GameFlow.Instance.ClientModel;
        // Each overlay is shown exactly when its feature is locked, matching the checks in the
        // entry methods.
        this.objLockedActivities[(int)ActivityLockedEnum.ACTIVITY.COLOAWAR].SetActive(client.IsGameFeatureLocked((int)GameFeatureLevel.GameFeatureEnum.CO_LOA));
        this.objLockedActivities[(int)ActivityLockedEnum.ACTIVITY.THANHDAMWAR].SetActive(client.IsGameFeatureLocked((int)GameFeatureLevel.GameFeatureEnum.TDC));
        this.objLockedActivities[(int)ActivityLockedEnum.ACTIVITY.ARENA].SetActive(client.IsGameFeatureLocked((int)GameFeatureLevel.GameFeatureEnum.ARENA));
        this.objLockedActivities[(int)ActivityLockedEnum.ACTIVITY.GUILDWAR].SetActive(client.IsGameFeatureLocked((int)GameFeatureLevel.GameFeatureEnum.GUILD_WAR));
        
        // Half the width the content overhangs the viewport: content 3000 and viewport 1000 give
        // 1000, so X is clamped to [-1000, 1000]. A Y margin of 0 keeps the strip fixed
        // vertically.
        this.contentMarginX = 0.5f * (this.contentRect.rect.width - this.viewportRect.rect.width);
        this.contentMarginY = 0;
        this.activityIdx = 1;
    }

    IEnumerator AnimFocusActivity(int idx)
    {
        this.isPlayingFocus = true;
        this.activityIdx = idx;
        var rect = this.objLockedActivities[idx].transform.parent as RectTransform;
        // Moving the content by the negative of the card's anchored position brings that card to
        // the content origin.
        var x = -rect.anchoredPosition.x;
        var y = -rect.anchoredPosition.y;
        x = Mathf.Clamp(x, -this.contentMarginX, this.contentMarginX);
        y = Mathf.Clamp(y, -this.contentMarginY, this.contentMarginY);

        float dx = x - this.contentRect.anchoredPosition.x;
        float dy = y - this.contentRect.anchoredPosition.y;

        var dir = new Vector2(dx,dy);
        // The duration scales with distance at 1000 units per second, then is clamped: 800 units
        // gives 0.8 and becomes 1.0 s; 2000 gives 2 and becomes 1.5 s.
        var duration = dir.magnitude / 1000;
        duration = Mathf.Clamp(duration, 1.0f, 1.5f);

        ActionEaseInverval ease = new ActionEaseInverval();
        ease.duration = duration;
        ease.tweenType = TweenFunc.TweenType.Cubic_EaseInOut;

        var action = ease;

        var pos = this.contentRect.anchoredPosition;
        var des = Vector2.zero;

        while (!action.IsFinished)
        {
            var dt = Time.deltaTime;
            // f is the eased fraction of the move, so each frame's position is measured from the
            // start position, not added to the last frame's.
            var f = action.Step(dt);
            des.x = pos.x + f * dir.x;
            des.y = pos.y + f * dir.y;
            this.contentRect.anchoredPosition = des;
            yield return null;
        }

        // Snaps to the exact clamped target once the ease finishes, so any frame-step remainder is
        // removed.
        des = new Vector2(x, y);
        this.contentRect.anchoredPosition = des;

        this.isPlayingFocus = false;
    }

    public void Close()
    {
        this.dialogAnim.Close();
    }
    
    void Awake()
    {
        this.dialogAnim = GetComponent<DialogAnim>();
    }
}
