/*
 * Dialog for sending a hero on patrol. Show lists the heroes with this dialog as selection
 * delegate and fills in the turn and gold costs, the adjusted patrol duration and the exp reward.
 * Selecting a cell shows that hero. Confirm checks turns and gold for a selected hero, then passes
 * its id to onConfirm, or 0 when no hero is selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PatrolAssignHeroUI : UIController, HeroSelectListDelegate
{	
	int currentSelectedIdx;
	DialogAnim dialogAnim;
	Action<int> _onConfirm;

	public HeroAssignDetail heroDetail;
	public TextMeshProUGUI questDelaySeconds;
	public TextMeshProUGUI questExpReward;
	public TextMeshProUGUI costTurn;
	public TextMeshProUGUI costGold;
	public HeroSelectList heroSelectList;

	public void Show(List<HeroModel> heroes, Action<int> onConfirm, Action onClose)
	{
		this._onConfirm = onConfirm;
		dialogAnim.PlayShow(onClose);

		costTurn.text = "30";

		ClientModel clientModel = GameFlow.Instance.ClientModel;
		WarlordTitleInfo warlordInfo = WarlordTitleInfo.mapInfo[clientModel.GameModel.Level];
		UIHelper.SetCost(warlordInfo.NeedGoldWhenPatrol, clientModel.RealGold(), costGold);
		// The base duration of 1800 seconds and base exp of 20000 are adjusted by DataHelper using
		// the client model.
		questDelaySeconds.text = UIHelper.RunningTimer(DataHelper.HeroWorkingTime(1800, clientModel)); // 30 * 60
		questExpReward.text = Utility.StringHelper.FormatNumberDecimal(DataHelper.HeroJobExp(20000, clientModel));

		heroSelectList.selectDelegate = this;
		heroSelectList.Show(heroes, 1, false, false);

		// Index -1 is the starting selection.
		this.ShowAssignHero(-1);
	}

	public void Confirm()
	{
		HeroModel hero = heroSelectList.GetHero(currentSelectedIdx);
		if (hero != null)
		{
			ClientModel clientModel = GameFlow.Instance.ClientModel;
			int realTurn = clientModel.RealTurns();
			if (!UIHelper.CheckRequireTurn(30, realTurn))
			{
				return;
			}
			
			WarlordTitleInfo warlordInfo = WarlordTitleInfo.mapInfo[clientModel.GameModel.Level];
			int needGold = warlordInfo.NeedGoldWhenPatrol;
			long realGold = clientModel.RealGold();
			if (!UIHelper.CheckRequireGold(needGold, realGold))
			{
				return;
			}
		}
		
		// With nothing selected, the turn and gold checks are skipped and 0 is passed.
		_onConfirm(hero != null ? hero.Id : 0);
	}

	public void SelectHeroCell(HeroSelectCell selectCell)
	{
		this.ShowAssignHero(selectCell.Index);
	}

	public bool IsHeroBusy(HeroModel hero)
	{
		// A hero is busy when it has a job with time left at the current server time.
		return hero != null && hero.Job.Id > 0 && hero.Job.FinishedTimer(ClientModel.ServerNow) > 0;
	}
	
	void ShowAssignHero(int index)
	{
		currentSelectedIdx = index;
		HeroModel hero = heroSelectList.GetHero(currentSelectedIdx);
		heroDetail.ShowHero(hero);
	}

	void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
		base.RegisterActiveListener(heroSelectList);
    }
}
