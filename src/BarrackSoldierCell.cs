/*
 * Displays one soldier type in the barrack list. Awake fills the name and icon from the
 * soldierType set on the component. Show writes the owned count, the level or a lock overlay, and
 * the recruit end time. RefreshTimer switches between the countdown and the recruit button, and
 * RunningTimer lets the owner redraw only the cells that are counting down.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class BarrackSoldierCell : MonoBehaviour {
	/// <summary>
	/// Key into SoldierInfo.mapInfo, read in Awake, so it must be set before the object wakes.
	/// </summary>
	public int soldierType;
	public int researchId;

	public TextMeshProUGUI soldierName;
	public Image soldierIcon;

	public TextMeshProUGUI soldierLevel;
	public TextMeshProUGUI soldierNum;

	public TextMeshProUGUI recruitTimer;
	public GameObject objBtnRecruit;

	public GameObject objLocked;

	/// <summary>
	/// Server timestamp at which this type's recruitment ends.
	/// </summary>
	int _recruitTime;

	public bool RunningTimer { get; private set; }

	/// <summary>
	/// A level of 0 hides the level label and shows the lock overlay.
	/// </summary>
	public void Show (long num, int level, int recruitTime, int researchTime, Action onSkipFinished) {
		soldierNum.text = StringHelper.FormatNumber (num);

		soldierLevel.gameObject.SetActive (level > 0);
		objLocked.SetActive (level == 0);
		if (level > 0) {
			soldierLevel.text = string.Format ("Lv.{0}", level);
		}

		_recruitTime = recruitTime;
		RefreshTimer ();
	}

	/// <summary>
	/// Seconds left are the end time minus server time, and the timer runs only when that is above
	/// 0.
	/// </summary>
	public void RefreshTimer () {
		int leftSeconds = (int) (_recruitTime - ClientModel.ServerNow);

		RunningTimer = leftSeconds > 0;
		recruitTimer.transform.parent.gameObject.SetActive (RunningTimer);
		objBtnRecruit.SetActive (!RunningTimer);
		if (RunningTimer)
			recruitTimer.text = UIHelper.RunningTimer (leftSeconds);
	}

	void Awake () {
		SoldierInfo info = SoldierInfo.mapInfo[soldierType];
		soldierName.text = info.Name;
		soldierIcon.sprite = UIHelper.GetSoldierIcon (soldierType);
		soldierIcon.SetNativeSize ();
	}
}
