/*
 * Tab for the monthly paid reward event. Awake lays out reward entry 48 once: resource rows fill
 * the gold, food and turn labels, and each item row gets its own item cell cloned from the
 * template. Refresh shows the remaining days and one of three states: claimable, already claimed,
 * or neither. It has no timer and updates only through Refresh.
 */
using UnityEngine;
using TMPro;

public class EventTabPaidRewardMonth : UIGroup {
	#region Fields  
	public TextMeshProUGUI remainDays;
	public TextMeshProUGUI gold;
	public TextMeshProUGUI food;
	public TextMeshProUGUI turn;
	public InventoryItemCell itemCell;
	public TextMeshProUGUI rewardStatus;
	public GameObject objReceive;
	#endregion

	#region Public methods
	private void Awake() {
		EventRewardInfo info = EventRewardInfo.mapInfo [48];
        InventoryItemCell clonedCell = null;
		for (int i = 0; i < info.Reward.Length; i++) {
			// Each row is read as type at position 0, id at 1 and amount at 2. Only type 1 rows
			// with ids 4, 3 and 2, plus type 2 rows, are shown; other rows are ignored.
			int rewardType = info.Reward [i] [0];
			int rewardId = info.Reward [i] [1];
			if (rewardType == 1 && rewardId == 4) {
				gold.text = Utility.StringHelper.FormatNumber(info.Reward[i][2]);
			} else if (rewardType == 1 && rewardId == 3) {
				food.text = Utility.StringHelper.FormatNumber(info.Reward[i][2]);
			} else if (rewardType == 1 && rewardId == 2) {
				turn.text = Utility.StringHelper.FormatNumber(info.Reward[i][2]);
			} else if (rewardType == 2) {
                // The first item row reuses the template cell and each later one clones it into
                // the same parent, so three item rows give the template plus two copies. Passing
                // false to SetParent keeps the clone's local layout.
                if (clonedCell == null)
                {
                    clonedCell = itemCell;
                }
                else
                {
                    clonedCell = Instantiate(itemCell);
                    clonedCell.transform.SetParent(itemCell.transform.parent, false);
                }
				clonedCell.ShowItem(info.Reward [i] [1], info.Reward [i] [2], true);
			}
		}
	}

	public void Refresh() {
		ClientModel clientModel = GameFlow.Instance.ClientModel;
		EventQuaNapThangData eventData = clientModel.Activity.EventQuaNapThangData;
        remainDays.text = string.Format(TextData.getClientText(226), eventData.RemainDay);
        // CanGetReward is checked before IsGot, so a claimable reward always shows the button.
        if (eventData.CanGetReward)
        {
            objReceive.SetActive(true);
            rewardStatus.gameObject.SetActive(false);
        }
        else if (eventData.IsGot)
        {
            objReceive.SetActive(false);
            rewardStatus.gameObject.SetActive(true);
            rewardStatus.text = TextData.getClientText(387);
        }
        else
        {
            objReceive.SetActive(false);
            rewardStatus.gameObject.SetActive(true);
            rewardStatus.text = TextData.getClientText(227);
        }
	}
	#endregion
}
