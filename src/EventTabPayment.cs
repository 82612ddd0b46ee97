/*
 * Tab for the EventNapCardLan1Data event. Awake fills the gold, food, peasant and equipment cells
 * from reward entry 23, and Refresh chooses between the claim button, the countdown and a status
 * text. The countdown shows only while the reward is neither claimable, taken nor expired.
 * OnRefreshUI checks those three conditions on each call and ticks the timer once per second of
 * Time.time.
 */
using UnityEngine;
using TMPro;

public class EventTabPayment : UIGroup, IRefreshUIListener {
	#region Fields  
	public TextMeshProUGUI timer;
	public TextMeshProUGUI gold;
	public TextMeshProUGUI food;
	public TextMeshProUGUI peasant;
	public InventoryCell equipCell;
	public GameObject btnReceive;
	public TextMeshProUGUI receiveStatus;

	int preSec;
	bool isExpired = false;
	bool isRewardTaken = false;
	#endregion

	#region Public methods
	public void Clean() {
		isExpired = false;
        isRewardTaken = false;
	}

	public void Refresh() {
        EventNapCardLan1Data eventData = GameFlow.Instance.ClientModel.Activity.EventNapCardLan1Data;
        bool canGetReward = eventData.CanGetReward();
        btnReceive.SetActive(canGetReward);
        isExpired = eventData.ExpiredAt < ClientModel.ServerNow;
        // Any nonzero TotalCount counts as taken.
        isRewardTaken = eventData.TotalCount != 0;
        // The timer and the status label exclude each other. The timer shows while waiting, the
        // status once the event has expired or the reward is taken, and neither shows while the
        // reward is claimable.
        timer.transform.parent.gameObject.SetActive(!canGetReward && !isExpired && !isRewardTaken);
        receiveStatus.gameObject.SetActive(!canGetReward && (isExpired || isRewardTaken));
        if (!canGetReward)
        {
            // Text 228 is set first but is only visible when expired or taken, where it gets
            // replaced; taken (207) wins over expired (229).
            receiveStatus.text = TextData.getClientText(228);
            if (isRewardTaken)
            {
                receiveStatus.text = TextData.getClientText(207);
            }
            else if (isExpired)
            {
                receiveStatus.text = TextData.getClientText(229);
            }
        }
        if (!canGetReward && !isExpired && !isRewardTaken)
        {
            RefreshTimer();
        }
	}

    void RefreshTimer()
    {
        EventNapCardLan1Data eventData = GameFlow.Instance.ClientModel.Activity.EventNapCardLan1Data;
        isExpired = eventData.ExpiredAt < ClientModel.ServerNow;
        // Recomputed on every tick, so OnRefreshUI stops once the event expires or the reward is
        // taken.
        isRewardTaken = eventData.TotalCount != 0;
        int remainSec = (int)(eventData.ExpiredAt - ClientModel.ServerNow);
        if (remainSec >= 0)
        {
            preSec = (int)Time.time;
            timer.text = UIHelper.RunningTimer(remainSec);
        }
        else
        {
           timer.transform.parent.gameObject.SetActive(false);
        }
    }

	private void Awake() {
		EventRewardInfo reward = EventRewardInfo.mapInfo [23];
		for (int i = 0; i < reward.Reward.Length; i++) {
			int rwType = reward.Reward [i] [0];
			if (rwType == 1) { // entry
				int rwItemId = reward.Reward[i][1];
                if (rwItemId == 4)
                {
					gold.text = Utility.StringHelper.FormatNumber(reward.Reward[i][2]);
				} else if (rwItemId == 3) {
					food.text = Utility.StringHelper.FormatNumber(reward.Reward[i][2]);
				} else if (rwItemId == 24) {
					peasant.text = Utility.StringHelper.FormatNumber(reward.Reward[i][2]);
				}
			} else if (rwType == 3) { // equip
                // The equipment arguments come from row positions 1, 3, 2 and 4 in that order,
                // followed by fixed defaults.
                equipCell.ShowEquipmentOverview(reward.Reward[i][1], reward.Reward[i][3], reward.Reward[i][2],
					reward.Reward[i][4], -1, -1, -1, 0, 0, 0);
			}
		}
	}

	public void OnRefreshUI(UIController controller) {
        // CanGetReward is queried from the model on every call, so a reward that becomes claimable
        // stops the ticking without a Refresh.
        if (!GameFlow.Instance.ClientModel.Activity.EventNapCardLan1Data.CanGetReward() && !isExpired && !isRewardTaken) {
			int nowSec = (int)Time.time;
			if (nowSec != preSec) {
				RefreshTimer();
			}
		}
	}
	#endregion

}
