/*
 * Tab for the EventKhoiSuThuanLoiData event: a day counter against a maximum, a claim button, and
 * two gifts from the two rows of reward entry 36. It redraws through OnRefreshUI whenever the
 * model's Version changes, then raises onEventUpdate with 4.
 */
using UnityEngine;
using TMPro;

public class EventTabKSTL : UIGroup, IRefreshUIListener {
	#region Fields  
	public TextMeshProUGUI daysCount;
	public GameObject btnReceive;
	public TextMeshProUGUI receiveStatus;
    public InventoryItemCell giftNormal;
    public InventoryItemCell giftLuxury;
	public EventUpdate onEventUpdate;

	int preSec;
	int versionKSTLReward = 0;
	#endregion

	#region Public methods  
	public void Clean() {
		// Zero makes the next OnRefreshUI redraw, unless the model's version is also zero.
		versionKSTLReward = 0;
	}

	public void Refresh() {
		EventKhoiSuThuanLoiData data = GameFlow.Instance.ClientModel.Activity.EventKhoiSuThuanLoiData;
		versionKSTLReward = data.Version;

		daysCount.text = string.Format(TextData.getClientText(220), data.DayCount, data.MaxCount);
        bool canGetReward = data.CanGetReward(ClientModel.ServerNow);
		btnReceive.SetActive (canGetReward);
		receiveStatus.gameObject.SetActive (!canGetReward);
		// Status text is set only when the reward is taken (207) or, failing that, when the event
		// has expired (208). Otherwise the label keeps whatever text it had before.
		if (data.IsRewardTaken()) {
			receiveStatus.text = TextData.getClientText(207);
        } else if (data.IsExpired(ClientModel.ServerNow)) {
			receiveStatus.text = TextData.getClientText(208);
		}
	}

    private void Awake()
    {
        EventRewardInfo info = EventRewardInfo.mapInfo[36];

        giftNormal.ShowItem(info.Reward[0][1], info.Reward[0][2], false);

        giftLuxury.ShowItem(info.Reward[1][1], info.Reward[1][2], false);
    }

    public void OnRefreshUI(UIController controller) {
		if (versionKSTLReward != GameFlow.Instance.ClientModel.Activity.EventKhoiSuThuanLoiData.Version) {
			Refresh ();
			onEventUpdate.Invoke (4);
		}
	}

	#endregion

}
