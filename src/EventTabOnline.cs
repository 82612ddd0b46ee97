/*
 * Tab for the online reward event: the number of reward boxes ready, a claim button while any are
 * ready, and a countdown to the next box. When the model's Version changes, OnRefreshUI redraws
 * everything and raises onEventUpdate with 8. Otherwise it refreshes the countdown once per
 * second, with no end condition.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EventTabOnline : UIGroup, IRefreshUIListener {
	#region Fields 
	public TextMeshProUGUI currentBoxCount;
	public TextMeshProUGUI timerNextBox;
	public Image giftBox;
	public GameObject btnReceive;
	public TextMeshProUGUI receiveStatus;
	public EventUpdate onEventUpdate;

	int preSec;
	int versionOnlineReward = 0;
	#endregion

	#region Public methods
	public void Clean() {
		// Zero forces a full redraw on the next OnRefreshUI, unless the model's version is also
		// zero.
		versionOnlineReward = 0;
	}

	public void Refresh() {
		EventOnlineRewardData data = GameFlow.Instance.ClientModel.Activity.EventOnlineData;
		versionOnlineReward = data.Version;

		currentBoxCount.text = string.Format(TextData.getClientText(224), data.CurRewardBoxes);
		btnReceive.SetActive (data.CurRewardBoxes > 0);
		receiveStatus.gameObject.SetActive (data.CurRewardBoxes == 0);
		if (data.CurRewardBoxes == 0) {
			receiveStatus.text = TextData.getClientText(225);
		}
		RefreshTimer ();
	}

	private void RefreshTimer() {
		EventOnlineRewardData data = GameFlow.Instance.ClientModel.Activity.EventOnlineData;
		int remainSec = (int) (data.NextRewardBoxAt - ClientModel.ServerNow);
		// Clamped so that an overdue box shows zero time rather than a negative countdown; this
		// timer is never hidden.
		if (remainSec < 0) remainSec = 0;
		preSec = (int)Time.time;
		timerNextBox.text = UIHelper.RunningTimer (remainSec);
	}

	private void Awake() {
        giftBox.sprite = UIHelper.GetTimeLimitQuestGiftIcon (4);
	}

	public void OnRefreshUI(UIController controller) {
		if (versionOnlineReward != GameFlow.Instance.ClientModel.Activity.EventOnlineData.Version) {
			Refresh ();
			onEventUpdate.Invoke (8);
		} else {
			int nowSec = (int)Time.time;
			// Whole-second comparison limits the countdown redraw to once per second of Time.time.
			if (nowSec != preSec) {
				RefreshTimer();
			}
		}
	}
	#endregion

}
