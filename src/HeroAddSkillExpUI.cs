/*
 * Runs the dialog that raises a hero's skill level by using or buying items, each row being one
 * shop entry. Show sets the hero, the shop ids and the table data source, registers with the
 * sibling FastUseExpItemsUI and draws the header. The skill level is capped at 5, and the header
 * reads SkillExp and SkillExpUp. Rows read item counts from a local inventory snapshot. Each
 * server request redraws from client data on success, while the fast-use callbacks lower the
 * snapshot and update the header in between.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Tacticsoft;

public class HeroAddSkillExpUI : UIController, ITableViewDataSource, FastUseExpItemsDelegate
{
    public Slider expBar;
    public TextMeshProUGUI exp;
    public TextMeshProUGUI level;
    
    public TableView m_tableView;
    public VipAddTimeCell m_cellPrefab;
    
    /// <summary>
    /// Shop-entry ids in row order, indexed by both row and cell.Index.
    /// </summary>
    List<int> listShopItems = new List<int>();
	/// <summary>
	/// Copy of the client inventory taken in Refresh; RefreshUsed edits only this copy.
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
	/// At skill level 5 only a message is shown; otherwise one unit of the row's reward item is
	/// used, then everything is redrawn on success.
	/// </summary>
	public void UseExp(VipAddTimeCell cell)
	{
        if (_hero.KyNang.Level == 5)
		{
			GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(144));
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
	/// Buys the row's shop entry at its Cash price, under the same level-5 guard.
	/// </summary>
	public void BuyExp(VipAddTimeCell cell)
	{
        if (_hero.KyNang.Level == 5)
		{
			GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(144));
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
	/// Snapshot first, so a following ReloadData shows fresh counts; at level 5 the text is hidden
	/// and the bar is set to 1 without dividing.
	/// </summary>
	void Refresh()
	{
		inventory = new Dictionary<int, int>(GameFlow.Instance.ClientModel.Inventory.Items.Dictionary);
		exp.gameObject.SetActive(_hero.KyNang.Level < 5);
        if (_hero.KyNang.Level < 5)
        {
            exp.text = string.Format("{0}/{1}", Utility.StringHelper.FormatNumberDecimal(_hero.SkillExp), Utility.StringHelper.FormatNumberDecimal(_hero.SkillExpUp));
        }
		expBar.value = (_hero.KyNang.Level == 5)?1:((float)_hero.SkillExp/(float)_hero.SkillExpUp);
		level.text = _hero.KyNang.Level.ToString();
	}
    public int Level { get { return _hero.KyNang.Level; } }
    public int LevelMax { get { return 5; } }
    /// <summary>
    /// Reads KyNang.Exp, while ExpOfLevel looks up SkillOfHeroExpInfo by level.
    /// </summary>
    public long ExpSum { get { return _hero.KyNang.Exp; } }
    public int ExpOfLevel(int level) { return SkillOfHeroExpInfo.mapInfo[level].Exp; }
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
    /// Resolves the held cell's item id via its Index, the row stored when the cell was drawn.
    /// </summary>
    public int StartUseItem(GameObject objItem)
    {
		VipAddTimeCell cell = objItem.GetComponent<VipAddTimeCell>();
		int shopItemId = listShopItems[cell.Index];
		int itemId = ShopInfo.mapInfo[shopItemId].Reward[0][1];
		return itemId;
    }
    /// <summary>
    /// One request for the total count; Refresh on success replaces the locally lowered snapshot.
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
        // Indexer subtraction requires the item to be present; a missing key throws
        // KeyNotFoundException.
        inventory[itemId] -= itemCount;
        m_tableView.ReloadVisible();
    }

	/// <summary>
	/// Preview drawing: expUp 0 means a full bar with unchanged text, hidden once lv reaches 5.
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
		// Must be cached before Show plays the animation.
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
	/// Reuses a pooled cell or clones and activates the prefab, then fills it from the row's shop
	/// entry, with the row stored for later lookups.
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
