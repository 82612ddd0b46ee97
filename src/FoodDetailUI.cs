/*
 * A food summary tab that totals warehouse capacity, safe capacity and hourly output over all
 * occupied castles. It projects current food forward to server time and lists castles two per row.
 * The castle list is built and sorted on the first activation, and cell indices point into it, so
 * ShowCastleFarm resolves a tapped cell by that same order. Clean sets the list to null.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FoodDetailUI : UIGroup, ITableViewDataSource
{
    public void Clean()
    {
        occupiedCastles = null;
    }

    public void BuyFoodShop()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ShopUI>("UI/ShopUI", delegate (ShopUI shopUI)
        {
            shopUI.ShowTabResources(delegate ()
            {
                GameUI.Instance.ReleaseUI(shopUI);
            });
        });
    }

    /// <summary>
    /// cell.Index is the position in occupiedCastles; building slot 2 is opened in the farm UI.
    /// </summary>
    public void ShowCastleFarm(FoodCastleCell cell)
    {
        CastleModel castleData = occupiedCastles[cell.Index];
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>("UI/FarmUI", delegate (BuildingUI buildingUI)
        {
            buildingUI.Show(castleData, 2, GameFlow.Instance, delegate ()
            {
                GameUI.Instance.ReleaseUI(buildingUI);
            });
        });
    }

    private void Refresh()
    {
        var clientModel = GameFlow.Instance.ClientModel;
        // Raw capacity and safe amounts are summed per castle, then converted by
        // WarehouseCapacityFood into the limit here and the safe cap below.
        long limitFood = 0, safeFoodTotal = 0;
        foreach (var castle in clientModel.UserCastles.OccupiedCastles.Dictionary.Values)
        {
            limitFood += DataHelper.WarehouseCapacityCastle(castle, clientModel);
            safeFoodTotal += DataHelper.WarehouseSafeCastle(castle, clientModel);
        }
        long capFood = DataHelper.WarehouseCapacityFood(limitFood);
        long food = clientModel.GameModel.Food;

        long foodIncHour = 0;
        float pTime;
        long deltaTime = ClientModel.ServerNow;

        foreach (var castle in clientModel.UserCastles.OccupiedCastles.Dictionary.Values)
        {
            long farmInc = DataHelper.FoodPerHour(castle, clientModel);
            foodIncHour += farmInc;
            if (food < capFood)
            {
                // Elapsed time since the farm's last update is divided by 36 and then by 100,
                // which is 3600 overall. For example, a difference of 7200 at a rate of 500 gives
                // pTime 200 and adds floor(200 * 500 / 100) = 1000.
                pTime = (deltaTime - castle.Buildings[2].LastUpdateAt) / 36f;
                food += (long)Mathf.Floor(pTime * farmInc / 100f);
                // Once capacity is reached, projection stops for later castles, but their
                // rates are still added to foodIncHour.
                if (food >= capFood)
                {
                    food = capFood;
                    continue;
                }
            }
        }

        totalFood.text = Utility.StringHelper.FormatNumber(food);
        foodLimit.text = Utility.StringHelper.FormatNumber(capFood);
        foodIncTotal.text = string.Format("+{0}/h", Utility.StringHelper.FormatNumber(foodIncHour));

        long safeCap = DataHelper.WarehouseCapacityFood(safeFoodTotal);
        foodSafe.text = Utility.StringHelper.FormatNumber(safeCap);

        // Green by default, red above capacity, yellow above the safe cap. Food exceeds capacity
        // only if it already started above it, because the projection clamps to capFood.
        totalFood.color = Color.green;
        if (food > capFood)
            totalFood.color = Color.red;
        else if (food > safeCap)
            totalFood.color = Color.yellow;

        // Redraws the rows on screen from the current list.
        m_tableView.ReloadVisible();
    }

    /// <summary>
    /// The first activation (no data source yet) wires the table, snapshots the occupied castles
    /// sorted by LandFarm descending, and refreshes. Any later activation after a deactivation only
    /// refreshes; the castle list is not rebuilt.
    /// </summary>
    protected override void OnSwitch(bool active)
    {
        m_tableView.Switch(active);
        if (active && m_tableView.dataSource == null)
        {
            m_tableView.dataSource = this;
            var clientModel = GameFlow.Instance.ClientModel;
            occupiedCastles = new List<CastleModel>(clientModel.UserCastles.OccupiedCastles.Dictionary.Values);
            occupiedCastles.Sort((CastleModel x, CastleModel y) => y.LandFarm.CompareTo(x.LandFarm));
            Refresh();
        }
        else if (active && _needRefresh && m_tableView.dataSource != null)
            Refresh();
        else if (!active)
            _needRefresh = true;
    }

    public TextMeshProUGUI totalFood;
    public TextMeshProUGUI foodLimit;
    public TextMeshProUGUI foodSafe;
    public TextMeshProUGUI foodIncTotal;

    public TableView m_tableView;
    public FoodCastleRow m_cellPrefab;
    private List<CastleModel> occupiedCastles;
    private bool _needRefresh;

    #region TableView dataSource

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Two castles per row, rounding up: 5 castles give 3 rows.
        int rows = Mathf.CeilToInt(occupiedCastles.Count / 2f);
        return rows;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        FoodCastleRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as FoodCastleRow;
        if (cell == null)
        {
            cell = UnityEngine.Object.Instantiate(m_cellPrefab) as FoodCastleRow;
            cell.gameObject.SetActive(true);
        }
        // A valid row always has a left castle. The right one is null on the last row of an odd
        // count; with 5 castles, row 2 gets index 4 and null.
        CastleModel leftData = occupiedCastles[row * 2];
        CastleModel rightData = row * 2 + 1 < occupiedCastles.Count ? occupiedCastles[row * 2 + 1] : null;
        cell.Show(row, leftData, rightData);
        return cell;
    }

    #endregion
}
