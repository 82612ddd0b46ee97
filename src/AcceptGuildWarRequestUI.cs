/*
 * Drives a dialog for accepting a guild war request, showing the player's guild beside the hosting
 * guild together with today's bonus and the match start time. Awake fills the power dropdown with
 * percentages from 100 down to 60, and the Power property turns the selected entry back into that
 * percentage. Show stores the room and the register callback, fills the labels, then runs
 * RefreshPowerStatus, which scales the guild's power by the selected percentage and rates it
 * against the host's power. OnUIRefresh and a successful member selection rerun that rating, and
 * Register hands the selected percentage to the callback.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class AcceptGuildWarRequestUI : UIController {
    public Image myGuildIcon;
    public TextMeshProUGUI myGuildName;
    public TextMeshProUGUI myGuildPower;
    public Image enemyGuildIcon;
    public TextMeshProUGUI enemyGuildName;
    public TextMeshProUGUI enemyGuildPower;
    public TextMeshProUGUI hourMatch;
    public TextMeshProUGUI minMatch;
    public TMP_Dropdown powerMatch;
    public TextMeshProUGUI dailyMatchCount;
    public TextMeshProUGUI bonusItemPercent;
    public TextMeshProUGUI bonusHeroExpPercent;
    public TextMeshProUGUI enemyStatus;
    /// <summary>
    /// Taken from the same GameObject in Awake; Show and Close both call it, so Awake must have run
    /// first.
    /// </summary>
    private DialogAnim dialogAnim;

    private System.Action<int> _onRegister;
    private GuildWarRoomModel _roomData;
    /// <summary>
    /// Guild data version recorded at the last RefreshPowerStatus; 0 means none has been recorded,
    /// which OnUIRefresh uses to skip work before Show.
    /// </summary>
    private int guildDataVersion = 0;

    /// <summary>
    /// Converts the dropdown index back to the percentage Awake put there, relying on its nine
    /// entries in descending order: value 0 gives index 8 and 8 * 5 + 60 = 100, value 8 gives index
    /// 0 and 60.
    /// </summary>
    public int Power {
        get {
            int itemCount = powerMatch.options.Count;
            int index = itemCount - 1 - powerMatch.value;
            int power = index * 5 + 60;
            return power;
        }
    }

    /// <summary>
    /// Expects Awake to have set dialogAnim and the dropdown; _roomData must be stored before
    /// RefreshPowerStatus runs at the end, because that method reads the host power.
    /// </summary>
    public void Show(GuildWarRoomModel warRoom, System.Action<int> onRegister, System.Action onClose) {
        dialogAnim.PlayShow(onClose);
        this._onRegister = onRegister;
        this._roomData = warRoom;

        ClientModel client = GameFlow.Instance.ClientModel;
        GuildModel guildData = GameFlow.Instance.GuildData;
        this.myGuildIcon.sprite = UIHelper.GetGuildIcon(guildData.Icon);
        this.myGuildName.text = guildData.Name;
        this.enemyGuildIcon.sprite = UIHelper.GetGuildIcon(warRoom.HostIcon);
        this.enemyGuildName.text = warRoom.HostName;
        this.enemyGuildPower.text = Utility.StringHelper.FormatNumberDecimal(warRoom.HostPower);

        // The number this match would be today: with 2 wars already joined, the label shows 3.
        int dailyWarMatch = guildData.DailyJoinGuildWar + 1;
        this.dailyMatchCount.text = string.Format(TextData.getClientText(177), dailyWarMatch);

        // Bonus lookups use at most 5, so the sixth or any later match reads the same entry as the
        // fifth.
        if (dailyWarMatch > 5) {
            dailyWarMatch = 5;
        }
        LMCBonusRewardInfo bonusInfo = LMCBonusRewardInfo.mapInfo[dailyWarMatch];

        // The first argument carries the tag's closing bracket, so a bonus of 10 renders as
        // <color=#00ff00>+10%</color> and a bonus of zero or less as <color=#ff0000>0%</color>,
        // with no plus sign.
        this.bonusItemPercent.text = string.Format("<color=#{0}{1}%</color>", bonusInfo.DropItem <= 0 ? "ff0000>" : "00ff00>+", bonusInfo.DropItem);
        this.bonusHeroExpPercent.text = string.Format("<color=#{0}{1}%</color>", bonusInfo.BonusExP <= 0 ? "ff0000>" : "00ff00>+", bonusInfo.BonusExP);

        // Hour and minute are shown as plain integers without padding, so 09:05 local time appears
        // as 9 and 5.
        System.DateTime matchAt = UIHelper.LocalTime(warRoom.StartAt);
        this.hourMatch.text = matchAt.Hour.ToString();
        this.minMatch.text = matchAt.Minute.ToString();

        // power status
        RefreshPowerStatus();
    }

    /// <summary>
    /// The empty set is handed to GuildWarMembersUI and read only when its confirm callback fires;
    /// the user ids of its members are copied into an array in set iteration order and sent in one
    /// request.
    /// </summary>
    public void ShowMembers() {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync("UI/GuildWarMembersUI", (GuildWarMembersUI registerUI) => {
            HashSet<GuildMember> selectedMembers = new HashSet<GuildMember>();
            registerUI.Show(selectedMembers, () => {
                string[] userIds = new string[selectedMembers.Count];
                int ii = 0;
                foreach (var item in selectedMembers) {
                    userIds[ii] = item.UserId;
                    ii++;
                }
                GameFlow.Instance.NET_LMCSelectMembers(userIds, (success) => {
                    // The members UI is released whatever the outcome; only on success is the
                    // guild power re-rated and the confirmation message shown.
                    GameUI.Instance.ReleaseUI(registerUI, true);
                    if (success) {
                        RefreshPowerStatus();
                        GameUI.Instance.ShowMessage(TextData.getClientText(61), TextData.getClientText(62), (System.Action<MessageUI>)null);
                    }
                });
            });
        });
    }

    /// <summary>
    /// Passes the selected percentage (60 to 100), not the scaled guild power; only Show sets
    /// _onRegister, so a call before Show throws a NullReferenceException.
    /// </summary>
    public void Register() {
        this._onRegister(Power);
    }

    public void OnPowerValueChanged() {
        RefreshPowerStatus();
    }

    public void Close() {
        dialogAnim.Close();
    }

    /// <summary>
    /// Bounds are 85% and 115% of the host power, truncated: host 10000 gives 8500 to 11500. A
    /// guild power of 12000 at 90% yields 10800 and text 180; at 100% it yields 12000, above max,
    /// and text 179; anything below 8500 gives text 178.
    /// </summary>
    private void RefreshPowerStatus() {
        int min = (int)(this._roomData.HostPower * 0.85f);
        int max = (int)(this._roomData.HostPower * 1.15f);
        GuildModel guildData = GameFlow.Instance.GuildData;
        // The int product is divided as a float and truncated by the cast: 12345 at 95% gives
        // 1172775 / 100 = 11727.
        int power = (int)(guildData.Power * this.Power / 100f);
        myGuildPower.text = Utility.StringHelper.FormatNumberDecimal(power);
        if (power < min) {
            this.enemyStatus.text = TextData.getClientText(178);
        } else if (power > max) {
            this.enemyStatus.text = TextData.getClientText(179);
        } else {
            this.enemyStatus.text = TextData.getClientText(180);
        }
        // Recording the version lets OnUIRefresh tell whether the guild data has changed since
        // this rating.
        this.guildDataVersion = guildData.Version;
    }

    public override void OnUIRefresh() {
        // The > 0 test skips refreshes until RefreshPowerStatus has recorded a nonzero version, so
        // _roomData is not read before Show sets it; after that, any change in the guild data
        // version re-rates the power.
        if (this.guildDataVersion > 0 && this.guildDataVersion != GameFlow.Instance.GuildData.Version) {
            RefreshPowerStatus();
        }
    }

    /// <summary>
    /// Builds the dropdown entries 100, 95, ... 60 (nine in all), each wrapped in a color tag from
    /// PopularityColor, and selects the first so the default Power is 100; the Power getter depends
    /// on this order and this count.
    /// </summary>
    void Awake() {
        dialogAnim = GetComponent<DialogAnim>();

        List<string> powerValue = new List<string>();
        for (int i = 100; i >= 60; i -= 5) {
            Color color = UIHelper.PopularityColor(i);
            powerValue.Add(string.Format("<color={0}>{1}</color>", UIHelper.ToRGBHex(color), i));
        }
        powerMatch.ClearOptions();
        powerMatch.AddOptions(powerValue);
        powerMatch.value = 0;
    }
}
