/*
 * Turns player actions such as shop purchases, market trades, hero upgrades, jackpot draws, chat
 * messages and guild fetches into server requests, and hands the replies back through callbacks.
 * Almost every request method follows the same path: write its arguments into an FBEncode under
 * keys from the request's BSK enum, wrap that in the request type, create a MessageHandler whose
 * onSyncModel is usually SyncClientModel, and send it with SendRequestWithLoading, SendRequest or
 * CHAT_SendRequest. Methods that spend cash first run UIHelper.CheckRequireCash against
 * ClientModel.GameModel.Cash. Several of them also show a confirmation dialog and then call
 * themselves again with needCheck set to false. Chat history replies are merged into the shared
 * WorldChatHistory and GuildChatHistory lists, which also set LatestChat and bump the version
 * counters.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class that receipt all of control request.
/// Interact between Server <-> Local cache & Display
/// </summary>
public partial class GameFlow : MonoBehaviour, IBuildingUIDelegate, IBuildingDeployWorkersUIDelegate
{
    #region Public member

    #endregion
    #region Net 


    /// <summary>
    /// Buys a shop item. When cash is positive and CheckRequireCash fails, the method returns
    /// before anything is sent and onResponse is never invoked, so callers must not wait on it in
    /// that case. A cash of zero or less skips the check entirely and is still sent as COST_CASH.
    /// Unlike the hero and market buys, there is no confirmation dialog.
    /// </summary>
    public void NET_BuyShopItem(int shopId, int count, int cash, System.Action<BuyCommomShopResponse> onResponse)
    {
        if (cash > 0)
        {
            if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
            {
                return;
            }
        }
        FBEncode data = new FBEncode();
        data.addInt((int)BuyCommomShopRequest.BSK.SHOP_ID, shopId);
        data.addInt((int)BuyCommomShopRequest.BSK.COST_CASH, cash);
        data.addInt((int)BuyCommomShopRequest.BSK.COUNT, count);

        BuyCommomShopRequest request = new BuyCommomShopRequest(data);
        MessageHandler<BuyCommomShopResponse> handler = new MessageHandler<BuyCommomShopResponse>();
        // Points the handler's sync hook at SyncClientModel. Most requests here do the same, but
        // the opponent lookup, the guild list and the chat requests leave it unset.
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<BuyCommomShopResponse>(request, handler,
            (response) =>
            {
                // The full response is passed through unchanged, so callers read both the success
                // flag and the payload themselves.
                onResponse(response);
            });
    }


    /// <summary>
    /// Has the same guard-then-send shape as NET_BuyShopItem but for a sale offer, with only
    /// SALE_ID and COST_CASH in the payload. A failed cash check again returns without calling
    /// onResponse.
    /// </summary>
    public void NET_BuySaleOff(int saleId, int cash, System.Action<BuySaleOffResponse> onResponse)
    {
        if (cash > 0)
        {
            if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
            {
                return;
            }
        }
        FBEncode data = new FBEncode();
        data.addInt((int)BuySaleOffRequest.BSK.SALE_ID, saleId);
        data.addInt((int) BuySaleOffRequest.BSK.COST_CASH, cash);

        BuySaleOffRequest request = new BuySaleOffRequest(data);
        MessageHandler<BuySaleOffResponse> handler = new MessageHandler<BuySaleOffResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<BuySaleOffResponse>(request, handler,
            (response) =>
            {
                onResponse(response);
            });
    }

    /// <summary>
    /// Buys hero experience. With needCheck true, it runs the cash check. If
    /// ActionNeedShowConfirmCash reports that confirmations are still wanted for BUY_HERO_EXP, it
    /// shows a dialog and returns. The dialog's confirm callback re-enters this method with
    /// needCheck false, which skips both checks and goes straight to sending. A caller passing
    /// needCheck false from outside therefore bypasses the cash check as well.
    /// </summary>
    public void NET_BuyHeroItem(int shopId, int cash, int heroId, System.Action<bool> onResponse, bool needCheck = true)
    {
        if (needCheck)
        {
            if (cash > 0)
            {
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                {
                    return;
                }
            }

            if (cash > 0 && ActionNeedShowConfirmCash(ActionType.BUY_HERO_EXP))
            {
                GameUI.Instance.ShowConfirmCash2(TextData.getClientText(80), TextData.getClientText(73), cash, null,
                    (confirmUI, noAskAgain) =>
                    {
                        // noAskAgain is inverted before it is stored. Ticking it stores false, so
                        // later calls for this action skip the dialog and send directly.
                        SetActionNeedShowConfirmCash(ActionType.BUY_HERO_EXP, !noAskAgain);
                        GameUI.Instance.ReleaseUI(confirmUI);
                        // The dialog is released first, and then the method re-enters with all
                        // original arguments. The re-entered call sends immediately because
                        // needCheck is false, and the caller's onResponse fires once, after that
                        // send completes.
                        NET_BuyHeroItem(shopId, cash, heroId, onResponse, false);

                    });
                return;
            }
        }

     

        FBEncode data = new FBEncode();
        data.addInt((int)BuyHeroExpRequest.BSK.ITEM_SHOP_ID, shopId);
        data.addInt((int) BuyHeroExpRequest.BSK.COST_CASH, cash);
        data.addInt((int)BuyHeroExpRequest.BSK.HERO_ID, heroId);

        BuyHeroExpRequest request = new BuyHeroExpRequest(data);
        // The reply is read as the generic MsgReceiveResponse and reduced to its Success flag for
        // the caller.
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });
    }

    /// <summary>
    /// Fetches one page of market listings filtered by equipment kind and type. TEMP_MARKET and
    /// REFRESH are always sent as true, and callers cannot change them. pageNum and pagSize are
    /// sent exactly as given.
    /// </summary>
    public void NET_FetchMarket(int equipKind, int equipType, int pageNum, int pagSize, System.Action<FetchFromMarketResponse> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addInt((int)FetchFromMarketRequest.BSK.EQUIP_KIND, equipKind);
        data.addInt((int)FetchFromMarketRequest.BSK.EQUIP_TYPE, equipType);
        data.addBoolean((int)FetchFromMarketRequest.BSK.TEMP_MARKET, true);
        data.addInt((int)FetchFromMarketRequest.BSK.PAGE_NUM, pageNum);
        data.addInt((int)FetchFromMarketRequest.BSK.PAGE_SIZE, pagSize);
		data.addBoolean((int)FetchFromMarketRequest.BSK.REFRESH, true);
        FetchFromMarketRequest request = new FetchFromMarketRequest(data);
        MessageHandler<FetchFromMarketResponse> handler = new MessageHandler<FetchFromMarketResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<FetchFromMarketResponse>(request, handler,
            (response) =>
            {
                onResponse(response);
            });
    }

    /// <summary>
    /// Lists an equipment item on the market at the given cash price. No cash check runs here; the
    /// price goes to the server under CASH, not COST_CASH.
    /// </summary>
    public void NET_AddToMarket(int equipId, int cash, System.Action<bool> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addInt((int) AddToMarketRequest.BSK.EQUIP_ID, equipId);
        data.addInt((int)AddToMarketRequest.BSK.CASH, cash);
        AddToMarketRequest request = new AddToMarketRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });
    }

    /// <summary>
    /// Buys a market listing. The listing is identified by recordId together with the seller's
    /// ownerId string and its createAt long value, and all three are sent. needCheck works as in
    /// NET_BuyHeroItem, but it uses the BUY_CHO_MATHANG setting and client text 81 and 73 for the
    /// dialog.
    /// </summary>
    public void NET_BuyFromMarket(int recordId, string ownerId, int cash, long createAt,System.Action<bool> onResponse , bool needCheck = true)
    {
        if (needCheck)
        {
            if (cash > 0)
            {
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                {
                    return;
                }
            }
            if (cash > 0 && ActionNeedShowConfirmCash(ActionType.BUY_CHO_MATHANG))
            {
                GameUI.Instance.ShowConfirmCash2(TextData.getClientText(81), TextData.getClientText(73), cash, null,
                    (confirmUI, noAskAgain) =>
                    {
                        SetActionNeedShowConfirmCash(ActionType.BUY_CHO_MATHANG, !noAskAgain);
                        GameUI.Instance.ReleaseUI(confirmUI);
                        // Every original argument, including createAt and onResponse, is carried
                        // into the re-entered call. This keeps the confirmed send identical to an
                        // unconfirmed one.
                        NET_BuyFromMarket(recordId, ownerId, cash, createAt, onResponse, false);
                    });
                return;
            }
        }

        FBEncode data = new FBEncode();
        data.addInt((int)BuyFromMarketRequest.BSK.RECORD_ID, recordId);
        data.addString((int)BuyFromMarketRequest.BSK.USER_ID, ownerId);
        data.addInt((int)BuyFromMarketRequest.BSK.CASH, cash);
        data.addLong((int)BuyFromMarketRequest.BSK.CREATE_AT, createAt);
        BuyFromMarketRequest request = new BuyFromMarketRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
				onResponse(response.Success);
            });
    }

    /// <summary>
    /// Claims an event reward by eventId and hands back the whole ReceiveEventRewardResponse.
    /// </summary>
    public void NET_GetEventReward(int eventId, System.Action<ReceiveEventRewardResponse> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addInt((int) ReceiveEventRewardRequest.BSK.EVENT_ID, eventId);

        ReceiveEventRewardRequest request = new ReceiveEventRewardRequest(data);
        MessageHandler<ReceiveEventRewardResponse> handler = new MessageHandler<ReceiveEventRewardResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<ReceiveEventRewardResponse>(request, handler,
            (response) =>
            {
                onResponse(response);
            });
    }

    /// <summary>
    /// Saves tutorial progress. It uses SendRequest rather than SendRequestWithLoading; it is the
    /// only non-chat request in this file that does so.
    /// </summary>
    public void NET_SaveTutorialStep(int step, System.Action<bool> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addInt((int) SaveTutorialStepRequest.BSK.STEP, step);

        SaveTutorialStepRequest request = new SaveTutorialStepRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequest<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });
    }

    /// <summary>
    /// Sends the passed flag and a status code, and reports only whether the server accepted them.
    /// </summary>
    public void NET_GetTutorialReward(bool passed , int status, System.Action<bool> onResponse)
    {
        FBEncode data = new FBEncode();
		data.addBoolean((int) GetTutorialRewardRequest.BSK.PASSED, passed);
        data.addInt((int)GetTutorialRewardRequest.BSK.TUT_STATUS, status);
        GetTutorialRewardRequest request = new GetTutorialRewardRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });
    }

    #endregion

    #region Chat
    /// <summary>
    /// Logs into the chat service. SetupChat runs before the request is built. The payload carries
    /// the user id, the device id, the current NetSession value and a version string. The login
    /// reply is a FetchWChatHistoryResponse, so a successful login also delivers the initial world
    /// chat history. No caller callback is taken, and on failure nothing further happens.
    /// </summary>
    public void CHAT_Login()
    {
        SetupChat();

        FBEncode data = new FBEncode();
        data.addString((int)LoginChatRequest.BSK.USER_ID, ClientModel.IndexModel.UserId);
        data.addString((int)LoginChatRequest.BSK.DEVICE_ID, CaldaRenSettings.DeviceID);
        data.addString((int) LoginChatRequest.BSK.SESSION, NetSession.Value);
        // The version string joins the three settings with dots; for example, 1, 4 and 27 give
        // "1.4.27".
        string version = string.Format("{0}.{1}.{2}", CaldaRenSettings.VerMajor, CaldaRenSettings.VerMinor,
            CaldaRenSettings.VerBuild);
        data.addString((int)LoginChatRequest.BSK.CLIENT_VER, version);

        LoginChatRequest request = new LoginChatRequest(data);
        MessageHandler<FetchWChatHistoryResponse> handler = new MessageHandler<FetchWChatHistoryResponse>();
        // The final argument is false here, while the three chat send methods below pass true.
        CHAT_SendRequest(request, handler,
            (response) =>
            {
                if (response.Success)
                {
                    ReceiveWorldChatHistory(response);
                }
            }, false);
    }
    /// <summary>
    /// Sends a world chat message. On success, the reply is recorded through ReceiveWorldChat
    /// first. onResponse is then called whether or not the send succeeded, so callers also see
    /// failures.
    /// </summary>
    public void CHAT_SendWorld(string message, System.Action<WorldChatResponse> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addString((int)WorldChatRequest.BSK.MESSAGE, message);

        WorldChatRequest request = new WorldChatRequest(data);
        MessageHandler<WorldChatResponse> handler = new MessageHandler<WorldChatResponse>();
        CHAT_SendRequest(request, handler,
            (response) =>
            {
                if (response.Success)
                {
                    ReceiveWorldChat(response);
                }

                onResponse(response);
            }, true);
    }

    /// <summary>
    /// Mirrors CHAT_SendWorld for guild chat. A successful reply goes through ReceiveGuildChat
    /// before the caller's callback runs.
    /// </summary>
    public void CHAT_SendGuild(string message, System.Action<GuildChatResponse> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addString((int)GuildChatRequest.BSK.MESSAGE, message);

        GuildChatRequest request = new GuildChatRequest(data);
        MessageHandler<GuildChatResponse> handler = new MessageHandler<GuildChatResponse>();
        CHAT_SendRequest(request, handler,
            (response) =>
            {
                if (response.Success)
                {
                    ReceiveGuildChat(response);
                }

                onResponse(response);
            }, true);
    }

    /// <summary>
    /// Sends a private message. userId is sent as DESTIN. userName is never sent; on success, it is
    /// passed together with userId to ReceivePrivateChat.
    /// </summary>
    public void CHAT_SendPrivate(string message, string userId, string userName, System.Action<PrivateChatResponse> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addString((int)PrivateChatRequest.BSK.MESSAGE, message);
        data.addString((int) PrivateChatRequest.BSK.DESTIN, userId);

        PrivateChatRequest request = new PrivateChatRequest(data);
        MessageHandler<PrivateChatResponse> handler = new MessageHandler<PrivateChatResponse>();
        CHAT_SendRequest(request, handler,
            (response) =>
            {
                if (response.Success)
                {
                    ReceivePrivateChat(userId, userName, response);
                }

                onResponse(response);
            }, true);
    }
    #endregion

    #region Net receive(call when Chat Server REQUEST to client)----------------------------------------------------
    /// <summary>
    /// just receive in the early time when player login successfully
  /// </summary>
    void ReceiveWorldChatHistory(FetchWChatHistoryResponse response)
    {
        // The send timeout is set to 30 before the success check, so it changes even when the
        // history reply failed.
        NetChatClient.SetSendTimeout (30f);
        if (response.Success)
        {
            // Records from the reply are appended to the existing list. Nothing already there is
            // cleared or de-duplicated.
            List<ChatRecord> chats = response.ChatRecords.OriginalValues;
            for (int i = 0; i < chats.Count; ++i)
            {
                // Records whose sender UserId is in ClientModel.CommunicationData are dropped.
                if (!ClientModel.CommunicationData.Contains(chats[i].UserId))
                // not contain in blacklist!
                {
                    WorldChatHistory.Add(chats[i]);
                }
            }

            if (WorldChatHistory.Count > 0)
            {
                // Sorts the whole list oldest first by CreateAt, which makes the last element the
                // newest. For example, CreateAt values 30, 10 and 20 end as 10, 20, 30, and
                // LatestChat becomes the record at 30. List.Sort is not stable, so records with
                // equal CreateAt may swap places. An empty list leaves LatestChat unchanged.
                WorldChatHistory.Sort((x, y) =>
                {
                    return x.CreateAt.CompareTo(y.CreateAt);
                });
                LatestChat = WorldChatHistory[WorldChatHistory.Count - 1];
            }
            // Both counters grow on every successful reply, even when every incoming record was
            // filtered out.
            WorldChatVersion++;
            ChatVersion++;
        }
    }

    /// <summary>
    /// Mirrors ReceiveWorldChatHistory for the guild list but leaves the chat send timeout alone.
    /// It writes the same LatestChat field as the world history, so whichever history was processed
    /// last decides its value.
    /// </summary>
    void ReceiveGuildChatHistory(FetchWChatHistoryResponse response)
    {
        if (response.Success)
        {
            List<ChatRecord> chats = response.ChatRecords.OriginalValues;
            for (int i = 0; i < chats.Count; ++i)
            {
                if (!ClientModel.CommunicationData.Contains(chats[i].UserId))
                // not contain in blacklist!
                {
                    GuildChatHistory.Add(chats[i]);
                }
            }

            if (GuildChatHistory.Count > 0)
            {
                GuildChatHistory.Sort((x, y) =>
                {
                    return x.CreateAt.CompareTo(y.CreateAt);
                });
                LatestChat = GuildChatHistory[GuildChatHistory.Count - 1];
            }

            GuildChatVersion++;
            ChatVersion++;
        }
    }
    #endregion

    #region OPPONENT

    /// <summary>
    /// Fetches another player's info by userId. No onSyncModel is assigned, so the reply reaches
    /// only the caller's callback.
    /// </summary>
    public void NET_FetchOpponentInfo(string userId, System.Action<FetchOppInfoResponse> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addString((int)FetchOppInfoRequest.BSK.USER_ID, userId);

        FetchOppInfoRequest request = new FetchOppInfoRequest(data);
        MessageHandler<FetchOppInfoResponse> handler = new MessageHandler<FetchOppInfoResponse>();
        SendRequestWithLoading<FetchOppInfoResponse>(request, handler,
         (response) =>
         { 
             onResponse.Invoke(response);
         });

    }

    /// <summary>
    /// Sends the target userId and the isAddOrRemove flag as ISADD, then reports only success. The
    /// local CommunicationData list that filters chat is not edited by this method itself.
    /// </summary>
    public void NET_UpdateBlacklist(string userId, bool isAddOrRemove, System.Action<bool> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addString((int) UpdateBlackListRequest.BSK.DESTIN_ID, userId);
        data.addBoolean((int)UpdateBlackListRequest.BSK.ISADD, isAddOrRemove);

        UpdateBlackListRequest request = new UpdateBlackListRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
         (response) =>
         {
             onResponse.Invoke(response.Success);
         });
    }

    #endregion

    #region Castle event stuffs--------------------------------------------


    /// <summary>
    /// Pays cash to skip a building's upgrade wait, with the building identified by castleId and
    /// buildingId. Only the cash check runs; there is no confirmation dialog. A failed check
    /// returns without calling onResponse.
    /// </summary>
    public void NET_SkipUpgradeBuilding(int castleId, int buildingId, int costCash, System.Action<bool> onResponse)
    {
        if (costCash > 0)
        {
            if (!UIHelper.CheckRequireCash(costCash, ClientModel.GameModel.Cash))
            {
                return;
            }
        }

        FBEncode data = new FBEncode();
        data.addInt((int)SkipUpgradeDelayRequest.BSK.CASTLE_ID, castleId);
        data.addInt((int)SkipUpgradeDelayRequest.BSK.BUILDING_ID, buildingId);
        data.addInt((int)SkipUpgradeDelayRequest.BSK.COST_CASH, costCash);

        SkipUpgradeDelayRequest request = new SkipUpgradeDelayRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });
    }

    /// <summary>
    /// Buys a cooldown reduction. All seven values are sent on every call, whatever the kind of
    /// cooldown. A failed cash check returns without calling onResponse.
    /// </summary>
    public void NET_BuyReduceCooldown(int shopId, int costCash, int researchId, int castleId, int buildingId, int itemId, int itemCount, 
        System.Action<bool> onResponse)
    {
        if (costCash > 0)
        {
            if (!UIHelper.CheckRequireCash(costCash, ClientModel.GameModel.Cash))
            {
                return;
            }
        }

        FBEncode data = new FBEncode();
        data.addInt((int)BuyReduceCooldownRequest.BSK.SHOP_ID, shopId);

        data.addInt((int)BuyReduceCooldownRequest.BSK.COST_CASH, costCash);

        data.addInt((int)BuyReduceCooldownRequest.BSK.RESEARCH_ID, researchId);
        data.addInt((int)BuyReduceCooldownRequest.BSK.CASTLE_ID, castleId);
        data.addInt((int)BuyReduceCooldownRequest.BSK.BUILDING_ID, buildingId);
        data.addInt((int)BuyReduceCooldownRequest.BSK.ITEM_ID, itemId);
        data.addInt((int)BuyReduceCooldownRequest.BSK.ITEM_COUNT, itemCount);

        BuyReduceCooldownRequest request = new BuyReduceCooldownRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });
    }

    /// <summary>
    /// Spends popularity instead of cash. No client-side check of the popularity amount runs before
    /// sending.
    /// </summary>
    public void NET_PhatChan(int castleId, int popularity, int heroId, System.Action<bool> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addInt((int) PhatChuanRequest.BSK.CASTLE_ID, castleId);
        data.addInt((int)PhatChuanRequest.BSK.COST_POPULARITY, popularity);
        data.addInt((int)PhatChuanRequest.BSK.HERO_ID, heroId);

        PhatChuanRequest request = new PhatChuanRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });
    }

    /// <summary>
    /// Follows the same needCheck flow as NET_BuyHeroItem, keyed on BUY_TRUNG_THANH and client text
    /// 82. Only the cost and hero id are sent.
    /// </summary>
    public void NET_GainHeroLoyal(int cash, int heroId, System.Action<bool> onResponse, bool needCheck = true)
    {
        if (needCheck)
        {
            if (cash > 0)
            {
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                {
                    return;
                }
            }

            if (cash > 0 && ActionNeedShowConfirmCash(ActionType.BUY_TRUNG_THANH))
            {
                GameUI.Instance.ShowConfirmCash2(TextData.getClientText(82), TextData.getClientText(73), cash, null,
                    (confirmUI, noAskAgain) =>
                    {
                        SetActionNeedShowConfirmCash(ActionType.BUY_TRUNG_THANH, !noAskAgain);
                        GameUI.Instance.ReleaseUI(confirmUI);
                        NET_GainHeroLoyal(cash, heroId, onResponse, false);

                    });
                return;
            }
        }

        FBEncode data = new FBEncode();
        data.addInt((int)GainLoyalRequest.BSK.COST_CASH, cash);
        data.addInt((int)GainLoyalRequest.BSK.HERO_ID, heroId);

        GainLoyalRequest request = new GainLoyalRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);

            });
    }

    /// <summary>
    /// Sends the same HERO_ID and NEXT_REBORN pair as NET_HeroReborn, but through
    /// ReviewRebornRequest. It returns the whole ReviewRebornResponse instead of a bool.
    /// </summary>
    public void NET_ReviewHeroReborn(int heroId ,int nextReborn, System.Action<ReviewRebornResponse> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addInt((int)ReviewRebornRequest.BSK.HERO_ID, heroId);
        data.addInt((int) ReviewRebornRequest.BSK.NEXT_REBORN, nextReborn);

        ReviewRebornRequest request = new ReviewRebornRequest(data);
        MessageHandler<ReviewRebornResponse> handler = new MessageHandler<ReviewRebornResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<ReviewRebornResponse>(request, handler,
            (response) =>
            {
                onResponse(response);
            });
    }

    /// <summary>
    /// Sends the hero id and next reborn value and reduces the reply to its Success flag.
    /// </summary>
    public void NET_HeroReborn(int heroId, int nextReborn, System.Action<bool> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addInt((int)RebornHeroRequest.BSK.HERO_ID, heroId);
        data.addInt((int)RebornHeroRequest.BSK.NEXT_REBORN, nextReborn);

        RebornHeroRequest request = new RebornHeroRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });
    }

    /// <summary>
    /// NET_DestroyBinhPhap and NET_SwapBinhPhap build identical payloads of hero id and cpId. Only
    /// the request type tells the server which action to take.
    /// </summary>
    public void NET_DestroyBinhPhap(int heroId, int cpId,System.Action<bool> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addInt((int)DestroyBinhPhapRequest.BSK.HERO_ID, heroId);
        data.addInt((int) DestroyBinhPhapRequest.BSK.CP_ID, cpId);

        DestroyBinhPhapRequest request = new DestroyBinhPhapRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });
    }

    public void NET_SwapBinhPhap(int heroId, int cpId, System.Action<bool> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addInt((int)SwapBinhPhapRequest.BSK.HERO_ID, heroId);
        data.addInt((int)SwapBinhPhapRequest.BSK.CP_ID, cpId);

        SwapBinhPhapRequest request = new SwapBinhPhapRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });
    }

    /// <summary>
    /// Unlike the other confirm flows, the cash check sits outside needCheck. It therefore runs on
    /// the first call and again on the re-entered call after confirmation, and needCheck false
    /// skips only the dialog.
    /// </summary>
    public void NET_ChangeHeroSkill(int heroId, int cash, System.Action<ChangeHeroSkillResponse> onResponse , bool needCheck = true)
    {
        if (cash > 0)
        {
            if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
            {
                return;
            }
        }
        if (needCheck)
        {
            if (cash > 0 && ActionNeedShowConfirmCash(ActionType.BUY_CHANGE_HERO_SKILL))
            {
                GameUI.Instance.ShowConfirmCash2(TextData.getClientText(83), TextData.getClientText(73), cash, null,
                    (confirmUI, noAskAgain) =>
                    {
                        SetActionNeedShowConfirmCash(ActionType.BUY_CHANGE_HERO_SKILL, !noAskAgain);
                        GameUI.Instance.ReleaseUI(confirmUI);
                        NET_ChangeHeroSkill(heroId, cash, onResponse , false);

                    });
                return;
            }
        }

        FBEncode data = new FBEncode();
        data.addInt((int)ChangeHeroSkillRequest.BSK.HERO_ID, heroId);
        data.addInt((int) ChangeHeroSkillRequest.BSK.COST_CASH, cash);

        ChangeHeroSkillRequest request = new ChangeHeroSkillRequest(data);
        MessageHandler<ChangeHeroSkillResponse> handler = new MessageHandler<ChangeHeroSkillResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<ChangeHeroSkillResponse>(request, handler,
            (response) =>
            {
                onResponse(response);
            });
    }

    /// <summary>
    /// Sends only the hero id and hands back the whole QuyAnResponse.
    /// </summary>
    public void NET_QuyAn(int heroId, System.Action<QuyAnResponse> onResponse)
    {
        FBEncode data = new FBEncode();
        data.addInt((int) QuyAnRequest.BSK.HERO_ID, heroId);

        QuyAnRequest request = new QuyAnRequest(data);
        MessageHandler<QuyAnResponse> handler = new MessageHandler<QuyAnResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<QuyAnResponse>(request, handler,
            (response) =>
            {
                onResponse(response);
            });
    }

    #endregion

    #region General , Payment , ...
    /// <summary>
    /// Sends no request at all: it calls cb(true) synchronously every time.
    /// </summary>
    public void NET_UpdatePayment(System.Action<bool> cb)
    {

        cb(true);
    }

    public void NET_ApplyGiftCode(string code, System.Action<GiftCodeAppleResponse> onResponse)
    {
        FBEncode data = new FBEncode();
        // The code is upper-cased before sending, so "abc12" and "ABC12" reach the server
        // identically. A null code throws at ToUpper before any request is built.
        data.addString((int) GiftCodeApplyRequest.BSK.HASH, code.ToUpper());

        GiftCodeApplyRequest request = new GiftCodeApplyRequest(data);
        MessageHandler<GiftCodeAppleResponse> handler = new MessageHandler<GiftCodeAppleResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<GiftCodeAppleResponse>(request, handler,
            (response) =>
            {
                onResponse(response);
            });
    }

    #endregion

    #region Trasng Bac

    /// <summary>
    /// Uses the same needCheck flow as the other cash purchases, with one difference. A failed cash
    /// check calls onResponse(null) before returning, so callers must handle a null response. The
    /// confirm path, by contrast, calls onResponse only after the re-entered send completes.
    /// </summary>
    public void NET_Jackpot(int type, int cash, System.Action<BuyJackpotResponse> onResponse, bool needCheck = true)
    {
        if (needCheck)
        {
            if (cash > 0)
            {
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                {
                    onResponse(null);
                    return;
                }
            }

            if (cash > 0 && ActionNeedShowConfirmCash(ActionType.BUY_SCRATCH_CARD))
            {
                GameUI.Instance.ShowConfirmCash2(TextData.getClientText(84), TextData.getClientText(73), cash, null,
                    (confirmUI, noAskAgain) =>
                    {
                        SetActionNeedShowConfirmCash(ActionType.BUY_SCRATCH_CARD, !noAskAgain);
                        GameUI.Instance.ReleaseUI(confirmUI);
                        NET_Jackpot(type, cash, onResponse, false);
                    });
                return;
            }
        }

        FBEncode data = new FBEncode();
        data.addInt((int)BuyJackpotRequest.BSK.TYPE, type);
        // The cash amount is sent under COST, not COST_CASH.
        data.addInt((int)BuyJackpotRequest.BSK.COST, cash);

        BuyJackpotRequest request = new BuyJackpotRequest(data);

        MessageHandler<BuyJackpotResponse> handler = new MessageHandler<BuyJackpotResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<BuyJackpotResponse>(request, handler,
            (response) =>
            {
                onResponse(response);
            });
    }

    /// <summary>
    /// Uses the confirm flow keyed on BUY_REFRESH_CARD and client text 85. Unlike NET_Jackpot, a
    /// failed cash check returns without calling onResponse.
    /// </summary>
    public void NET_RefreshJackpot(int cash, System.Action<bool> onResponse, bool needCheck = true)
    {
        if (needCheck)
        {
            if (cash > 0)
            {
                if (!UIHelper.CheckRequireCash(cash, ClientModel.GameModel.Cash))
                {
                    return;
                }
            }

            if (cash > 0 && ActionNeedShowConfirmCash(ActionType.BUY_REFRESH_CARD))
            {
                GameUI.Instance.ShowConfirmCash2(TextData.getClientText(85), TextData.getClientText(73), cash, null,
                    (confirmUI, noAskAgain) =>
                    {
                        SetActionNeedShowConfirmCash(ActionType.BUY_REFRESH_CARD, !noAskAgain);
                        GameUI.Instance.ReleaseUI(confirmUI);
                        NET_RefreshJackpot(cash, onResponse, false);
                    });
                return;
            }
        }

        FBEncode data = new FBEncode();
        data.addInt((int)RefreshJackpotRequest.BSK.COST, cash);

        RefreshJackpotRequest request = new RefreshJackpotRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });

    }

    /// <summary>
    /// Sends an empty payload. The callback receives only the Success flag, so any jackpot data in
    /// the reply is reachable only through the SyncClientModel hook.
    /// </summary>
    public void NET_FetchJackpot(System.Action<bool> onResponse)
    {
        FBEncode data = new FBEncode();

        FetchJackpotRequest request = new FetchJackpotRequest(data);
        MessageHandler<MsgReceiveResponse> handler = new MessageHandler<MsgReceiveResponse>();
        handler.onSyncModel = SyncClientModel;
        SendRequestWithLoading<MsgReceiveResponse>(request, handler,
            (response) =>
            {
                onResponse(response.Success);
            });
    }


    #endregion

    #region TUYEN MO
     /// <summary>
     /// Sends a hero id and a ticket count and hands back the whole SummonResponse. No check of the
     /// ticket count happens on the client.
     /// </summary>
     public void NET_SummonHero(int heroId, int tickets, System.Action<SummonResponse> onResponse)
     {
         FBEncode data = new FBEncode();
         data.addInt((int)SummonRequest.BSK.HERO_ID, heroId);
         data.addInt((int)SummonRequest.BSK.TICKETS, tickets);

         SummonRequest request = new SummonRequest(data);
         MessageHandler<SummonResponse> handler = new MessageHandler<SummonResponse>();
         handler.onSyncModel = SyncClientModel;
         SendRequestWithLoading<SummonResponse>(request, handler,
             (response) =>
             {
                 onResponse(response);
             });
     }
    #endregion

    #region THAM THAM

     /// <summary>
     /// Sends a single hero id and hands back the whole PatrolResponse.
     /// </summary>
     public void NET_Patrol(int heroId, System.Action<PatrolResponse> onResponse)
     {
         FBEncode data = new FBEncode();
         data.addInt((int)PatrolRequest.BSK.HERO_ID, heroId);

         PatrolRequest request = new PatrolRequest(data);
         MessageHandler<PatrolResponse> handler = new MessageHandler<PatrolResponse>();
         handler.onSyncModel = SyncClientModel;
         SendRequestWithLoading<PatrolResponse>(request, handler,
             (response) =>
             {
                 onResponse(response);
             });
     }

    #endregion

    #region TAN THU


     /// <summary>
     /// Looks up the quest in QuestInfo.mapInfo by questId. It forwards the quest's Line and Group
     /// together with the id to NET_GetQuestReward and passes that call's success flag straight on.
     /// </summary>
     public void NET_NewBieQuestGetReward(int questId, System.Action<bool> onResponse)
     {
         QuestInfo questInfo = QuestInfo.mapInfo[questId];

         NET_GetQuestReward(questInfo.Line, questInfo.Group, questId, (success) =>
         {
             onResponse(success);
         });
     }

    #endregion
    #region Guild

     /// <summary>
     /// Fetches one page of guilds. Like the opponent lookup, it sets no onSyncModel hook.
     /// </summary>
     public void NET_FetchGuildList(int pageNum , int pageSize, System.Action<FetchListGuildResponse> onResponse)
     {
         FBEncode data = new FBEncode();
         data.addInt((int)FetchListGuildRequest.BSK.PAGE_NUM, pageNum);
         data.addInt((int)FetchListGuildRequest.BSK.PAGE_SIZE, pageSize);

         FetchListGuildRequest request = new FetchListGuildRequest(data);
         MessageHandler<FetchListGuildResponse> handler = new MessageHandler<FetchListGuildResponse>();
         SendRequestWithLoading<FetchListGuildResponse>(request, handler,
             (response) =>
             {
                onResponse(response);
             });
     }

     /// <summary>
     /// Copies a guild fetch reply into _guildData, creating the model on the first successful
     /// reply. A failed reply leaves _guildData as it was, which stays null if no fetch has
     /// succeeded yet.
     /// </summary>
     void SyncGuildData(FetchMyGuildResponse fetchResponse)
     {
         if (fetchResponse.Success)
         {
             if (_guildData == null)
             {
                 _guildData = new GuildModel();
             }

             // Sync is called on the same instance every time, so other code holding a reference
             // to _guildData sees the update.
             _guildData.Sync(fetchResponse.GuildData);
         }
     }

    #endregion
}
