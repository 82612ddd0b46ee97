/*
 * Shows the daily patrol count out of 10 and a countdown until the next free patrol. A patrol
 * starts by opening a hero-assignment UI and sending the chosen hero. Update redraws the countdown
 * once per second while runningTimer is set.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

public class RecruitHeroTabExplore : UIGroup
{
	public TextMeshProUGUI finishedCount;
	public TextMeshProUGUI finishedAt;
	
	public Image rewardExp;
	public Image rewardTicket;
	
	private int prevSec;
	private bool runningTimer;

	public void Clean() {
		runningTimer = false;
	}

	public void DoPatrol()
	{
		SummonPack content = GameFlow.Instance.ClientModel.Activity.SummonData;
		int remain = (int)(content.PatrolFreeAt - ClientModel.ServerNow);
		// A patrol is blocked while the free-patrol time is still ahead, and also once 10 patrols
		// have been used today; each case shows a message and returns.
		if (remain > 0)
		{
			GameUI.Instance.ShowMessage(TextData.getClientText(113), TextData.getClientText(156), null);
			return;
		}

		if (content.PatrolDailyCount >= 10)
		{
			GameUI.Instance.ShowMessage(TextData.getClientText(113), TextData.getClientText(157), null);
			return;
		}

		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<PatrolAssignHeroUI>("UI/PatrolAssignHeroUI", delegate(PatrolAssignHeroUI patrolUI) {
					   
			List<HeroModel> idleHeroes = new List<HeroModel>(GameFlow.Instance.ClientModel.UserHeroes.Heroes.Dictionary.Values);
			patrolUI.Show(idleHeroes, delegate(int heroId) {
						  
				GameFlow.Instance.NET_Patrol(heroId, delegate(PatrolResponse response) {
							  
					if (response.Success)
					{
						GameUI.Instance.ReleaseUI(patrolUI, true);
						
						// Redraws the count and the countdown from SummonData.
						Refresh();
	    
						GameUI.Instance.ShowGiftRewards(response.Reward, null, false, false);
					}
				});
			}, delegate { GameUI.Instance.ReleaseUI(patrolUI, true); });
		});
	}

	#region UI Event

	protected override void OnSwitch(bool active)
	{
		if (!active) {
			return;
		}
		Refresh ();
	}

	private void Refresh()
	{
		SummonPack content = GameFlow.Instance.ClientModel.Activity.SummonData;

		finishedCount.text = string.Format("<color=#00ff00>{0}</color>/{1}", content.PatrolDailyCount, 10);

		RefreshTimer();
	}
	
	private void RefreshTimer()
	{
		int remain = (int)(GameFlow.Instance.ClientModel.Activity.SummonData.PatrolFreeAt - ClientModel.ServerNow);

		// Zero still counts as running, and a value of 90 shows a 90-second countdown. Once remain
		// goes negative, the timer stops and its parent object is hidden.
		runningTimer = remain >= 0;

		finishedAt.transform.parent.gameObject.SetActive(runningTimer);

		if (runningTimer) {
			finishedAt.text = UIHelper.RunningTimer(remain);
		}

		// Records the second that was drawn, so Update waits for Time.time to reach the next whole
		// second.
		prevSec = (int)Time.time;
	}

	#endregion

	private void Awake()
	{
		rewardExp.sprite = UIHelper.GetItemIcon(52);
		rewardTicket.sprite = UIHelper.GetItemIcon(59);
	}

	private void Update()
	{
		if (runningTimer) {
			int curSec = (int)Time.time;
			if (curSec != prevSec)
			{
				RefreshTimer();
			}
		}
	}
}
