/*
 * Drives a jackpot dialog: it shows the ticket and refresh prices, a fourteen-slot reward board, a
 * big-cash counter and a countdown to the next refresh, and it plays a spin animation for single
 * draws. A single draw sends a network request and, on success, runs the PlayResult coroutine,
 * which moves a highlight around the board, lifts a copy of the won reward, and then calls
 * Refresh. Refresh rebuilds every display from the client model's jackpot data and records its
 * version. OnUIRefresh polls each tick for a new second, a changed version or changed big cash.
 * The showingResult flag blocks new draws and version-driven rebuilds while a spin plays.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class JackpotUI : UIController {
    public TextMeshProUGUI luckyx1Price;
    public TextMeshProUGUI luckyx10Price;
    public TextMeshProUGUI nextRefreshTimer;
    public TextMeshProUGUI refreshCash;
    public GameObject objFreeTickets;
    public GameObject objRewardBigCash;
    public GiftItemCell[] rewardGifts;
    public GameObject objLockOverlay;

    public GameObject[] overlayBorders;
    public TweenFunc.TweenType tweenType;
    public NumberRun numberRun;
    public CanvasGroup tetflowerEffect;

    JackpotModel jackpotData;
    /// <summary>
    /// Version of the jackpot data at the last Refresh; OnUIRefresh rebuilds when the live version
    /// differs.
    /// </summary>
    int versionJackpot;

    HeroModel heroReward;
    /// <summary>
    /// Whole seconds of Time.time at the last timer redraw, so the countdown text is rebuilt once
    /// per second rather than every tick.
    /// </summary>
    int preSec;

    int bigCash;
    bool showingResult;
    /// <summary>
    /// Board slot where the last spin stopped; the next spin starts from here and keeps running
    /// from this spot.
    /// </summary>
    int currentSelectedIdx;

    DialogAnim dialogAnim;
    bool initialized;

    public void Show(System.Action onClose) {
        // Refresh runs before initialized is set, so during the first Show RefreshBigCash passes
        // false to numberRun.SetValue.
        dialogAnim.PlayShow(onClose);
        Refresh();
        initialized = true;
    }

    public void Luckyx1() {
        if (showingResult) return;

        var price = GameFlow.Instance.ClientModel.GetPrice(9);
        // Costs nothing while free tickets remain. The lock and flag are only set once the
        // response arrives, and a failed or null response clears them again.
        GameFlow.Instance.NET_Jackpot(9, jackpotData.FreeTickets > 0 ? 0 : price, response => {
            showingResult = true;
            objLockOverlay.SetActive(true);
            if (response != null && response.Success) {
                StartCoroutine(PlayResult(response.Index, response.Reward));
            }
            else {
                objLockOverlay.SetActive(false);
                showingResult = false;
            }
        });
    }

    public void Luckyx10() {
        if (showingResult) return;

        var price = GameFlow.Instance.ClientModel.GetPrice(10);
        // No spin animation for this draw: the flag and lock are cleared and the rewards go
        // straight to the multi-reward popup.
        GameFlow.Instance.NET_Jackpot(10, price, response => {
            showingResult = false;
            objLockOverlay.SetActive(false);
            if (response != null && response.Success) {
                GameUI.Instance.ShowRewardsMulti(response.Reward);
                Refresh();
            }
        });
    }

    public void ShowHeroReward() {
        StartCoroutine(ShowHeroDetail(heroReward));
    }

    void Refresh() {
        objLockOverlay.SetActive(false);

        var clientModel = GameFlow.Instance.ClientModel;

        jackpotData = clientModel.Activity.Jackpot;
        versionJackpot = jackpotData.Version;

        objFreeTickets.SetActive(jackpotData.FreeTickets > 0);
        luckyx1Price.gameObject.SetActive(jackpotData.FreeTickets == 0);
        if (jackpotData.FreeTickets == 0) {
            int luckyx1Cost = clientModel.GetPrice(9);
            luckyx1Price.text = luckyx1Cost.ToString();
        }

        int luckyx10Cost = clientModel.GetPrice(10);
        luckyx10Price.text = luckyx10Cost.ToString();

        int refreshCashCost = clientModel.GetPrice(11);
        refreshCash.text = refreshCashCost.ToString();

        RefreshBigCash();
        RefreshTimer();

        // Each slot shows only the first entry of the first non-empty category, checked in the
        // order resources, gems, items, equipments, heroes. Rewards must have at least as many
        // entries as rewardGifts.
        var rewards = clientModel.Activity.Jackpot.Rewards;
        for (int i = 0; i < rewardGifts.Length; i++) {
            var gift = rewards[i];
            if (gift.Resources.Dictionary.Count > 0) {
                ResourceCell[] resources = new ResourceCell[1];
                gift.Resources.Dictionary.Values.CopyTo(resources, 0);
                rewardGifts[i].ShowGift(resources[0]);
            }
            else if (gift.Gems.Dictionary.Count > 0) {
                GemCell[] gems = new GemCell[1];
                gift.Gems.Dictionary.Values.CopyTo(gems, 0);
                rewardGifts[i].ShowGift(gems[0]);
            }
            else if (gift.Items.Dictionary.Count > 0) {
                ItemCell[] items = new ItemCell[1];
                gift.Items.Dictionary.Values.CopyTo(items, 0);
                rewardGifts[i].ShowGift(items[0]);
            }
            else if (gift.Equipments.Dictionary.Count > 0) {
                Equipment[] equipments = new Equipment[1];
                gift.Equipments.Dictionary.Values.CopyTo(equipments, 0);
                rewardGifts[i].ShowGift(equipments[0]);
            }
            else if (gift.ListHeroes.Dictionary.Count > 0) {
                HeroModel[] heroes = new HeroModel[1];
                gift.ListHeroes.Dictionary.Values.CopyTo(heroes, 0);
                rewardGifts[i].ShowGift(heroes[0]);
                // Several hero slots would each overwrite this, so ShowHeroReward opens the last
                // one in slot order.
                heroReward = heroes[0];
            }
        }
    }

    public void RefreshRewards() {
        int refreshCashCost = GameFlow.Instance.ClientModel.GetPrice(11);
        GameFlow.Instance.NET_RefreshJackpot(refreshCashCost, success => {
            if (success)
                Refresh();
        });
    }

    IEnumerator ShowHeroDetail(HeroModel hero) {
        GameUI.Instance.CheckAndLoadUI("UI/HeroDetailUI", true);
        // Waits one frame at a time until the detail UI finishes loading, then loads the hero
        // image before the dialog opens.
        while (!GameUI.Instance.IsUILoaded("UI/HeroDetailUI", true)) {
            yield return null;
        }

        var detailUI = GameUI.Instance.GetLoadedUI("UI/HeroDetailUI").GetComponent<HeroDetailUI>();
        yield return StartCoroutine(detailUI.detailContentHero.SetHeroImage(hero.Id));

        List<HeroModel> listHeroes = new List<HeroModel>();
        listHeroes.Add(hero);
        var kingdomId = hero.HeroInfo.Kingdom;
        // Castle name comes from the capital of the hero's kingdom, looked up through two static
        // info maps.
        string castleName = CastleInfo.mapInfo[KingdomInfo.mapInfo[kingdomId].Capital].Name;
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroDetailUI>(
            "UI/HeroDetailUI", heroDetailUI => {
                heroDetailUI.ShowHero(listHeroes, 0, 0, GameFlow.Instance.ClientModel.GameModel.Glory,
                    GameFlow.Instance.ClientModel.GameModel.PeakLevel, castleName, true, null,
                    () => {
                        GameUI.Instance.ReleaseUI(heroDetailUI);
                    });
            }
        );
    }

    IEnumerator PlayResult(int index, GiftPack gift) {
        // 1000 marks the big-cash result, which uses the last slot, 13.
        if (index == 1000)
            index = 13;

        // Lap count: the rest of this lap plus one full lap plus the target. The offset always
        // ends on the target, for example current 3 and index 5 give 11 + 14 + 5 = 30, and (30 +
        // 3) % 14 = 5.
        int count = 14 - currentSelectedIdx;
        count += 14;
        count += index;

        var action = new ActionEaseInverval {
            duration = 3,
            tweenType = tweenType
        };

        int runningIdx = 0;
        int prevIdx = currentSelectedIdx;
        while (!action.IsFinished) {
            var f = action.Step(Time.deltaTime);
            // The eased fraction maps to a step count, wrapped to the fourteen borders. Each frame
            // the current border is turned on and the previous one off when it changes.
            runningIdx = ((int)Mathf.Lerp(0, count, f) + currentSelectedIdx) % 14;
            overlayBorders[runningIdx].SetActive(true);
            if (prevIdx != runningIdx) {
                overlayBorders[prevIdx].SetActive(false);
                prevIdx = runningIdx;
            }

            yield return null;
        }

        currentSelectedIdx = runningIdx;
        yield return new WaitForSeconds(0.5f);

        var border = overlayBorders[index];

        // Blinks the winning border five times, off and on for 0.1 s each, about one second in
        // total.
        int c = 0;
        while (true) {
            border.SetActive(false);
            yield return new WaitForSeconds(0.1f);

            border.SetActive(true);
            yield return new WaitForSeconds(0.1f);

            c++;
            if (c >= 5) {
                break;
            }
        }

        // A copy of the won cell is placed under the same parent as the gift cells, keeping local
        // layout, then fades out while rising 90 units over 0.75 s before it is destroyed.
        var objReward = Instantiate(index == 13 ? objRewardBigCash : rewardGifts[index].gameObject);
        objReward.transform.SetParent(rewardGifts[0].transform.parent, false);

        var alphaGroup = objReward.AddComponent<CanvasGroup>();
        var rectTrans = objReward.transform as RectTransform;

        action = new ActionEaseInverval {
            duration = 0.75f,
            tweenType = TweenFunc.TweenType.Cubic_EaseOut
        };

        var posFrom = rectTrans.anchoredPosition;
        var posTo = posFrom + new Vector2(0, 90f);

        while (!action.IsFinished) {
            var f = action.Step(Time.deltaTime);
            alphaGroup.alpha = Mathf.Lerp(1f, 0f, f);

            var pos = Vector2.Lerp(posFrom, posTo, f);

            rectTrans.anchoredPosition = pos;

            yield return null;
        }

        objReward.SetActive(false);
        Destroy(objReward);
        border.SetActive(false);

        // The flower burst at the winning slot plays only while that event is active. It holds for
        // 0.5 s and then fades over 0.75 s.
        if (!GameFlow.Instance.ClientModel.IsEventDeactived((int)EVENT.RESCUE_IN_TETFLOWER)) {
            tetflowerEffect.transform.position = (index == 13 ? objRewardBigCash.transform : rewardGifts[index].transform).position;
            tetflowerEffect.gameObject.SetActive(true);
            tetflowerEffect.alpha = 1;
            yield return new WaitForSeconds(0.5f);

            action = new ActionEaseInverval {
                duration = 0.75f,
                tweenType = TweenFunc.TweenType.Cubic_EaseOut
            };

            while (!action.IsFinished) {
                var f = action.Step(Time.deltaTime);
                tetflowerEffect.alpha = Mathf.Lerp(1f, 0f, f);

                yield return null;
            }

            tetflowerEffect.gameObject.SetActive(false);
        }

        yield return null;

        // Refresh runs first and showingResult is cleared after it, so a version change found in
        // OnUIRefresh cannot rebuild the board mid-spin.
        Refresh();
        showingResult = false;
    }

    void RefreshTimer() {
        preSec = (int)Time.time;

        // Seconds left until NextRefreshAt on the server clock; a past time shows zero instead of
        // a negative timer.
        int seconds = (int)(jackpotData.NextRefreshAt - ClientModel.ServerNow);
        if (seconds < 0)
            seconds = 0;
        nextRefreshTimer.text = UIHelper.RunningTimer(seconds);
    }

    void RefreshBigCash() {
        bigCash = GameFlow.Instance.ClientModel.BigJackpotCash;
        numberRun.SetValue(bigCash, initialized);
    }

    void Awake() {
        dialogAnim = GetComponent<DialogAnim>();
    }

    public override void OnUIRefresh() {
        int sec = (int)Time.time;
        if (sec != preSec) {
            RefreshTimer();
        }

        if (!showingResult) {
            // Skipped during a spin because PlayResult calls Refresh itself when it finishes.
            if (versionJackpot != jackpotData.Version) {
                Refresh();
            }
        }

        // Compares against the cached bigCash so the counter only updates when the model value
        // changes.
        if (bigCash != GameFlow.Instance.ClientModel.BigJackpotCash)
            RefreshBigCash();
    }
}
