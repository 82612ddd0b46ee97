/*
 * Tab for the event whose data is EventGoldenClothesData: it shows the valid purchase count, three
 * purchase-tier reward rows each with a claimed marker, one claim button and an expiry countdown.
 * Awake fills the reward rows once from entries 51, 52 and 53, and Refresh redraws state from the
 * model. Here the countdown is gated by runningTimer, and OnRefreshUI stores the tick second
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class EventTabHeroSpecialEquip : UIGroup, IRefreshUIListener {
	#region Fields  

	public List<GiftItemCell> rewardPurchase1;
	public List<GiftItemCell> rewardPurchase2;
	public List<GiftItemCell> rewardPurchase3;
	public GameObject objGot1;
	public GameObject objGot2;
	public GameObject objGot3;
	public TextMeshProUGUI statusEvent;
	public TextMeshProUGUI expireTimer;
	public GameObject objButton;
	public TextMeshProUGUI statusReward;

	int preSec;
	/// <summary>
	/// True while time remains. Once the countdown goes negative, the label switches to a fixed
	/// text and OnRefreshUI stops ticking until the next Refresh.
	/// </summary>
	bool runningTimer = false;
	#endregion

	#region Public methods  
	public void Refresh() {
		ActivityModel activity = GameFlow.Instance.ClientModel.Activity;
		statusEvent.text = Utility.StringHelper.FormatNumberDecimal(activity.EventGoldenClothesData.ValidPurchaseCount);
		bool canGetReward = activity.EventGoldenClothesData.CanGetReward ();
		objButton.SetActive (canGetReward);
		statusReward.gameObject.SetActive (!canGetReward);
		if (!canGetReward) {
			bool isGotAll = activity.EventGoldenClothesData.IsGot1 && activity.EventGoldenClothesData.IsGot2 && activity.EventGoldenClothesData.IsGot3;
			// Text 207 appears only once all three tiers are claimed; otherwise the status shows
			// text 217.
			statusReward.text = !isGotAll ? TextData.getClientText(217) : TextData.getClientText(207);
		}
		objGot1.SetActive(activity.EventGoldenClothesData.IsGot1);
		objGot2.SetActive(activity.EventGoldenClothesData.IsGot2);
		objGot3.SetActive(activity.EventGoldenClothesData.IsGot3);
		RefreshTimer ();
	}

	private void RefreshTimer() {
		int remainSec = (int)(GameFlow.Instance.ClientModel.Activity.EventGoldenClothesData.ExpiredAt - ClientModel.ServerNow);
		runningTimer = remainSec >= 0;
		// At exactly zero seconds the timer still shows a running time; only a negative value
		// switches to text 218.
		expireTimer.text = remainSec < 0 ? TextData.getClientText(218) : UIHelper.RunningTimer(remainSec);
	}

	private void Awake() {
		EventRewardInfo reward = EventRewardInfo.mapInfo [51];
		int length = reward.Reward.Length;
		// Each list must hold at least as many cells as its reward entry has rows.
		for (int i = 0; i < length; i++) {
			rewardPurchase1 [i].ShowGift (reward.Reward [i]);
		}

		reward = EventRewardInfo.mapInfo [52];
		length = reward.Reward.Length;
		for (int i = 0; i < length; i++) {
			rewardPurchase2 [i].ShowGift (reward.Reward [i]);
		}

		reward = EventRewardInfo.mapInfo [53];
		length = reward.Reward.Length;
		for (int i = 0; i < length; i++) {
			rewardPurchase3 [i].ShowGift (reward.Reward [i]);
		}
	}

	public void OnRefreshUI(UIController controller) {
		if (runningTimer) {
			int nowSec = (int)Time.time;
			// preSec is updated here rather than in RefreshTimer, so the label is rebuilt once per
			// whole second of Time.time.
			if (nowSec != preSec) {
				preSec = nowSec;
				RefreshTimer ();
			}
		}
	}
	#endregion

}
