/*
 * Gold summary panel that sums warehouse capacity and safe amount over all occupied castles and
 * estimates current gold, adding the income accrued since each castle's last update. It lists the
 * castles two per row in a Tacticsoft table. The first activation builds and sorts the castle list
 * and makes this panel the table's data source. Later activations refresh only after a
 * deactivation has set needRefresh. Workshop buttons in the rows call back with their cell, and
 * the cell's Index picks the castle.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System;

public class GoldDetailUI : UIGroup, Tacticsoft.ITableViewDataSource 
{
    public TextMeshProUGUI totalGold;
    public TextMeshProUGUI goldLimit;
    public TextMeshProUGUI goldSafe;
    public TextMeshProUGUI goldIncTotal;

    public Tacticsoft.TableView m_tableView;
    public GoldCastleRow m_cellPrefab;
  
    private List<CastleModel> occupiedCastles;
    /// <summary>
    /// Set on deactivation so that the next activation recomputes the totals.
    /// </summary>
    private bool needRefresh = false;

    public void Clean()
    {
        occupiedCastles = null;
    }

    public void BuyGoldShop()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ShopUI>("UI/ShopUI", (shopUI) =>
        {
            shopUI.ShowTabResources(() =>
            {
                GameUI.Instance.ReleaseUI(shopUI, false);
            });
        });
    }

    public void ShowCastleWorkshop(GoldCastleCell cell)
    {
        // cell.Index is row*2 or row*2+1 from GoldCastleRow, so it indexes occupiedCastles in the
        // order set by the sort in OnSwitch.
        var castleData = occupiedCastles[cell.Index];
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>("UI/WorkshopUI", (buildingUI) =>
        {
            buildingUI.Show(castleData, (int)BuildingType.GoldWorkshop, GameFlow.Instance, () =>
            {
                GameUI.Instance.ReleaseUI(buildingUI, false);
            });
        });
    }

    void Refresh()
    {
        var clientModel = GameFlow.Instance.ClientModel;

        long warehouseGold = 0;
        long warehouseGoldSafe = 0;
        foreach (var castle in clientModel.UserCastles.OccupiedCastles.Dictionary.Values)
        {
            warehouseGold += DataHelper.WarehouseCapacityCastle(castle, clientModel, 1);
            warehouseGoldSafe += DataHelper.WarehouseSafeCastle(castle, clientModel, 1);
        }

        var goldLimitValue = DataHelper.WarehouseCapacityGold(warehouseGold);
        var goldValue = clientModel.GameModel.Gold;
        var goldIncTotalValue = 0L;

        var goldIncInHalfSeconds = 0f;
        var now = ClientModel.ServerNow;
        foreach (var castle in clientModel.UserCastles.OccupiedCastles.Dictionary.Values)
        {
            var goldInc = DataHelper.GoldPerHour(castle, clientModel);
            goldIncTotalValue += goldInc;

            // Income is added castle by castle only while gold is under the limit, and the result
            // is clamped to the limit. The formula equals elapsed time × hourly rate / 3600: with
            // 1800 elapsed and 200/h, 1800 / 36 = 50, and 50 × 200 / 100 = 100 gold.
            if (goldValue < goldLimitValue)
            {
                goldIncInHalfSeconds = (now - castle.Buildings[3].LastUpdateAt) / 36f;
                goldValue += (long)Mathf.Floor(goldIncInHalfSeconds * goldInc / 100);

                if (goldValue > goldLimitValue)
                    goldValue = goldLimitValue;
            }
        }
        totalGold.text = Utility.StringHelper.FormatNumber(goldValue);
        goldLimit.text = Utility.StringHelper.FormatNumber(goldLimitValue);
        goldIncTotal.text = string.Format("+{0}/h", Utility.StringHelper.FormatNumber(goldIncTotalValue));

        var goldSafeValue = DataHelper.WarehouseCapacityGold(warehouseGoldSafe);
        goldSafe.text = Utility.StringHelper.FormatNumber(goldSafeValue);

        // The label is green at or below the safe amount and yellow above it. It turns red only
        // when gold was already over the limit before accrual, because accrual itself is clamped
        // to the limit.
        totalGold.color = Color.green;
        if (goldValue > goldLimitValue)
            totalGold.color = Color.red;
        else if (goldValue > goldSafeValue)
            totalGold.color = Color.yellow;

        m_tableView.ReloadVisible();
    }

    #region Table view
    public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
    {
        // Two castles per row, rounded up: 5 castles give 3 rows, and the last row has an empty
        // right half.
        return Mathf.CeilToInt(occupiedCastles.Count / 2f);
    }

    public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as GoldCastleRow;
        if (cell == null)
        {
            cell = GameObject.Instantiate<GoldCastleRow>(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }
        // Row 2 reads indices 4 and 5, and the right castle stays null when index 5 is past the
        // end of the list.
        var left = occupiedCastles[row * 2];
        CastleModel right = null;
        if (row * 2 + 1 < occupiedCastles.Count)
            right = occupiedCastles[row * 2 + 1];
        cell.Show(row, left, right);

        return cell;
    }
    #endregion

    protected override void OnSwitch(bool active)
    {
        m_tableView.Switch(active);

        if (active && m_tableView.dataSource == null)
        {
            m_tableView.dataSource = this;
            var clientModel = GameFlow.Instance.ClientModel;

            occupiedCastles = new List<CastleModel>(clientModel.UserCastles.OccupiedCastles.Dictionary.Values);
            // Castles are ordered by LandWorkshop, highest first.
            occupiedCastles.Sort((x, y) =>
            {
                return y.LandWorkshop.CompareTo(x.LandWorkshop);
            });
            Refresh();
        }
        else if (active && needRefresh && m_tableView.dataSource != null)
        {
            Refresh();
        }
        else if (!active)
        {
            needRefresh = true;
        }
    }
}
