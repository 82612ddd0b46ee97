/*
 * Serves TDC battle data as a GuildWarBattleDataSource. Each property reads
 * clientModel.BattleData.TDCData at the moment it is called, so it returns whatever that data
 * holds then rather than a value kept here. The request methods forward to GameFlow's guild-war
 * helpers, most of them named LMC, passing a TDC-specific command code and handing the callbacks
 * through unchanged. FindItems and the icon getters work locally from a static reward table and
 * the given map model.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TDCBattleDataSource : GuildWarBattleDataSource {
    /// <summary>
    /// Every getter dereferences this field, so a null client passed to the constructor fails on
    /// the first read, not at construction.
    /// </summary>
    private ClientModel clientModel;

    public TDCBattleDataSource(ClientModel client) {
        this.clientModel = client;
    }

    public int Version {
        get {
            return this.clientModel.BattleData.TDCData.Version;
        }
    }

    public int TeamId {
        get {
            return this.clientModel.BattleData.TDCData.TeamId;
        }
    }

    public bool ViewOnly {
        get {
            return this.clientModel.BattleData.TDCData.ViewOnly;
        }
    }

    public int CongHuan {
        get {
            return this.clientModel.BattleData.TDCData.CongHuan;
        }
    }

    public int Strong {
        get {
            return this.clientModel.BattleData.TDCData.Strong;
        }
    }

    public int Position {
        get {
            return this.clientModel.BattleData.TDCData.Position;
        }
    }

    public int RoomId {
        get {
            return this.clientModel.BattleData.TDCData.RoomId;
        }
    }

    public int LastAction {
        get {
            return this.clientModel.BattleData.TDCData.LastAction;
        }
    }

    public int PeakCongHuan {
        get {
            return this.clientModel.BattleData.TDCData.PeakCongHuan;
        }
    }

    public long LockTo {
        get {
            return this.clientModel.BattleData.TDCData.LockTo;
        }
    }

    public long DiedAt {
        get {
            return this.clientModel.BattleData.TDCData.DiedAt;
        }
    }

    public int Title {
        get {
            return this.clientModel.BattleData.TDCData.Title;
        }
    }

    public ArmyForceParams WarForce {
        get {
            return this.clientModel.BattleData.TDCData.WarForce;
        }
    }

    public SyncArrayObject<HeroModel> WarHeroes {
        get {
            return this.clientModel.BattleData.TDCData.WarHeroes;
        }
    }

    public SyncMapPrimitive<int> ResBoughtItems {
        get {
            return this.clientModel.BattleData.TDCData.ResBoughtItems;
        }
    }

    public SyncMapPrimitive<int> CashBoughtItems {
        get {
            return this.clientModel.BattleData.TDCData.CashBoughtItems;
        }
    }

    public SyncMapPrimitive<int> DelayItems {
        get {
            return this.clientModel.BattleData.TDCData.DelayItems;
        }
    }

    public SyncArrayPrimive<long> WarTime {
        get {
            return this.clientModel.BattleData.TDCData.WarTime;
        }
    }

    public SyncMapPrimitive<int> Items {
        get {
            return this.clientModel.BattleData.TDCData.Items;
        }
    }

    /// <summary>
    /// Adds to the caller's set, keeping its existing contents, the second reward value of every
    /// boss reward entry whose Type equals rewardType and whose reward array has at least two
    /// values starting with 2. For example, an entry with Reward {2, 501} adds 501, while one with
    /// Reward {1, 501} or a null reward is skipped; an id already in the set is not added again.
    /// </summary>
    public void FindItems(HashSet<int> items, int rewardType) {
        foreach (KeyValuePair<int, TDCBossRewardInfo> pair in TDCBossRewardInfo.mapInfo) {
            if (pair.Value.Reward != null && pair.Value.Reward.Count() >= 2 && pair.Value.Reward[0] == 2 && !items.Contains(pair.Value.Reward[1]) && pair.Value.Type == rewardType) {
                items.Add(pair.Value.Reward[1]);
            }
        }
    }

    public Sprite GetTeamAIcon(GuildWarMapModel battleData) {
        // An unset or non-positive team A icon falls back to kingdom icon 1, so 0 shows icon 1 and
        // 3 shows icon 3.
        return UIHelper.GetKingdomIcon(battleData.TeamAIcon <= 0 ? 1 : battleData.TeamAIcon);
    }

    public Sprite GetTeamBIcon(GuildWarMapModel battleData) {
        // Team B falls back to kingdom icon 4 instead, so both teams show different defaults when
        // neither has an icon.
        return UIHelper.GetKingdomIcon(battleData.TeamBIcon <= 0 ? 4 : battleData.TeamBIcon);
    }

    public void PullScript(int scriptId, int roomId, System.Action<FightingScript> onResponse) {
        // Unlike the other requests, script pulls use a TDC-specific GameFlow call and pass no
        // command code.
        GameFlow.Instance.NET_TDCPullScript(scriptId, roomId, onResponse);
    }

    public void SetupBattleForce(int roomId, ArmyForceParams forcesData, System.Action<bool> onResponse) {
        GameFlow.Instance.NET_SetupGuildBattleForce(roomId, forcesData, onResponse, Command.TDC_SETUP_FORCE_IN_COMBAT);
    }

    public void UseItem(int itemId, int[] options, System.Action<bool> onResponse) {
        GameFlow.Instance.NET_LMCUseItem(itemId, options, onResponse, Command.TDC_USE_ITEM);
    }

    public void PullTop(int roomId, int guildId, int version, System.Action<LmcPullTopResponse> onResponse) {
        GameFlow.Instance.NET_LMCPullTop(roomId, guildId, version, onResponse, Command.TDC_PULL_TOP);
    }

    public void GetTile(int roomId, int tileId, int version, System.Action<GetTileResponse> onResponse) {
        GameFlow.Instance.NET_LMC_GetTile(roomId, tileId, version, onResponse, Command.TDC_GET_TILE);
    }

    public void MoveTile(int roomId, int tileId, bool isSkip, int skipCash, System.Action<LMCMoveResponse> onResponse) {
        GameFlow.Instance.NET_LMC_MoveTile(roomId, tileId, isSkip, skipCash, onResponse, Command.TDC_MOVE);
    }

    public void BuyItem(int shopId, int quantity, int cash, System.Action<BuyLMCItemResponse> onResponse) {
        GameFlow.Instance.NET_LMCBuyItem(shopId, quantity, cash, onResponse, Command.TDC_BUY_ITEM);
    }

    public void MakeMission(int roomId, int missionId, int tileId, System.Action<bool> onResponse) {
        GameFlow.Instance.NET_LMCMakeMission(roomId, missionId, tileId, onResponse, Command.TDC_MAKE_MISSION);
    }

    public void ShowHelp() {
        // Loads the help dialog asynchronously, then plays its show animation; the close callback
        // given to PlayShow releases the dialog.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync("UI/TDWarBattleHelpUI", (UIController battleUI) => {
           battleUI.GetComponent<DialogAnim>().PlayShow(() => {
                GameUI.Instance.ReleaseUI(battleUI, true);
            });
        });
    }

    public int PopBattleNotifyMsg(out string msg) {
        // Returns the value from PopTDCNotifyMessage and passes its message out through msg.
        return GameFlow.Instance.PopTDCNotifyMessage(out msg);
    }
}
