/*
 * A dialog for assigning one hero to a quest. Show fills in the quest's name, description,
 * remaining time and rewards, then lists the heroes. Choosing a hero shows its details. Confirm
 * passes that hero's id, or 0 if none, to the callback given to Show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class QuestAssignHeroUI  : UIController, HeroSelectListDelegate {
	public HeroAssignDetail heroDetail;
	public TextMeshProUGUI questName;
	public TextMeshProUGUI questDescription;
	public TextMeshProUGUI questDelaySeconds;
	public UnityEngine.UI.Image questGiftType;

	public InventoryItemCell giftItem;
	public InventoryGemCell giftGem;
	public TextMeshProUGUI giftGold;
	public TextMeshProUGUI giftFood;
	public TextMeshProUGUI giftTurn;
	public TextMeshProUGUI giftPeasant;
	public TextMeshProUGUI giftExp;

	public HeroSelectList heroSelectList;

	int currentSelectedIdx;

	DialogAnim dialogAnim;

	Action<int> _onConfirm;
		
	public void Show(QuestAction questAction, GiftPack gift, List<HeroModel> heroes, Action<int> onConfirm, Action onClose) {
		_onConfirm = onConfirm;
		
		dialogAnim.PlayShow(onClose);
		
		questDelaySeconds.text = UIHelper.RunningTimer(questAction.DelaySeconds);
		questGiftType.sprite = UIHelper.GetTimeLimitQuestGiftIcon(questAction.DelayType);
		
		QuestInfo info = QuestInfo.mapInfo[questAction.QuestId];
		string questColor = "D6D6D8FF";
		// The name color depends on DelayType: 4 and 5 get their own colors, and any other type
		// keeps the default.
		if(questAction.DelayType == 4) {
			questColor = "00FF1EFF";
		} else if(questAction.DelayType == 5) {
			questColor = "AF17BFFF";
		}
		// The name is wrapped in a TextMeshPro rich-text color tag.
		questName.text = string.Format("<color=#{0}>{1}</color>", questColor, info.Name);
		questDescription.text = info.Des;
		
		// All reward widgets are hidden first, so only those present in this gift become visible
		// below. Each resource label is toggled through its parent object.
		giftGold.transform.parent.gameObject.SetActive(false);
		giftFood.transform.parent.gameObject.SetActive(false);
		giftTurn.transform.parent.gameObject.SetActive(false);
		giftPeasant.transform.parent.gameObject.SetActive(false);
		giftExp.transform.parent.gameObject.SetActive(false);
		giftItem.gameObject.SetActive(false);
		giftGem.gameObject.SetActive(false);

		foreach(KeyValuePair<int, ResourceCell> item in gift.Resources.Dictionary) {
			string quantity = Utility.StringHelper.FormatNumber(item.Value.Quantity);
			// Resource types map 4 to gold, 3 to food, 2 to turns and 24 to peasants; other types
			// are not shown.
			if(item.Value.Type == 4) {
				giftGold.transform.parent.gameObject.SetActive(true);
				giftGold.text = quantity;
			} else if(item.Value.Type == 3) {
				giftFood.transform.parent.gameObject.SetActive(true);
				giftFood.text = quantity;
			} else if(item.Value.Type == 2) {
				giftTurn.transform.parent.gameObject.SetActive(true);
				giftTurn.text = quantity;
			} else if(item.Value.Type == 24) {
				giftPeasant.transform.parent.gameObject.SetActive(true);
				giftPeasant.text = quantity;
			}
		}
		// There is only one exp label, so with several hero updates the last one enumerated is
		// shown.
		foreach(KeyValuePair<int, UpdateHeroCell> item in gift.UpdateHeroes.Dictionary) {
			giftExp.transform.parent.gameObject.SetActive(true);
			giftExp.text = Utility.StringHelper.FormatNumber(item.Value.GainExp);
		}
		// The same holds for items and gems: there is one cell each, so the last entry enumerated
		// is the one displayed.
		foreach(KeyValuePair<int, ItemCell> item in gift.Items.Dictionary) {
			giftItem.gameObject.SetActive(true);
			giftItem.ShowItem(item.Value.Type, item.Value.Quantity, false);
		}
		foreach(KeyValuePair<int, GemCell> item in gift.Gems.Dictionary) {
			giftGem.gameObject.SetActive(true);
			giftGem.ShowGem(item.Value.GemId, item.Value.Quantity, false);
		}
		
		heroSelectList.selectDelegate = this;
		heroSelectList.Show(heroes, 1, false, false);
		// Starts from index -1, with no hero index selected.
		ShowAssignHero(-1);
	}
	
	public void Confirm() {
		HeroModel hero = heroSelectList.GetHero(currentSelectedIdx);
		// Sends the selected hero's id with no further checks.
		_onConfirm(hero != null ? hero.Id : 0);
	}

	//HeroSelectListDelegate
	public void SelectHeroCell(HeroSelectCell selectCell) {
		ShowAssignHero(selectCell.Index);
	}
	
	public bool IsHeroBusy(HeroModel hero) {
		// A hero counts as busy when it has a job (id above 0) whose timer has not run out at
		// server time.
		return hero != null && hero.Job.Id > 0 && hero.Job.FinishedTimer(ClientModel.ServerNow) > 0;
	}

	void ShowAssignHero(int index) {
		currentSelectedIdx = index;

		HeroModel hero = heroSelectList.GetHero(currentSelectedIdx);
		heroDetail.ShowHero(hero);
	}
	
	void Awake() {
		dialogAnim = GetComponent<DialogAnim>();
		RegisterActiveListener(heroSelectList);
	}
}
