/*
 * Tab for the KMTet event with a free gift and a cash gift, which Awake shows from reward entries
 * 57 and 58. Refresh draws the purchased cash, the claimed markers, and either the claim button or
 * a status text. The tab has no timer and does not listen for UI refresh, so it changes only when
 * Refresh is called.
 */
using UnityEngine;
using TMPro;

public class EventTabKMTet : UIGroup {
	#region Fields  
	public TextMeshProUGUI purchasedCash;
	public TextMeshProUGUI status;
	public GameObject objGetReward;
	public GameObject gotFree;
	public GameObject gotCash;
	public InventoryItemCell giftFree;
	public InventoryItemCell giftCash;
	#endregion

	#region Public methods
	public void Refresh() {
		EventKMTetData data = GameFlow.Instance.ClientModel.Activity.EventKMTetData;
		purchasedCash.text = string.Format (TextData.getClientText(209), data.PurchasedCash);

		gotFree.SetActive(data.IsGot1);
		gotCash.SetActive(data.IsGot2);
		bool canGetReward = data.CanGetReward ();
		objGetReward.SetActive (canGetReward);
		this.status.gameObject.SetActive(!canGetReward);
		if (!canGetReward) {
			// The status depends only on the cash gift: unclaimed shows text 219 and claimed shows
			// 207.
			this.status.text = !data.IsGot2 ? TextData.getClientText(219) : TextData.getClientText(207);
		}
	}

	private void Awake() {
		EventRewardInfo info = EventRewardInfo.mapInfo [57];
		giftFree.ShowItem(info.Reward[0][1], info.Reward[0][2], false);
		info = EventRewardInfo.mapInfo [58];
		giftCash.ShowItem(info.Reward[0][1], info.Reward[0][2], false);
	}
	#endregion

}
