/*
 * Sends the game client's requests to the server and hands each result back through a callback.
 * Each method packs its arguments into an FBEncode under numbered field keys. It wraps the encoder
 * in a request object and pairs it with a MessageHandler typed to the expected response. It then
 * sends through SendRequestWithLoading, or through SendRequest where no loading screen is wanted.
 * Most handlers subscribe SyncClientModel to onSyncModel so state the server pushes back is
 * applied to ClientModel. Cash-spending methods share a two-pass pattern: the first pass checks
 * cash and may show a confirm dialog, and the confirmation calls the same method again with
 * needCheck false to go straight to sending.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameFlow : MonoBehaviour
{

    // request đến server chọn đội bảo hộ
    public void NET_BoPhong(ArmyForceParams forcesData, System.Action<bool> onResponse)
    {
        // Each troop array is written under its force index as the key, so three forces fill keys
        // 0, 1 and 2. The loop relies on GetTroop accepting every index from 0 to Dictionary.Count
        // - 1. An empty dictionary sends an encoder with no fields.
        FBEncode en = new FBEncode();

        for (int i = 0; i < forcesData.Dictionary.Count; i++)
        {
            en.addArrayInt(i, forcesData.GetTroop(i).Values);
        }

        // gui request dien len server
        BoPhongRequest request = new BoPhongRequest(en);

        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        // Subscribing here lets any model sync carried by the response update ClientModel through
        // SyncClientModel.
        handler.onSyncModel += SyncClientModel;

        // The caller gets only the success flag; the rest of the response is not passed on.
        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Starts a PvP attack with the chosen forces and returns the whole PvPResponse so the caller
    /// can read battle results. revengeScriptId travels at key 51 beside the enemy id at key 50.
    /// </summary>
    public void NET_PVP(string enemyId, ArmyForceParams forcesData, int revengeScriptId, System.Action<PvPResponse> onResponse)
    {
        FBEncode en = new FBEncode();
        // Keys 50 and 51 sit above the troop keys, which start at 0, and stay distinct only while
        // there are fewer than 50 forces.
        en.addString(50, enemyId);
        en.addInt(51, revengeScriptId);

        for (int i = 0; i < forcesData.Dictionary.Count; i++)
        {
            en.addArrayInt(i, forcesData.GetTroop(i).Values);
        }

        PvPRequest request = new PvPRequest(en);

        MessageHandler<PvPResponse> handler = new MessageHandler<PvPResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<PvPResponse>(request, handler, delegate (PvPResponse response)
        {
            // The force setup is saved locally only after a successful attack; the callback
            // receives the response whether or not it succeeded.
            if (response.Success)
            {
                SaveLocalAttackInfo(forcesData);
            }

            onResponse(response);
        });
    }

    /// <summary>
    /// Assigns or removes a hero's title through one request type, with isRemove sent as the
    /// boolean at key 2 to pick between the two.
    /// </summary>
    public void NET_AssignGeneralTitle(int heroId, int titleId, bool isRemove, System.Action<bool> onResponse)
    {
        FBEncode en = new FBEncode();
        en.addInt(0, heroId);
        en.addInt(1, titleId);
        en.addBoolean(2, isRemove);

        AssignGeneralTitleRequest request = new AssignGeneralTitleRequest(en);

        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Sends only the hero id at key 0 and reports back the success flag.
    /// </summary>
    public void NET_AssignWarlord(int heroId, System.Action<bool> onResponse)
    {
        FBEncode en = new FBEncode();
        en.addInt(0, heroId);

        AssignWarlordRequest request = new AssignWarlordRequest(en);

        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Uses the same layout as NET_PVP: castle id and force index at keys 50 and 51, then troop
    /// arrays from key 0. The answer is read as a PvPResponse.
    /// </summary>
    public void NET_PVECampaign(int castleId, int forceIdx, ArmyForceParams forcesData, System.Action<PvPResponse> onResponse)
    {
        FBEncode en = new FBEncode();
        en.addInt(50, castleId);
        en.addInt(51, forceIdx);

        for (int i = 0; i < forcesData.Dictionary.Count; i++)
        {
            en.addArrayInt(i, forcesData.GetTroop(i).Values);
        }

        PvECampaignRequest request = new PvECampaignRequest(en);

        MessageHandler<PvPResponse> handler = new MessageHandler<PvPResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<PvPResponse>(request, handler, delegate (PvPResponse response)
        {
            if (response.Success)
            {
                // As in PvP, the local attack info is stored only when the server reports success.
                SaveLocalAttackInfo(forcesData);
            }

            onResponse(response);
        });
    }


    /// <summary>
    /// Returns a fight script from the ClientModel cache when it has one, and otherwise fetches it
    /// from the server.
    /// </summary>
    public void NET_PullFightingScript(int scripId, string attackerId, System.Action<FightingScript> onResponse)
    {
        // A cache hit calls onResponse at once, with no network round trip and no loading screen.
        if (ClientModel.FightingScripts.ContainsKey(scripId))
        {
            onResponse(ClientModel.FightingScripts[scripId]);
            return;
        }

        FBEncode en = new FBEncode();

        en.addInt(0, scripId);
        en.addString(1, attackerId);

        PullFightingScriptRequest request = new PullFightingScriptRequest(en);

        MessageHandler<PullFightScriptResponse> handler = new MessageHandler<PullFightScriptResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<PullFightScriptResponse>(request, handler, delegate (PullFightScriptResponse response)
        {
            // Only a successful response with a non-null script is cached, so a failed fetch is
            // tried again on the next call for that id.
            if (response.Success && response.Script != null)
            {
                ClientModel.FightingScripts.Add(scripId, response.Script);
            }
            // The callback runs even on failure and may then receive a null script, so callers
            // must handle null.
            onResponse(response.Script);
        });
    }

    // tìm đối thủ
    public void NET_FetchOpponents(string anchor, int higherSize, int lowewSize, bool keepPivot, bool showLoading, System.Action<FetchOpponentsResponse> onResponse)
    {
        // Fields go to keys 0, 3, 4 and 5; keys 1 and 2 stay unset. This handler does not
        // subscribe SyncClientModel, so an opponent search never updates ClientModel.
        FBEncode en = new FBEncode();
        en.addString(0, anchor);
        en.addInt(4, higherSize);
        en.addInt(5, lowewSize);
        en.addBoolean(3, keepPivot);

        FetchOpponentsRequest request = new FetchOpponentsRequest(en);

        MessageHandler<FetchOpponentsResponse> handler = new MessageHandler<FetchOpponentsResponse>();

        // showLoading picks the transport: SendRequestWithLoading shows the loading UI, while
        // SendRequest sends quietly. Callers that manage their own loading screen pass false.
        if (showLoading)
        {
            SendRequestWithLoading<FetchOpponentsResponse>(request, handler, delegate (FetchOpponentsResponse response)
            {
                onResponse(response);
            });
        }
        else
        {
            SendRequest<FetchOpponentsResponse>(request, handler, delegate (FetchOpponentsResponse response)
            {
                onResponse(response);
            });
        }
    }

    /// <summary>
    /// Centres the opponent list on the player by using their own user id as the pivot.
    /// </summary>
    public void NET_FetchOpponentsFocusMe(System.Action<List<IndexModel>> onResponse)
    {
        NET_FetchOpponentsFocus(ClientModel.IndexModel.UserId, onResponse);
    }

    /// <summary>
    /// Shows its own ranking loading screen, then fetches an equal page of opponents above and
    /// below the pivot.
    /// </summary>
    public void NET_FetchOpponentsFocus(string pivotId, System.Action<List<IndexModel>> onResponse)
    {
        GameUI.Instance.ShowLoading(TextData.getClientText(409), true, false); // loading bảng xếp hạng

        // showLoading is false because this method already put up a loading screen, so a second
        // one is not stacked. keepPivot is true, and the same page size from settings is used in
        // both directions.
        NET_FetchOpponents(pivotId, CaldaRenSettings.PVPOpponentsPerPage, CaldaRenSettings.PVPOpponentsPerPage, true, false, delegate (FetchOpponentsResponse response)
        {
            if (response.Success)
            {
                // On success the list reaches the caller only once hiding the loading screen has
                // finished. OriginalValues is what gets passed.
                GameUI.Instance.HideLoading(delegate ()
                {
                    onResponse(response.Opponents.OriginalValues);
                });
            }
            else
            {
                // On failure the loading screen is hidden and onResponse is never called, so
                // callers get no failure signal.
                GameUI.Instance.HideLoading();
            }
        });
    }

    /// <summary>
    /// Starts research. Cash checks and the confirm dialog run only when needCheck is true and cash
    /// is above zero; a cost of 0 or less goes straight to the server.
    /// </summary>
    public void NET_Research(int type, int pos, int id, int cash, System.Action<bool> onResponse, bool needCheck = true)
    {
        if (needCheck)
        {
            if (cash > 0)
            {
                // Too little cash ends the call silently, and onResponse is never invoked.
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                {
                    return;
                }
                else if (ActionNeedShowConfirmCash(36))
                {
                    // Confirm action 36 decides whether this prompt appears. The method returns
                    // now, and only the dialog's confirm callback continues the flow.
                    GameUI.Instance.ShowConfirmCash2(
                        TextData.getClientText(74), // Thực thi nghiên cứu?
                        TextData.getClientText(73) // Bạn sẽ sử dụng ${0} vàng cho việc này
                        , cash
                        , null
                        , (confirmUI, noAskAgain) =>
                        {
                            // Ticking the do-not-ask option stores false for action 36, so later
                            // research with cash skips this dialog.
                            SetActionNeedShowConfirmCash(36, !noAskAgain);
                            GameUI.Instance.ReleaseUI(confirmUI, true);
                            // Re-entering with needCheck false skips both the cash check and the
                            // prompt, so the request is sent this time.
                            NET_Research(type, pos, id, cash, onResponse, false);
                        });
                    return;
                }
            }
        }

        FBEncode en = new FBEncode();
        en.addInt(0, type);
        en.addInt(1, pos);
        en.addInt(2, id);
        // The cash amount is sent along with type, pos and id at keys 0 to 3.
        en.addInt(3, cash);

        ResearchRequest request = new ResearchRequest(en);

        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Pays cash to finish an ongoing research. If id is not being researched, the method does
    /// nothing and onResponse is never called.
    /// </summary>
    public void NET_SkipResearchDelay(int id, System.Action<bool> onResponse)
    {
        if (ClientModel.IsResearching(id))
        {
            // Remaining time is the stored end time minus server time, cast to int. An end of 1000
            // with server time 940 gives 60.
            int delayTime = (int)(ClientModel.GameModel.Reseaching[id] - ClientModel.ServerNow);

            // The cost comes from DataHelper.CashToUpgradeBuilding with only the delay argument
            // set. Unlike the other cash actions, no confirm dialog is shown.
            int cash = DataHelper.CashToUpgradeBuilding(0, 0, 0, delayTime);

            if (cash > 0)
            {
                // Too little cash ends the call with no callback.
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                {
                    return;
                }
            }

            FBEncode en = new FBEncode();
            en.addInt(0, id);
            en.addInt(1, cash);

            ResearchSkipDelayRequest request = new ResearchSkipDelayRequest(en);

            MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

            handler.onSyncModel += SyncClientModel;

            SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
            {
                onResponse(response.Success);
            });
        }
    }

    /// <summary>
    /// Sends a cheat string at key 0. It uses SendRequest, so no loading screen is shown.
    /// </summary>
    public void NET_Cheat(string cheat, System.Action<bool> onResponse)
    {
        FBEncode en = new FBEncode();
        en.addString(0, cheat);

        CheatRequest request = new CheatRequest(en);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequest<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Sends the old and new password at keys 0 and 1 and reports only success.
    /// </summary>
    public void NET_ChangePassword(string oldPass, string newPass, System.Action<bool> onResponse)
    {
        FBEncode en = new FBEncode();

        en.addString(0, oldPass);
        en.addString(1, newPass);

        ChangePasswordRequest request = new ChangePasswordRequest(en);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Resets the account. The cash check and confirm dialog follow the same two-pass pattern as
    /// research, keyed by confirm action 35.
    /// </summary>
    public void NET_ResetAccount(string confirmText, int costCash, System.Action<bool> onResponse, bool needCheck = true)
    {
        if (needCheck)
        {
            if (costCash > 0)
            {
                if (!UIHelper.CheckRequireCash(costCash, ClientModel.GameModel.Cash))
                {
                    return;
                }
                else if (ActionNeedShowConfirmCash(35))
                {
                    GameUI.Instance.ShowConfirmCash2(
                        TextData.getClientText(75) // reset tài khoản
                        , TextData.getClientText(73) // Bạn sẽ sử dụng ${0} vàng cho việc này
                        , costCash
                        , null
                        , (confirmUI, noAskAgain) =>
                        {
                            // Turning off the prompt for action 35 affects only later account
                            // resets.
                            SetActionNeedShowConfirmCash(35, !noAskAgain);
                            GameUI.Instance.ReleaseUI(confirmUI, true);
                            // The second pass runs with needCheck false, which skips the cash
                            // check and the dialog.
                            NET_ResetAccount(confirmText, costCash, onResponse, false);
                        });
                    return;
                }
            }
        }

        FBEncode en = new FBEncode();

        en.addString(0, confirmText);
        en.addInt(1, costCash);

        ResetAccountRequest request = new ResetAccountRequest(en);
        // No SyncClientModel subscription is made here, unlike most other requests, so sync data
        // in this response is not applied through it.
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Claims the email registration reward. Key 2 tells the server whether an email is already
    /// linked.
    /// </summary>
    public void NET_GetEmailReward(string account, string password, System.Action<bool> onResponse)
    {
        FBEncode en = new FBEncode();

        en.addBoolean(2, ClientModel.GameModel.HasEmail);

        // Account and password are written to keys 0 and 1 only when no email is linked yet.
        // Otherwise those keys stay empty.
        if (!ClientModel.GameModel.HasEmail)
        {
            en.addString(0, account);
            en.addString(1, password);
        }

        GetEmailRegisterRewardRequest request = new GetEmailRegisterRewardRequest(en);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }


    /// <summary>
    /// Claims the Facebook link reward. If no account is linked yet, it runs a Facebook login first
    /// and sends the credentials.
    /// </summary>
    public void NET_GetFacebookReward(System.Action<bool> onResponse)
    {
        FBEncode en = new FBEncode();

        en.addBoolean(2, ClientModel.GameModel.HasFB);

        // This branch shows a loading message and asks FacebookLogin for the "user_friends"
        // permission. The request is sent only from inside the login callback.
        if (!ClientModel.GameModel.HasFB)
        {
            GameUI.Instance.ShowLoading(TextData.getClientText(410), false, true); // Đã gửi kết nối Facebook
            FacebookLogin(delegate (bool success, string userId, string token, string signed_request)
            {
                if (success)
                {
                    // The user id and token are added to the same encoder that already holds key
                    // 2. The closure captures it, so all three fields go out together.
                    en.addString(0, userId);
                    en.addString(1, token);

                    GetFBRegisterRewardRequest request = new GetFBRegisterRewardRequest(en);
                    MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

                    handler.onSyncModel += SyncClientModel;

                    SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
                    {
                        onResponse(response.Success);
                    });
                }
                else
                {
                    // A failed login hides the loading screen and shows an error message.
                    // onResponse is not called in this case.
                    GameUI.Instance.HideLoading();
                    GameUI.Instance.ShowMessage(
                                    TextData.getClientText(63), // "Lỗi Facebook",
                                    TextData.getClientText(58) // "Vui lòng bật Wifi, 3G hoặc 4G và thử lại", 
                                );
                }
            }, "user_friends");
        }
        else
        {
            // With Facebook already linked, only the key 2 flag is sent.
            GetFBRegisterRewardRequest request = new GetFBRegisterRewardRequest(en);
            MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

            handler.onSyncModel += SyncClientModel;

            SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
            {
                onResponse(response.Success);
            });
        }
    }

    // thám thính đối thủ
    public void NET_Scout(string enemyId, System.Action<ScoutResponse> onResponse)
    {
        // Sends the target id at key 0 and returns the whole ScoutResponse to the caller.
        FBEncode en = new FBEncode();
        en.addString(0, enemyId);

        ScoutRequest request = new ScoutRequest(en);
        MessageHandler<ScoutResponse> handler = new MessageHandler<ScoutResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<ScoutResponse>(request, handler, delegate (ScoutResponse response)
        {
            onResponse(response);
        });
    }


    /// <summary>
    /// Sends a message with the target at key 0, title at 1 and content at 2. One reserved target
    /// id is redirected when cheats are enabled.
    /// </summary>
    public void NET_SendMsg(string targetId, string title, string content, System.Action<bool> onResponse)
    {
        FBEncode en = new FBEncode();

        // In the cheat branch, the title is passed as the cheat string and the content is not
        // sent. The result arrives through NET_Cheat's callback.
        if (CaldaRenSettings.CheatEnable && targetId == "911")
        {
            // bùa!!! hack hack
            NET_Cheat(title, onResponse);
        }
        else
        {
            en.addString(0, targetId);
            en.addString(1, title);
            en.addString(2, content);

            SendMsgRequest request = new SendMsgRequest(en);
            MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

            handler.onSyncModel += SyncClientModel;

            SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
            {
                onResponse(response.Success);
            });
        }
    }

    /// <summary>
    /// Marks one message read. isInbox at key 1 tells the server which box the id belongs to.
    /// </summary>
    public void NET_ReadMsg(int msgId, bool isInbox, System.Action<bool> onResponse)
    {
        FBEncode en = new FBEncode();

        en.addInt(0, msgId);
        en.addBoolean(1, isInbox);

        ReadMsgRequest request = new ReadMsgRequest(en);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        // It is sent without a loading screen so reading does not block the UI.
        SendRequest<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        }); // tin nhắn mà nhưng mà ít quan trọng
    }


    /// <summary>
    /// Deletes several messages in one request, with all ids as one array at key 0.
    /// </summary>
    public void NET_RemoveMsg(int[] msgIds, bool isInbox, System.Action<bool> onResponse)
    {
        FBEncode en = new FBEncode();

        en.addArrayInt(0, msgIds);
        en.addBoolean(1, isInbox);

        RemoveMsgRequest request = new RemoveMsgRequest(en);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Claims the reward attached to the message at key 0.
    /// </summary>
    public void NET_GetRewardMsg(int msgId, System.Action<bool> onResponse)
    {
        FBEncode en = new FBEncode();

        en.addInt(0, msgId);

        GetRewardMsgRequest request = new GetRewardMsgRequest(en);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    // thi nhan qua nhiem vu
    public void NET_GetQuestReward(int line, int group, int id, System.Action<bool> onResponse)
    {
        // Sends quest line, group and id at keys 0 to 2 and reduces the answer to a success flag.
        FBEncode en = new FBEncode();

        en.addInt(0, line);
        en.addInt(1, group);
        en.addInt(2, id);

        GetQuestRewardRequest request = new GetQuestRewardRequest(en);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    // thi nhan qua nhiem vu
    public void NET_GetQuestReward2(int line, int group, int id, System.Action<GetQuestRewardResponse> onResponse)
    {
        // Sends the same request as NET_GetQuestReward but reads a GetQuestRewardResponse and
        // passes it on whole, for callers that need the reward details.
        FBEncode en = new FBEncode();

        en.addInt(0, line);
        en.addInt(1, group);
        en.addInt(2, id);

        GetQuestRewardRequest request = new GetQuestRewardRequest(en);

        MessageHandler<GetQuestRewardResponse> handler = new MessageHandler<GetQuestRewardResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<GetQuestRewardResponse>(request, handler, delegate (GetQuestRewardResponse response)
        {
            onResponse(response);
        });
    }

    // thi nhan qua thuong nhiem vu daily
    public void NET_GetDailyQuestRewardsBonus(int id, System.Action<GetDQLargeRewardResponse> onResponse)
    {
        // Claims a daily-quest bonus by id and returns the full GetDQLargeRewardResponse.
        FBEncode en = new FBEncode();
        en.addInt(0, id);

        GetDailyQuestLargeReward request = new GetDailyQuestLargeReward(en);

        MessageHandler<GetDQLargeRewardResponse> handler = new MessageHandler<GetDQLargeRewardResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<GetDQLargeRewardResponse>(request, handler, delegate (GetDQLargeRewardResponse response)
        {
            onResponse(response);
        });
    }

    /// <summary>
    /// Refreshes a delayed quest line for cash. This uses the shared two-pass confirm pattern with
    /// action 49.
    /// </summary>
    public void NET_RefreshDelayQuest(int cash, int questLineId, System.Action<bool> onResponse, bool needCheck = true)
    {
        if (needCheck)
        {
            if (cash > 0)
            {
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                {
                    return;
                }
                else if (ActionNeedShowConfirmCash(49))
                {
                    GameUI.Instance.ShowConfirmCash2(
                        TextData.getClientText(76)
                        ,
                         TextData.getClientText(73) // Bạn sẽ sử dụng ${0} vàng cho việc này
                        ,
                        cash,
                        null,
                        (confirmUI, noAskAgain) =>
                        {
                            SetActionNeedShowConfirmCash(49, !noAskAgain);
                            GameUI.Instance.ReleaseUI(confirmUI, true);
                            // With needCheck false, the second pass sends without checking cash
                            // again.
                            NET_RefreshDelayQuest(cash, questLineId, onResponse, false);
                        });
                    return;
                }
            }
        }

        FBEncode en = new FBEncode();

        // Cash goes first at key 0, then the quest line id at key 1.
        en.addInt(0, cash);
        en.addInt(1, questLineId);

        RefreshDelayQuestRequest request = new RefreshDelayQuestRequest(en);

        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Skips a quest's delay for cash, with the same flow as the refresh but confirm action 50 and
    /// its own dialog title.
    /// </summary>
    public void NET_SkipDelayQuest(int cash, int questLineId, System.Action<bool> onResponse, bool needCheck = true)
    {
        if (needCheck)
        {
            if (cash > 0)
            {
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                {
                    return;
                }
                else if (ActionNeedShowConfirmCash(50))
                {
                    GameUI.Instance.ShowConfirmCash2(
                        TextData.getClientText(77)
                        , TextData.getClientText(73)
                        , cash
                        , null
                        , (confirmUI, noAskAgain) =>
                        {
                            SetActionNeedShowConfirmCash(50, !noAskAgain);
                            GameUI.Instance.ReleaseUI(confirmUI, true);
                            // Running again with needCheck false sends the request directly.
                            NET_SkipDelayQuest(cash, questLineId, onResponse, false);


                        });
                    return;
                }
            }
        }

        FBEncode en = new FBEncode();

        en.addInt(0, cash);
        en.addInt(1, questLineId);

        SkipDelayQuestRequest request = new SkipDelayQuestRequest(en);

        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    /// <summary>
    /// Starts a delayed quest for a hero. Hero, group and line go to keys 0 to 2, and the full
    /// DoDelayQuestResponse is returned.
    /// </summary>
    public void NET_DoQuestDelay(int heroId, int questGroup, int questLine, System.Action<DoDelayQuestResponse> onResponse)
    {
        FBEncode en = new FBEncode();

        en.addInt(0, heroId);
        en.addInt(1, questGroup);
        en.addInt(2, questLine);

        DoDelayQuestRequest request = new DoDelayQuestRequest(en);

        MessageHandler<DoDelayQuestResponse> handler = new MessageHandler<DoDelayQuestResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<DoDelayQuestResponse>(request, handler, delegate (DoDelayQuestResponse response)
        {
            onResponse(response);
        });
    }


    /// <summary>
    /// Removes count units of an inventory entry identified by type and id.
    /// </summary>
    public void NET_DeleteInventory(int type, int id, int count, System.Action<bool> onResponse)
    {
        FBEncode en = new FBEncode();

        en.addInt(0, type);
        en.addInt(1, id);
        en.addInt(2, count);

        DeleteInventoryRequest request = new DeleteInventoryRequest(en);

        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    // đưọc check trước
    public void NET_ExtendInventory(int type, int cash, System.Action<bool> onResponse, bool needCheck = true)
    {
        // Here needCheck guards only the cash check; there is never a confirm dialog. Too little
        // cash returns without calling onResponse.
        if (needCheck)
        {
            if (cash > 0)
            {
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                    return;
            }
        }

        FBEncode en = new FBEncode();

        en.addInt(0, type);
        // The cash amount travels with the inventory type so the server can charge it.
        en.addInt(1, cash);

        ExtendInventoryRequest request = new ExtendInventoryRequest(en);

        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }

    // gửi request đến server: nâng cấp(ghép) gem
    public void NET_LevelUpGem(int gemId, int count, int heroId, int equipId, System.Action<bool> onResponse)
    {
        // Gem, count, hero and equipment ids go to keys 0 to 3 in that order.
        FBEncode en = new FBEncode();

        en.addInt(0, gemId);
        en.addInt(1, count);
        en.addInt(2, heroId);
        en.addInt(3, equipId);

        LevelUpGemRequest request = new LevelUpGemRequest(en);

        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }


    /// <summary>
    /// Recruits a hero for cash using confirm action 52. The full RecruitResponse goes to the
    /// caller so the recruited result can be shown.
    /// </summary>
    public void NET_RecruitHero(int type, int cash, System.Action<RecruitResponse> onResponse, bool needCheck = true)
    {
        if (needCheck)
        {
            if (cash > 0)
            {
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                {
                    return;
                }
                else if (ActionNeedShowConfirmCash(52))
                {
                    GameUI.Instance.ShowConfirmCash2(
                        TextData.getClientText(78)
                        , TextData.getClientText(73)
                        , cash
                        , null
                        , (confirmUI, noAskAgain) =>
                        {
                            SetActionNeedShowConfirmCash(52, !noAskAgain);
                            GameUI.Instance.ReleaseUI(confirmUI, true);
                            // The second pass with needCheck false goes straight to the request.
                            NET_RecruitHero(type, cash, onResponse, false);
                        });
                    return;
                }
            }
        }

        FBEncode en = new FBEncode();

        en.addInt(0, type);
        en.addInt(1, cash);

        RecruitRequest request = new RecruitRequest(en);

        MessageHandler<RecruitResponse> handler = new MessageHandler<RecruitResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<RecruitResponse>(request, handler, delegate (RecruitResponse response)
        {
            onResponse(response);
        });
    }


    /// <summary>
    /// Buys a VIP shop item using confirm action 58. A non-positive cash value skips all checks.
    /// </summary>
    public void NET_BuyShopVipItem(int shopId, int cash, System.Action<bool> onResponse, bool needCheck = true)
    {
        if (needCheck)
        {
            if (cash > 0)
            {
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                {
                    return;
                }
                else if (ActionNeedShowConfirmCash(58))
                {
                    GameUI.Instance.ShowConfirmCash2(
                        TextData.getClientText(79)
                        , TextData.getClientText(73)
                        , cash
                        , null
                        , (confirmUI, noAskAgain) =>
                        {
                            SetActionNeedShowConfirmCash(58, !noAskAgain);
                            GameUI.Instance.ReleaseUI(confirmUI, true);
                            // Confirmation calls this method again with needCheck false, which
                            // sends the purchase.
                            NET_BuyShopVipItem(shopId, cash, onResponse, false);
                        });
                    return;
                }
            }
        }

        FBEncode en = new FBEncode();

        en.addInt(0, shopId);
        en.addInt(1, cash);

        BuyVipItemRequest request = new BuyVipItemRequest(en);

        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }


    /// <summary>
    /// Uses an item with no extra parameters. Key 1 is left unset, and the full UseItemResponse is
    /// returned.
    /// </summary>
    public void NET_UseItem(int itemId, int itemCount, System.Action<UseItemResponse> onResponse)
    {
        FBEncode en = new FBEncode();

        en.addInt(0, itemId);
        en.addInt(2, itemCount);

        UseItemRequest request = new UseItemRequest(en);

        MessageHandler<UseItemResponse> handler = new MessageHandler<UseItemResponse>();
        handler.onSyncModel += SyncClientModel;
        SendRequestWithLoading<UseItemResponse>(request, handler, delegate (UseItemResponse response)
        {
            onResponse(response);
        });
    }

    // hàm sử dụng item liên quan đến heroId
    public void NET_UseItemHero(int itemId, int[] intParams, int itemCount, System.Action<bool> onResponse)
    {
        // Shares UseItemRequest with NET_UseItem but fills key 1 with intParams. The answer is
        // read as a plain MsgReceiveResponse and reduced to success.
        FBEncode en = new FBEncode();

        en.addInt(0, itemId);
        en.addArrayInt(1, intParams);
        en.addInt(2, itemCount);

        UseItemRequest request = new UseItemRequest(en);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();

        handler.onSyncModel += SyncClientModel;

        SendRequestWithLoading<MsgReceiveResponse>(request, handler, delegate (MsgReceiveResponse response)
        {
            onResponse(response.Success);
        });
    }
}
