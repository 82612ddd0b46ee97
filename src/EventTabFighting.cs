/*
 * Tab for the fighting event, with two attack win goals, one defence win goal and a single claim
 * button. Awake fills the fixed reward labels from reward entries 39, 40 and 54. Instead of a
 * clock, the tab watches the event data's Version. Refresh stores the version it drew, and
 * OnRefreshUI redraws and raises onEventUpdate with 7 whenever the model's version differs.
 */
using UnityEngine;
using TMPro;

public class EventTabFighting : UIGroup, IRefreshUIListener {
	#region Fields  
	public TextMeshProUGUI atkCount;
	public TextMeshProUGUI atkGift;	
	public TextMeshProUGUI defCount;
	public TextMeshProUGUI defGift;
	public TextMeshProUGUI atkCount2;
	public InventoryItemCell atkGift2;
	public GameObject btnReceive;
	public TextMeshProUGUI receiveStatus;
	public EventUpdate onEventUpdate;

	int versionFighting = 0;
	#endregion

	#region Public methods  
	public void Clean() {
		// Zero forces a redraw on the next OnRefreshUI, unless the model's version is also zero.
		versionFighting = 0;
	}

	public void Refresh() {
		EventQuaChienDauData data = GameFlow.Instance.ClientModel.Activity.EventQuaChienDauData;
		versionFighting = data.Version;

		// The format takes the goal, the reached count and the goal again. The second attack goal
		// below reuses the same reached attack count.
		atkCount.text = string.Format (TextData.getClientText(212), data.NeedAttWin,  data.ReachAttWin, data.NeedAttWin);
		defCount.text = string.Format (TextData.getClientText(213), data.NeedDefWin, data.ReachDeafWin, data.NeedDefWin);
		atkCount2.text = string.Format (TextData.getClientText(212), data.NeedAttWin2, data.ReachAttWin, data.NeedAttWin2);
		btnReceive.SetActive (data.CanGetReward());
		receiveStatus.gameObject.SetActive (!data.CanGetReward());
		if (!data.CanGetReward()) {
			// Status precedence: all three rewards claimed comes first, then any unclaimed attack
			// reward, then the defence reward.
			if (data.GotAttWin && data.GotDefWin && data.GotAttWin2) {
				receiveStatus.text = TextData.getClientText(207);
			} else if (!data.GotAttWin || !data.GotAttWin2) {
				receiveStatus.text = TextData.getClientText(214);
			} else if (!data.GotDefWin) {
				receiveStatus.text = TextData.getClientText(215);
			} else {
				receiveStatus.text = TextData.getClientText(216);
			}
		}
	}

	private void Awake() {
		EventRewardInfo info = EventRewardInfo.mapInfo [39];
		atkGift.text = Utility.StringHelper.FormatNumber(info.Reward[0][2]);
		info = EventRewardInfo.mapInfo [40];
		defGift.text = Utility.StringHelper.FormatNumber(info.Reward[0][2]);
		info = EventRewardInfo.mapInfo [54];
		atkGift2.ShowItem(info.Reward[0][1], info.Reward[0][2], true);
	}

	public void OnRefreshUI(UIController controller) {
		if (versionFighting != GameFlow.Instance.ClientModel.Activity.EventQuaChienDauData.Version) {
			Refresh ();
			onEventUpdate.Invoke (7);
		}
	}

	#endregion

}
