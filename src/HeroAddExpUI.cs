/*
 * Runs the dialog that levels a hero by using or buying experience items, each table row being one
 * shop entry. Show stores the hero and shop ids, makes this object the table's data source,
 * registers it with the FastUseExpItemsUI on the same object, then draws level and bar. A row's
 * item id is the second value of its shop entry's first reward. The item counts come from a local
 * inventory snapshot. Server calls redraw from fresh client data only on success. Between those
 * calls, the fast-use callbacks lower the snapshot and update the header.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Tacticsoft;

public class HeroAddExpUI : UIController, ITableViewDataSource, FastUseExpItemsDelegate
{
    public Slider expBar;
    public TextMeshProUGUI exp;
    public TextMeshProUGUI level;

    public TableView m_tableView;
    public VipAddTimeCell m_cellPrefab;

    /// <summary>
    /// Shop-entry ids, one per row; both the table row and a cell's Index index into this list.
    /// </summary>
    List<int> listShopItems = new List<int>();
	/// <summary>
	/// Copy made in Refresh, so RefreshUsed can lower counts for display without changing the
	/// client model's inventory.
	/// </summary>
	Dictionary<int, int> inventory;
	HeroModel _hero;
	FastUseExpItemsUI fastUseItemUI;
	DialogAnim dialogAnim;

    public void Show(HeroModel hero, List<int> items, System.Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        _hero = hero;
        listShopItems = items;
        
        m_tableView.dataSource = this;
        
        fastUseItemUI = GetComponent<FastUseExpItemsUI>();
		fastUseItemUI.SetDelegate(this);
		Refresh();
    }

	/// <summary>
	/// At max level only a message is shown and nothing is sent; otherwise one unit of the row's
	/// reward item is used and, on success, the header and all rows are redrawn.
	/// </summary>
	public void UseExp(VipAddTimeCell cell)
	{
        if (_hero.Level == GameConst.MAX_HERO_LEVEL)
		{
			GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(143));
			return;
		}

		int itemIdx = listShopItems[cell.Index];
		int itemId = ShopInfo.mapInfo[itemIdx].Reward[0][1];
		GameFlow.Instance.NET_UseItemHero(itemId, new int[]{_hero.Id}, 1, (success) => {
            if (success)
            {
    			Refresh();
				m_tableView.ReloadData();
            }
		});
	}

	/// <summary>
	/// Buys the row's shop entry at its Cash price for this hero; the max-level guard and success
	/// handling match UseExp.
	/// </summary>
	public void BuyExp(VipAddTimeCell cell)
	{
        if (_hero.Level == GameConst.MAX_HERO_LEVEL)
		{
			GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(143));
			return;
		}

		int itemIdx = listShopItems[cell.Index];
		ShopInfo shopInfo = ShopInfo.mapInfo[itemIdx];
		GameFlow.Instance.NET_BuyHeroItem(itemIdx, shopInfo.Cash, _hero.Id, (success) => {
            if (success)
            {
    			Refresh();
				m_tableView.ReloadData();
            }
		});
	}

	/// <summary>
	/// The snapshot is rebuilt first so the ReloadData that follows shows current counts; at max
	/// level the text is hidden and the bar is set to 1 without computing Exp/ExpUp.
	/// </summary>
	void Refresh()
	{
		inventory = new Dictionary<int, int>(GameFlow.Instance.ClientModel.Inventory.Items.Dictionary);
		exp.gameObject.SetActive(_hero.Level < GameConst.MAX_HERO_LEVEL);
        if (_hero.Level < GameConst.MAX_HERO_LEVEL)
        {
            exp.text = string.Format("{0}/{1}", Utility.StringHelper.FormatNumberDecimal(_hero.Exp), Utility.StringHelper.FormatNumberDecimal(_hero.ExpUp));
        }
		expBar.value = (_hero.Level == GameConst.MAX_HERO_LEVEL)?1:((float)_hero.Exp/(float)_hero.ExpUp);
		level.text = _hero.Level.ToString();
	}
    public int Level { get { return _hero.Level; } }
    public int LevelMax { get { return GameConst.MAX_HERO_LEVEL; } }
    public long ExpSum { get { return _hero.ExpSum; } }
    public int ExpOfLevel(int level) { return HeroExpInfo.mapInfo[level].Exp; }
    /// <summary>
    /// Items absent from the snapshot count as 0.
    /// </summary>
    public int GetItemCount(int itemId)
    {
        if (inventory.ContainsKey(itemId))
        {
            return inventory[itemId];
        }
        return 0;
    }
    public int ExpPerItem(int itemId) { return ItemInfo.mapInfo[itemId].Params[0]; }
    /// <summary>
    /// Maps a cell's GameObject back to its item id through cell.Index, the row passed in
    /// GetCellForRowInTableView.
    /// </summary>
    public int StartUseItem(GameObject objItem)
    {
		VipAddTimeCell cell = objItem.GetComponent<VipAddTimeCell>();
		int shopItemId = listShopItems[cell.Index];
		int itemId = ShopInfo.mapInfo[shopItemId].Reward[0][1];
		return itemId;
    }
    /// <summary>
    /// Sends the whole accumulated count in one request; on success Refresh replaces the snapshot
    /// that RefreshUsed had lowered.
    /// </summary>
    public void EndUseItem(int itemId, int itemCount)
    {
        GameFlow.Instance.NET_UseItemHero(itemId, new int[]{_hero.Id}, itemCount, (success) => {
            if (success)
            {
    			Refresh();
				m_tableView.ReloadData();
            }
		});
    }
    public void RefreshUsed(int itemId, int itemCount)
    {
        // Uses the indexer, so the item must already be in the snapshot; a missing key throws
        // KeyNotFoundException.
        inventory[itemId] -= itemCount;
        m_tableView.ReloadVisible();
    }
	/// <summary>
	/// Draws preview values; an expUp of 0 fills the bar and leaves the text untouched, and the
	/// text is hidden once lv reaches LevelMax.
	/// </summary>
	public void RefreshShowLevelExp(int lv, long expVal, int expUp)
	{
		level.text = lv.ToString();
		exp.gameObject.SetActive(lv < LevelMax);
		if (expUp == 0)
		{
			expBar.value = 1f;
		}
		else
		{
			expBar.value = (float)expVal/(float)expUp;
			exp.text = string.Format("{0}/{1}", Utility.StringHelper.FormatNumberDecimal(expVal), Utility.StringHelper.FormatNumberDecimal(expUp));
		}
	}

	void Awake()
	{
		// Show plays this animation, so it must run after Awake has cached the component.
		dialogAnim = GetComponent<DialogAnim>();
	}

	#region ITableViewDataSource
	public int GetNumberOfRowsForTableView(TableView tableView)
    {
    	return listShopItems.Count;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		return (m_cellPrefab.transform as RectTransform).rect.height;
	}

	/// <summary>
	/// Takes a pooled cell when the table has one, else clones and activates the prefab; the row
	/// goes into Show so the handlers can later recover the shop id.
	/// </summary>
	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		VipAddTimeCell cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as VipAddTimeCell;
        if (cell == null)
        {
            cell = Instantiate(m_cellPrefab) as VipAddTimeCell;
            cell.gameObject.SetActive(true);
        }

	    int shopItemId = listShopItems[row];
        ShopInfo shopInfo = ShopInfo.mapInfo[shopItemId];
        int itemId = shopInfo.Reward[0][1];
        int itemCount = GetItemCount(itemId);
        cell.Show(row, itemId, itemCount, shopInfo.Cash);
        return cell;
	}
	#endregion
}
