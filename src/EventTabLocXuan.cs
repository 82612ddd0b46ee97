/*
 * Tab for the LocXuan event: Awake sets the reward image from item icon 52. Refresh shows the
 * claim button while a reward is claimable, or text 207 otherwise, and it is the only way the tab
 * updates.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

// sự kiện lộc xuân
public class EventTabLocXuan : UIGroup {
	#region Fields  
	public Image _expReward;
	public TextMeshProUGUI status;
	public GameObject objGetReward;
	#endregion

	#region Public methods
	public void Refresh() {
		EventLocXuanData data = GameFlow.Instance.ClientModel.Activity.EventLocXuanData;
		objGetReward.SetActive(data.CanGetReward);
		this.status.gameObject.SetActive (!data.CanGetReward);
		if (!data.CanGetReward) {
			this.status.text = TextData.getClientText(207);
		}
	}

	private void Awake() {
		_expReward.sprite = UIHelper.GetItemIcon (52);
	}
	#endregion

}
