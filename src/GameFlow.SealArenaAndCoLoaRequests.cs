/*
 * Sends client actions for equipment, seals, alliance donation and research, arena, TDC and CoLoa
 * to the server and returns the outcome through callbacks. Each method packs its arguments into an
 * FBEncode under fixed numeric keys and wraps that in a request object, or in a Request built from
 * a numeric code. It pairs the request with a MessageHandler typed to the expected reply and hands
 * both to SendRequestWithLoading. Most handlers set onSyncModel to SyncClientModel; the TDC room
 * fetch, CoLoa registration fetch, CLPullTop and CLPullScript do not, and the two fetches run
 * their own sync method instead. Some methods also keep state on GameFlow: the arena session, the
 * CoLoa battle model, id and notify list, and per-feature fighting-script caches on ClientModel.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class GameFlow : MonoBehaviour, IBuildingUIDelegate, IBuildingDeployWorkersUIDelegate
{
    /// <summary>
    /// Limit-breaks equipment equipId on heroId using the listed material ids, and reduces the
    /// reply to its Success flag. materials must not be null because ToArray is called on it before
    /// sending.
    /// </summary>
    public void NET_EquipmentLimitBreak(int equipId, int heroId, List<int> materials, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, equipId);
        // heroId goes under key 2 and the materials array under key 1, the reverse of
        // NET_SealUpgradeLevel, so keep each value on its own key when editing either method.
        param.addInt(2, heroId);
        param.addArrayInt(1, materials.ToArray());
        var req = new BreakthroughRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// Sends the chosen members as one string array under key 0; an empty array is sent as is, with
    /// no local check.
    /// </summary>
    public void NET_LMCSelectMembers(string[] members, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addArrayString(0, members);
        var req = new SelectMembersRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    public void NET_TDCFetchRooms(Action<TDCFetchResponse> onResponse)
    {
        // TDCMatchInfo is created on first use before the request goes out, so it exists when the
        // callback runs SyncTDCRoomData; an existing instance is kept rather than reset.
        if (TDCMatchInfo == null)
            TDCMatchInfo = new TDCMatchesData();
        var param = new FBEncode();
        var req = new Request(212, param);
        // No onSyncModel is set here, so this reply updates client state only through
        // SyncTDCRoomData.
        var hdl = new MessageHandler<TDCFetchResponse>();
        SendRequestWithLoading(req, hdl, (response) => {
            // The room sync runs before the caller's callback and runs whether or not the response
            // succeeded, so the caller's code always executes after the sync.
            SyncTDCRoomData(response);
            onResponse(response);
        });
    }
    public void NET_TDCRegister(int roomId, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, roomId);
        var req = new TDCRegisterRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// Delegates to LMC_PullScript, passing the TDC script cache from ClientModel and the request
    /// code 216, instead of building the request inline as NET_COLOA_PullScript does.
    /// </summary>
    public void NET_TDCPullScript(int scriptId, int roomId, Action<FightingScript> onResponse)
    {
        LMC_PullScript(scriptId, roomId, this.ClientModel.TDC_FightingScripts, onResponse, 216);
    }
    /// <summary>
    /// Sends an upgrade with material count, options and a cash amount, and forwards the whole
    /// DacCheResponse so the caller can read more than Success.
    /// </summary>
    public void NET_PerEquipUpgrade(int equipId, int heroId, int materialCount, int specificHeroId, bool keepHero, bool keepEffectType, bool keepEffectVal, bool _100PercentSuccess, int cash,
                                    Action<DacCheResponse> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, equipId);
        param.addInt(1, heroId);
        param.addInt(2, materialCount);
        param.addInt(3, specificHeroId);
        // cash sits on key 8, after the integer keys 0 to 3 and apart from the boolean keys 4 to
        // 7.
        param.addInt(8, cash);
        param.addBoolean(4, keepHero);
        // Keys 5 and 6 are derived so that at most one is true and both are false unless
        // keepEffectType is set. keepEffectType=true with keepEffectVal=false gives 5=true,
        // 6=false; true with true gives 5=false, 6=true; keepEffectType=false gives both false
        // whatever keepEffectVal is.
        param.addBoolean(5, (keepEffectType && !keepEffectVal));
        param.addBoolean(6, (!keepEffectType ? false : keepEffectVal));
        param.addBoolean(7, _100PercentSuccess);
        var req = new DacCheRequest(param);
        var hdl = new MessageHandler<DacCheResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading<DacCheResponse>(req, hdl, (response) => {
            onResponse(response);
        });
    }
    public void NET_PerEquipConfirmResult(int equipId, int heroId, bool isRevert, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, equipId);
        param.addInt(1, heroId);
        // The flag is inverted before sending: isRevert=true puts false on key 2, and
        // isRevert=false puts true.
        param.addBoolean(2, !isRevert);
        var req = new DacCheConfirmRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// Sends the same two keys and expects the same ReviewLevelUpResponse type as
    /// NET_ReviewPerEquipLevelUp; the two differ only in the request class, LevelupRequest here.
    /// </summary>
    public void NET_PerEquipLevelUp(int equipId, int heroId, Action<ReviewLevelUpResponse> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, equipId);
        param.addInt(1, heroId);
        var req = new LevelupRequest(param);
        var hdl = new MessageHandler<ReviewLevelUpResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response);
        });
    }
    /// <summary>
    /// Same payload and response type as NET_PerEquipLevelUp, sent as ReviewLevelupRequest instead.
    /// </summary>
    public void NET_ReviewPerEquipLevelUp(int equipId, int heroId, Action<ReviewLevelUpResponse> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, equipId);
        param.addInt(1, heroId);
        var req = new ReviewLevelupRequest(param);
        var hdl = new MessageHandler<ReviewLevelUpResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response);
        });
    }
    public void NET_LMDonate(int donateId, Action<bool> onResponse, bool needCheck = true)
    {
        // The donation's cash and gold costs are read from LMDonationInfo.mapInfo before any
        // check, even when needCheck is false.
        var donation = LMDonationInfo.mapInfo[donateId];
        int needCash = donation.NeedCash;
        long needGold = donation.NeedGold;
        // With needCheck set, three gates run in order: a false result from
        // UIHelper.CheckRequireCash returns, then a false result from UIHelper.CheckRequireGold
        // returns, then a positive cash cost with ActionNeedShowConfirmCash(228) true opens a
        // confirm dialog and returns. Any early return leaves onResponse uncalled. Example:
        // needCash=0 and needGold=500 with enough gold skips the cash gates and sends the request.
        if (needCheck)
        {
            if (needCash > 0 && !UIHelper.CheckRequireCash(needCash, this.ClientModel.GameModel.Cash))
                return;
            else if (needGold > 0 && !UIHelper.CheckRequireGold(needGold, this.ClientModel.RealGold()))
                return;
            else if (needCash > 0 && ActionNeedShowConfirmCash(228))
            {
                GameUI.Instance.ShowConfirmCash2(TextData.getClientText(72), TextData.getClientText(73),
                                                 needCash, null, delegate (ConfirmCash2UI confirmUI, bool noAskAgain)
                                                 {
                                                     // The stored flag is the inverse of the tick box:
                                                     // noAskAgain=true stores false for
                                                     // ACTION_ID.DONATION, noAskAgain=false stores true.
                                                     SetActionNeedShowConfirmCash(ACTION_ID.DONATION, !noAskAgain);
                                                     GameUI.Instance.ReleaseUI(confirmUI, true);
                                                     // Re-enters with needCheck=false so the gates are
                                                     // skipped and the request goes out without showing
                                                     // the dialog again.
                                                     NET_LMDonate(donateId, onResponse, false);
                                                 });
                // This call ends here; the request is sent only from the recursive call inside the
                // confirm callback.
                return;
            }
        }
        // Reached directly when needCheck is false, or when none of the gates returned.
        var param = new FBEncode();
        param.addInt(0, donateId);
        var req = new DonationRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// type goes under key 0 and increaseExp under key 1; no local checks are made on either value.
    /// </summary>
    public void NET_LMResearch(int type, int increaseExp, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, type);
        param.addInt(1, increaseExp);
        var req = new LmResearchRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// amount is sent as given, and the whole ShoppingResponse is forwarded to the caller.
    /// </summary>
    public void NET_LMBuyShop(int shopId, int amount, Action<ShoppingResponse> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, shopId);
        param.addInt(1, amount);
        var req = new ShoppingRequest(param);
        var hdl = new MessageHandler<ShoppingResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response);
        });
    }
    public void NET_ChangeRoleName(string roleName, Action<bool> onResponse)
    {
        var param = new FBEncode();
        // roleName goes unchanged under key 0; there is no local validation of length or content.
        param.addString(0, roleName);
        var req = new RenameRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// The cash amount travels with the request; unlike NET_LMDonate, no local Cash check or
    /// confirm dialog happens here.
    /// </summary>
    public void NET_ChangeSealKingdom(int sealId, int heroId, int cash, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, sealId);
        param.addInt(1, heroId);
        param.addInt(2, cash);
        var req = new ChangeKingdomRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// Keys are sealId on 0, nextQuality on 1 and heroId on 2, though they are added in the order
    /// 0, 2, 1.
    /// </summary>
    public void NET_EnhanceSealQuality(int sealId, int nextQuality, int heroId, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, sealId);
        param.addInt(2, heroId);
        param.addInt(1, nextQuality);
        var req = new EnhanceSealQualityRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// Keys are sealId 0, materials 1, nextQuality 2 and heroId 3; the int[] is passed to
    /// addArrayInt without ToArray, and the whole FusionSealResponse is forwarded.
    /// </summary>
    public void NET_FusionSeal(int sealId, int[] materials, int nextQuality, int heroId, Action<FusionSealResponse> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, sealId);
        param.addInt(3, heroId);
        param.addInt(2, nextQuality);
        param.addArrayInt(1, materials);
        var req = new FusionSealRequest(param);
        var hdl = new MessageHandler<FusionSealResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response);
        });
    }
    public void NET_SealUpgradeLevel(int sealId, int heroId, List<int> materials, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, sealId);
        param.addInt(1, heroId);
        // Materials sit on key 2 here, after heroId on key 1.
        param.addArrayInt(2, materials.ToArray());
        var req = new LevelUpSealRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// Keys are sealId 0, nextLevel 1, heroId 2, numBinhAn 3 and numTinhThiet 4; the whole
    /// EnchantSealResponse is forwarded.
    /// </summary>
    public void NET_SealEnchant(int sealId, int heroId, int nextLevel, int numBinhAn, int numTinhThiet, Action<EnchantSealResponse> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, sealId);
        param.addInt(2, heroId);
        param.addInt(1, nextLevel);
        param.addInt(3, numBinhAn);
        param.addInt(4, numTinhThiet);
        var req = new EnchantSealRequest(param);
        var hdl = new MessageHandler<EnchantSealResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response);
        });
    }
    public void NET_SealOpenExtra(int sealId, int extraId, int heroId, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, sealId);
        param.addInt(1, extraId);
        param.addInt(2, heroId);
        var req = new OpenExtraOfSealRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// cash goes on key 3 and the three lock flags on keys 4, 5 and 6, in the order locked1,
    /// locked2, locked3.
    /// </summary>
    public void NET_SealChangeExtra(int sealId, int extraId, int heroId, int cash, bool locked1, bool locked2, bool locked3, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, sealId);
        param.addInt(1, extraId);
        param.addInt(2, heroId);
        param.addInt(3, cash);
        param.addBoolean(4, locked1);
        param.addBoolean(5, locked2);
        param.addBoolean(6, locked3);
        var req = new ChangeExtraOfSealRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    public void NET_FetchArena(int version, Action<bool> onResponse, bool init = true)
    {
        var param = new FBEncode();
        param.addInt(0, version);
        var req = new ArenaFetchDataRequest(param);
        var hdl = new MessageHandler<ArenaFetchDataResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading<ArenaFetchDataResponse>(req, hdl, (response) => {
            // A fresh ArenaSessionModel replaces the stored one only on success, and then only
            // when none exists or init is true and its Id differs from the integer at index 0 of
            // response.Data. Example: stored Id 5 and response 7 with init=true resets; the same
            // with init=false keeps the old model; a failed response never resets, even when
            // nothing is stored.
            if (response.Success && (_ArenaSessionData == null || (init && _ArenaSessionData.Id != response.Data.getInt(0))))
                _ArenaSessionData = new ArenaSessionModel();
            // SyncArenaData runs on every response, success or not, after the reset decision.
            SyncArenaData(response);
            onResponse(response.Success);
        });
    }
    public void NET_ArenaSetupForce(ArmyForceParams forcesData, Action<bool> onResponse)
    {
        var param = new FBEncode();
        // Troop i is written as an int array under key i for each index from 0 to
        // Dictionary.Count-1, and GetTroop is asked by position. Example: three entries give keys
        // 0, 1 and 2. The two CoLoa force methods use the same loop.
        for (int i = 0; i < forcesData.Dictionary.Count; i++)
            param.addArrayInt(i, forcesData.GetTroop(i).Values);
        var req = new ArenaSetupForceRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    public void NET_ArenaRegister(Action<bool> onResponse)
    {
        var param = new FBEncode();
        // Built from the numeric code 240 with an empty payload, so there are no arguments besides
        // the callback.
        var req = new Request(240, param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    public void NET_ArenaVote(string warriorId, int roundId, int duelId, int arenaCoin, Action<bool> onResponse)
    {
        var param = new FBEncode();
        // The warrior id is a string on key 0, followed by roundId, duelId and arenaCoin as
        // integers on keys 1 to 3.
        param.addString(0, warriorId);
        param.addInt(1, roundId);
        param.addInt(2, duelId);
        param.addInt(3, arenaCoin);
        var req = new ArenaVoteRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// Every call sends a request; unlike NET_COLOA_PullScript, no loaded duel script is cached
    /// here.
    /// </summary>
    public void NET_ArenaLoadDuelScript(int duelId, int battleId ,Action<ArenaLoadCBScriptResponse> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, duelId);
        param.addInt(1, battleId);
        var req = new ArenaLoadCBScriptRequest(param);
        var hdl = new MessageHandler<ArenaLoadCBScriptResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading<ArenaLoadCBScriptResponse>(req, hdl, (response) => {
            onResponse(response);
        });
    }
    /// <summary>
    /// Keys are id 0, count 1 and cash 2; the whole ArenaBuyItemResponse is forwarded.
    /// </summary>
    public void NET_ArenaBuyItem(int id, int count, int cash, Action<ArenaBuyItemResponse> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, id);
        param.addInt(1, count);
        param.addInt(2, cash);
        var req = new ArenaBuyItemRequest(param);
        var hdl = new MessageHandler<ArenaBuyItemResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading<ArenaBuyItemResponse>(req, hdl, (response) => {
            onResponse(response);
        });
    }
    public void NET_FastUnassignHero(int heroId, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, heroId);
        var req = new FastUnAssignHeroRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, response => {
            onResponse(response.Success);
        });
    }
    public void NET_COLOA_FetchRegisteredData(Action<bool> onResponse)
    {
        // _CoLoaRegisterData is created on first use and kept afterwards; the request is built
        // from code 256 with no payload and no onSyncModel.
        if (this._CoLoaRegisterData == null)
            _CoLoaRegisterData = new CoLoaRegisterData();
        var param = new FBEncode();
        var req = new Request(256, param);
        var hdl = new MessageHandler<CLFetchRegisterDataResponse>();
        SendRequestWithLoading(req, hdl, (response) => {
            // SyncCoLoaRegister runs on every response before the callback, whether or not it
            // succeeded.
            SyncCoLoaRegister(response);
            onResponse(response.Success);
        });
    }
    public void NET_COLOA_Register(int roomId, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, roomId);
        var req = new CLRegisterRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// Same per-troop key loop as NET_ArenaSetupForce, sent as CLSetupForceRequest.
    /// </summary>
    public void NET_COLOA_SetupForces(ArmyForceParams forcesData, Action<bool> onResponse)
    {
        var param = new FBEncode();
        for (int i = 0; i < forcesData.Dictionary.Count; i++)
            param.addArrayInt(i, forcesData.GetTroop(i).Values);
        var req = new CLSetupForceRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    public void NET_COLOA_GetMap(int roomId, int version, Action<bool> onResponse, bool init = true)
    {
        // With init=true a new CoLoaSessionModel replaces the stored one before sending;
        // init=false keeps the existing model for SyncCoLoaBattle to update.
        if(init)
            _CoLoaBattleData = new CoLoaSessionModel();
        // The battle id and the cleared notify list are set when the request is sent, not on
        // reply, so they change even when the request later fails.
        _CoLoaBattleId = roomId;
        _CoLoaBattleNofityMsgs.Clear();
        var param = new FBEncode();
        // roomId goes on key 1 and version on key 0, the reverse of the parameter order.
        param.addInt(1, roomId);
        param.addInt(0, version);
        var req = new CLGetMapRequest(param);
        var hdl = new MessageHandler<CLGetMapResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading<CLGetMapResponse>(req, hdl, (response) => {
            // The battle sync runs before the caller's callback and on failed responses too.
            SyncCoLoaBattle(response);
            onResponse(response.Success);
        });
    }
    public void NET_COLOA_XuatChien(int cellId, bool isSkip, int cash, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, cellId);
        // isSkip goes on key 1 between the cell id and the cash amount on key 2.
        param.addBoolean(1, isSkip);
        param.addInt(2, cash);
        var req = new CLXuatChienRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// Asks for the list for one cell and forwards the whole CLListDuPhongResponse.
    /// </summary>
    public void NET_COLOA_FetchDuPhong(int cellId, Action<CLListDuPhongResponse> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, cellId);
        var req = new CLListDuPhongRequest(param);
        var hdl = new MessageHandler<CLListDuPhongResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
             onResponse(response);
        });
    }
    /// <summary>
    /// Same per-troop key loop as NET_COLOA_SetupForces, but sent as CLSetupForceInCombatRequest.
    /// </summary>
    public void NET_COLOA_SetupCombatForces(ArmyForceParams forcesData, Action<bool> onResponse)
    {
        var param = new FBEncode();
        for (int i = 0; i < forcesData.Dictionary.Count; i++)
            param.addArrayInt(i, forcesData.GetTroop(i).Values);
        var req = new CLSetupForceInCombatRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    /// <summary>
    /// Keys are roomId 0, topId 1 and version 2; no onSyncModel is set, and the reply goes to the
    /// caller unchanged.
    /// </summary>
    public void NET_COLOA_PullTop(int roomId, int topId, int version, Action<CLPullTopResponse> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, roomId);
        param.addInt(1, topId);
        param.addInt(2, version);
        var req = new CLPullTopRequest(param);
        var hdl = new MessageHandler<CLPullTopResponse>();
        SendRequestWithLoading(req, hdl, (response) => {
            onResponse(response);
        });
    }
    public void NET_COLOA_PullScript(int scriptId, int roomId, Action<FightingScript> onResponse)
    {
        // On a cache hit the callback runs at once with the stored script, and no request or
        // loading indicator is used.
        if(this.ClientModel.COLOA_FightingScripts.ContainsKey(scriptId))
        {
            onResponse(this.ClientModel.COLOA_FightingScripts[scriptId]);
            return;
        }
        var param = new FBEncode();
        param.addInt(0, scriptId);
        param.addInt(1, roomId);
        var req = new CLPullScriptRequest(param);
        var hdl = new MessageHandler<LmcPullScriptResponse>();
        SendRequestWithLoading(req, hdl, (response) => {
            // Only a successful reply with a non-null script is cached; otherwise the caller
            // receives response.Script, which may be null, and the next call for that id sends the
            // request again.
            if(response.Success && response.Script != null)
                this.ClientModel.COLOA_FightingScripts.Add(scriptId, response.Script);
            onResponse(response.Script);
        });
    }
    public void NET_COLOA_BuyItem(int shopId, int quantity, int cash, Action<BuyLMCItemResponse> onResponse)
    {
        var param = new FBEncode();
        // Keys are shopId 0, quantity 1 and cash 2; the reply is read as BuyLMCItemResponse and
        // forwarded whole.
        param.addInt(0, shopId);
        param.addInt(1, quantity);
        param.addInt(2, cash);
        var req = new CLBuyItemRequest(param);
        var hdl = new MessageHandler<BuyLMCItemResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading<BuyLMCItemResponse>(req, hdl, (response) => {
            onResponse(response);
        });
    }
    public void NET_COLOA_UseItem(int itemId, int[] options, Action<bool> onResponse)
    {
        var param = new FBEncode();
        param.addInt(0, itemId);
        // The options array goes under key 1 as given, after itemId on key 0.
        param.addArrayInt(1, options);
        var req = new CLUseItemRequest(param);
        var hdl = new MessageHandler<MsgReceiveResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(req, hdl, (response) => {
            onResponse(response.Success);
        });
    }
    public void NET_TFlowerOpenGift(Action<TFlowerOpenGiftResponse> onResponse)
    {
        // Sends an empty payload and forwards the whole TFlowerOpenGiftResponse, after
        // SyncClientModel has been attached to the handler.
        var param = new FBEncode();
        var req = new TFlowerOpenGiftRequest(param);
        var hdl = new MessageHandler<TFlowerOpenGiftResponse>();
        hdl.onSyncModel = SyncClientModel;
        SendRequestWithLoading<TFlowerOpenGiftResponse>(req, hdl, (response) => {
            onResponse(response);
        });
    }
}
