/*
 * Hosts the quest dialog. Five tab toggles choose which tab group is switched on and registered
 * for refresh callbacks, and notification badges mark quest lines that have something to do. Each
 * badge records the version of its quest line when drawn, and OnUIRefresh redraws a badge only
 * when that version has changed. The class also acts as the reload policy for both time-limit
 * tabs, which differ only in the cost, item and quest line passed to Init. The reward helpers show
 * either a quest's static reward from QuestInfo or a gift pack from the client model.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class QuestUI : UIController, QuestTabTimeLimitDataSource
{
	public QuestTabMain tabMain;
	public QuestTabGoal tabGoal;
	public QuestTabDaily tabDaily;
	public QuestTabTimeLimit tabTimeLimit;
	public QuestTabTimeLimit tabGuild;

	public Toggle toggleMain;
	public Toggle toggleDaily;
	public Toggle toggleAchievement;
	public Toggle toggleTimeLimit;
	public Toggle toggleGuild;
	public Color colorTabOn;
	public Color colorTabOff;

	public GameObject objNotifyMain;
	public GameObject objNotifyGoal;
	public GameObject objNotifyDaily;
	public Image imageNotifyTimeLimit;
	public Image imageNotifyGuild;
	public Sprite sprQuestDone;
	public Sprite sprQuestLimit;

	private DialogAnim dialogAnim;
	private int versionMain;
	private int versionGoal;
	private int versionDaily;
	private int versionTimeLimit;
	private int versionTutor;
	private int versionGuild;

	private int guildId;
	private UIGroup activeGroup;

	public void Show(System.Action onClose)
	{
		dialogAnim.PlayShow(onClose);

		// Setting isOn on an already selected toggle does not fire its change event, so the tab is
		// switched on directly instead.
		if (toggleMain.isOn)
		{
			OnTabChanged(toggleMain);
		}
		else
		{
			toggleMain.isOn = true;
		}

		tabTimeLimit.Init(this, 2, 8, 4);
		tabGuild.Init(this, 20, 8, 5);

		UpdateNotifyMain();
		UpdateNotifyGoal();
		UpdateNotifyDaily();
		UpdateNotifyTimeLimit();
		UpdateNotifyGuild();
	}

	#region Location

	public void ShowNewBieGuide()
	{
		dialogAnim.Close();
		GameFlow.Instance.StartNewBieGuide();
	}
	
	#endregion

	#region Reward

	public void ShowNewBieQuestRewards(int questId)
	{
		ShowGiftRewards(questId);
	}

	public void ShowMainRewards(int questId)
	{
		ShowGiftRewards(questId);
	}

	public void ShowGoalRewards(int questId)
	{
		ShowGiftRewards(questId);
	}

	public void ShowDailyRewards(int questId)
	{
		GiftPack gift = GameFlow.Instance.ClientModel.Activity.QuestLines[2].Rewards[questId];
		GameUI.Instance.ShowGiftRewards(gift, null, false, true);
	}

	public void ShowDailyRewardsBonus(GiftPack gift)
	{
		GameUI.Instance.ShowGiftRewards(gift, null, false, true);
	}

	public void ShowTimeLimitRewards(GiftPack gift)
	{
		GameUI.Instance.ShowGiftRewards(gift, null, false, true);
	}
	
	private void ShowGiftRewards(int questId)
	{
		QuestInfo questInfo = QuestInfo.mapInfo[questId];
		
		GameUI.Instance.ShowGiftRewards(questInfo.Reward, null, false);
	}
	#endregion

	#region UI Callback

	/// <summary>
	/// Runs both for the toggle turning on and for the one turning off. The on branch switches
	/// every tab with a flag so that only the matching one is active, moves the refresh-listener
	/// registration from the previous group to the new one, and restyles the toggle. The off branch
	/// only restyles.
	/// </summary>
	public void OnTabChanged(Toggle toggle)
	{
		if (toggle.isOn)
		{
			toggle.image.sprite = toggle.spriteState.highlightedSprite;
			toggle.image.SetNativeSize();
			toggle.GetComponentInChildren<TextMeshProUGUI>().color = colorTabOn;
			
			tabMain.Switch(toggle == toggleMain);
			tabGoal.Switch(toggle == toggleAchievement);
			tabDaily.Switch(toggle == toggleDaily);
			tabTimeLimit.Switch(toggle == toggleTimeLimit);
			tabGuild.Switch(toggle == toggleGuild);

			// Unregisters before activeGroup is reassigned; otherwise the old tab would keep
			// receiving OnRefreshUI after being hidden.
			if (activeGroup != null && activeGroup is IRefreshUIListener)
			{
				UnregisterRefreshListener(activeGroup as IRefreshUIListener);
			}

			if (toggle == toggleMain)
			{
				activeGroup = tabMain;
			}
			else if (toggle == toggleAchievement)
			{
				activeGroup = tabGoal;
			}
			else if (toggle == toggleDaily)
			{
				activeGroup = tabDaily;
			}
			else if (toggle == toggleTimeLimit)
			{
				activeGroup = tabTimeLimit;
			}
			else if (toggle == toggleGuild)
			{
				activeGroup = tabGuild;
			}

			if (activeGroup != null && activeGroup is IRefreshUIListener)
			{
				RegisterRefreshListener(activeGroup as IRefreshUIListener);
			}
		}
		else
		{
			toggle.image.sprite = toggle.spriteState.disabledSprite;
			toggle.image.SetNativeSize();
			toggle.GetComponentInChildren<TextMeshProUGUI>().color = colorTabOff;
		}
	}

	public void OnTogglePointerEnter(Toggle toggle)
	{
		toggle.GetComponentInChildren<TextMeshProUGUI>().color = colorTabOn;
	}

	public void OnTogglePointerExit(Toggle toggle)
	{
		toggle.GetComponentInChildren<TextMeshProUGUI>().color = toggle.isOn ? colorTabOn : colorTabOff;
	}

	/// <summary>
	/// For the guild line, a guild id that differs from the stored one (after joining, after
	/// leaving, or on the first check) forces a reload and stores the new id; otherwise the version
	/// comparison decides. Example: with 0 stored and the player now in guild 12, it returns true
	/// once and then falls back to the version check. Other lines never reload.
	/// </summary>
	public bool ShouldReload(int version, int questLine) {
		ClientModel clientModel = GameFlow.Instance.ClientModel;
		QuestLineModel questLineModel = clientModel.Activity.QuestLines [questLine];
		switch (questLine) {
		case 4: // Time limit
			return questLineModel.Version != version;
		case 5: // Guild
			// Reload after join/ leave
			if (clientModel.CommunicationData.GuildId != guildId) {
				guildId = clientModel.CommunicationData.GuildId;
				return true;
			}
			return questLineModel.Version != version;
		default:
			return false;
		}
	}

	private void UpdateNotifyMain()
	{
		ClientModel clientModel = GameFlow.Instance.ClientModel;
		
		bool gotDone = clientModel.Activity.QuestLines[1].CheckGotQuestDone();

		if (!gotDone && !clientModel.IsFinshedNewBieQuests())
		{
			QuestLineModel newBieQuest = clientModel.Activity.QuestLines[6];
			gotDone = gotDone || newBieQuest.CheckGotQuestDone();
			versionTutor = newBieQuest.Version;
		}
		
		objNotifyMain.SetActive(gotDone);
		
		versionMain = clientModel.Activity.QuestLines[1].Version;
	}

	private void UpdateNotifyGoal()
	{
		QuestLineModel goalQuests = GameFlow.Instance.ClientModel.Activity.QuestLines[3];
		objNotifyGoal.SetActive(goalQuests.CheckGotQuestDone());

		versionGoal = goalQuests.Version;
	}

	private void UpdateNotifyDaily()
	{
		QuestLineModel dailyQuest = GameFlow.Instance.ClientModel.Activity.QuestLines[2];
		objNotifyDaily.SetActive(dailyQuest.CheckGotQuestDone());
		
		versionDaily = dailyQuest.Version;
	}

	private void UpdateNotifyTimeLimit()
	{
		ClientModel clientModel = GameFlow.Instance.ClientModel;
		
		bool gotDone = clientModel.IsFinishedDelayQuests(4);
		imageNotifyTimeLimit.gameObject.SetActive(!gotDone);
		
		// The sprite depends on availability, while the badge's visibility depends on whether the
		// line is finished.
		imageNotifyTimeLimit.sprite = clientModel.IsDelayQuestAvailable(4) ? sprQuestDone : sprQuestLimit;
		
		versionTimeLimit = clientModel.Activity.QuestLines[4].Version;
	}

	private void UpdateNotifyGuild()
	{
		ClientModel clientModel = GameFlow.Instance.ClientModel;
		
		bool gotDone = clientModel.IsFinishedDelayQuests(5);
		// The guild badge also requires membership: GuildId must be above 0.
		imageNotifyGuild.gameObject.SetActive(!gotDone && clientModel.CommunicationData.GuildId > 0);
		
		imageNotifyGuild.sprite = clientModel.IsDelayQuestAvailable(5) ? sprQuestDone : sprQuestLimit;
		
		versionGuild = clientModel.Activity.QuestLines[5].Version;
	}

	#endregion

	#region Unity

	private void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}

	#endregion

	#region UIController

	public override void OnUIActive()
	{
		if (activeGroup != null)
		{
			activeGroup.Switch(true);
		}
	}

	public override void OnUIDeactive()
	{
		activeGroup.Switch(false);
	}

	public override void OnUIRefresh()
	{
		ClientModel clientModel = GameFlow.Instance.ClientModel;
		
		if (versionMain != clientModel.Activity.QuestLines[1].Version ||
		    (!clientModel.IsFinshedNewBieQuests() && versionTutor != clientModel.Activity.QuestLines[6].Version))
		{
			UpdateNotifyMain();
		}
		
		if (versionGoal != clientModel.Activity.QuestLines[3].Version)
		{
			UpdateNotifyGoal();
		}
		
		if (versionDaily != clientModel.Activity.QuestLines[2].Version)
		{
			UpdateNotifyDaily();
		}
		
		if (versionTimeLimit != clientModel.Activity.QuestLines[4].Version)
		{
			UpdateNotifyTimeLimit();
		}
		
		if (versionGuild != clientModel.Activity.QuestLines[5].Version)
		{
			UpdateNotifyGuild();
		}
	}

	public override void OnUIRemoved()
	{
		// Clean clears each tab's data source, so reopening the dialog makes the selected tab bind
		// and reload from scratch.
		tabMain.Clean();
		tabDaily.Clean();
		tabGoal.Clean();
		tabTimeLimit.Clean();
		tabGuild.Clean();

		if (activeGroup != null && activeGroup is IRefreshUIListener)
		{
			UnregisterRefreshListener(activeGroup as IRefreshUIListener);
		}
		activeGroup = null;
	}

	#endregion
}
