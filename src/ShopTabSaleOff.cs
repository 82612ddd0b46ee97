/*
 * Shows three sale-off groups and keeps each one in step with the version number of its model:
 * group 0 uses the hourly sale-off, group 1 the daily and group 2 the weekly. Each group remembers
 * the version it last drew. Refresh draws groups that have never been drawn or whose version
 * changed. CheckRefresh only redraws groups that were already drawn once. Purchases go through
 * shopUI.BuySaleOff with the same group index, and only a successful purchase redraws that group.
 * Each group is passed this object, which answers the price and sold-state lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopTabSaleOff : UIGroup, IRefreshUIListener, SaleOffGroupPrice
{
    public ShopSaleOffGroup groupTimeLimit;
    public ShopSaleOffGroup groupDaily;
    public ShopSaleOffGroup groupWeekly;
    public ShopUI shopUI;

    /// <summary>
    /// Last model version drawn for each group; 0 means the group has not been drawn since creation
    /// or since Clean.
    /// </summary>
    private int versionHourly;
    private int versionDaily;
    private int versionWeekly;
    /// <summary>
    /// Whole second of Time.time at the last timer update, so the three countdowns are redrawn at
    /// most once per second.
    /// </summary>
    private int preSec;

    /// <summary>
    /// Resetting the versions to 0 makes the next Refresh redraw all three groups, whatever the
    /// model versions are.
    /// </summary>
    public void Clean()
    {
        this.versionHourly = 0;
        this.versionDaily = 0;
        this.versionWeekly = 0;
    }

    /// <summary>
    /// The index is the slot within the hourly group, passed to ShopUI.BuySaleOff as group 0, which
    /// looks up both the id and the price by it.
    /// </summary>
    public void SelectSaleOffCellTimeLimit(int index)
    {
        shopUI.BuySaleOff(0, index, (success) =>
        {
            if (success)
            {
                this.RefreshHourly();
            }
        });
    }

    public void SelectSaleOffCellDaily(int index)
    {
        shopUI.BuySaleOff(1, index, (success) =>
        {
            if (success)
            {
                this.RefreshDaily();
            }
        });
    }

    public void SelectSaleOffCellWeekly(int index)
    {
        shopUI.BuySaleOff(2, index, (success) =>
        {
            if (success)
            {
                this.RefreshWeekly();
            }
        });
    }

    public void Refresh()
    {
        ActivityModel activityModel = GameFlow.Instance.ClientModel.Activity;
        // Redraws a group when it has not been drawn yet (version 0) or when the model version has
        // changed since it was last drawn.
        if (this.versionHourly == 0 || this.versionHourly != activityModel.HourlySaleOff.Version)
        {
            this.RefreshHourly();
        }
        if (this.versionDaily == 0 || this.versionDaily != activityModel.DailySaleOff.Version)
        {
            this.RefreshDaily();
        }
        if (this.versionWeekly == 0 || this.versionWeekly != activityModel.WeeklySaleOff.Version)
        {
            this.RefreshWeekly();
        }
    }

    /// <summary>
    /// Unlike Refresh, this skips groups still at version 0, so the first draw of a group only
    /// happens through Refresh, which ShopUI calls when the tab is selected.
    /// </summary>
    private void CheckRefresh()
    {
        ActivityModel activityModel = GameFlow.Instance.ClientModel.Activity;
        if (this.versionHourly > 0 && this.versionHourly != activityModel.HourlySaleOff.Version)
        {
            this.RefreshHourly();
        }
        if (this.versionDaily > 0 && this.versionDaily != activityModel.DailySaleOff.Version)
        {
            this.RefreshDaily();
        }
        if (this.versionWeekly > 0 && this.versionWeekly != activityModel.WeeklySaleOff.Version)
        {
            this.RefreshWeekly();
        }
    }

    private void RefreshHourly()
    {
        ActivityModel activityModel = GameFlow.Instance.ClientModel.Activity;
        // The version is stored before redrawing, so that CheckRefresh then treats the group as
        // current; the hourly group draws from SaleOffListIds, while daily and weekly draw from
        // SaleOffList.
        this.versionHourly = activityModel.HourlySaleOff.Version;
        this.groupTimeLimit.Refresh(activityModel.HourlySaleOff.NextRefreshAt, activityModel.HourlySaleOff.SaleOffListIds.OriginalValues, this);
    }

    private void RefreshDaily()
    {
        ActivityModel activityModel = GameFlow.Instance.ClientModel.Activity;
        this.versionDaily = activityModel.DailySaleOff.Version;
        this.groupDaily.Refresh(activityModel.DailySaleOff.NextRefreshAt, activityModel.DailySaleOff.SaleOffList.OriginalValues, this);
    }

    private void RefreshWeekly()
    {
        ActivityModel activityModel = GameFlow.Instance.ClientModel.Activity;
        this.versionWeekly = activityModel.WeeklySaleOff.Version;
        this.groupWeekly.Refresh(activityModel.WeeklySaleOff.NextRefreshAt, activityModel.WeeklySaleOff.SaleOffList.OriginalValues, this);
    }

    protected override void OnSwitch(bool active)
    {
        if (active)
        {
            this.CheckRefresh();
        }
    }

    /// <summary>
    /// Runs on every UI refresh while registered: at Time.time 4.2 and 4.9 both casts give 4, so
    /// the timers update once; 5.0 triggers the next update. The version check runs on every call.
    /// </summary>
    public void OnRefreshUI(UIController controller)
    {
        int num = (int)Time.time;
        if (num != this.preSec)
        {
            this.preSec = num;
            this.groupTimeLimit.RefreshTimer();
            this.groupDaily.RefreshTimer();
            this.groupWeekly.RefreshTimer();
        }
        this.CheckRefresh();
    }

    /// <summary>
    /// Only the hourly group (0) has per-slot prices in the model; every other group returns 0.
    /// </summary>
    public int SaleOffPrice(int group, int index)
    {
        if (group == 0) {
            ActivityModel activityModel = GameFlow.Instance.ClientModel.Activity;
            return activityModel.HourlySaleOff.SaleOffListPrices[index];
        }

        return 0;
    }

    /// <summary>
    /// saleId is a sale id, not a slot index; the group number chooses which bought list is
    /// searched.
    /// </summary>
    public bool IsSaleOffSold(int group, int saleId)
    {
        ActivityModel activityModel = GameFlow.Instance.ClientModel.Activity;
        List<int> boughtList = null;
        switch (group)
        {
            case 0:
                boughtList = activityModel.HourlySaleOff.BoughtList.OriginalValues;
                break;

            case 1:
                boughtList = activityModel.DailySaleOff.BoughtList.OriginalValues;
                break;

            case 2:
                boughtList = activityModel.WeeklySaleOff.BoughtList.OriginalValues;
                break;
        }

        return boughtList.Contains(saleId);
    }
}
