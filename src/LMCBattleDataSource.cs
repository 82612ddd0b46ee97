/*
 * Adapts the shared client model and GameFlow to the guild-war battle data source for the LMC
 * mode. Properties read live from clientModel on each access, mostly from BattleData's LMC_ and
 * GuildWar fields. TeamId comes from the communication data's guild id and Items from the general
 * inventory. Action methods forward their arguments to GameFlow's network calls, adding the LMC
 * command code for each request, and results come back through the caller's callback. Nothing is
 * cached here, so every value reflects what the client model holds at the moment of reading.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LMCBattleDataSource : GuildWarBattleDataSource
{
    /// <summary>
    /// Set once at construction and never replaced; every property dereferences it.
    /// </summary>
    private ClientModel clientModel;

    public LMCBattleDataSource(ClientModel client)
    {
        clientModel = client;
    }

    public int Version { get { return clientModel.BattleData.Version; } }
    public int TeamId { get { return clientModel.CommunicationData.GuildId; } }
    public bool ViewOnly { get { return clientModel.BattleData.LMC_ViewOnly; } }
    public int CongHuan { get { return clientModel.BattleData.LMC_CongHuan; } }
    public int Strong { get { return clientModel.BattleData.LMC_Strength; } }
    public int Position { get { return clientModel.BattleData.LMC_Position; } }
    public int RoomId { get { return clientModel.BattleData.LMC_RoomId; } }
    public int LastAction { get { return clientModel.BattleData.LMC_LastAction; } }
    public int PeakCongHuan { get { return clientModel.BattleData.LMC_PeakCongHuan; } }
    public long LockTo { get { return clientModel.BattleData.LMC_LockTo; } }
    public long DiedAt { get { return clientModel.BattleData.LMC_DiedAt; } }
    /// <summary>
    /// Falls back to TITLE_MEMBER when no guild data is loaded; otherwise it asks the guild model
    /// for the title that belongs to this player's UserId.
    /// </summary>
    public int Title
    {
        get
        {
            int title = (int)GuildTitles.TITLE_MEMBER;
            GuildModel guilModel = GameFlow.Instance.GuildData;
            if(guilModel != null)
                title = GameFlow.Instance.GuildData.GetTileOfMember(clientModel.IndexModel.UserId); 
            return title;
        }
    }
    public ArmyForceParams WarForce { get { return clientModel.BattleData.GuildWarForce; } }
    public SyncArrayObject<HeroModel> WarHeroes { get { return clientModel.BattleData.GuildWarHeroes; } }
    public SyncMapPrimitive<int> ResBoughtItems { get { return clientModel.BattleData.GuildWarResBoughtItems; } }
    public SyncMapPrimitive<int> CashBoughtItems { get { return clientModel.BattleData.GuildWarCashBoughtItems; } }
    public SyncMapPrimitive<int> DelayItems { get { return clientModel.BattleData.GuildWarDelayItems; } }
    public SyncArrayPrimive<long> WarTime { get { return clientModel.BattleData.GuildWarTime; } }
    /// <summary>
    /// Comes from the general inventory rather than BattleData, so these item counts are the same
    /// ones the rest of the client reads.
    /// </summary>
    public SyncMapPrimitive<int> Items { get { return clientModel.Inventory.Items; } }

    /// <summary>
    /// Adds to the caller's set the item id (Reward[1]) of each boss reward whose Reward starts
    /// with the item type and whose Type equals rewardType. The set is not cleared first, so
    /// repeated calls accumulate ids, and ids already present are skipped. A non-null Reward needs
    /// at least one element, and two when its first is the item type.
    /// </summary>
    public void FindItems(HashSet<int> items, int rewardType)
    {
        foreach(var item in LMCBossRewardInfo.mapInfo)
        {
            if(item.Value.Reward != null && item.Value.Reward[0] == (int)LordItemType.ITEM 
                && !items.Contains(item.Value.Reward[1]) && item.Value.Type == rewardType)
                    items.Add(item.Value.Reward[1]);
        }
    }

    public Sprite GetTeamAIcon(GuildWarMapModel battleData)
    {
        return UIHelper.GetGuildIcon(battleData.TeamAIcon);
    }
    public Sprite GetTeamBIcon(GuildWarMapModel battleData)
    {
        return UIHelper.GetGuildIcon(battleData.TeamBIcon);
    }
    public void PullScript(int scriptId, int roomId, System.Action<FightingScript> onResponse)
    {
        GameFlow.Instance.NET_LMCPullScript(scriptId, roomId, onResponse);
    }
    /// <summary>
    /// Uses GameFlow's guild-battle force setup call with the SETUP_LMC_FORCE_2 command.
    /// </summary>
    public void SetupBattleForce(int roomId, ArmyForceParams forcesData, System.Action<bool> onResponse)
    {
        GameFlow.Instance.NET_SetupGuildBattleForce(roomId, forcesData, onResponse, Command.SETUP_LMC_FORCE_2);
    }
    public void UseItem(int itemId, int[] options, System.Action<bool> onResponse)
    {
        GameFlow.Instance.NET_LMCUseItem(itemId, options, onResponse, Command.LMC_USE_ITEM);
    }
    public void PullTop(int roomId, int guildId, int version, System.Action<LmcPullTopResponse> onResponse)
    {
        GameFlow.Instance.NET_LMCPullTop(roomId, guildId, version, onResponse, Command.LMC_TOP);
    }
    public void GetTile(int roomId, int tileId, int version, System.Action<GetTileResponse> onResponse)
    {
        GameFlow.Instance.NET_LMC_GetTile(roomId, tileId, version, onResponse, Command.GET_LMC_TILE);
    }
    /// <summary>
    /// isSkip and skipCash are passed through unchanged, and the move result comes back as an
    /// LMCMoveResponse.
    /// </summary>
    public void MoveTile(int roomId, int tileId, bool isSkip, int skipCash, System.Action<LMCMoveResponse> onResponse)
    {
        GameFlow.Instance.NET_LMC_MoveTile(roomId, tileId, isSkip,skipCash, onResponse, Command.LMC_MOVE);
    }

    public void BuyItem(int shopId, int quantity,int cash, System.Action<BuyLMCItemResponse> onResponse)
    {
        GameFlow.Instance.NET_LMCBuyItem(shopId, quantity, cash, onResponse, Command.LMC_BUY_ITEM);
    }
    public void MakeMission(int roomId, int missionId, int tileId, System.Action<bool> onResponse)
    {
        GameFlow.Instance.NET_LMCMakeMission(roomId, missionId, tileId, onResponse, Command.LMC_MAKE_MISSION);
    }
    
    /// <summary>
    /// Loads the help UI with an overlay background. The UI is released when the dialog is closed.
    /// </summary>
    public void ShowHelp()
    {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<UIController>
            ("UI/GuildWarBattleHelpUI", (battleUI) =>
		    {
			    // The release is handed to PlayShow as its callback on the loaded UI's DialogAnim,
			    // so that component must be present on the UI object.
			    battleUI.GetComponent<DialogAnim>().PlayShow(() =>
			    {
				    GameUI.Instance.ReleaseUI(battleUI, true);
			    });
		    });
    }

    /// <summary>
    /// Returns GameFlow's result and message unchanged; that call sets the out message.
    /// </summary>
    public int PopBattleNotifyMsg(out string msg)
    {
        return GameFlow.Instance.PopBattleNotifyMessage(out msg);
    }
}
