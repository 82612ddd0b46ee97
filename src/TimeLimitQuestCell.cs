/*
 * A table cell for one timed quest. Show fills the title, description, full duration and reward
 * widgets from a QuestAction and a GiftPack, then stores the finish time. RefreshTimer compares
 * that time with the server clock to switch between a countdown and the do-quest button, and
 * Update calls it once per whole second.
 */
using UnityEngine;
using TMPro;

public class TimeLimitQuestCell : Tacticsoft.TableViewCell {
	public TextMeshProUGUI title;
	public TextMeshProUGUI description;
	public TextMeshProUGUI timer;
	public GameObject objDoQuest;
	//running timer
	public TextMeshProUGUI runningTimer;
	public UnityEngine.UI.Image questGiftType;
	public InventoryItemCell giftItem;
	public InventoryGemCell giftGem;
	public TextMeshProUGUI giftGold;
	public TextMeshProUGUI giftFood;
	public TextMeshProUGUI giftTurn;
	public TextMeshProUGUI giftPeasant;
	public TextMeshProUGUI giftExp;
	
	private long _finishedAt;
	private bool isRunningTimer;
	private int preSec;
	
	public int Index { get; private set; }
	
	public void Show(int index, QuestAction questAction, GiftPack gift, long finishedAt) {
		Index = index;
		
		timer.text = UIHelper.RunningTimer(questAction.DelaySeconds);
		questGiftType.sprite = UIHelper.GetTimeLimitQuestGiftIcon(questAction.DelayType);
		QuestInfo info = QuestInfo.mapInfo[questAction.QuestId];
		// DelayType 4 and 5 each get their own title color; every other type gets the default.
		string startColor = "D6D6D8FF";
		if (questAction.DelayType == 4) {
			startColor = "00FF1EFF";
		} else if (questAction.DelayType == 5) {
			startColor = "AF17BFFF";
		}
		title.text = string.Format("<color=#{0}>{1}</color>", startColor, info.Name);
		description.text = info.Des;

		// All reward widgets start hidden so a reused cell shows only the rewards in the current
		// gift.
		giftGold.transform.parent.gameObject.SetActive(false);
		giftFood.transform.parent.gameObject.SetActive(false);
		giftTurn.transform.parent.gameObject.SetActive(false);
		giftPeasant.transform.parent.gameObject.SetActive(false);
		giftExp.transform.parent.gameObject.SetActive(false);
		giftItem.gameObject.SetActive(false);
		giftGem.gameObject.SetActive(false);

		foreach (var iter in gift.Resources.Dictionary) {
			string quantityString = Utility.StringHelper.FormatNumber(iter.Value.Quantity);
			// Resource types 4, 3, 2 and 24 map to gold, food, turn and peasant. Any other type is
			// not shown.
			if (iter.Value.Type == 4) {
				giftGold.transform.parent.gameObject.SetActive(true);
				giftGold.text = quantityString;
			} else if (iter.Value.Type == 3) {
				giftFood.transform.parent.gameObject.SetActive(true);
				giftFood.text = quantityString;
			} else if (iter.Value.Type == 2) {
				giftTurn.transform.parent.gameObject.SetActive(true);
				giftTurn.text = quantityString;
			} else if (iter.Value.Type == 24) {
				giftPeasant.transform.parent.gameObject.SetActive(true);
				giftPeasant.text = quantityString;
			}
		}
		// There is a single exp, item and gem slot, so with several entries the last one iterated
		// is the one displayed.
		foreach (var iter in gift.UpdateHeroes.Dictionary) {
			giftExp.transform.parent.gameObject.SetActive(true);
			giftExp.text = Utility.StringHelper.FormatNumber(iter.Value.GainExp);
		}
		foreach (var iter in gift.Items.Dictionary) {
			giftItem.gameObject.SetActive(true);
			giftItem.ShowItem(iter.Value.Type, iter.Value.Quantity, false);
		}
		foreach (var iter in gift.Gems.Dictionary) {
			giftGem.gameObject.SetActive(true);
			giftGem.ShowGem(iter.Value.GemId, iter.Value.Quantity, false);
		}

		_finishedAt = finishedAt;
		RefreshTimer();
	}
	
	public void RefreshTimer() {
		// Example: a finishedAt 90 seconds ahead gives 90, which shows the countdown and hides the
		// do-quest button. Zero or less does the reverse.
		int seconds = (int)(_finishedAt - ClientModel.ServerNow);
		isRunningTimer = seconds > 0;
		objDoQuest.SetActive(!isRunningTimer);
		runningTimer.gameObject.transform.parent.gameObject.SetActive(isRunningTimer);
		if (isRunningTimer) {
			runningTimer.text = UIHelper.RunningTimer(seconds);
		}
	}
	
	void Update() {
		// This gate checks only that the countdown text is assigned, not isRunningTimer, so a
		// finished cell still re-evaluates each second.
		if (runningTimer) {
			int nowSec = (int)UnityEngine.Time.time;
			if (nowSec != preSec) {
				preSec = nowSec;
				RefreshTimer();
			}
		}
	}
}
