/*
 * Table cell that shows one shop offer: its name, price and description, and only the first reward
 * entry. A reward is read as [type, kind, quantity]. Type 1 writes the quantity into the label for
 * that resource kind. Type 2 shows an item cell with its count when the quantity is above one, or
 * a bare icon otherwise. Every reward holder except the chosen one is then hidden, so an unmatched
 * type or kind leaves all of them hidden.
 */
using UnityEngine;
using Tacticsoft;
using System;
using UnityEngine.UI;
using TMPro;
using Utility;

public partial class ShopItemRow : TableViewCell
{
	/// <summary>
	/// Row number from the last ShowItemShop call.
	/// </summary>
	public int Index { get; private set; }
	public TextMeshProUGUI itemName, itemDescription, itemCash;
	public TextMeshProUGUI gold, food, turn, shield, bow, horse, elephant, ship, peasant;
	public InventoryItemCell itemCell;
	public Image itemCommon;

	public void ShowItemShop(int row, int shopId)
	{
		Index = row;

		ShopInfo shop = ShopInfo.mapInfo[shopId];
		itemName.text = shop.Name;
		itemCash.text = StringHelper.FormatNumberDecimal(shop.Cash);
		itemDescription.text = shop.Des;

		// Only Reward[0] is read. Example: {1, GOLD, 500} puts 500 in the gold label and shows
		// only its holder.
		int rType = shop.Reward[0][0];
		int rKind = shop.Reward[0][1];
		int rQuantity = shop.Reward[0][2];

		GameObject rewardObj = null;
		switch (rType)
		{
		case 1: // item
			if (rKind == (int)ItemKind.GOLD)
			{
				gold.text = StringHelper.FormatNumber(rQuantity);
				// Each label's parent is the holder object that the visibility pass below compares
				// against.
				rewardObj = gold.transform.parent.gameObject;
			}
			else if (rKind == (int)ItemKind.FOOD)
			{
				food.text = StringHelper.FormatNumber(rQuantity);
				rewardObj = food.transform.parent.gameObject;
			}
			else if (rKind == (int)ItemKind.TURN)
			{
				turn.text = StringHelper.FormatNumber(rQuantity);
				rewardObj = turn.transform.parent.gameObject;
			}
			else if (rKind == (int)ItemKind.RECRUIT)
			{
				peasant.text = StringHelper.FormatNumber(rQuantity);
				rewardObj = peasant.transform.parent.gameObject;
			}
			else if (rKind == (int)ItemKind.SHIELD)
			{
				shield.text = StringHelper.FormatNumber(rQuantity);
				rewardObj = shield.transform.parent.gameObject;
			}
			else if (rKind == (int)ItemKind.BOW)
			{
				bow.text = StringHelper.FormatNumber(rQuantity);
				rewardObj = bow.transform.parent.gameObject;
			}
			else if (rKind == (int)ItemKind.HORSE)
			{
				horse.text = StringHelper.FormatNumber(rQuantity);
				rewardObj = horse.transform.parent.gameObject;
			}
			else if (rKind == (int)ItemKind.ELEPHANT)
			{
				elephant.text = StringHelper.FormatNumber(rQuantity);
				rewardObj = elephant.transform.parent.gameObject;
			}
			else if (rKind == (int)ItemKind.SHIP)
			{
				ship.text = StringHelper.FormatNumber(rQuantity);
				rewardObj = ship.transform.parent.gameObject;
			}
			break;
		case 2: // stuff
			// Quantity 3 shows the item cell with a count of 3; quantity 1 shows only the icon at
			// its native size.
			if (rQuantity > 1)
			{
				itemCell.ShowItem(rKind, rQuantity, false);
				rewardObj = itemCell.gameObject;
			}
			else
			{
				itemCommon.sprite = UIHelper.GetItemIcon(rKind);
				itemCommon.SetNativeSize();
				rewardObj = itemCommon.gameObject;
			}
			break;
		}

		// Holders are matched to rewardObj by object identity, so exactly the chosen holder stays
		// active and a null rewardObj hides them all.
		gold.transform.parent.gameObject.SetActive(gold.transform.parent.gameObject == rewardObj);
		food.transform.parent.gameObject.SetActive(food.transform.parent.gameObject == rewardObj);
		turn.transform.parent.gameObject.SetActive(turn.transform.parent.gameObject == rewardObj);
		peasant.transform.parent.gameObject.SetActive(peasant.transform.parent.gameObject == rewardObj);
		shield.transform.parent.gameObject.SetActive(shield.transform.parent.gameObject == rewardObj);
		bow.transform.parent.gameObject.SetActive(bow.transform.parent.gameObject == rewardObj);
		horse.transform.parent.gameObject.SetActive(horse.transform.parent.gameObject == rewardObj);
		elephant.transform.parent.gameObject.SetActive(elephant.transform.parent.gameObject == rewardObj);
		ship.transform.parent.gameObject.SetActive(ship.transform.parent.gameObject == rewardObj);
		itemCell.gameObject.SetActive(itemCell.gameObject == rewardObj);
		itemCommon.gameObject.SetActive(itemCommon.gameObject == rewardObj);
	}
}
