/*
 * Dialog that shows another player's profile and the actions available against them. Show fills in
 * name, glory title, kingdom, leader and guild. It then decides from the player's level and guild
 * whether the spy and attack buttons appear, and starts a shield countdown from ShieldTo.
 * OnUIRefresh redraws that countdown once per second, and while it runs DoAttack shows a message
 * instead of calling onAttack. DoSpy, WriteMail and AddFriend send network requests and open
 * follow-up dialogs through GameUI.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class OpponentInfoUI : UIController
{
	DialogAnim dialogAnim;
	
	int preSec;
	bool runningTimer;
	long shieldTimeEnd;
	Action _onAttack;
	IndexModel _opponentInfo;

	public TextMeshProUGUI opponentName;
	public TextMeshProUGUI gloryLevel;
	public TextMeshProUGUI kingdom;
	public TextMeshProUGUI leaderName;
	public RawImage leaderImage;

    public GameObject objGuild;
	public TextMeshProUGUI guildName;
	public Image guildIcon;
	public TextMeshProUGUI guildFunc;
	
	public TextMeshProUGUI shieldTimer;
	public TextMeshProUGUI costSpy;
	public TextMeshProUGUI costAttack;
	public GameObject objLockSpy;
	public GameObject objBtnSpy;
	public GameObject objBtnAtk;
	public GameObject objRequireGloryLevel;
	public GameObject objRequireGloryLevel2;
	public GameObject objSameGuild;
	public GameObject objAddFriend;

	public void Show(IndexModel opponentInfo, Action onAttack, Action onClose)
	{
		dialogAnim.PlayShow(onClose);
		
		_onAttack = onAttack;
		_opponentInfo = opponentInfo;
		opponentName.text = string.Format("{0}\n({1})", opponentInfo.RoleId, opponentInfo.UserId);
		// Glory is converted to a level, which keys WarlordTitleInfo.mapInfo.
		int level = DataHelper.GloryLevel(opponentInfo.Glory);
		WarlordTitleInfo warInfo = WarlordTitleInfo.mapInfo[level];
		gloryLevel.text = string.Format("{0} ({1})", warInfo.Name, level);
		kingdom.text = KingdomInfo.mapInfo[opponentInfo.KingdomId].Name;
		HeroInfo heroInfo = HeroInfo.mapInfo[opponentInfo.Warlord];
		leaderName.text = UIHelper.HeroName(heroInfo);
		leaderImage.texture = UIHelper.GetHeroIcon(opponentInfo.Warlord);
		
        objGuild.SetActive(opponentInfo.GuildId > 0);
		if (opponentInfo.GuildId > 0)
		{
			guildIcon.sprite = UIHelper.GetGuildIcon(opponentInfo.GuildType);
			guildName.text = string.Format("《{0}》", opponentInfo.GuildName);
			UIHelper.SetGuildFunc(guildFunc, opponentInfo.GuildFunc);
		}

		// The spy and attack costs shown here are fixed text, not read from data.
		costSpy.text = "3";
		costAttack.text = "10";

		ClientModel clientModel = GameFlow.Instance.ClientModel;
		// Below level 3 both actions are hidden and the level requirement notice is shown instead.
		if (clientModel.GameModel.Level < 3)
		{
			objBtnSpy.SetActive(false);
			objBtnAtk.SetActive(false);
            objRequireGloryLevel2.SetActive(true);
        } 
		else
		{
			bool available = true;
			// Members of the same guild can't spy on or attack each other; a guild id of 0 means
			// no guild, so two guildless players never match here.
			if (clientModel.CommunicationData.GuildId == opponentInfo.GuildId && opponentInfo.GuildId > 0)
			{
                objRequireGloryLevel.SetActive(false);
                objSameGuild.SetActive(true);
                available = false;
            }

            if(available) {
                int heroLevel = DataHelper.GloryLevel(opponentInfo.Glory);
                // Only an opponent at the player's level or one level above qualifies; for
                // example, a level 5 player can target glory levels 5 or 6.
                available = clientModel.GameModel.Level == heroLevel || clientModel.GameModel.Level == heroLevel - 1;
                objRequireGloryLevel.SetActive(!available);
            }
            objBtnSpy.SetActive(available);
            objBtnAtk.SetActive(available);
        }

        shieldTimeEnd = opponentInfo.ShieldTo;
        RefreshTimer();

        objAddFriend.SetActive(!clientModel.CommunicationData.IsFriend(opponentInfo.UserId));
    }

    public void AddFriend() 
    {
        GameFlow.Instance.NET_FriendRequest(_opponentInfo.UserId, 1, (success) =>
        {
            if (success)
            {
                GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(123), null);
            }
        });
    }
	
	public void DoSpy()
	{
		// While spying is locked, a message offers one action that opens the research categories,
		// and closing that screen also closes the message.
		if (GameFlow.Instance.ClientModel.IsGameFeatureLocked((int)GameFeatures.SPY)) {
			GameUI.Instance.ShowMessageAction(TextData.getClientText(87), TextData.getClientText(370),
				delegate (MessageActionUI messageUI) {
					messageUI.SetNameActions(TextData.getClientText(118));
				},
				delegate (MessageActionUI actionUI, int idx) {
					GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ResearchCategoriesUI>("UI/ResearchCategoriesUI", delegate (ResearchCategoriesUI researchCategoryUI) {
						researchCategoryUI.Show(() => {
							GameUI.Instance.ReleaseUI(researchCategoryUI, false);
							actionUI.Cancel();
						});
					});
				}
			);
			return;
		} 

		GameFlow.Instance.NET_Scout(_opponentInfo.UserId, delegate (ScoutResponse response) {
			if (response.Success)
			{
				// The report is read from ScoutReports using the scout id returned in the
				// response.
				ScoutReport report = GameFlow.Instance.ClientModel.BattleData.ScoutReports[response.ScoutId];
				GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ScoutEnemyReportUI>("UI/ScoutEnemyReportUI", delegate (ScoutEnemyReportUI scoutUI) {
					scoutUI.Show(report, delegate() {
						GameUI.Instance.ReleaseUI(scoutUI);
					});
				});
			}
		});
	}

	public void DoAttack()
	{
        // An active shield blocks the attack.
        if(runningTimer) {
            GameUI.Instance.ShowMessage(TextData.getClientText(112), TextData.getClientText(154), null);
            return;
        }
		_onAttack.Invoke();
	}

	public void WriteMail()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<MailSendMessageUI>("UI/MailSendMessageUI", (sendUI) =>
        {
            sendUI.Show(_opponentInfo.UserId, (reTitle, reTarget, reContent) =>
            {
                // The send window closes only after the server reports success; its close callback
                // then releases it.
                GameFlow.Instance.NET_SendMsg(_opponentInfo.UserId, reTitle, reContent, (success) =>
                {
                    if(success) sendUI.Close();
                });
            }, () =>
            {
                GameUI.Instance.ReleaseUI(sendUI);
            });
        });
    }

	void RefreshTimer()
	{
		int remainTimer = (int)(shieldTimeEnd - ClientModel.ServerNow);
        // Zero remaining counts as expired, and the whole shield row (the label's parent) is then
        // hidden.
        runningTimer = remainTimer > 0;
        if(runningTimer) {
            shieldTimer.text = UIHelper.RunningTimer(remainTimer);
        } else {
            shieldTimer.transform.parent.gameObject.SetActive(false);
        }
	}

	void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

	public override void OnUIActive()
	{
		// The spy lock icon is refreshed each time the dialog becomes active, so it matches the
		// current lock state.
		bool prevActive = GameFlow.Instance.ClientModel.IsGameFeatureLocked((int)GameFeatures.SPY);
		objLockSpy.SetActive(prevActive);
	}

	public override void OnUIRefresh()
	{
		if (runningTimer)
		{
			int t = (int)Time.time;
			if (t != preSec)
			{
				// preSec is updated here rather than in RefreshTimer, which keeps redraws to at
				// most once per whole second.
				preSec = t;
				RefreshTimer();
			}
		}
	}
}
