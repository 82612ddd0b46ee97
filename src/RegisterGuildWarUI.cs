/*
 * Lets the guild sign up for a guild war. Show fills the guild info, the bonus for the next match
 * and the start-time dropdowns, and Awake fills the power dropdown once. Register turns the chosen
 * hour and minute into a server timestamp and the power index into a percentage, then passes both
 * to the callback Show stored, so Show must run first. RefreshPowerStatus shows the guild power
 * scaled by that percentage and records the guild data version that OnUIRefresh checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;

public class RegisterGuildWarUI : UIController
{
    public Image guildIcon;
    public TextMeshProUGUI guildName;
    public TextMeshProUGUI guildPower;
    public TextMeshProUGUI bonusItemPercent;
    public TextMeshProUGUI bonusHeroExpPercent;
    public TextMeshProUGUI dailyMatchCount;

    public TMP_Dropdown hourMatch;
    public TMP_Dropdown minMatch;
    public TMP_Dropdown powerMatch;

    private List<int> hourOptions;
    private List<int> minOptions;

    private long serverBaseSeconds;
    private int guildDataVersion;

    private Action<long, int> _onRegister;

    private DialogAnim dialogAnim;

    /// <summary>
    /// Inverts Awake's list from 100 down to 60. With 9 options, index 0 gives 8*5+60 = 100 and
    /// index 8 gives 60.
    /// </summary>
    public int Power
    {
        get
        {
            int len = powerMatch.options.Count;
            int idx = len - 1 - powerMatch.value;
            return idx * 5 + 60;
        }
    }

    public void Show(Action<long, int> onRegister, Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        this._onRegister = onRegister;
        ClientModel clientData = GameFlow.Instance.ClientModel;
        GuildModel guildData = GameFlow.Instance.GuildData;
        // Guild info
        this.guildIcon.sprite = UIHelper.GetGuildIcon(guildData.Icon);
        this.guildName.text = guildData.Name;

        // The label shows the raw count, but the bonus lookup is capped at 5, so the sixth and
        // later matches share the fifth's bonus.
        int dailyCountShow = guildData.DailyJoinGuildWar + 1;
        this.dailyMatchCount.text = string.Format(TextData.getClientText(177), dailyCountShow);
        if (dailyCountShow > 5)
        {
            dailyCountShow = 5;
        }
		LMCBonusRewardInfo map = LMCBonusRewardInfo.mapInfo[dailyCountShow];
        // The conditional piece also closes the color tag's '>': positive values get green and a
        // '+', others get red with no sign.
        this.bonusItemPercent.text = string.Format("<color=#{0}{1}%</color>", map.DropItem > 0 ? "00ff00>+" : "ff0000>", map.DropItem);
        this.bonusHeroExpPercent.text = string.Format("<color=#{0}{1}%</color>", map.BonusExP > 0 ? "00ff00>+" : "ff0000>", map.BonusExP);
        
        int curHour = clientData.Hour;
        int curMin = clientData.Minute + 5;
        // Subtracting the hour, minute and second leaves the start of the day; at 14:20:10 that is
        // ServerNow minus 51610.
        this.serverBaseSeconds = (ClientModel.ServerNow - clientData.Hour * 3600 - clientData.Minute * 60 - clientData.Second);

        this.hourOptions = new List<int>();
        List<string> startList = new List<string>();
        // Hours run from the current one through 24, e.g. 22, 23, 24; hourOptions lets Register
        // read the hour at the chosen index.
        for (int hour = curHour; hour <= 24; hour++)
        {
            this.hourOptions.Add(hour);
            startList.Add(hour.ToString());
        }
        this.hourMatch.ClearOptions();
        this.hourMatch.AddOptions(startList);
        startList = new List<string>();
        for (int min = 0; min < 60; min += 5)
        {
            startList.Add(min.ToString());
        }
        this.minMatch.ClearOptions();
        this.minMatch.AddOptions(startList);
        
        // The default start is about 35 minutes ahead, rounded down to a 5-minute mark. At 10:40,
        // curMin is 45, which gives hour index 1 and minute index (75%60)/5 = 3, i.e. 11:15.
        if (curMin > 30)
        {
            this.hourMatch.value = 1;
            this.minMatch.value = ((curMin + 30) % 60) / 5;
        }
        else
        {
            this.hourMatch.value = 0;
            this.minMatch.value = (curMin + 30) / 5;
        }

        this.RefreshPowerStatus();
    }

    public void ShowMembers()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarMembersUI>("UI/GuildWarMembersUI", delegate (GuildWarMembersUI registerUI)
        {
            HashSet<GuildMember> selectedMembers = new HashSet<GuildMember>();
            registerUI.Show(selectedMembers, () =>
            {
                string[] usrIds = new string[selectedMembers.Count];
                int i = 0;
                foreach (GuildMember m in selectedMembers)
                {
                    usrIds[i] = m.UserId;
					++i;
                }
                // The members dialog is released whatever the result; the power is redrawn and the
                // message shown only on success.
                GameFlow.Instance.NET_LMCSelectMembers(usrIds, (success) =>
                {
                    GameUI.Instance.ReleaseUI(registerUI);
                    if (success)
                    {
                        this.RefreshPowerStatus();
                        GameUI.Instance.ShowMessage(TextData.getClientText(61), TextData.getClientText(62));
                    }
                });
            });
        });
    }

    public void Register()
    {
        // A minute index times 5 is the minute; hour 22 with index 3 gives serverBaseSeconds +
        // 79200 + 900.
        long serverTime = this.serverBaseSeconds + this.hourOptions[this.hourMatch.value] * 3600 + this.minMatch.value * 5 * 60;
        int len = powerMatch.options.Count;
        int idx = len - 1 - powerMatch.value;
        _onRegister.Invoke(serverTime, idx * 5 + 60);
    }

    public void Close()
    {
        this.dialogAnim.Close();
    }

    public void OnPowerValueChanged()
    {
        this.RefreshPowerStatus();
    }

    private void RefreshPowerStatus()
    {
        GuildModel guildData = GameFlow.Instance.GuildData;
        // For example, power 200000 at 85% shows 170000; the float product is truncated.
        int power = (int)(guildData.Power * this.Power / 100.0f);
        this.guildPower.text = StringHelper.FormatNumberDecimal(power);
        this.guildDataVersion = guildData.Version;
    }

    public override void OnUIRefresh()
    {
        // A stored version of 0 means RefreshPowerStatus hasn't run yet, so nothing is redrawn
        // until it has.
        if (this.guildDataVersion > 0 && this.guildDataVersion != GameFlow.Instance.GuildData.Version)
        {
            this.RefreshPowerStatus();
        }
    }

    void Awake()
    {
        this.dialogAnim = GetComponent<DialogAnim>();
        List<string> powerOptions = new List<string>();
        for (int p = 100; p >= 60; p -= 5)
        {
            Color color = UIHelper.PopularityColor(p);
            powerOptions.Add(string.Format("<color={0}>{1}</color>", UIHelper.ToRGBHex(color), p));
        }
        this.powerMatch.ClearOptions();
        this.powerMatch.AddOptions(powerOptions);
        this.powerMatch.value = 0;
    }
}
