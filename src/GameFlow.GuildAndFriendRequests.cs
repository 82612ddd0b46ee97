/*
 * Sends this partial's share of the client's network requests and applies its share of server
 * pushes: guild membership and management, guild-war rooms and maps (LMC, TDC and CoLoa), arena,
 * friends, hero equipment and teacher gifts. Each NET_ method packs its arguments into an FBEncode
 * by field index and wraps it in a typed request. It pairs the request with a MessageHandler for
 * the expected response, often attaching SyncClientModel as onSyncModel, and sends through
 * SendRequestWithLoading (SendRequest only for the guild listen toggle). The Sync and Receive
 * handlers fold results into shared state: the map models, the notify-message lists, the CoLoa
 * fields, the arena session and reward popups. NET_Get_LMCMap and NET_Get_TDCMap reset part of
 * that state before fetching, so their map sync handlers see a fresh or deliberately kept model.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;

public partial class GameFlow : MonoBehaviour, IBuildingUIDelegate, IBuildingDeployWorkersUIDelegate
{
    /// <summary>
    /// Applies a map fetch to _guildBattleData and credits the profit to the player's LMC_CongHuan
    /// and LMC_PeakCongHuan values when the profiting side is the player's guild. A failed response
    /// changes nothing. Example: LMC_CongHuan 100, LMC_PeakCongHuan 150, ProfitA 20, TeamA equal to
    /// the player's GuildId gives 120 and 170.
    /// </summary>
    private void SyncGuildWarBattle(GetMapResponse fetchResponse)
    {
        if (fetchResponse.Success)
        {
            // Sync runs first, so the TeamA and TeamB comparisons below read the model after this
            // response has been applied.
            _guildBattleData.Sync(fetchResponse.Data);

            // Profit is a delta added to the current value, not a replacement. The peak is raised
            // by the same amount rather than compared with the new current value.
            if (fetchResponse.ProfitA > 0 && _guildBattleData.TeamA == ClientModel.CommunicationData.GuildId)
            {
                int plusCongHuan = ClientModel.BattleData.LMC_CongHuan + fetchResponse.ProfitA;
                ClientModel.BattleData.SyncPrimitve(14, plusCongHuan);
                plusCongHuan = ClientModel.BattleData.LMC_PeakCongHuan + fetchResponse.ProfitA;
                ClientModel.BattleData.SyncPrimitve(25, plusCongHuan);
            }
            // This check is independent of the TeamA one. When both sides have profit and both
            // match the guild id, both amounts are added in turn.
            if (fetchResponse.ProfitB > 0 && _guildBattleData.TeamB == ClientModel.CommunicationData.GuildId)
            {
                int plusCongHuan = ClientModel.BattleData.LMC_CongHuan + fetchResponse.ProfitB;
                ClientModel.BattleData.SyncPrimitve(14, plusCongHuan);
                plusCongHuan = ClientModel.BattleData.LMC_PeakCongHuan + fetchResponse.ProfitB;
                ClientModel.BattleData.SyncPrimitve(25, plusCongHuan);
            }
        }
    }

    /// <summary>
    /// Only collects the message. The list is emptied each time NET_Get_LMCMap starts a map load.
    /// </summary>
    private void GuildWarBattleNotify(LmcEventNotifyResponse response)
    {
        if (response.Success)
        {
            _battleNofityMsgs.Add(response.Msg);
        }
    }

    /// <summary>
    /// Uses the reward's own Title as the popup heading, unlike the finished-reward handlers, which
    /// pick text by outcome.
    /// </summary>
    private void ReceiveLMCBossReward(LMCBossRewardResponse response)
    {
        if (response.Success)
        {
            GameUI.Instance.ShowGiftRewards(response.Reward, response.Reward.Title, true, false);
        }
    }

    /// <summary>
    /// The heading is one of two client texts chosen by IsWin. The reward itself is shown the same
    /// way either way.
    /// </summary>
    private void ReceiveLMCFinishedReward(LmcFinishedResponse response)
    {
        if (response.Success)
        {
            GameUI.Instance.ShowGiftRewards(response.Reward, response.IsWin ? TextData.getClientText(423) : TextData.getClientText(424), true, false);
        }
    }

    /// <summary>
    /// Replaces the TDC room's member list and start time with the pushed values. Failed responses
    /// are ignored.
    /// </summary>
    private void SyncTDCRoomData(TDCFetchResponse response)
    {
        if (response.Success)
        {
            TDCMatchInfo.Sync(response.Members, response.StartAt);
        }
    }

    /// <summary>
    /// Same flow as SyncGuildWarBattle, but the sides are matched against TDCData.TeamId instead of
    /// the guild id. The profit is added to TDCData.CongHuan and PeakCongHuan. Example: CongHuan 40
    /// with ProfitB 5 on the player's team gives 45.
    /// </summary>
    private void SyncTDCWarBattle(GetMapResponse fetchResponse)
    {
        if (fetchResponse.Success)
        {
            _TDCBattleData.Sync(fetchResponse.Data);

            if (fetchResponse.ProfitA > 0 && _TDCBattleData.TeamA == ClientModel.BattleData.TDCData.TeamId)
            {
                int plusCongHuan = ClientModel.BattleData.TDCData.CongHuan + fetchResponse.ProfitA;
                ClientModel.BattleData.TDCData.SyncPrimitve(1, plusCongHuan);
                plusCongHuan = ClientModel.BattleData.TDCData.PeakCongHuan + fetchResponse.ProfitA;
                ClientModel.BattleData.TDCData.SyncPrimitve(12, plusCongHuan);
            }
            if (fetchResponse.ProfitB > 0 && _TDCBattleData.TeamB == ClientModel.BattleData.TDCData.TeamId)
            {
                int plusCongHuan = ClientModel.BattleData.TDCData.CongHuan + fetchResponse.ProfitB;
                ClientModel.BattleData.TDCData.SyncPrimitve(1, plusCongHuan);
                plusCongHuan = ClientModel.BattleData.TDCData.PeakCongHuan + fetchResponse.ProfitB;
                ClientModel.BattleData.TDCData.SyncPrimitve(12, plusCongHuan);
            }
        }
    }

    /// <summary>
    /// The response applies itself onto _CoLoaBattleData and is then kept whole as CoLoaMoveInfo.
    /// Later readers therefore see both the synced map and the move-step data from this push.
    /// </summary>
    void SyncCoLoaBattle(CLGetMapResponse fetchResponse)
    {
        if (fetchResponse.Success)
        {
            LogTagManager.Log("CL-SyncMap", "SyncCoLoaBattle - step: " + fetchResponse.MoveStep + " - next: " + fetchResponse.NextMoveInfo.Dictionary.Count);

            fetchResponse.SyncMap(_CoLoaBattleData);
            CoLoaMoveInfo = fetchResponse;
        }
    }
    /// <summary>
    /// Version is bumped on every successful register fetch, so it changes each time Data is
    /// replaced and gives observers a counter to compare against.
    /// </summary>
    void SyncCoLoaRegister(CLFetchRegisterDataResponse fetchResponse)
    {
        if (fetchResponse.Success)
        {
            _CoLoaRegisterData.Version++;
            _CoLoaRegisterData.Data = fetchResponse;
        }
    }

    /// <summary>
    /// A push that arrives while no arena session model exists is dropped rather than creating one.
    /// </summary>
    private void SyncArenaData(ArenaFetchDataResponse fetchResponse)
    {
        if (fetchResponse.Success)
        {
            if (_ArenaSessionData != null)
                _ArenaSessionData.Sync(fetchResponse.Data);
        }
    }

    #region TDC BATTLE

    /// <summary>
    /// TDC counterpart of GuildWarBattleNotify. This list is emptied by NET_Get_TDCMap.
    /// </summary>
    private void ReceiveTDCBattleNotify(LmcEventNotifyResponse response)
    {
        if (response.Success)
        {
            _TDCNofityMsgs.Add(response.Msg);
        }
    }

    /// <summary>
    /// Same handling as ReceiveLMCBossReward, fed by the TDC boss-reward message.
    /// </summary>
    private void ReceiveTDCBossReward(LMCBossRewardResponse response)
    {
        if (response.Success)
        {
            GameUI.Instance.ShowGiftRewards(response.Reward, response.Reward.Title, true, false);
        }
    }

    /// <summary>
    /// Picks between a different pair of client texts than the LMC handler. Otherwise it is
    /// identical.
    /// </summary>
    private void ReceiveTDCFinishedReward(LmcFinishedResponse response)
    {
        if (response.Success)
        {
            GameUI.Instance.ShowGiftRewards(response.Reward, response.IsWin ? TextData.getClientText(425) : TextData.getClientText(426), true, false);
        }
    }

    #endregion

    /// <summary>
    /// CoLoa end-of-battle reward. The heading is again selected by IsWin.
    /// </summary>
    private void ReceiveCoLoaBattleFinishedReward(LmcFinishedResponse response)
    {
        if (response.Success)
        {
            GameUI.Instance.ShowGiftRewards(response.Reward, response.IsWin ? TextData.getClientText(522) : TextData.getClientText(523), true, false);
        }
    }

    /// <summary>
    /// Accumulates CoLoa event messages. No method here clears this list.
    /// </summary>
    private void ReceiveCoLoaBattleNotify(LmcEventNotifyResponse response)
    {
        if (response.Success)
        {
            _CoLoaBattleNofityMsgs.Add(response.Msg);
        }
    }

    #region GUILD
    /// <summary>
    /// Sends the version of the held guild model, or 0 when no model is held. SyncGuildData then
    /// applies the response before the caller gets the success flag.
    /// </summary>
    public void NET_FetchGuildData(System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, _guildData != null ? _guildData.DataVersion : 0);
        var request = new FetchMyGuildRequest(encode);

        var handler = new MessageHandler<FetchMyGuildResponse>();
        this.SendRequestWithLoading(request, handler, (FetchMyGuildResponse response) =>
        {
            this.SyncGuildData(response);
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// The request carries the client's own price lookup (ClientModel.GetPrice(12)) alongside the
    /// name and type. On success the cached guild list is discarded and a new GuildModel is built
    /// from the returned data.
    /// </summary>
    public void NET_CreateGuild(string guildName, int guildType, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addString(0, guildName);
        encode.addInt(1, guildType);
        encode.addInt(2, ClientModel.GetPrice(12));
        var request = new CreateGuildRequest(encode);

        var handler = new MessageHandler<CreateGuildResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (CreateGuildResponse response) =>
        {
            if (response.Success)
            {
                _guildList = null;
                _guildData = new GuildModel();
                _guildData.Sync(response.GuildData);
            }
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Only the success flag is surfaced. Any model change arrives through SyncClientModel.
    /// </summary>
    public void NET_JoinGuild(int guildId, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, guildId);
        var request = new JoinGuildRequest(encode);


        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Withdraws a pending join request. It has the same shape as NET_JoinGuild with a different
    /// request type.
    /// </summary>
    public void NET_CancelRequestGuild(int guildId, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, guildId);
        var request = new CancelJoinGRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Public entry point; it always allows one retry.
    /// </summary>
    public void NET_ListenGuildSync(int uiType, bool isListen)
    {
        ListenGuildSync(uiType, isListen, true);
    }

    /// <summary>
    /// Toggles whether the client listens for guild sync pushes. It uses SendRequest, so no loading
    /// indicator is shown and there is no caller callback.
    /// </summary>
    private void ListenGuildSync(int uiType, bool isListen, bool retryOnFailure)
    {
        FBEncode encode = new FBEncode();
        // uiType is used as the field index and isListen as its value, so each UI type occupies
        // its own slot in the message.
        encode.addBoolean(uiType, isListen);
        var request = new ListenGuildRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequest(request, handler, (MsgReceiveResponse response) =>
        {
            // On failure the same request is resent once; a second failure is not resent.
            if (!response.Success && retryOnFailure)
            {
                ListenGuildSync(uiType, isListen, false);
            }
        });
    }

    /// <summary>
    /// On success, drops the guild model and wipes guild chat history and its version, so a later
    /// guild starts with empty chat state.
    /// </summary>
    public void NET_QuitGuild(System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        var request = new QuitGuildRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            if (response.Success)
            {
                _guildData = null;
                GuildChatHistory.Clear();
                GuildChatVersion = 0;
            }
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Kicking reuses EditGuildFuncRequest with the TYPE_KICKMEMBER function id.
    /// NET_GuildSetFuncMember sends the same request with any caller-given function id.
    /// </summary>
    public void NET_GuildKickMember(string userId, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addString(0, userId);
        encode.addInt(1, (int)GuildFunc.TYPE_KICKMEMBER);
        var request = new EditGuildFuncRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Assigns a guild function to a member. The userId goes in field 0 and the function id in
    /// field 1, the same layout as the kick call.
    /// </summary>
    public void NET_GuildSetFuncMember(string userId, int funcId, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addString(0, userId);
        encode.addInt(1, funcId);
        var request = new EditGuildFuncRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// The approve-or-reject choice travels as a boolean in field 1 next to the applicant's user
    /// id.
    /// </summary>
    public void NET_GuildApproveRequest(string userId, bool isApproved, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addString(0, userId);
        encode.addBoolean(1, isApproved);
        var request = new ApproveJoinGuildRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Sends the new announcement text as the only field.
    /// </summary>
    public void NET_GuildEditAnnouncement(string message, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addString(0, message);
        var request = new EditOfficialStatusRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }
    #endregion

    #region GUILDWAR

    #region LMC
    /// <summary>
    /// Passes the whole room-list response to the caller, including failures, so the caller must
    /// check Success itself.
    /// </summary>
    public void NET_FetchGuildWarRooms(int page, int pageCount, System.Action<FetchListRoomResponse> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, page);
        encode.addInt(1, pageCount);
        var request = new FetchListRoomRequest(encode);

        var handler = new MessageHandler<FetchListRoomResponse>();
        this.SendRequestWithLoading(request, handler, (FetchListRoomResponse response) =>
        {
            onResponse(response);
        });
    }

    /// <summary>
    /// Fields are keyed by index, not by write order: strong lands in field 0 and startAt in field
    /// 1.
    /// </summary>
    public void NET_CreateGuildWarRoom(long startAt, int strong, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addLong(1, startAt);
        encode.addInt(0, strong);
        var request = new CreateRoomRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Same layout as room creation: strong in field 0, with the room id in field 1 where startAt
    /// would be.
    /// </summary>
    public void NET_AcceptGuildWarRequest(int roomId, int strong, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(1, roomId);
        encode.addInt(0, strong);
        var request = new JoinRoomRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    public void NET_DestroyGuildWarRoom(int roomId, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, roomId);
        var request = new DestroyRoomRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// With init true the map model is replaced. With false the existing model is kept, so the
    /// incoming data is synced onto it. The room id is stored and the notify list emptied before
    /// the request is sent, so old messages are gone even if the fetch fails.
    /// </summary>
    public void NET_Get_LMCMap(int roomId, int version, System.Action<bool> onResponse, bool init = true)
    {
        if (init)
            _guildBattleData = new GuildWarMapModel();

        _guildBattleId = roomId;
        // RemoveRange over the whole count empties the list in place, keeping the same list
        // instance.
        _battleNofityMsgs.RemoveRange(0, _battleNofityMsgs.Count);
        LMC_GetMap(roomId, version, (GetMapResponse response) =>
        {
            SyncGuildWarBattle(response);
            onResponse(response.Success);

        }, (int)GlobalServer.Mid.LMC_MAP);
    }

    /// <summary>
    /// TDC twin of NET_Get_LMCMap. It resets _TDCBattleData, _TDCBattleId and _TDCNofityMsgs, and
    /// routes the result through SyncTDCWarBattle with the TDC_MAP command.
    /// </summary>
    public void NET_Get_TDCMap(int roomId, int version, System.Action<bool> onResponse, bool init = true)
    {
        if (init)
            _TDCBattleData = new GuildWarMapModel();

        _TDCBattleId = roomId;
        _TDCNofityMsgs.RemoveRange(0, _TDCNofityMsgs.Count);
        LMC_GetMap(roomId, version, (GetMapResponse response) =>
        {
            SyncTDCWarBattle(response);
            onResponse(response.Success);
        }, (int)GlobalServer.Mid.TDC_MAP);
    }

    /// <summary>
    /// Shared map fetch for LMC and TDC. Only the cmd decides which map the request targets, and
    /// the caller-supplied callback decides which model gets synced.
    /// </summary>
    void LMC_GetMap(int roomId, int version, System.Action<GetMapResponse> onResponse, int cmd = (int)GlobalServer.Mid.LMC_MAP)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, version);
        encode.addInt(1, roomId);
        var request = new GetMapRequest(cmd, encode);

        var handler = new MessageHandler<GetMapResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (GetMapResponse response) =>
        {
            onResponse(response);
        });
    }

    /// <summary>
    /// The cmd parameter defaults to the LMC tile command, so other modes can reuse the same field
    /// layout by passing their own.
    /// </summary>
    public void NET_LMC_GetTile(int roomId, int tileId, int version, System.Action<GetTileResponse> onResponse, int cmd = (int)GlobalServer.Mid.LMC_GET_TILE)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, version);
        encode.addInt(1, roomId);
        encode.addInt(2, tileId);
        var request = new GetTileRequest(cmd, encode);

        var handler = new MessageHandler<GetTileResponse>();
        this.SendRequestWithLoading(request, handler, (GetTileResponse response) =>
        {
            onResponse(response);
        });
    }

    /// <summary>
    /// isSkip and skipCash travel with the move. The cash amount is sent as given and is not
    /// checked against the player's balance here.
    /// </summary>
    public void NET_LMC_MoveTile(int roomId, int tileId, bool isSkip, int skipCash, System.Action<LMCMoveResponse> onResponse, int cmd = (int)GlobalServer.Mid.LMC_MOVE)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, roomId);
        encode.addInt(1, tileId);
        encode.addBoolean(2, isSkip);
        encode.addInt(3, skipCash);
        var request = new LMCMoveRequest(cmd, encode);

        var hanlder = new MessageHandler<LMCMoveResponse>();
        hanlder.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, hanlder, (LMCMoveResponse response) =>
        {
            onResponse(response);
        });
    }

    /// <summary>
    /// Writes one int array per troop, with field i holding GetTroop(i). Example: three troops fill
    /// fields 0, 1 and 2. An empty force sends an empty message.
    /// </summary>
    public void NET_SetupGuildWarForce(ArmyForceParams forcesData, System.Action<bool> onResponse, int cmd = (int)GlobalServer.Mid.LMC_SETUP_FORCE)
    {
        FBEncode encode = new FBEncode();
        for (int i = 0; i < forcesData.Dictionary.Count; i++)
        {
            var request = forcesData.GetTroop(i);
            encode.addArrayInt(i, request.Values);
        }
        var forceRequest = new SetupLmcForceRequest(cmd, encode);

        var hanlder = new MessageHandler<MsgReceiveResponse>();
        hanlder.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(forceRequest, hanlder, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Same troop packing as NET_SetupGuildWarForce, plus roomId written to field 6 after the troop
    /// arrays.
    /// </summary>
    public void NET_SetupGuildBattleForce(int roomId, ArmyForceParams forcesData, System.Action<bool> onResponse, int cmd = (int)GlobalServer.Mid.TDC_SETUP_FORCE)
    {
        FBEncode encode = new FBEncode();
        for (int i = 0; i < forcesData.Dictionary.Count; i++)
        {
            var request = forcesData.GetTroop(i);
            encode.addArrayInt(i, request.Values);
        }
        encode.addInt(6, roomId);
        var forceRequest = new SetupLmcForceRequest2(cmd, encode);

        var hanlder = new MessageHandler<MsgReceiveResponse>();
        hanlder.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(forceRequest, hanlder, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Field order differs from the parameter order: userId goes in field 0 and titleId in field 1.
    /// </summary>
    public void NET_SetupGuildWarTitle(string userId, int titleId, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(1, titleId);
        encode.addString(0, userId);
        var request = new LMCAssignTitleRequest(encode);

        var hanlder = new MessageHandler<MsgReceiveResponse>();
        hanlder.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, hanlder, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// When cash is above 0 and UIHelper.CheckRequireCash returns false for the player's Cash, the
    /// method returns without sending and onResponse is never called. A zero or negative cash value
    /// skips the check.
    /// </summary>
    public void NET_LMCBuyItem(int shopId, int quantity, int cash, System.Action<BuyLMCItemResponse> onResponse, int cmd = (int)GlobalServer.Mid.LMC_BUY_ITEM)
    {
        if (cash > 0 && !UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
        {
            return;
        }

        FBEncode encode = new FBEncode();
        encode.addInt(0, shopId);
        encode.addInt(1, quantity);
        encode.addInt(2, cash);
        var request = new BuyLMCItemRequest(cmd, encode);

        var handler = new MessageHandler<BuyLMCItemResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (BuyLMCItemResponse response) =>
        {
            onResponse(response);
        });
    }

    /// <summary>
    /// options is sent as an int array in field 1 alongside the item id.
    /// </summary>
    public void NET_LMCUseItem(int itemId, int[] options, System.Action<bool> onResponse, int cmd = (int)GlobalServer.Mid.LMC_USE_ITEM)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, itemId);
        encode.addArrayInt(1, options);
        var request = new LmcUseItemRequest(cmd, encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }


    /// <summary>
    /// Uses ClientModel.LMC_FightingScripts as the cache, so a script already fetched for this mode
    /// is returned without a request.
    /// </summary>
    public void NET_LMCPullScript(int scriptId, int roomId, Action<FightingScript> onResponse)
    {
        LMC_PullScript(scriptId, roomId, ClientModel.LMC_FightingScripts, onResponse);
    }

    /// <summary>
    /// A cache hit calls onResponse synchronously and sends nothing. Otherwise the fetched script
    /// is cached only when the call succeeded and the script is not null. onResponse still receives
    /// response.Script, which may be null, on failure.
    /// </summary>
    void LMC_PullScript(int scriptId, int roomId, Dictionary<int, FightingScript> cachedData, Action<FightingScript> onResponse, int cmd = (int)GlobalServer.Mid.LMC_PULLSCRIPT)
    {
        if (cachedData.ContainsKey(scriptId))
        {
            onResponse(cachedData[scriptId]);
            return;
        }

        FBEncode encode = new FBEncode();
        encode.addInt(0, scriptId);
        encode.addInt(1, roomId);
        var request = new LmcPullScriptRequest(cmd, encode);

        var handler = new MessageHandler<LmcPullScriptResponse>();
        this.SendRequestWithLoading(request, handler, (LmcPullScriptResponse response) =>
        {
            if (response.Success && response.Script != null)
            {
                cachedData.Add(scriptId, response.Script);
            }
            onResponse(response.Script);
        });
    }

    /// <summary>
    /// Field order is roomId, tileId, missionId, which differs from the parameter order.
    /// </summary>
    public void NET_LMCMakeMission(int roomId, int missionId, int tileId, System.Action<bool> onResponse, int cmd = (int)GlobalServer.Mid.LMC_MAKE_MISSION)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, roomId);
        encode.addInt(1, tileId);
        encode.addInt(2, missionId);
        var request = new LmcMakeMissionRequest(cmd, encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Returns the full response to the caller. The version field lets the request name the data
    /// version the caller holds.
    /// </summary>
    public void NET_LMCPullTop(int roomId, int guildId, int version, System.Action<LmcPullTopResponse> onResponse, int cmd = (int)GlobalServer.Mid.LMC_PULL_TOP)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, roomId);
        encode.addInt(1, guildId);
        encode.addInt(2, version);
        var request = new LmcPullTopRequest(cmd, encode);

        var handler = new MessageHandler<LmcPullTopResponse>();
        this.SendRequestWithLoading(request, handler, (LmcPullTopResponse response) =>
        {
            onResponse(response);
        });
    }

    /// <summary>
    /// The reply is a FetchMyGuildResponse and goes through SyncGuildData, so the guild model is
    /// refreshed exactly as in NET_FetchGuildData.
    /// </summary>
    public void NET_LMCUpdatePower(System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        var request = new LmcUpdatePowerRequest(encode);

        var handler = new MessageHandler<FetchMyGuildResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (FetchMyGuildResponse response) =>
        {
            this.SyncGuildData(response);
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Has no caller callback and an empty response lambda. The only visible effects are the
    /// loading indicator and whatever the handler does on its own.
    /// </summary>
    public void NET_LMCUnlockAction()
    {
        FBEncode encode = new FBEncode();
        var request = new LmcUnlockActionRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
        });
    }

    #endregion

    #endregion

    #region FRIEND
    /// <summary>
    /// friendType selects the friend list the request applies to. Model changes arrive through
    /// SyncClientModel.
    /// </summary>
    public void NET_FriendRequest(string friendId, int friendType, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addString(0, friendId);
        encode.addInt(1, friendType);
        var request = new FriendRequestRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Answers a friend request. The accept flag goes in field 2 after the id and type.
    /// </summary>
    public void NET_FriendResponse(string friendId, int friendType, bool isAccepted, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addString(0, friendId);
        encode.addInt(1, friendType);
        encode.addBoolean(2, isAccepted);
        var request = new FriendResponseRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Only the success flag is returned. Fetched friend data reaches the client model through
    /// SyncClientModel.
    /// </summary>
    public void NET_FriendFetch(int friendType, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, friendType);
        var request = new FriendFetchRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// friendId goes in field 0 and friendType in field 1, the reverse of the parameter order.
    /// </summary>
    public void NET_Unfriend(int friendType, string friendId, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(1, friendType);
        encode.addString(0, friendId);
        var request = new UnFriendRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }
    #endregion

    #region HERO
    /// <summary>
    /// Strips every equipment item from the given hero in one request.
    /// </summary>
    public void NET_TakeOffAllEquipments(int heroId, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(0, heroId);
        var request = new TakeOffAllClothesRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// heroId goes in field 1 and the equipment id array in field 0.
    /// </summary>
    public void NET_FastPutOnEquipments(int heroId, int[] equipments, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addInt(1, heroId);
        encode.addArrayInt(0, equipments);
        var request = new FastPutOnClothesRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }
    #endregion

    #region STUDENT & TEACHER
    /// <summary>
    /// Sends a gift of the given type to another user's id. The result model is synced through
    /// SyncClientModel.
    /// </summary>
    public void NET_TeacherSendGift(string userId, int giftType, System.Action<bool> onResponse)
    {
        FBEncode encode = new FBEncode();
        encode.addString(0, userId);
        encode.addInt(1, giftType);
        var request = new GiftToStudentRequest(encode);

        var handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = this.SyncClientModel;
        this.SendRequestWithLoading(request, handler, (MsgReceiveResponse response) =>
        {
            onResponse(response.Success);
        });
    }
    #endregion
}
