/*
 * One row of the castle list: the name, home and fighting markers, level, bonus icon and an
 * upgrade countdown. The static sprites and colours are shared by all cells, and CastleUI.Show
 * assigns them before rows are built. While a countdown runs, Update redraws it once per whole
 * second and the info group stays hidden; when the countdown ends, the info group comes back.
 */
using UnityEngine;
using Tacticsoft;
using TMPro;
using UnityEngine.UI;

public class CastleSelectCell : TableViewCell
{
	public static Sprite sprNomalOccupied;
	public static Sprite sprNormalInProgress;

	public static Color colorTimerNormal;
	public static Color colorTimerSelected;
	public static Color colorNameNormal;
	public static Color colorNameSelected;

	public Image normalImage;
	public Image selectedImage;
	public GameObject objHome;
	public TextMeshProUGUI castleName;
	public GameObject groupTimer;
	public TextMeshProUGUI timer;
	public GameObject groupFighting;
	public GameObject groupInfo;
	public Image bonusResource;
	public TextMeshProUGUI castleLevel;

	long _finishedUpgradeAt;

	/// <summary>
	/// The row this cell shows; CastleUI reads it when the cell is selected.
	/// </summary>
	public int Index { get; private set; }

	public void ShowCastle(int row, string name, bool isMain, bool occupied, int bonusId, int level, bool select, long finishedUpgrade, bool isFighting)
	{
		castleName.text = name;

		objHome.SetActive(isMain);

		Index = row;

		_finishedUpgradeAt = finishedUpgrade;		
		// Runs before the occupied check because it can show groupInfo. For a castle that is not
		// owned, finishedUpgrade is 0, so the timer stays off and the branch below hides the info
		// group again.
		RefreshTimer();

		groupFighting.SetActive(isFighting);

		normalImage.sprite = occupied ? sprNomalOccupied : sprNormalInProgress;

		if (occupied)
		{
			bonusResource.sprite = CaldaRenAssets.GetCastleBonusIcon(bonusId);
			castleLevel.text = level.ToString();
		}
		else
		{
			groupInfo.SetActive(false);
		}

		ShowSelect(select);
	}

	public void ShowSelect(bool select)
	{
		normalImage.gameObject.SetActive(!select);
		selectedImage.gameObject.SetActive(select);

		castleName.color = select ? colorNameSelected : colorNameNormal;
	}

	bool isRunningTimer = false;

	private int prevSec;

	void RefreshTimer()
	{
		prevSec = (int)Time.time;

		// Seconds left; for example, an upgrade finishing at 1000 with the server at 940 gives 60.
		// A negative value means no upgrade is running.
		int duration = (int)(_finishedUpgradeAt - ClientModel.ServerNow);
		isRunningTimer = duration >= 0;
		groupTimer.SetActive(isRunningTimer);
		if (isRunningTimer)
		{ 			
			timer.text = UIHelper.RunningTimer(duration);

			if (groupInfo.activeInHierarchy)
			{
				groupInfo.SetActive(false);
			}
		}
		else
		{
			groupInfo.SetActive(true);
		}
	}

	void Update()
	{
		if (isRunningTimer)
		{
			int currSec = (int)Time.time;
			if (currSec != prevSec)
			{
				RefreshTimer();
			}
		}
	}
}
