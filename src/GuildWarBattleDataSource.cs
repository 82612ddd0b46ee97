/*
 * Lets the guild war battle screens read one kind of battle's synced state and send its requests
 * without knowing which kind it is. The properties give state such as the team, timers, war force,
 * heroes and item counts as synced collections. Each request method returns nothing and delivers
 * the answer only through its onResponse callback, so a screen must act on the result inside that
 * callback rather than after the call returns.
 */
using System;
using UnityEngine;

/// <summary>
/// The data and requests of one kind of guild war battle, so the battle screens serve each kind.
/// </summary>
public interface GuildWarBattleDataSource {
    int Version { get; }
    int TeamId { get; }
    bool ViewOnly { get; }
    int CongHuan { get; }
    int Strong { get; }
    int Position { get; }
    int LastAction { get; }
    int PeakCongHuan { get; }
    long LockTo { get; }
    long DiedAt { get; }
    int Title { get; }
    ArmyForceParams WarForce { get; }
    SyncArrayObject<HeroModel> WarHeroes { get; }
    SyncMapPrimitive<int> Items { get; }
    SyncMapPrimitive<int> DelayItems { get; }
    SyncMapPrimitive<int> CashBoughtItems { get; }
    SyncMapPrimitive<int> ResBoughtItems { get; }
    int PopBattleNotifyMsg(out string msg);
    Sprite GetTeamAIcon(GuildWarMapModel battleData);
    Sprite GetTeamBIcon(GuildWarMapModel battleData);
    void BuyItem(int shopId, int quantity, int cash, Action<BuyLMCItemResponse> onResponse);
    void GetTile(int roomId, int tileId, int version, Action<GetTileResponse> onResponse);
    void MakeMission(int roomId, int missionId, int tileId, Action<bool> onResponse);
    void MoveTile(int roomId, int tileId, bool isSkip, int skipCash, Action<LMCMoveResponse> onResponse);
    void PullScript(int scriptId, int roomId, Action<FightingScript> onResponse);
    void PullTop(int roomId, int guildId, int version, Action<LmcPullTopResponse> onResponse);
    void SetupBattleForce(int roomId, ArmyForceParams forcesData, Action<bool> onResponse);
    void UseItem(int itemId, int[] options, Action<bool> onResponse);
}
