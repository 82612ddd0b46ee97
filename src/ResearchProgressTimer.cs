/*
 * Countdown for one research, plus the dialog chains that speed it up. Show stores the finish time
 * and the callback, then draws. RefreshTimer recomputes the seconds left on each call and sets
 * RunningTimer, which the owning cell or slot checks before ticking. ShowProgressDetail opens the
 * progress dialog and, from it, the skip-time dialog, while SkipResearch opens the skip-time
 * dialog directly. Both call the stored callback after a successful full skip.
 */
using System;
using UnityEngine;

public class ResearchProgressTimer : MonoBehaviour
{
    /// <summary>
    /// Id of the research in progress, set by the owning cell or slot before Show; the dialogs and
    /// server calls use it.
    /// </summary>
    public int researchId;
    public TMPro.TextMeshProUGUI timer;

    /// <summary>
    /// Finish time in server seconds, compared against ClientModel.ServerNow.
    /// </summary>
    private int _timeFinished;
    /// <summary>
    /// Invoked only after a successful full skip with cash, not when the countdown reaches 0.
    /// </summary>
    private Action _onFinished;

    /// <summary>
    /// True while time remained at the last RefreshTimer; false before the first call.
    /// </summary>
    public bool RunningTimer
    {
        get;
        private set;
    }

    public void Show(int timeFinished, Action onFinished)
    {
        this._timeFinished = timeFinished;
        this._onFinished = onFinished;
        this.RefreshTimer();
    }

    public void ShowProgressDetail()
    {
        ClientModel clientData = GameFlow.Instance.ClientModel;
        SyncMapPrimitive<int> researching = clientData.GameModel.Reseaching;
        // Nothing opens when the research is no longer running.
        if (clientData.IsResearching(this.researchId))
        {
            // The progress dialog and the level lookup take the position id, so it is derived from
            // the research id.
            int posId = DataHelper.ResearchPosIdFromResearchId(this.researchId);
            int level = GameFlow.Instance.ClientModel.ResearchLevel(posId);
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchUpgradeProgressUI>("UI/ResearchUpgradeProgressUI", delegate (ResearchUpgradeProgressUI researchProgress)
            {
                researchProgress.Show(posId, level, researching[this.researchId], delegate {
                    // Checked again when the progress dialog calls back, since the research can
                    // finish while it is open; if it has, nothing happens.
                    if (researching.Dictionary.ContainsKey(this.researchId))
                    {
                        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SkipTimeItemUI>("UI/SkipTimeItemUI", delegate (SkipTimeItemUI skiptimeUI)
                        {
                            skiptimeUI.Show(researching[this.researchId], delegate
                            {
                                // The cost is computed from the seconds left at the moment the
                                // cash skip is picked.
                                int sec = (int)(researching[this.researchId] - ClientModel.ServerNow);
                                int skipCost = DataHelper.CashToUpgradeBuilding(0, 0, 0, sec);
                                GameUI.Instance.ShowConfirmCash(TextData.getClientText(119), TextData.getClientText(159), skipCost, null, delegate (ConfirmCashUI confirmUI)
                                {
                                    GameFlow.Instance.NET_SkipResearchDelay(this.researchId, delegate (bool success)
                                    {
                                        if (success)
                                        {
                                            // The callback runs before the dialogs close, so the
                                            // owner redraws while they are still open.
                                            this._onFinished.Invoke();
                                            confirmUI.Close();
                                            researchProgress.Close();
                                            skiptimeUI.Close();
                                        }
                                    });
                                });
                            }, delegate (int itemId, int itemCount, Action usedCb) {
                                GameFlow.Instance.NET_BuyReduceCooldown(0, 0, this.researchId, 0, 0, itemId, itemCount, delegate (bool success) {
                                    if (success)
                                    {
                                        skiptimeUI.Refresh(researching[this.researchId]);
                                    }
                                    // useCb runs on both success and failure; the finish time is
                                    // refreshed only on success.
                                    usedCb.Invoke();
                                });
                            }, delegate (int shopId)
                            {
                                int cash = ShopInfo.mapInfo[shopId].Cash;
                                GameUI.Instance.ShowConfirmCash(TextData.getClientText(119), TextData.getClientText(121), cash, null, delegate (ConfirmCashUI confirmUI)
                                {
                                    // A shop purchase passes shopId and its cash price with item 0
                                    // and count 1. An item use instead passes shopId 0 and cash 0
                                    // with the item id and count.
                                    GameFlow.Instance.NET_BuyReduceCooldown(shopId, cash, this.researchId, 0, 0, 0, 1, delegate (bool success)
                                    {
                                        if (success)
                                        {
                                            skiptimeUI.Refresh(researching[this.researchId]);
                                            confirmUI.Close();
                                        }
                                    });
                                });
                            }, delegate
                            {
                                // Closing the skip-time dialog releases it; the progress dialog
                                // stays until its own close callback.
                                GameUI.Instance.ReleaseUI(skiptimeUI);
                            });
                        });
                    }
                },
                delegate
                {
                    GameUI.Instance.ReleaseUI(researchProgress);
                });
            });
        }
    }

