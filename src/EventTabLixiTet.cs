/*
 * Tab for the LiXiTet event: it shows whether a purchase was made, how many rewards were claimed
 * out of the total, two gifts from reward entry 59, and either a claim button or a status text. It
 * has no timer or refresh listener, so it updates only through Refresh.
 */
using UnityEngine;
using TMPro;

public class EventTabLixiTet : UIGroup {
	#region Fields  
	public TextMeshProUGUI purchasedStatus;
	public TextMeshProUGUI numGotRewards;
	public InventoryItemCell[] giftItems;
	public TextMeshProUGUI status;
	public GameObject objGetReward;
	#endregion

	#region Public methods
	public void Refresh() {
		EventLiXiTetData data = GameFlow.Instance.ClientModel.Activity.EventLiXiTetData;
		purchasedStatus.text = !data.IsPurchased ? TextData.getClientText(222) : TextData.getClientText(221);
		// For example, 1 claimed of 3 becomes "<color=#00ff00><i>1</i></color>/3", with the
		// claimed count in green italics.
		numGotRewards.text = string.Format("<color=#00ff00><i>{0}</i></color>/{1}", data.NumOfGot, data.NumOfRewards);
		bool canGetReward = data.CanGetReward ();
		objGetReward.SetActive(canGetReward);
		this.status.gameObject.SetActive (!canGetReward);
		if (!canGetReward) {
			// Text 223 appears only when the event has exactly one reward; any other count shows
			// 207.
			this.status.text = data.NumOfRewards != 1 ? TextData.getClientText(207) : TextData.getClientText(223);
		}
	}

	private void Awake() {
		EventRewardInfo info = EventRewardInfo.mapInfo [59];
		giftItems[0].ShowItem(info.Reward[0][1], info.Reward[0][2], false);
		giftItems[1].ShowItem(info.Reward[1][1], info.Reward[1][2], false);
	}
	#endregion
}
