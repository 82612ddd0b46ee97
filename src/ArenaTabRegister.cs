/*
 * Drives the arena register tab, whose four toggles each show one sub-panel (register,
 * instruction, reward, leaderboard) and switch the others off. The register panel shows a status
 * text, enables the register button only when every check passes, and shows the sign-up count and
 * a force-setup notice. OnRefreshUI keeps that panel current, but only while it is the active one.
 * The leaderboard panel feeds two table views from the session's TopLight and TopMiddle
 * collections through one shared data source. It rebuilds them only when the session id or Version
 * has changed and also shows the player's own two rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Utility;

public class ArenaTabRegister : UIGroup, IRefreshUIListener, Tacticsoft.ITableViewDataSource
{
    public UnityEngine.UI.Toggle toggleRegister;
    public UnityEngine.UI.Toggle toggleInstruction;
    public UnityEngine.UI.Toggle toggleReward;
    public UnityEngine.UI.Toggle toggleLeaderboard;
    public UIGroup tabRegister;
    public UIGroup tabInstruction;
    public UIGroup tabReward;
    public UIGroup tabLeaderboard;
    public Color colorOn;
    public Color colorOff;
    public GameObject objNotifyForce;
    public TextMeshProUGUI numOfRegister;
    public TextMeshProUGUI registerStatus;
    public GrayscaleButton btnRegister;

    public Tacticsoft.TableView m_tableView1;
    public ArenaTopCell m_cellPrefab1;
    public Tacticsoft.TableView m_tableView2;
    public ArenaTopCell m_cellPrefab2;
    public ArenaTopCell playerLightRank;
    public ArenaTopCell playerMiddleRank;

    /// <summary>
    /// Leaderboard rows for m_tableView1 and m_tableView2 respectively; null until the leaderboard
    /// is first shown or after Clean.
    /// </summary>
    List<ArenaTopElement> listWarriors1;
    List<ArenaTopElement> listWarriors2;
    /// <summary>
    /// Session id recorded by RefreshStatus; a mismatch with the live session triggers a status
    /// reshow and a leaderboard rebuild.
    /// </summary>
    int arenaSessionId;
    int arenaSessionVersion;
    /// <summary>
    /// Latch so that the passing of the registration deadline triggers exactly one status refresh.
    /// </summary>
    bool timeupForRegister;
    /// <summary>
    /// Count last displayed, compared with NumOfRegister to catch new sign-ups.
    /// </summary>
    int numRegistered;
    /// <summary>
    /// ArenaData.Version when the player's rank rows were last drawn.
    /// </summary>
    int arenaDataVersion;
    UIGroup activeGroup;

    /// <summary>
    /// Opens the force setup dialog with the current WarForce. On a successful save the notice
    /// marker is updated and the dialog closed; on failure the dialog stays open. Closing releases
    /// the dialog.
    /// </summary>
    public void SetupForces()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SetupGuildWarUI>("UI/SetupGuildWarUI", (setupUI) =>
        {
            setupUI.ShowSetup(GameFlow.Instance.ClientModel.BattleData.ArenaData.WarForce, (forcesData) =>
            {
                GameFlow.Instance.NET_ArenaSetupForce(forcesData, (sucess) =>
                {
                    if (sucess)
                    {
                        RefreshForces();
                        setupUI.Close();
                    }
                });
            }, () =>
            {
                GameUI.Instance.ReleaseUI(setupUI);
            });
        });
    }

    /// <summary>
    /// Status is recomputed from the model whatever the server answers.
    /// </summary>
    public void Register()
    {
        GameFlow.Instance.NET_ArenaRegister((success)=>
        {
            RefreshStatus();
        });
    }

    void RefreshRegister()
    {
        RefreshStatus();        
        RefreshNumRegistered();
        RefreshForces();
    }

    /// <summary>
    /// Records the Version before copying so the leaderboard is not rebuilt again for the same
    /// data; rows follow the order in which each dictionary's values enumerate.
    /// </summary>
    void RefreshLeaderboard()
    {
        ArenaSessionModel arenaSession = GameFlow.Instance.ArenaSession;
        arenaSessionVersion = GameFlow.Instance.ArenaSession.Version;
        listWarriors1 = new List<ArenaTopElement>(arenaSession.TopLight.Dictionary.Values);
        listWarriors2 = new List<ArenaTopElement>(arenaSession.TopMiddle.Dictionary.Values);

        m_tableView1.dataSource = this;
        m_tableView2.dataSource = this;
        m_tableView1.ReloadData();
        m_tableView2.ReloadData();
    }

    /// <summary>
    /// Both rows show the player's warlord, with RoleId in the name slot and UserId in the id slot;
    /// the numeric column shows the light and middle champion counts.
    /// </summary>
    void RefreshPlayerRank()
    {
        var clientModel = GameFlow.Instance.ClientModel;
        arenaDataVersion = clientModel.BattleData.ArenaData.Version;
        playerLightRank.Show(clientModel.UserHeroes.WarlordId, clientModel.IndexModel.RoleId, clientModel.IndexModel.UserId, clientModel.BattleData.ArenaData.NumOfLightChampion);
        playerMiddleRank.Show(clientModel.UserHeroes.WarlordId, clientModel.IndexModel.RoleId, clientModel.IndexModel.UserId, clientModel.BattleData.ArenaData.NumOfMiddleChampion);
    }

    /// <summary>
    /// Checks run in order and the first match sets the text: already registered for this session,
    /// level under 7, wrong level bracket, deadline passed, otherwise open. Only the last case
    /// enables the button. The bracket check ties session 1 to levels 7 to 11 and session 2 to
    /// level 12 and up; for example, a level 10 player facing session 2 gets text 506.
    /// </summary>
    void RefreshStatus()
    {
        ClientModel clientModel = GameFlow.Instance.ClientModel;
        ArenaModel arendaData = GameFlow.Instance.ClientModel.BattleData.ArenaData;
        ArenaSessionModel arenaSession = GameFlow.Instance.ArenaSession;
        arenaSessionId = arenaSession.Id;

        bool enableRegister = false;
        if (arendaData.ArenaId == arenaSessionId)
        {
            this.registerStatus.text = TextData.getClientText(509);
        }
        else if (clientModel.GameModel.Level < 7)
        {
            this.registerStatus.text = TextData.getClientText(508);
        }
        else if ((clientModel.GameModel.Level < 12 && arenaSession.Id == 2) || (clientModel.GameModel.Level >= 12 && arenaSession.Id == 1))
        {
            this.registerStatus.text = TextData.getClientText(506);
        }
        else if (arenaSession.StopRegisterAt <= ClientModel.ServerNow)
        {
            this.registerStatus.text = TextData.getClientText(507);
        }
        else
        {
            this.registerStatus.text = TextData.getClientText(505);
            enableRegister = true;
        }
        btnRegister.SetEnableButton(enableRegister);
    }

    /// <summary>
    /// Caches the count so OnRefreshUI can spot changes.
    /// </summary>
    void RefreshNumRegistered()
    {
        ArenaSessionModel arenaSession = GameFlow.Instance.ArenaSession;
        numRegistered = arenaSession.NumOfRegister;
        this.numOfRegister.text = Utility.StringHelper.FormatNumberDecimal(numRegistered);
    }

    /// <summary>
    /// The notice is shown whenever CheckNotifyForces returns anything other than zero.
    /// </summary>
    void RefreshForces()
    {
        objNotifyForce.SetActive(DataHelper.CheckNotifyForces(GameFlow.Instance.ClientModel.BattleData.ArenaData.WarForce) != 0);
    }

    #region IRefreshUIListener

    /// <summary>
    /// At most one branch runs per frame, in priority order: a new session, then the deadline
    /// crossing (once), then a change in the sign-up count.
    /// </summary>
    public void OnRefreshUI(UIController controller)
    {
        if(activeGroup == tabRegister)
        {
            if(arenaSessionId != GameFlow.Instance.ArenaSession.Id)
            {
                RefreshStatus();
                RefreshNumRegistered();
            }
            else if(!timeupForRegister && GameFlow.Instance.ArenaSession.StopRegisterAt <= ClientModel.ServerNow)
            {
                timeupForRegister = true;
                RefreshStatus();
            }
            else if(numRegistered != GameFlow.Instance.ArenaSession.NumOfRegister)
            {
                RefreshNumRegistered();
            }
        }
    }

    #endregion

    #region UIGroup

    /// <summary>
    /// The first activation selects the register toggle, and ShowTab sets activeGroup before it is
    /// switched on.
    /// </summary>
    protected override void OnSwitch(bool active)
    {
        if (active)
        {
            if (activeGroup == null)
            {
                ShowTab(toggleRegister);
            }
            activeGroup.Switch(true);
        }
        else
        {
            activeGroup.Switch(false);
        }
    }

    #endregion

    /// <summary>
    /// Resets the caches so the next activation starts on the register tab, rebuilds the
    /// leaderboard and rearms the deadline latch.
    /// </summary>
    public void Clean()
    {
        activeGroup = null;
        timeupForRegister = false;
        arenaSessionId = 0;
        listWarriors1 = null;
        listWarriors2 = null;
    }

    /// <summary>
    /// A toggle that is already on raises no change when isOn is set again, so that case calls
    /// OnTabChanged directly.
    /// </summary>
    void ShowTab(Toggle tab)
    {
        if (tab.isOn)
        {
            OnTabChanged(tab);
        }
        else
        {
            tab.isOn = true;
        }
    }

    #region Toggle

    public void OnTabChanged(UnityEngine.UI.Toggle toggle)
    {
        if (toggle.isOn)
        {
            toggle.image.sprite = toggle.spriteState.highlightedSprite;
            // Resizes the image to the newly assigned sprite, since the highlighted and disabled
            // sprites are applied at their native size.
            toggle.image.SetNativeSize();
            var label = toggle.GetComponentInChildren<TextMeshProUGUI>();
            label.color = colorOn;

            tabRegister.Switch(toggle == toggleRegister);
            tabInstruction.Switch(toggle == toggleInstruction);
            tabReward.Switch(toggle == toggleReward);
            tabLeaderboard.Switch(toggle == toggleLeaderboard);
            if (toggle == toggleRegister)
            {
                activeGroup = tabRegister;
                RefreshRegister(); 
            }
            else if (toggle == toggleInstruction)
            {
                activeGroup = tabInstruction;
            }
            else if (toggle == toggleReward)
            {
                activeGroup = tabReward;
            }
            else if (toggle == toggleLeaderboard)
            {
                activeGroup = tabLeaderboard;
                // Rebuilds when the lists are empty, the session changed or its Version moved;
                // otherwise the existing rows are kept.
                if(listWarriors1 == null || arenaSessionId != GameFlow.Instance.ArenaSession.Id || arenaSessionVersion != GameFlow.Instance.ArenaSession.Version)
                {
                    RefreshLeaderboard();
                }
                if(arenaDataVersion != GameFlow.Instance.ClientModel.BattleData.ArenaData.Version)
                {
                    RefreshPlayerRank();
                }
            }
        }
        else
        {
            toggle.image.sprite = toggle.spriteState.disabledSprite;
            toggle.image.SetNativeSize();
            var label = toggle.GetComponentInChildren<TextMeshProUGUI>();
            label.color = colorOff;
        }
    }

    public void OnTogglePointerEnter(UnityEngine.UI.Toggle toggle)
    {
        var label = toggle.GetComponentInChildren<TextMeshProUGUI>();
        label.color = colorOn;
    }

    public void OnTogglePointerExit(UnityEngine.UI.Toggle toggle)
    {
        var label = toggle.GetComponentInChildren<TextMeshProUGUI>();
        label.color = toggle.isOn ? colorOn : colorOff;
    }

    #endregion

    #region ITableViewDataSource

    /// <summary>
    /// The row count is taken from whichever list belongs to the asking table.
    /// </summary>
    public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
    {
        return tableView == m_tableView1 ? listWarriors1.Count : listWarriors2.Count;
    }

    public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        Rect rect = m_cellPrefab1.transform.AsRectTransform().rect;
        return rect.height;
    }

    public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
    {
        // Try to reuse a cell
        ArenaTopCell cell = tableView.GetReusableCell(m_cellPrefab1.reuseIdentifier) as ArenaTopCell;
        // Otherwise create new one
        if (cell == null)
        {
            // New cells are created from the prefab that matches the table asking for them.
            cell = GameObject.Instantiate<ArenaTopCell>(tableView == m_tableView1 ? m_cellPrefab1 : m_cellPrefab2);
            cell.gameObject.SetActive(true);
        }
        var listWarrior = tableView == m_tableView1 ? listWarriors1 : listWarriors2;
        cell.Show(row, listWarrior[row]);
        return cell;
    }

    #endregion
}
