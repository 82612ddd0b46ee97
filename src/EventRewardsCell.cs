/*
 * Renders one reward entry: a title plus slots for resources, up to two items, a gem and an
 * equipment. ShowReward walks the reward rows, fills the matching slot, and sets that slot's bit
 * in a local mask. Afterwards every slot whose bit is clear is hidden, so a reused cell does not
 * keep slots from an earlier reward.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class EventRewardsCell : TableViewCell
{
	public TMPro.TextMeshProUGUI title;

	public TMPro.TextMeshProUGUI gold;
	public TMPro.TextMeshProUGUI food;
	public TMPro.TextMeshProUGUI turn; //2
	public TMPro.TextMeshProUGUI soldier; // 24
	public TMPro.TextMeshProUGUI shield; // 30
	public TMPro.TextMeshProUGUI bow; // 31
	public TMPro.TextMeshProUGUI horse; // 33
	public TMPro.TextMeshProUGUI elephant; // 32
	public TMPro.TextMeshProUGUI ship; // 34
	public InventoryItemCell itemCell;
	public InventoryItemCell itemCell2;
	public InventoryGemCell gemCell;
	public InventoryCell equipCell;

	public int Index { get; private set; }

	/// <summary>
	/// These are bit positions in the shows mask, not resource kinds; e.g. Flag_Soldier 3 sets bit
	/// value 8.
	/// </summary>
	const byte Flag_Gold  = 0;
	const byte Flag_Food  = 1;
	const byte Flag_Turn  = 2;
	const byte Flag_Soldier  = 3;
	const byte Flag_Shield  = 4;
	const byte Flag_Bow  = 5;
	const byte Flag_Horse  = 6;
	const byte Flag_Elephant = 7;
	const byte Flag_Ship = 8;
	const byte Flag_Item = 9;
	const byte Flag_Gem = 10;
    const byte Flag_Item2 = 11;
    const byte Flag_Equip = 12;

	/// <summary>
	/// Each reward row starts with a type in [0]. Type 1 reads [1] and [2], types 2 and 5 pass [1]
	/// and [2] to their cell, type 3 passes [1], [3], [2], [4] in that order, and any other type is
	/// skipped.
	/// </summary>
	public void ShowReward(int row, int rewardId) {
		Index = row;

		EventRewardInfo rewardInfo = EventRewardInfo.mapInfo[rewardId];
		title.text = rewardInfo.Name;

		int shows = 0; // bits
		// The first item reward goes to itemCell and every later one to itemCell2, so a third item
		// replaces the second.
		InventoryItemCell itemCellShowing = itemCell;
        int flagItemCell = Flag_Item;
		for (int i = 0; i < rewardInfo.Reward.Length; i++) {
			var reward = rewardInfo.Reward[i];
			int type = reward [0];
			if (type == 1) {
				// Resource
				int resourceKind = reward[1];
				int amount = reward [2];
				TMPro.TextMeshProUGUI text = null;
				// Each resource kind maps to one text field; two rewards of the same kind leave
				// only the last amount shown.
				if (resourceKind == 4) {
					text = gold;
					shows |= 1 << Flag_Gold;
				} else if (resourceKind == 3) {
					text = food;
					shows |= 1 << Flag_Food;
				} else if (resourceKind == 2) {
					text = turn;
					shows |= 1 << Flag_Turn;
				} else if (resourceKind == 24) {
					text = soldier;
					shows |= 1 << Flag_Soldier;
				} else if (resourceKind == 30) {
					text = shield;
					shows |= 1 << Flag_Shield;
				} else if (resourceKind == 31) {
					text = bow;
					shows |= 1 << Flag_Bow;
				} else if (resourceKind == 33) {
					text = horse;
					shows |= 1 << Flag_Horse;
				} else if (resourceKind == 32) {
					text = elephant;
					shows |= 1 << Flag_Elephant;
				} else if (resourceKind == 34) {
					text = ship;
					shows |= 1 << Flag_Ship;
				}
				text.text = Utility.StringHelper.FormatNumber(amount);
			} else if (type == 2) {
				// Item
				itemCellShowing.ShowItem(reward[1], reward[2], true);
				// flagItemCell follows itemCellShowing, so the bit set matches the cell that was
				// actually drawn.
				shows |= 1 << flagItemCell;

				itemCellShowing = itemCell2;
                flagItemCell = Flag_Item2;
			} else if (type == 5) {
				// Gem
				var gem = reward[1];
				var amount = reward[2];
				gemCell.ShowGem(gem, amount, false);
				shows |= 1 << Flag_Gem;
			} else if (type == 3) {
                equipCell.ShowEquipmentOverview(reward[1], reward[3], reward[2], reward[4]);
				shows |= 1 << Flag_Equip;
			}
		}

		// Resource texts are hidden through their parent object, while the item, gem and equipment
		// cells are hidden directly.
		gold.transform.parent.gameObject.SetActive((shows & (1 << Flag_Gold)) != 0);
		food.transform.parent.gameObject.SetActive((shows & (1 << Flag_Food)) != 0);
		turn.transform.parent.gameObject.SetActive((shows & (1 << Flag_Turn)) != 0);
		soldier.transform.parent.gameObject.SetActive((shows & (1 << Flag_Soldier)) != 0);
		shield.transform.parent.gameObject.SetActive((shows & (1 << Flag_Shield)) != 0);
		bow.transform.parent.gameObject.SetActive((shows & (1 << Flag_Bow)) != 0);
		horse.transform.parent.gameObject.SetActive((shows & (1 << Flag_Horse)) != 0);
		elephant.transform.parent.gameObject.SetActive((shows & (1 << Flag_Elephant)) != 0);
		ship.transform.parent.gameObject.SetActive((shows & (1 << Flag_Ship)) != 0);
		itemCell.gameObject.SetActive((shows & (1 << Flag_Item)) != 0);
		gemCell.gameObject.SetActive((shows & (1 << Flag_Gem)) != 0);
        itemCell2.gameObject.SetActive((shows & (1 << Flag_Item2)) != 0);
        equipCell.gameObject.SetActive((shows & (1 << Flag_Equip)) != 0);
	}
}
