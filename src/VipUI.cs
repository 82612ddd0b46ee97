/*
 * Main VIP panel: it shows the current level, exp progress and remaining VIP time, and has a
 * browser that pages through each level's bonus description. Refresh reads the VIP state from the
 * game model and records its version. OnUIActive calls Refresh again only when that version has
 * changed since the last refresh. The buttons open VipAddTimeUI with either the time items or the
 * exp items. OnUIRefresh reruns RefreshTimer once per whole second while the timer runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;

public class VipUI : UIController
{
	public TextMeshProUGUI vipLevel;
	public Image vipImage;
	public GameObject objGroupActive;
	public GameObject objGroupDisable;
	public TextMeshProUGUI vipTimer;
	public Slider vipBar;
	public TextMeshProUGUI vipExp;

	public TextMeshProUGUI selectedVipLevel;
	public TextMeshProUGUI vipDescription;
	public GameObject objNext;
	public GameObject objPrev;
	public GameObject objBtnAddExp;

	int selectedLevel;
	bool runningTimer;
	int prevSec;

	DialogAnim dialogAnim;

	public void Show(Action onClose)
	{
		dialogAnim.PlayShow(onClose);
		Refresh();
	}

	public void ActiveVIP()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<VipAddTimeUI>("UI/VipAddTimeUI", addTimeUI =>
		{
			addTimeUI.Show(false, DataHelper.VipAddTimeItems(),
				() =>
				{
					GameUI.Instance.ReleaseUI(addTimeUI, true);
				}
			);
		});
	}

	public void AddVIPTime()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<VipAddTimeUI>("UI/VipAddTimeUI", addTimeUI =>
		{
			addTimeUI.Show(false, DataHelper.VipAddTimeItems(),
				() =>
				{
					GameUI.Instance.ReleaseUI(addTimeUI, true);
				}
			);
		});
	}

	public void AddVIPPoint()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<VipAddTimeUI>("UI/VipAddExpUI", addExpUI =>
		{
			// Removes the entry whose value is 1, not the entry at index 1, when there is no
			// next-level exp info.
			List<int> list = DataHelper.VipAddExpItems();
			if (GameFlow.Instance.ClientModel.GameModel.VipInfo.NextExpInfo == null) {
				list.Remove(1);
			}
			addExpUI.Show(true, list, 
				() =>
				{
					GameUI.Instance.ReleaseUI(addExpUI, true);
				}
			);
		});
	}

	public void NextVip()
	{
		ShowVipBonus(selectedLevel + 1);
	}

	public void PrevVip()
	{
		ShowVipBonus(selectedLevel - 1);
	}

	int levelVip;
	/// <summary>
	/// Version from the last Refresh. It stays 0 until Refresh first runs, and OnUIActive does
	/// nothing while it is 0.
	/// </summary>
	int versionVip = 0;

	void Refresh()
	{
		var gameModel = GameFlow.Instance.ClientModel.GameModel;
		versionVip = gameModel.VipInfo.Version;
		// The bonus browser only jumps to the current level when the level changes. Paging through
		// levels is therefore kept across refreshes, and a level of 0 on the first refresh leaves
		// the browser unfilled.
		if (levelVip != gameModel.VipInfo.Level) {
			levelVip = gameModel.VipInfo.Level;
			ShowVipBonus(levelVip);
		}

		objBtnAddExp.SetActive(gameModel.VipInfo.Level < 15);
		vipExp.gameObject.SetActive(gameModel.VipInfo.Level < 15);
		if (gameModel.VipInfo.Level < 15) {
			vipExp.text = string.Format("{0}/{1}",
				StringHelper.FormatNumberDecimal(gameModel.VipInfo.Exp),
				StringHelper.FormatNumberDecimal(gameModel.VipInfo.ExpUp));
		}
		// At level 15 the bar is full; otherwise it is exp divided by the amount needed for the
		// next level.
		vipBar.value = (gameModel.VipInfo.Level == 15) ? 1 : ((float)gameModel.VipInfo.Exp / gameModel.VipInfo.ExpUp);

		int runningSec = (int)(gameModel.VipInfo.ExpiredAt - ClientModel.ServerNow);
		bool _runningTimer = runningSec > 0;
		objGroupActive.SetActive(_runningTimer);
		objGroupDisable.SetActive(!_runningTimer);
		if (_runningTimer) {
			RefreshTimer();
		}
		vipImage.material = _runningTimer ? CaldaRenAssets.UIDefaultMaterial : CaldaRenAssets.GrayscaleMaterial;

		vipLevel.text = string.Format("<color=#{0}>VIP {1}</color>", 
			_runningTimer ? "FFD409FF" : "D6D6D8FF",
			levelVip);
	}

	void ShowVipBonus(int level)
	{
		// Levels from 1 to 15 can be browsed: next is hidden at 15 and previous is hidden at 1.
		// The bonus text comes from the VipInfo table entry for that level.
		selectedVipLevel.text = string.Format("VIP {0}/15", level);
		objNext.SetActive(level < 15);
		objPrev.SetActive(level > 1);
		var info = VipInfo.mapInfo[level];
		vipDescription.text = info.Description;
		selectedLevel = level;
	}

	void RefreshTimer()
	{
		prevSec = (int)Time.time;
		var gameModel = GameFlow.Instance.ClientModel.GameModel;
		int runningSec = (int)(gameModel.VipInfo.ExpiredAt - ClientModel.ServerNow);
		var prevRunning = runningTimer;
		runningTimer = (runningSec > 0);
		if (runningTimer) {
			vipTimer.text = UIHelper.RunningTimer2(runningSec);
		}
		else {
			// The active and disabled groups are only swapped on the update where the timer runs
			// out.
			if (prevRunning) {
				objGroupActive.SetActive(false);
				objGroupDisable.SetActive(true);
			}
		}
	}

	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}

	public override void OnUIActive()
	{
		PackVipInfo info = GameFlow.Instance.ClientModel.GameModel.VipInfo;
		// Refreshes only after the first Refresh has run and the VIP info has changed since then.
		if (versionVip > 0 && versionVip != info.Version) {
			Refresh();
		}
	}

	public override void OnUIRefresh()
	{
		if (runningTimer) {
			int sec = (int)Time.time;
			if (sec != prevSec) {
				RefreshTimer();
			}
		}
	}
}
