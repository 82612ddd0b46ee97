/*
 * Shows the current guild's summary panel from GameFlow.Instance.GuildData and opens dialogs for
 * donations, research, shop, logs, members, join requests, the announcement and the guild list.
 * Show must run before Refresh or OnRefreshUI, because it caches the guild model they both read.
 * Refresh stores the model's Version in guildVersion, and OnRefreshUI redraws only when the
 * model's Version no longer matches, so the panel is rebuilt only after the guild data changes.
 * Each dialog is loaded asynchronously over an overlay background and released by GameUI when its
 * close callback fires.
 */
using System;
using Utility;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Text;

public class GuildUI : UIGroup, IRefreshUIListener
{
	public TextMeshProUGUI guildName;
	public TextMeshProUGUI guildPresident;
	public TextMeshProUGUI guildGlory;
	public TextMeshProUGUI guildMembers;
	public Image rankBg;
	public TextMeshProUGUI guildRank;
	public Image guildIcon;
	public TextMeshProUGUI guildAnnouncement;
	public TextMeshProUGUI guildLogs;
	public TextMeshProUGUI guilLevel;
	public GameObject objNotifyRequest;
	public GameObject objEditAnnouncement;

	private GuildModel guildData;
	/// <summary>
	/// Model Version the panel last drew; zero after Clean, so the next comparison differs unless
	/// the model's Version is also zero.
	/// </summary>
	private int guildVersion;
	
	public void Clean()
	{
		guildVersion = 0;
		guildData = null;
	}

	public void Show()
	{
		guildData = GameFlow.Instance.GuildData;
		guildName.text = string.Format("《{0}》", guildData.Name);
		guildIcon.sprite = UIHelper.GetGuildIcon(guildData.Icon);
		Refresh();
	}

	public void ShowContribute()
	{
		// Like the other Show* methods, the dialog is released once through its close callback, so
		// it is never kept around after it closes.
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildDonateUI>("UI/GuildDonateUI", (donateUI) => {
			donateUI.Show(() => {
				GameUI.Instance.ReleaseUI(donateUI, true);
			});
		});
	}

	public void ShowResearch()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<LMResearchUI>("UI/LMResearchUI", (researchUI) => {
			researchUI.Show(() => {
				GameUI.Instance.ReleaseUI(researchUI, true);
			});
		});
	}

	public void ShowGuildShop()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<LMShopUI>("UI/LMShopUI", (shopUI) => {
			shopUI.Show(() => {
				GameUI.Instance.ReleaseUI(shopUI, true);
			});
		});
	}

	public void ShowLogs()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildLogUI>("UI/GuildLogUI", (logsUI) => {
			logsUI.Show(guildData.Logs, () => {
				GameUI.Instance.ReleaseUI(logsUI, true);
			});
		});
	}

	public void EditAnnouncement()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildEditAnnouncementUI>("UI/GuildEditAnnouncementUI", (editUI) => {
			editUI.Show(guildData.Announcement,
			(content) => {
				// The editor closes only after the server accepts the new text; on failure it
				// stays open.
				GameFlow.Instance.NET_GuildEditAnnouncement(content, (success) => {
					if(success) {
						editUI.Close ();
					}
				});
			}, () => {
				GameUI.Instance.ReleaseUI(editUI, true);			
			});
		});
	}

	public void ShowMembers()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildMemberListUI>("UI/GuildMemberListUI", (memberListUI) => {
			memberListUI.Show(() => {
				GameUI.Instance.ReleaseUI(memberListUI, true);
			});
		});
	}

	public void ViewJoinRequests()
	{
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildApproveRequestsUI>("UI/GuildApproveRequestsUI", (approveUI) => {
			approveUI.Show(() => {
				GameUI.Instance.ReleaseUI(approveUI, true);
			});
		});
	}

	public void ShowGuildList()
	{
		// Requests six guilds starting at offset 0; the list dialog opens only if the request
		// succeeds, and a failed request shows nothing.
		GameFlow.Instance.NET_FetchGuildList(0, 6, (response) => {
			if(response.Success)
			{
				GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ListGuildUI>("UI/ListGuildUI", (guildListUI) => {
					guildListUI.Show(response.ListGuild.OriginalValues, response.BoardSize, () => {
						GameUI.Instance.ReleaseUI(guildListUI, true);
					});
				});
			}
		});
	}

	public void ExitGuild()
	{
		// Confirmation with a single action button plus a cancel button; the index passed to the
		// action callback is not used.
		GameUI.Instance.ShowMessageAction(TextData.getClientText(100), TextData.getClientText(135), (guildInstance) => {
			guildInstance.SetNameActions(new string[] { TextData.getClientText(100) });
			guildInstance.SetNameCancel(TextData.getClientText(308));
		}, (guildInstance, idx) => {
			// On success the confirmation is cancelled and ShowGuildUI is called again, so the
			// guild screen is rebuilt from the updated state.
			GameFlow.Instance.NET_QuitGuild((success) => {
				if(success) {
					guildInstance.Cancel();
					GameFlow.Instance.ShowGuildUI();
				}
			});
		});
	}

	private void Refresh()
	{
		guildVersion = guildData.Version;
		// The result is used without a null check, so the president must be found among the
		// members.
		var nPresident = guildData.GetMember(guildData.President);
		guildPresident.text = string.Format(TextData.getClientText(315), nPresident.UserName);
		guildMembers.text = string.Format(TextData.getClientText(316), guildData.NumOfMembers, guildData.MaxMembers);
		guildGlory.text = string.Format("{0}: {1}", ResourceTypeInfo.mapInfo[(int)ResourceType.KingdomReputation].Name, StringHelper.FormatNumberDecimal(guildData.Glory));
		rankBg.sprite = CaldaRenAssets.GetGuildRankBG(guildData.Rank);
		guildRank.text = guildData.Rank.ToString();
		guilLevel.text = guildData.GuildLevel.ToString();
		guildAnnouncement.text = guildData.Announcement;

		var strBuilder = new StringBuilder();
		// Shows at most the last three log entries, newest first: with 5 logs nToIdx is 2 and i
		// runs 4, 3, 2; with 2 logs nToIdx is 0 and both are shown.
		int nToIdx = Mathf.Max(0, guildData.Logs.Count - 3);
		for(int i = guildData.Logs.Count - 1; i >= nToIdx; i--)
		{
			strBuilder.Append(UIHelper.GuildLogLineContent(guildData.Logs[i]));
			strBuilder.AppendLine();
		}
		// Removes the last character added by the final AppendLine; skipped when there are no
		// logs, since Length would be 0.
		if(strBuilder.Length >0)
		{
			strBuilder.Remove(strBuilder.Length - 1, 1);
		}
		guildLogs.text = strBuilder.ToString();
		objNotifyRequest.SetActive(guildData.JoinRequests.Count != 0);

		int func = guildData.GetFuncOfMember(GameFlow.Instance.ClientModel.IndexModel.UserId);
		// The announcement edit button appears only for members whose function is Intendant.
		objEditAnnouncement.SetActive(func == (int)GuildFunc.Intendant);
	}

	public void OnRefreshUI(UIController controller)
	{
		// Skips the full redraw on every refresh tick unless the guild model's Version has
		// changed.
		if(guildVersion != guildData.Version)
		{
			Refresh();
		}
	}

};
