/*
 * Shows a boss icon with a revive countdown. ShowBoss stores a revive moment in server time,
 * RefreshTimer turns it into remaining seconds, and Update repeats that once per whole second of
 * Time.time until the countdown ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;
using TMPro;

public class GuildWarBossCell : MonoBehaviour
{

	public TextMeshProUGUI rebornTime;

	public Image bossIcon;

	private int reviveTime;
	private bool runningTimer;
	private int prevSec;

    public void ShowBoss(int timer)
    {
		reviveTime = timer;
		RefreshTimer(true);
    }

	private void Refresh()
	{
		rebornTime.transform.parent.gameObject.SetActive(runningTimer);
		bossIcon.material = runningTimer == false ? CaldaRenAssets.UIDefaultMaterial : CaldaRenAssets.GrayscaleMaterial;
	}
	private void RefreshTimer(bool init)
	{
		bool prevRunning = runningTimer;
		prevSec = (int)Time.time;
		// With reviveTime 1000 and ServerNow 990 this gives 10, and the timer runs. At 0 or below
		// the timer panel hides and the icon loses its grayscale.
		int seconds = (int)(reviveTime - ClientModel.ServerNow);
		runningTimer = seconds > 0;

		if(init || prevRunning != runningTimer)
		{
			Refresh();
		}

		if(runningTimer)
		{
			rebornTime.text = UIHelper.RunningTimer(seconds);
		}
	}

	private void Update()
	{
		if(runningTimer)
		{
			int sec = (int)Time.time;
			if(sec != prevSec)
			{
				RefreshTimer(false);
			}
		}
	}
}
