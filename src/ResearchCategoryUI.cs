/*
 * One research category page. RefreshCells draws every cell with its level and, when a level is in
 * progress, a countdown, and it stores the research map versions it drew from. OnSwitch and
 * OnRefreshUI compare those versions with the model and redraw only on a change; OnRefreshUI also
 * ticks each cell's timer once per second. ShowCellDetail opens either the progress dialog chain
 * for a running research or the detail dialog that starts the next level, and both redraw the
 * cells after a successful server call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResearchCategoryUI : UIGroup, IRefreshUIListener
{
    /// <summary>
    /// Category number, sent with NET_Research and used by each cell to build its icon name.
    /// </summary>
    public int type;
    public ResearchCell[] allCells;

    /// <summary>
    /// Versions of the researching and researched maps as of the last RefreshCells; Clean sets them
    /// to 0.
    /// </summary>
    private int versionResearching;
    /// <summary>
    /// Whole second of Time.time at the last timer tick, so timers tick at most once per second.
    /// </summary>
    private int prevSec;
    private int versionResearched;

    public void Clean()
    {
        this.versionResearching = 0;
        this.versionResearched = 0;
    }

    public void ShowCellDetail(ResearchCell cell)
    {
        int level = GameFlow.Instance.ClientModel.ResearchLevel(cell.cellId);
        // A negative level opens no dialog.
        if (level < 0)
        {
            return;
        }
        GameModel gameModel = GameFlow.Instance.ClientModel.GameModel;
        SyncMapPrimitive<int> researching = gameModel.Reseaching;
        int researchingId = GameFlow.Instance.ClientModel.ResearchingId(cell.cellId);
        if (researchingId > 0)
        {
            // show progress
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchUpgradeProgressUI>("UI/ResearchUpgradeProgressUI", delegate (ResearchUpgradeProgressUI researchProgress)
            {
                researchProgress.Show(cell.cellId, level, researching[researchingId], delegate {
                    // When the progress dialog calls back and the research is still running, the
                    // skip-time dialog opens. If it has finished in the meantime, the cells redraw
                    // and the progress dialog closes.
                    if (GameFlow.Instance.ClientModel.IsResearching(researchingId))
                    {
                        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SkipTimeItemUI>("UI/SkipTimeItemUI", delegate (SkipTimeItemUI skiptimeUI)
                        {
                            // The skip-time dialog gets four callbacks in order: skip all
                            // remaining time for cash, reduce the time with an item id and count,
                            // buy by shop id, and release on close.
                            skiptimeUI.Show(researching[researchingId], delegate
                            {
                                // The cost comes from the seconds left when the cash skip is
                                // picked, not when the dialog opened.
                                int sec = (int)(researching[researchingId] - ClientModel.ServerNow);
                                int skipCost = DataHelper.CashToUpgradeBuilding(0, 0, 0, sec);
                                GameUI.Instance.ShowConfirmCash(TextData.getClientText(119), TextData.getClientText(159), skipCost, null, delegate (ConfirmCashUI confirmUI)
                                {
                                    GameFlow.Instance.NET_SkipResearchDelay(researchingId, delegate (bool success)
                                    {
                                        if (success)
                                        {
                                            // On success all three dialogs close and the cells
                                            // redraw; on failure they stay open.
                                            this.RefreshCells();
                                            confirmUI.Close();
                                            skiptimeUI.Close();
                                            researchProgress.Close();
                                        }
                                    });
                                });
                            }, delegate (int itemId, int itemCount, Action usedCb) {
                                GameFlow.Instance.NET_BuyReduceCooldown(0, 0, researchingId, 0, 0, itemId, itemCount, delegate (bool success) {
                                    if (success)
                                    {
                                        skiptimeUI.Refresh(researching[researchingId]);
                                    }
                                    // usedCb runs whether or not the server call succeeded; the
                                    // dialog's finish time is refreshed only on success.
                                    usedCb.Invoke();
                                });
                            }, delegate (int shopId)
                            {
                                int cash = ShopInfo.mapInfo[shopId].Cash;
                                GameUI.Instance.ShowConfirmCash(TextData.getClientText(119), TextData.getClientText(121), cash, null, delegate (ConfirmCashUI confirmUI)
                                {
                                    GameFlow.Instance.NET_BuyReduceCooldown(shopId, cash, researchingId, 0, 0, 0, 1, delegate (bool success)
                                    {
                                        if (success)
                                        {
                                            skiptimeUI.Refresh(researching[researchingId]);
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
                    else
                    {
                        this.RefreshCells();
                        researchProgress.Close();
                    }
                },
                delegate
                {
                    GameUI.Instance.ReleaseUI(researchProgress);
                });
            });
        }
        else
        {
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchUpgradeDetailUI>("UI/ResearchUpgradeDetailUI", delegate (ResearchUpgradeDetailUI researchDetail)
            {
                researchDetail.Show(cell.cellId, level, delegate (int cash)
                {
                    // Child lists one research id per level, so Child[level] is the next level;
                    // with 2 levels done, Child[2] is sent.
                    GameFlow.Instance.NET_Research(this.type, cell.cellId, ResearchPosInfo.mapInfo[cell.cellId].Child[level], cash, delegate (bool success)
                    {
                        if (success)
                        {
                            this.RefreshCells();
                            researchDetail.Close();
                        }
                    });
                }, delegate
                {
                    GameUI.Instance.ReleaseUI(researchDetail);
                });
            });
        }
    }

    void RefreshCells()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        GameModel gameModel = clientModel.GameModel;
        SyncMapPrimitive<int> researching = gameModel.Reseaching;
        this.versionResearching = researching.Version;
        this.versionResearched = gameModel.Researched.Version;
        // Each cell takes the first child research found running. With none, the cell is drawn
        // with 0 and no callback, which hides its timer.
        for (int i = 0; i < this.allCells.Length; i++)
        {
            int researchedLevel = clientModel.ResearchLevel(this.allCells[i].cellId);
            ResearchPosInfo map = ResearchPosInfo.mapInfo[this.allCells[i].cellId];
            int researchingId = 0;
            foreach (int researchPosId in map.Child)
            {
                if (clientModel.IsResearching(researchPosId))
                {
                    researchingId = researchPosId;
                    break;
                }
            }
            if (researchingId > 0)
            {
                // Passed to the cell's timer, which invokes it after a successful cash skip; it
                // redraws the whole category.
                this.allCells[i].ShowCell(this.type, researchedLevel, researching[researchingId], () => {
                    this.RefreshCells();
                });
            }
            else
            {
                this.allCells[i].ShowCell(this.type, researchedLevel, 0, null);
            }
        }
        // Resets the tick second so OnRefreshUI doesn't tick the timers again in the same second.
        this.prevSec = (int)Time.time;
    }

    protected override void OnSwitch(bool active)
    {
        // Evaluates as (active and the researching version changed) or the researched version
        // changed.
        if (active && this.versionResearching != GameFlow.Instance.ClientModel.GameModel.Reseaching.Version ||
        this.versionResearched != GameFlow.Instance.ClientModel.GameModel.Researched.Version)
        {
            this.RefreshCells();
        }
    }

    public void OnRefreshUI(UIController controller)
    {
        if (this.versionResearching != GameFlow.Instance.ClientModel.GameModel.Reseaching.Version ||
        this.versionResearched != GameFlow.Instance.ClientModel.GameModel.Researched.Version)
        {
            this.RefreshCells();
        }

        // Time.time is truncated to whole seconds, and the timers tick once when it changes, e.g.
        // from 12.9 to 13.0.
        int sec = (int)Time.time;
        if (sec != this.prevSec)
        {
            this.prevSec = sec;
            for (int i = 0; i < this.allCells.Length; i++)
            {
                this.allCells[i].RefreshTimer();
            }
        }
    }
}
