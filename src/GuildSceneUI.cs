/*
 * Hosts two tabs, the guild list and the player's own guild, and keeps one of them as activeGroup.
 * Each Show method switches the chosen tab on and the other off, and records the player's current
 * GuildId. Only the own-guild tab is registered for refresh calls. When a refresh sees that the
 * GuildId has changed, it stores the new id and asks GameFlow to show the guild UI again.
 */
using System.Collections.Generic;

public class GuildSceneUI : UIController
{
    public GuildListUI tabGuildList;
    public GuildUI  tabGuild;

    private UIGroup activeGroup;
    private DialogAnim dialogAnim;
    private int guildId;

    public void ShowGuildList(List<GuildModel> listGuilds, int guildCount, System.Action onClose)
    {
        guildId = GameFlow.Instance.ClientModel.CommunicationData.GuildId;
        dialogAnim.ShowInstantlyAndHideNoAnim (onClose);

        tabGuildList.Switch (true);
        tabGuildList.Show (listGuilds, guildCount);
        tabGuild.Switch (false);
        activeGroup = tabGuildList;
        UnregisterRefreshListener (tabGuild);
    }

    public void ShowGuild(System.Action onClose)
    {
        guildId = GameFlow.Instance.ClientModel.CommunicationData.GuildId;
        dialogAnim.ShowInstantlyAndHideNoAnim (onClose);

        tabGuildList.Switch (false);
        tabGuild.Switch (true);
        tabGuild.Show ();
        activeGroup = tabGuild;
        RegisterRefreshListener (tabGuild);
    }

    /// <summary>
    /// Reactivating the scene switches the remembered tab back on.
    /// </summary>
    public override void OnUIActive ()
    {
        if (activeGroup != null) {
            activeGroup.Switch (true);
        }
    }

    public override void OnUIRefresh ()
    {
        if (guildId != GameFlow.Instance.ClientModel.CommunicationData.GuildId) {
            guildId = GameFlow.Instance.ClientModel.CommunicationData.GuildId;
            GameFlow.Instance.ShowGuildUI();
        }
    }

    public override void OnUIDeactive()
    {
        activeGroup.Switch (false);
    }

    /// <summary>
    /// Clears both tabs, forgets the active tab and removes the own-guild tab's refresh listener.
    /// </summary>
    public override void OnUIRemoved ()
    {
        tabGuildList.Clean ();
        tabGuild.Clean ();
        activeGroup = null;
        UnregisterRefreshListener (tabGuild);
    }

    void Awake()
    {
        dialogAnim = GetComponent<DialogAnim> ();
    }
}
