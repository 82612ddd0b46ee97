/*
 * Shows the arena shop: the coin balance, a countdown to the next midnight, and a table of items
 * laid out five to a row, taken from ArenaShopInfo.mapInfo. Refresh runs on each activation and
 * after each purchase. On first use it binds the data source and does a full reload; after that it
 * only redraws the visible rows; either way it restarts the countdown. OnRefreshUI does a full
 * Refresh when NextMidnightAt changes and otherwise updates the timer once per second. Buy works
 * out how many of an item can still be bought, opens the buy dialog and sends the purchase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Utility;

public class ArenaTabShop : UIGroup, IRefreshUIListener, Tacticsoft.ITableViewDataSource
{
    public TextMeshProUGUI timer;
    public TextMeshProUGUI coins;
    public Tacticsoft.TableView m_tableView;
    public ArenaShopRow m_cellPrefab;

    int prevSec;
    /// <summary>
    /// Midnight time last read; a change in it means the daily cycle rolled over.
    /// </summary>
    long nextMidnightAt;
    /// <summary>
    /// Scratch buffers for one row of five, refilled for every cell and passed to
    /// ArenaShopRow.Show.
    /// </summary>
    readonly ArenaShopInfo[] rowShopData = new ArenaShopInfo[5];
    readonly int[] boughtCountItems = new int[5];
    readonly long[] availableResource = new long[5];
    List<ArenaShopInfo> shopData;

    /// <summary>
    /// Clearing the data source makes the next Refresh do a full reload and refill the emptied item
    /// list.
    /// </summary>
    public void Clean()
    {
        m_tableView.dataSource = null;
        if(shopData != null)
        {
            shopData.Clear();
        }
    }

    public void Buy(ArenaShopCell shopItem)
    {
        var itemInfo = ArenaShopInfo.mapInfo[shopItem.ShopId];
        var arenaData = GameFlow.Instance.ClientModel.BattleData.ArenaData;
        var bought = arenaData.GetBoughtItemCount(shopItem.ShopId);
        // Example: Max 5 with 3 bought leaves 2, and with 5 bought leaves 0, which returns without
        // a dialog. A Max of 0 is treated as unlimited, and the dialog is then capped at 8.
        var remainCount = UnityEngine.Mathf.Max(0, itemInfo.Max - bought);
        if(itemInfo.Max == 0)
        {
            remainCount = 8;
        }
        if(remainCount <= 0 && itemInfo.Max != 0)
        {
            return;
        }
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuyShopItemUI>("UI/BuyShopItemUI", (buyItemUI) =>
        {
            buyItemUI.ShowBuyItem(itemInfo.Name, new int[] { itemInfo.NeedResQuantity }, 0, itemInfo.Reward[0], itemInfo.Reward[1], itemInfo.Reward[2], itemInfo.NeedResType, remainCount, buyItemUI, (count,cost)=>
            {
                // Coin cost is sent only for items priced in ArenaCoin; other resource types send
                // 0.
                GameFlow.Instance.NET_ArenaBuyItem(shopItem.ShopId, count, itemInfo.NeedResType == ResourceType.ArenaCoin ? cost : 0, (response) =>
                {
                    if(response.Success)
                    {
                        GameUI.Instance.ShowGiftRewards(response.Reward, null);
                        Refresh();
                        buyItemUI.Close();
                    }
                });
            }, () =>
            {
                GameUI.Instance.ReleaseUI(buyItemUI);
            });
            // Equipment rewards get an extra equipment view in the dialog.
            if (itemInfo.Reward[0] == (int)GoodsType.Equipment)
            {
                buyItemUI.ShowBuyEquipment(itemInfo.Reward);
            }
        });
    }

    protected override void OnSwitch(bool active)
    {
        if (active)
        {
            Refresh();
        }
    }

    void Refresh()
    {
        var clientModel = GameFlow.Instance.ClientModel;
        var coin = clientModel.GameModel.ArenaCoin;
        this.coins.text = Utility.StringHelper.FormatNumberDecimal(coin);

        if (m_tableView.dataSource == null)
        {
            // Refills the list after Clean has emptied it.
            if (shopData.Count == 0)
            {
                shopData.AddRange(ArenaShopInfo.mapInfo.Values);
            }
            m_tableView.dataSource = this;
            m_tableView.ReloadData();
        }
        else
        {
            m_tableView.ReloadVisible();
        }
        nextMidnightAt = GameFlow.Instance.ClientModel.GameModel.NextMidnightAt;
        RefreshTimer();
    }

    void RefreshTimer()
    {
        prevSec = (int)Time.time;
        // Clamped at 0 so the display never counts below zero while waiting for the new midnight
        // value.
        var remain = (int)(nextMidnightAt - ClientModel.ServerNow);
        remain = remain < 0 ? 0 : remain;
        timer.text = UIHelper.RunningTimer(remain);
    }

    #region IRefreshUIListener

    public void OnRefreshUI(UIController controller)
    {
        if (nextMidnightAt != GameFlow.Instance.ClientModel.GameModel.NextMidnightAt)
        {
            Refresh();
            return;
        }
        var currentSec = (int)Time.time;
        if (currentSec != prevSec)
        {
            RefreshTimer();
        }
    }

    #endregion

    #region ITableViewDataSource

    public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
    {
        // Five items per row, rounded up: for example, 12 items give 3 rows, the last holding 2.
        return Mathf.CeilToInt(shopData.Count / 5f);
    }

    public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        Rect rect = m_cellPrefab.transform.AsRectTransform().rect;
        return rect.height;
    }

    public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        // Try to reuse a cell
        ArenaShopRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as ArenaShopRow;
        // Otherwise create new one
        if (cell == null)
        {
            cell = GameObject.Instantiate<ArenaShopRow>(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }
        // Row 2 covers items 10 to 14. Clearing first leaves null slots past the end of the list,
        // so a short last row shows fewer items, and only filled slots get their counts updated.
        int firstItemIndex = row * 5;
        Array.Clear(rowShopData, 0, rowShopData.Length);
        for (int i = 0; i < 5 && firstItemIndex + i < shopData.Count; i++)
        {
            rowShopData[i] = shopData[firstItemIndex + i];
            if (rowShopData[i] != null)
            {
                boughtCountItems[i] = GameFlow.Instance.ClientModel.BattleData.ArenaData.GetBoughtItemCount(rowShopData[i].id);
                availableResource[i] = GameFlow.Instance.ClientModel.GetResourceAvailable(rowShopData[i].NeedResType);
            }
        }
        cell.Show(row, rowShopData, boughtCountItems, availableResource);
        return cell;
    }

    #endregion

    void Awake()
    {
        // The shop's item list is taken from the static item table, in that table's order.
        shopData = new List<ArenaShopInfo>(ArenaShopInfo.mapInfo.Values);
    }
}
