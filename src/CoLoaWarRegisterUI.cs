/*
 * Guild war registration dialog. It shows the holding guild, the player's own guild, the match
 * hour, the registration window, a table of registered guilds, and register/play buttons. Show
 * reads the shared registration data from GameFlow, fills the fixed fields, then binds the table
 * through RefreshRegisteredGuilds. On each refresh tick, OnUIRefresh rebuilds the guild section
 * when the data's Version has changed, and otherwise re-evaluates the buttons once per whole
 * second. Force setup opens a separate dialog; on a successful save it updates the force notice
 * and closes that dialog.
 */
using System;
using Tacticsoft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class ColoaWarRegisterUI : UIController, ITableViewDataSource
{

    public GameObject objOwnerInfo;
    public Image ownerIcon;
    public TextMeshProUGUI ownerName;
    public TextMeshProUGUI ownerPower;
    public TextMeshProUGUI ownerStrong;
    public GameObject objOwnerNone;

    public GameObject objMyGuildInfo;
    public Image guildIcon;
    public TextMeshProUGUI guildName;
    public TextMeshProUGUI guildPower;
    public TextMeshProUGUI guildStrong;
    public GameObject objGuildNone;

    public TextMeshProUGUI warMatchTime;
    public TextMeshProUGUI registerTime;

    public GameObject objBtnRegister;
    public GameObject objBtnPlay;
    public GameObject objNotifyForce;

    public TextMeshProUGUI eventStatus;

    public TableView m_tableView;
    public CoLoaWarRegisteredGuildCell m_cellPrefab;

    /// <summary>
    /// Shared registration data read from GameFlow in Show. Later changes are detected through its
    /// Version field.
    /// </summary>
    private CoLoaRegisterData registerInfo;
    DialogAnim dialogAnim;

    /// <summary>
    /// Whole second of Time.time at the last button check, used to limit RefreshPlay to once per
    /// second.
    /// </summary>
    int preSec;
    /// <summary>
    /// Version of the registration data last rendered.
    /// </summary>
    int versionRegister;
    /// <summary>
    /// Derived in RefreshRegisteredGuilds and read by RefreshPlay for button visibility.
    /// </summary>
    bool isRegisteredGuild;

    public void Show(Action onClose)
    {
        dialogAnim.PlayShow(onClose);
        registerInfo = GameFlow.Instance.CoLoaRegisterData;
        // Exactly one of the info panel and the none placeholder is shown for the holding guild;
        // the same pattern applies to the player's guild below.
        objOwnerInfo.SetActive(registerInfo.Data.OwnerGuild != null);
        objOwnerNone.SetActive(registerInfo.Data.OwnerGuild == null);
        if(registerInfo.Data.OwnerGuild != null)
        {
            ownerIcon.sprite = UIHelper.GetGuildIcon(registerInfo.Data.OwnerGuild.Icon);
            ownerName.text = string.Format("《{0}》", registerInfo.Data.OwnerGuild.Name);
            ownerPower.text = StringHelper.FormatNumberDecimal(registerInfo.Data.OwnerGuild.Power);
            // The holding guild displays its defence bonus strength, while registered guilds
            // display their attack bonus.
            ownerStrong.text = StringHelper.FormatNumberDecimal(registerInfo.Data.OwnerGuild.CoLoaBonusDefStrong);
        }

        objMyGuildInfo.SetActive(registerInfo.Data.MyGuild != null);
        objGuildNone.SetActive(registerInfo.Data.MyGuild == null);
        if(registerInfo.Data.MyGuild != null)
        {
            guildIcon.sprite = UIHelper.GetGuildIcon(registerInfo.Data.MyGuild.Icon);
            guildName.text = string.Format("《{0}》", registerInfo.Data.MyGuild.Name);
        }

        // Hours holds the hour and then the minute, so [20, 5] renders as 20:05.
        warMatchTime.text = string.Format("{0}:{1:00}", registerInfo.Data.Hours[0], registerInfo.Data.Hours[1]);
        // The registration window's start and end values are converted to local clock time.
        var dayFrom = UIHelper.LocalTime(registerInfo.Data.RegisterTime[0]).ToString("HH:mm");
        var dayTo = UIHelper.LocalTime(registerInfo.Data.RegisterTime[1]).ToString("HH:mm");

        registerTime.text = $"{dayFrom} - {dayTo}";

        // Shows the force notice when the force check returns a nonzero value.
        RefreshForces();

        m_tableView.dataSource = this;
        // This must follow the data source assignment, because it reloads the table.
        RefreshRegisteredGuilds();
    }

    public void Register()
    {
        GameFlow.Instance.NET_COLOA_Register(registerInfo.Data.SessionId, (success) =>
        {
        });
    }

    public void Play()
    {
        GameFlow.Instance.NET_COLOA_GetMap(registerInfo.Data.SessionId, 0, (success) =>
        {
            if(success)
            {
                // The game state switches only after the map request succeeds.
                GameFlow.Instance.PushGameState(GameFlow.GameState.CoLoaWar);
            }
        }, true);
    }

    public void SetupWarForces()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SetupGuildWarUI>("UI/SetupGuildWarUI", (setupUI) =>
        {
            setupUI.ShowSetup(GameFlow.Instance.ClientModel.BattleData.CoLoaData.WarForce, (forcesData) =>
            {
                // Saves the forces chosen in the setup dialog. The dialog closes only on success,
                // so a failed save leaves it open.
                GameFlow.Instance.NET_COLOA_SetupForces(forcesData, (sucess) =>
                {
                    if (sucess)
                    {
                        RefreshForces();
                        setupUI.Close();
                    }
                });
            }, () =>
            {
                // Runs when the setup dialog closes, releasing its instance.
                GameUI.Instance.ReleaseUI(setupUI);
            });
        });
    }

    public void ShowHelp()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<UIController>("UI/CoLoaWarHelpUI", (helpUI) =>
        {
            // The help dialog is released as soon as its close animation callback fires.
            var dialogAnim = helpUI.GetComponent<DialogAnim>();
            dialogAnim.PlayShow(() =>
            {
                GameUI.Instance.ReleaseUI(helpUI);
            });
        });
    }

    private void RefreshForces()
    {
        objNotifyForce.SetActive(DataHelper.CheckNotifyForces(GameFlow.Instance.ClientModel.BattleData.CoLoaData.WarForce)!= 0);
    }

    private void RefreshRegisteredGuilds()
    {
        // Records the rendered version before refreshing, so OnUIRefresh stops rebuilding until
        // the data changes again.
        versionRegister = registerInfo.Version;
        if (registerInfo.Data.MyGuild != null)
        {
            // Power and strength for the player's guild are refreshed here, unlike its name and
            // icon, so they update when the version changes.
            guildPower.text = StringHelper.FormatNumberDecimal(registerInfo.Data.MyGuild.Power);
            guildStrong.text = StringHelper.FormatNumberDecimal(registerInfo.Data.MyGuild.CoLoaBonusAtkStrong);
        }
        var myGuildId = GameFlow.Instance.ClientModel.CommunicationData.GuildId;
        // The player counts as registered if their guild id is in the registered list or matches
        // the holding guild's id.
        isRegisteredGuild = registerInfo.Data.RegisteredGuilds.OriginalValues.Find((guild) => guild.Id == myGuildId) != null ||
                            (registerInfo.Data.OwnerGuild != null && registerInfo.Data.OwnerGuild.Id == myGuildId);
        // Button visibility depends on the registration status just computed.
        RefreshPlay();
        m_tableView.ReloadData();
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return registerInfo.Data.RegisteredGuilds.Count;
    }
    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return (m_cellPrefab.transform as RectTransform).rect.height;
    }
    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as CoLoaWarRegisteredGuildCell;
        if(cell == null)
        {
            cell = Instantiate(m_cellPrefab);
            cell.gameObject.SetActive(true);
        }
        var guildInfo = registerInfo.Data.RegisteredGuilds[row];
        cell.Show(guildInfo);
        return cell;
    }

    public override void OnUIRefresh()
    {
        // A version change takes precedence; that tick skips the per-second button check, although
        // the rebuild runs RefreshPlay itself.
        if (versionRegister != registerInfo.Version)
        {
            RefreshRegisteredGuilds();
        }
        else
        {
            var sec = (int)Time.time;
            if (sec != preSec)
            {
                RefreshPlay();
            }
        }
    }

    private void RefreshPlay()
    {
        // Resets the per-second gate so the next check waits for Time.time to move to a new whole
        // second.
        preSec = (int)Time.time;
        var now = ClientModel.ServerNow;

        // Register shows for a guild that is not registered, or for a registered one until
        // StartTime[0]. A registered guild therefore loses it once now reaches StartTime[0].
        objBtnRegister.SetActive(!isRegisteredGuild || now < registerInfo.Data.StartTime[0]); //Hide if start or so
        // Play shows only for a registered guild, from StartTime[0] - 300 through StartTime[1]
        // inclusive. With StartTime[0] = 10000, it appears at 9700.
        objBtnPlay.SetActive(isRegisteredGuild && now >= registerInfo.Data.StartTime[0] - 300 && now <= registerInfo.Data.StartTime[1]);
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
    }

}
