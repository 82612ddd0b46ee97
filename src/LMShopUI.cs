/*
 * Guild shop dialog that lays entries out five per table row, shows the coin balance and counts
 * down to NextMidnightAt. Awake loads every LMShopInfo once and sorts it by Priority, and each row
 * is cut from that sorted list together with per-item daily purchase counts. OnUIRefresh closes
 * the dialog when the player has no guild, runs a full Refresh when NextMidnightAt changes, and
 * otherwise redraws only the timer once per whole second. Buying goes through a BuyShopItemUI
 * popup and NET_LMBuyShop, and a successful purchase refreshes this dialog.
 */
using System;
using System.Collections.Generic;
using TMPro;
using Tacticsoft;
using UnityEngine;

public class LMShopUI : UIController, ITableViewDataSource
{
    public TextMeshProUGUI timer;
    public TextMeshProUGUI coins;
    public TableView m_tableView;
    public ArenaShopRow m_cellPrefab;
    DialogAnim dialogAnim;
    /// <summary>
    /// Whole-second value of Time.time at the last timer redraw.
    /// </summary>
    int prevSec = 0;
    long nextMidnightAt = 0;
    List<LMShopInfo> shopData;
    /// <summary>
    /// Scratch buffers reused for every row, one slot per column, handed straight to the cell.
    /// </summary>
    LMShopInfo[] rowShopData = new LMShopInfo[5];
    int[] boughtCountItems = new int[5];
    long[] availableResource = new long[5];

    public void Show(Action onClose)
    {
        dialogAnim.PlayShow(onClose);        
        Refresh();    
    }   

    public void ShowBuyItem(ArenaShopCell shopItem)
    {
        LMShopInfo shopInfo = LMShopInfo.mapInfo[shopItem.ShopId];
        CommunicationModel clientData = GameFlow.Instance.ClientModel.CommunicationData;
        int itemsBought = clientData.GetDailyBoughtLMItem(shopItem.ShopId);
        // Clamped at zero, and the popup opens only while at least one purchase remains today.
        int remainCount = Mathf.Max(0, shopInfo.DailyLimit - itemsBought);
        if (remainCount > 0)
        {
            GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuyShopItemUI>("UI/BuyShopItemUI",
                (BuyShopItemUI buyItemUI) =>
                {
                    buyItemUI.ShowBuyItem(TextData.getClientText(shopInfo.Name), new int[] { shopInfo.NeedXu },
                        0, shopInfo.Reward[0], shopInfo.Reward[1], shopInfo.Reward[2], 41,
                        remainCount, buyItemUI,
                        (int count, int cost) =>
                        {
                            // count is the quantity chosen in the popup; only a successful
                            // response shows rewards, refreshes coins and counts and closes the
                            // popup, while a failure leaves it open.
                            GameFlow.Instance.NET_LMBuyShop(shopItem.ShopId, count, (ShoppingResponse response) =>
                            {
                                if (response.Success)
                                {
                                    GameUI.Instance.ShowGiftRewards(response.Reward, null, false, false);
                                    Refresh();
                                    buyItemUI.Close();
                                }
                            });
                        }, () =>
                        {
                            GameUI.Instance.ReleaseUI(buyItemUI, true);
                        });
                });
        }
    }

    void RefreshTimer()
    {
        prevSec = (int)Time.time;
        // Seconds left until NextMidnightAt, floored at zero once that time has passed.
        int remainTime = (int)(nextMidnightAt - ClientModel.ServerNow);
        if (remainTime < 0)
            remainTime = 0;
        timer.text = UIHelper.RunningTimer(remainTime);
    }

    void Refresh()
    {
        var clientData = GameFlow.Instance.ClientModel.CommunicationData;
        int curCoins = clientData.GuildPoints.Coins;
        coins.text = Utility.StringHelper.FormatNumberDecimal(curCoins);
        // The first call wires the data source and builds all rows; later calls only redraw the
        // visible rows.
        if (m_tableView.dataSource == null)
        {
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

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Rounds up so a partial last row still appears, e.g. 12 items give 3 rows.
        return Mathf.CeilToInt(shopData.Count / 5.0f);
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        ArenaShopRow cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as ArenaShopRow;

        if (cell == null)
        {
            cell = Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }

        int startIndex = row * 5;
        Array.Clear(rowShopData, 0, 5);
        // Walks up to five items from row*5 and stops at the list end; with 12 items, row 2 fills
        // slots 0 and 1 from items 10 and 11 and leaves slots 2 to 4 null.
        bool endList = startIndex > shopData.Count - 1;
        for (int i = 0; !endList && i < 5; i++)
        {
            rowShopData[i] = !endList ? shopData[startIndex + i] : null;
            endList = endList || startIndex + i + 1 > shopData.Count - 1;            
            // Only filled slots get fresh purchase and resource counts; the others keep values
            // from an earlier row beside a null entry.
            if (rowShopData[i] != null)
            {                
                boughtCountItems[i] = GameFlow.Instance.ClientModel.CommunicationData.GetDailyBoughtLMItem(rowShopData[i].id);
                availableResource[i] = GameFlow.Instance.ClientModel.GetResourceAvailable(41);
            }
        }
        cell.Show(row, rowShopData, boughtCountItems, availableResource);

        return cell;
    }    

    public override void OnUIRefresh()
    {
        if (GameFlow.Instance.ClientModel.CommunicationData.GuildId == 0)
        {
            dialogAnim.Close();
            return;
        }

        if (nextMidnightAt != GameFlow.Instance.ClientModel.GameModel.NextMidnightAt)
        {
            Refresh();
            return;
        }
        int secondNow = (int)Time.time;
        // Time.time is truncated to seconds so the countdown text is rebuilt at most once per
        // second.
        if (secondNow != prevSec)
            RefreshTimer();
    }

    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        shopData = new List<LMShopInfo>(LMShopInfo.mapInfo.Values);
        shopData.Sort((LMShopInfo x, LMShopInfo y) => x.Priority.CompareTo(y.Priority));
    }
}