    /// <summary>
    /// Opens the same skip-time dialog as ShowProgressDetail, directly and without the progress
    /// dialog; a successful cash skip closes only the confirm and skip-time dialogs.
    /// </summary>
    public void SkipResearch()
    {
        ClientModel clientData = GameFlow.Instance.ClientModel;
        SyncMapPrimitive<int> researchingData = clientData.GameModel.Reseaching;
        if (clientData.IsResearching(this.researchId))
        {
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SkipTimeItemUI>("UI/SkipTimeItemUI", delegate (SkipTimeItemUI skiptimeUI)
            {
                skiptimeUI.Show(researchingData[this.researchId], delegate
                {
                    int sec = (int)(researchingData[this.researchId] - ClientModel.ServerNow);
                    int skipCost = DataHelper.CashToUpgradeBuilding(0, 0, 0, sec);
                    GameUI.Instance.ShowConfirmCash(TextData.getClientText(119), TextData.getClientText(159), skipCost, null, delegate (ConfirmCashUI confirmUI)
                    {
                        GameFlow.Instance.NET_SkipResearchDelay(this.researchId, delegate (bool success)
                        {
                            if (success)
                            {
                                this._onFinished.Invoke();
                                confirmUI.Close();
                                skiptimeUI.Close();
                            }
                        });
                    });
                }, delegate (int itemId, int itemCount, Action useCb) {
                    GameFlow.Instance.NET_BuyReduceCooldown(0, 0, this.researchId, 0, 0, itemId, itemCount, delegate (bool success) {
                        if (success)
                        {
                            skiptimeUI.Refresh(researchingData[this.researchId]);
                        }
                        useCb.Invoke();
                    });
                }, delegate (int shopId)
                {
                    int cash = ShopInfo.mapInfo[shopId].Cash;
                    GameUI.Instance.ShowConfirmCash(TextData.getClientText(119), TextData.getClientText(121), cash, null, delegate (ConfirmCashUI confirmUI)
                    {
                        GameFlow.Instance.NET_BuyReduceCooldown(shopId, cash, this.researchId, 0, 0, 0, 1, delegate (bool success)
                        {
                            if (success)
                            {
                                skiptimeUI.Refresh(researchingData[this.researchId]);
                                confirmUI.Close();
                            }
                        });
                    });
                }, delegate
                {
                    GameUI.Instance.ReleaseUI(skiptimeUI);
                });
            });
        }
    }

    public void RefreshTimer()
    {
        // Seconds left, e.g. a finish time of 1000 at ServerNow 940 gives 60. At 0 or less
        // RunningTimer turns false and the label keeps its last text.
        int leftTime = (int)(this._timeFinished - ClientModel.ServerNow);
        this.RunningTimer = leftTime > 0;
        if (this.RunningTimer)
        {
            this.timer.text = UIHelper.RunningTimer(leftTime);
        }
    }
}
