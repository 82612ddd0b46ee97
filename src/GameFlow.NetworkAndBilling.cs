/*
 * Connects the client to a game server over TCP and a chat server over UDP, keeps the chat state
 * those messages feed, and runs in-app purchases through Google Play billing over JNI.
 * SetupNetwork builds the session, both clients and the model, then registers the push handlers.
 * DoConnectServer polls the TCP link each frame; when the Trigger message arrives the role is
 * marked loaded, disconnects switch to the retry dialog and chat login starts. UpdateNetwork pumps
 * both clients and schedules chat reconnects, while the SendRequest wrappers turn failed responses
 * into disconnects or error dialogs before calling back. Purchases need ConfigGoogleBilling to
 * have built the cached Java handles first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Facebook.Unity;
using UnityEngine.UI;

public partial class GameFlow : MonoBehaviour, IBuildingUIDelegate, IBuildingDeployWorkersUIDelegate {

    /// <summary>
    /// Writes id as field 0 of the payload and sends it behind the loading overlay.
    /// SendRequestWithLoading forwards failed responses too, so onResponse must check Success.
    /// onResponse is invoked directly and must not be null.
    /// </summary>
    public void NET_TFlowerOpenTLGift(int id, Action<TFlowerOpenTLResponse> onResponse) {
        FBEncode  bytes   = new FBEncode();
        bytes.addInt(0, id);

        TFlowerOpenTLGiftRequest request = new TFlowerOpenTLGiftRequest(bytes);
        MessageHandler<TFlowerOpenTLResponse> handler = new MessageHandler<TFlowerOpenTLResponse>();
        // Any model state carried by the response is merged through SyncClientModel, which also
        // resets guild chat if the player lost their guild.
        handler.onSyncModel = SyncClientModel;

        SendRequestWithLoading(request, handler, delegate(TFlowerOpenTLResponse response) {
            onResponse(response);
        });
    }
    // Network
    public Session        NetSession  { get; private set; }
    /// <summary>
    /// The TCP game connection; every game request and the game-state pushes registered in
    /// RegisterCommands go through it.
    /// </summary>
    public NetTCPClient   NetClient  { get; private set; }
    /// <summary>
    /// The UDP chat connection shares NetSession with the game client but has its own handlers, a
    /// shorter heartbeat and a send timeout.
    /// </summary>
    public NetUDPClient   NetChatClient  { get; private set; }
    public ClientModel    ClientModel { get; private set; }
    /// <summary>
    /// Set both from the Trigger response and from CLNotifyOwner pushes, so the later of the two
    /// wins.
    /// </summary>
    public int CoLoaFlagIcon { get; private set; }
    /// <summary>
    /// Returns true when there is no model or the role has not loaded yet. Tutorial checks made
    /// before the Trigger message therefore see "finished" and do nothing.
    /// </summary>
    public bool IsTutorialFinished() {
        return ClientModel == null || !IsRoleLoaded || ClientModel.IsTutorialFinished;
    }
    // Chat
    public int                WorldChatVersion    { get; private set; }
    /// <summary>
    /// Bounded to CaldaRenSettings.ChatHistoryCount entries; the oldest record is dropped when a
    /// new one arrives at the cap.
    /// </summary>
    public List<ChatRecord>   WorldChatHistory    { get; private set; }
    /// <summary>
    /// Bumped on each accepted guild message and reset to 0 by SyncClientModel when guild
    /// membership is lost.
    /// </summary>
    public int                GuildChatVersion    { get; private set; }
    public List<ChatRecord>   GuildChatHistory    { get; private set; }
    /// <summary>
    /// Keyed by channel id, which is the other user's id unless ReceivePrivateChat is given an
    /// explicit privateId.
    /// </summary>
    public Dictionary<string, PrivateChatChannel>   PrivateChat { get; private set; }
    /// <summary>
    /// The last accepted record from any channel, whether world, guild or private.
    /// </summary>
    public ChatRecord         LatestChat          { get; private set; }
    /// <summary>
    /// Changes only when a private channel is added or removed, not when a message arrives.
    /// </summary>
    public int                ChatChannelVersion  { get; private set; }
    /// <summary>
    /// Bumped for every accepted message in any channel, so one comparison detects new chat
    /// anywhere.
    /// </summary>
    public int                ChatVersion         { get; private set; }

    /// <summary>
    /// Stays false from setup or relogin until the Trigger response. UpdateNetwork only schedules
    /// chat reconnects while it is true.
    /// </summary>
    public bool IsRoleLoaded { get; private set; }

    /// <summary>
    /// Builds fresh clients, so handlers from an earlier call are left on the old clients and
    /// RegisterCommands must run again on the new ones. The chat collections are not created here;
    /// SetupChat does that.
    /// </summary>
    public void SetupNetwork() {
        IsRoleLoaded      = false;
        NetSession        = new Session();
        NetClient         = new NetTCPClient(GameServerIP, GameServerPort, NetSession);
        // The game link uses a 180 heartbeat rate and the chat link uses 15, both in the units
        // SetHeartBeatRate expects.
        NetClient.SetHeartBeatRate(180);

        NetChatClient     = new NetUDPClient(ChatServerIP, ChatServerPort, NetSession);
        NetChatClient.SetHeartBeatRate(15);
        NetChatClient.SetSendTimeout(60.0f);

        ClientModel       = new ClientModel();
        // Cached guild data belongs to the previous model and is dropped with it.
        _guildData        = null;

        RegisterCommands();
    }

    /// <summary>
    /// Tears down the session but keeps both client objects and their registered handlers. Each
    /// disconnect delegate is cleared before Disconnect, so the teardown does not open the retry
    /// dialog or call a caller's onDisconnected. Chat histories are not cleared here.
    /// </summary>
    public void Relogin() {
        // Sound
        StopAllSound();

        // Cleared first so UpdateNetwork stops scheduling chat reconnects while the teardown runs.
        IsRoleLoaded = false;

        if (FB.IsLoggedIn) {
            FB.LogOut();
        }

        // Reset net
        NetClient.SetDisconnectedDelegate(null);
        NetClient.Disconnect("User relogin!");
        NetChatClient.SetDisconnectedDelegate(null);
        NetChatClient.Disconnect("User relogin!");

        NetSession.Invalidate();
        ClientModel = new ClientModel();
        _guildData  = null;

        // Queued actions awaiting a cash confirmation belong to the old account and are discarded.
        mActionsNeedShowConfirmCash.Clear();

        tutorialStepUI.gameObject.SetActive(false);
        tutorialStepUI.HideAll();
    }

    /// <summary>
    /// Must run before any chat message is handled, because the Receive methods and the channel
    /// helpers use these collections without null checks.
    /// </summary>
    private void SetupChat() {
        WorldChatVersion    = 0;
        WorldChatHistory    = new List<ChatRecord>();
        GuildChatVersion    = 0;
        GuildChatHistory    = new List<ChatRecord>();
        PrivateChat         = new Dictionary<string, PrivateChatChannel>();
        SeenPrivateChatVersions = new Dictionary<string, int>();
        ChatChannelVersion  = 0;
        ChatVersion         = 0;
        LatestChat          = null;
    }

    /// <summary>
    /// networkRetryOK is reset here so only a later successful session check in NetworkRetry sets
    /// it again.
    /// </summary>
    public void ConnectServer(float connectTimeOut , Action connectOK, Action onConnectError, Action onDisconnected) {
        networkRetryOK = false;
        StartCoroutine(DoConnectServer(connectTimeOut, connectOK, onConnectError, onDisconnected));
    }

    /// <summary>
    /// Uses scaled Time.time. For example, with a timeout of 30 started at Time.time 100, the loop
    /// gives up on the first frame after 130.
    /// </summary>
    System.Collections.IEnumerator DoConnectServer(float connectTimeOut, Action connectOK, Action onError, Action onDisconnected) {
        float timeOut = Time.time + connectTimeOut;

        // When already connected, it rebinds the disconnect delegate and reports success at once,
        // without changing shouldUpdateNetwork or netConnected.
        if (NetClient.Connected) {
            NetClient.SetDisconnectedDelegate(onDisconnected);

            connectOK();
            yield break;
        }

        doingConnectServer=true;

        // Lets UpdateNetwork pump both clients while the connection is being made.
        shouldUpdateNetwork = true;

        // Keeps UpdateNetwork's disconnect and chat-retry checks off until this loop sees a live
        // connection.
        netConnected = false;

        // onError goes to Connect itself; this loop calls no callback on failure.
        NetClient.Connect(onError);
        while (doingConnectServer) {

            if (NetClient.Connected) {
                netConnected = true;
                // The caller's onDisconnected is bound only once the link is up. The Trigger
                // handler later replaces it with ShowNetErrorAndRetry.
                NetClient.SetDisconnectedDelegate(onDisconnected);
                connectOK();
                break;
            }

            // On a failed connect the loop stops pumping and closes the client; any notice to the
            // caller comes from Connect's onError.
            if (NetClient.Disconnected) {
                shouldUpdateNetwork = false;
                NetClient.Disconnect();
                break;
            }

            // Time out
            if (Time.time > timeOut) {
                shouldUpdateNetwork = false;
                // On timeout the client is closed with client text 420 as the reason.
                NetClient.Disconnect(TextData.getClientText(420));
                break;
            }

            // Polls once per frame.
            yield return null;
        }

        doingConnectServer = false;
    }

    /// <summary>
    /// The token header is refreshed with the current user id even when the chat link is already
    /// up. shouldReconnectChat is cleared before the attempt, so UpdateNetwork arms a new retry
    /// only after this one is seen to fail.
    /// </summary>
    private void ConnectChatServer() {
        NetChatClient.UpdateTokerHeader(ClientModel.IndexModel.UserId);
        if (NetChatClient.Connected) {
            return;
        }
        shouldReconnectChat = false;
        NetChatClient.Connect(delegate () {
        });
        StartCoroutine(LoginChatServer());
    }

    /// <summary>
    /// Waits frame by frame for the chat link, then logs in once. It gives up only if the game TCP
    /// client drops, not the chat client.
    /// </summary>
    private IEnumerator LoginChatServer() {
        while(!NetChatClient.Connected) {
            if (NetClient.Disconnected) { yield break; }
            yield return null;
        }
        CHAT_Login();
    }

    /// <summary>
    /// Binds command ids to handlers: game-state pushes go on the TCP client and chat traffic on
    /// the UDP client. Handlers given onSyncModel merge their payload through SyncClientModel.
    /// </summary>
    private void RegisterCommands() {
        MessageHandler<RoleLoadResponse> roleLoadHandler = new MessageHandler<RoleLoadResponse>();
        roleLoadHandler.onSyncModel = SyncClientModel;
        // RoleLoad only merges model data; its message body needs no further handling.
        roleLoadHandler.onHandleMsg = delegate(RoleLoadResponse msg) { };

        MessageHandler<TriggerResponse>  triggerHandler  = new MessageHandler<TriggerResponse>();
        triggerHandler.onSyncModel = SyncClientModel;
        // Trigger ends role loading. It stores the flag icon, marks the role loaded, switches
        // disconnects to the retry dialog, tells the model loading finished, then starts chat.
        // ConnectChatServer reads ClientModel.IndexModel.UserId for the chat token header.
        triggerHandler.onHandleMsg = delegate(TriggerResponse msg) {
            CoLoaFlagIcon = msg.CoLoaFlagIcon;
            IsRoleLoaded = true;
            NetClient.SetDisconnectedDelegate(ShowNetErrorAndRetry);
            ClientModel.RoleLoadDidFinish();
            ConnectChatServer();
        };
        NetClient.RegisterHandler((int)Command.RoleLoad, roleLoadHandler);
        NetClient.RegisterHandler((int)Command.Trigger,  triggerHandler);

        MessageHandler<FetchMyGuildResponse> guildDataHandler     = new MessageHandler<FetchMyGuildResponse>();
        guildDataHandler.onHandleMsg = SyncGuildData;
        guildDataHandler.onSyncModel = SyncClientModel;
        NetClient.RegisterHandler((int)Command.FetchMyGuild,         guildDataHandler);

        // GetMapResponse, LmcEventNotifyResponse, LMCBossRewardResponse and LmcFinishedResponse
        // are shared between the LMC and TDC groups, and partly with CL. Only the command id
        // decides which handler a message reaches.
        MessageHandler<GetMapResponse> getGWBmapHandler = new MessageHandler<GetMapResponse>();
        getGWBmapHandler.onHandleMsg = SyncGuildWarBattle;

        MessageHandler<LmcEventNotifyResponse> gwbbattleNotifyHandler = new MessageHandler<LmcEventNotifyResponse>();
        gwbbattleNotifyHandler.onHandleMsg = GuildWarBattleNotify;

        MessageHandler<LMCBossRewardResponse> gwbbossRewardNotifyHandler = new MessageHandler<LMCBossRewardResponse>();
        gwbbossRewardNotifyHandler.onHandleMsg = ReceiveLMCBossReward;

        MessageHandler<LmcFinishedResponse> gwbarenaFinishedNotifyHandler = new MessageHandler<LmcFinishedResponse>();
        gwbarenaFinishedNotifyHandler.onHandleMsg = ReceiveLMCFinishedReward;

        NetClient.RegisterHandler((int)Command.LMC_GetMap,       getGWBmapHandler);
        NetClient.RegisterHandler((int)Command.LMCEventNotify,       gwbbattleNotifyHandler);
        NetClient.RegisterHandler((int)Command.LMCBossReward,       gwbbossRewardNotifyHandler);
        NetClient.RegisterHandler((int)Command.LmcFinished,    gwbarenaFinishedNotifyHandler);


        MessageHandler<TDCFetchResponse> fetchTDCRoomHandler = new MessageHandler<TDCFetchResponse>();
        fetchTDCRoomHandler.onHandleMsg = SyncTDCRoomData;

        MessageHandler<GetMapResponse> getTDCmapHandler = new MessageHandler<GetMapResponse>();
        getTDCmapHandler.onHandleMsg = SyncTDCWarBattle;

        MessageHandler<LmcEventNotifyResponse> tdcbattleNotifyHandler = new MessageHandler<LmcEventNotifyResponse>();
        tdcbattleNotifyHandler.onHandleMsg = ReceiveTDCBattleNotify;

        MessageHandler<LMCBossRewardResponse> tdcbossRewardNotifyHandler = new MessageHandler<LMCBossRewardResponse>();
        tdcbossRewardNotifyHandler.onHandleMsg = ReceiveTDCBossReward;

        MessageHandler<LmcFinishedResponse> tdcarenaFinishedNotifyHandler = new MessageHandler<LmcFinishedResponse>();
        tdcarenaFinishedNotifyHandler.onHandleMsg = ReceiveTDCFinishedReward;

        NetClient.RegisterHandler((int)Command.TDCFetchRoomData,      fetchTDCRoomHandler);
        NetClient.RegisterHandler((int)Command.TDC_GetMap,       getTDCmapHandler);
        NetClient.RegisterHandler((int)Command.TDCEventNotify,       tdcbattleNotifyHandler);
        NetClient.RegisterHandler((int)Command.TDCBossReward,       tdcbossRewardNotifyHandler);
        NetClient.RegisterHandler((int)Command.TDCFinished,    tdcarenaFinishedNotifyHandler);

        MessageHandler<ArenaFetchDataResponse> arenaFetchDataHandler = new MessageHandler<ArenaFetchDataResponse>();
        arenaFetchDataHandler.onHandleMsg = SyncArenaData;
        NetClient.RegisterHandler((int)Command.ArenaFetchData, arenaFetchDataHandler);

        MessageHandler<CLFetchRegisterDataResponse> coloaRegisterHandler = new MessageHandler<CLFetchRegisterDataResponse>();
        coloaRegisterHandler.onHandleMsg = SyncCoLoaRegister;

        MessageHandler<CLGetMapResponse> cloaBoardHandler = new MessageHandler<CLGetMapResponse>();
        cloaBoardHandler.onHandleMsg = SyncCoLoaBattle;

        MessageHandler<LmcEventNotifyResponse> coloaMoveHandler = new MessageHandler<LmcEventNotifyResponse>();
        coloaMoveHandler.onHandleMsg = ReceiveCoLoaBattleNotify;

        MessageHandler<LmcFinishedResponse>    coloaBattleFinishedHandler = new MessageHandler<LmcFinishedResponse>();
        coloaBattleFinishedHandler.onHandleMsg = ReceiveCoLoaBattleFinishedReward;

        MessageHandler<CLNotifyOwnerResponse>  coloaChangeIconHandler = new MessageHandler<CLNotifyOwnerResponse>();
        // This CL push only updates the flag icon.
        coloaChangeIconHandler.onHandleMsg = delegate(CLNotifyOwnerResponse msg) {
            CoLoaFlagIcon = msg.CoLoaFlagIcon;
        };

        NetClient.RegisterHandler((int)Command.CLFetchRegisterData, coloaRegisterHandler);
        NetClient.RegisterHandler((int)Command.CLGetMap,            cloaBoardHandler);
        NetClient.RegisterHandler((int)Command.CLEventNotify,       coloaMoveHandler);
        NetClient.RegisterHandler((int)Command.CLFinished,          coloaBattleFinishedHandler);
        NetClient.RegisterHandler((int)Command.CLNotifyOwner,       coloaChangeIconHandler);

        // World and guild history use the same response type and are told apart by command id.
        MessageHandler<FetchWChatHistoryResponse> chatHistoryHandler = new MessageHandler<FetchWChatHistoryResponse>();
        chatHistoryHandler.onHandleMsg = ReceiveWorldChatHistory;

        MessageHandler<WorldChatResponse>         worldChatHandler   = new MessageHandler<WorldChatResponse>();
        worldChatHandler.onHandleMsg = delegate(WorldChatResponse msg) {
            ReceiveWorldChat(msg);
        };

        MessageHandler<FetchWChatHistoryResponse> guildChatHistoryHandler = new MessageHandler<FetchWChatHistoryResponse>();
        guildChatHistoryHandler.onHandleMsg = ReceiveGuildChatHistory;

        MessageHandler<GuildChatResponse>         guildChatHandler   = new MessageHandler<GuildChatResponse>();
        guildChatHandler.onHandleMsg = delegate(GuildChatResponse msg) {
            ReceiveGuildChat(msg);
        };

        MessageHandler<PrivateChatResponse>       privateChatHandler = new MessageHandler<PrivateChatResponse>();
        privateChatHandler.onHandleMsg = delegate(PrivateChatResponse msg) {
            // Pushed private messages pass no id or name, so the channel is keyed by the sender's
            // UserId and named by their UserName.
            ReceivePrivateChat(null, null, msg);
        };

        MessageHandler<SystemNotifyResponse> systemNotifyHandler = new MessageHandler<SystemNotifyResponse>();
        systemNotifyHandler.onHandleMsg = ReceiveSystemNotification;

        MessageHandler<BroadcastJackpotResponse> jackpotBroadcastHandler = new MessageHandler<BroadcastJackpotResponse>();
        jackpotBroadcastHandler.onHandleMsg = ReceiveJackpotBroadcast;


        // These are registered on the chat client, so they only fire once the UDP link is up.
        NetChatClient.RegisterHandler((int)Command.FetchWChatHistory, chatHistoryHandler);
        NetChatClient.RegisterHandler((int)Command.WorldChat,         worldChatHandler);
        NetChatClient.RegisterHandler((int)Command.GuildChat,         guildChatHandler);
        NetChatClient.RegisterHandler((int)Command.FetchGChatHistory, guildChatHistoryHandler);
        NetChatClient.RegisterHandler((int)Command.PrivateChat,       privateChatHandler);
        NetChatClient.RegisterHandler((int)Command.SystemNotify,      systemNotifyHandler);
        NetChatClient.RegisterHandler((int)Command.BigJackpotSuccess, jackpotBroadcastHandler);
    }

    /// <summary>
    /// A record is accepted only when the response succeeded and
    /// ClientModel.CommunicationData.Contains is false for the sender's id. For example, with a cap
    /// of 50 and 50 records held, index 0 is removed before the add, so the count stays 50.
    /// </summary>
    private void ReceiveWorldChat(WorldChatResponse response) {
        if (response.Success && !ClientModel.CommunicationData.Contains(response.ChatRecord.UserId)) {
            if (WorldChatHistory.Count == CaldaRenSettings.ChatHistoryCount) {
                WorldChatHistory.RemoveAt(0);
            }
            WorldChatHistory.Add(response.ChatRecord);
            WorldChatVersion += 1;
            ChatVersion      += 1;
            LatestChat        = response.ChatRecord;
        }
    }

    /// <summary>
    /// Follows the same filter and the same ChatHistoryCount cap as world chat, but keeps its own
    /// version counter.
    /// </summary>
    private void ReceiveGuildChat(GuildChatResponse response) {
        if (response.Success && !ClientModel.CommunicationData.Contains(response.ChatRecord.UserId)) {
            if (GuildChatHistory.Count == CaldaRenSettings.ChatHistoryCount) {
                GuildChatHistory.RemoveAt(0);
            }
            GuildChatHistory.Add(response.ChatRecord);
            GuildChatVersion += 1;
            ChatVersion      += 1;
            LatestChat        = response.ChatRecord;
        }
    }

    /// <summary>
    /// Routes a message to its private channel and creates the channel on first use. For example,
    /// with privateId null and sender "u7", the channel id is "u7" and it takes the sender's name.
    /// Unlike world and guild chat, no CommunicationData check is applied here.
    /// </summary>
    private void ReceivePrivateChat(string privateId, string privateName, PrivateChatResponse response) {
        if (response.Success) {

            string privateChannelId = !string.IsNullOrEmpty(privateId) ? privateId : response.ChatRecord.UserId;

            PrivateChatChannel targetChatChannel = null;
            if (!PrivateChat.ContainsKey(privateChannelId)) {
                targetChatChannel      = new PrivateChatChannel();
                targetChatChannel.ChannelId   = privateChannelId;
                targetChatChannel.ChannelName = !string.IsNullOrEmpty(privateName) ? privateName : response.ChatRecord.UserName;
                targetChatChannel.createAt = Time.frameCount;
                targetChatChannel.ChatRecords = new List<ChatRecord>();
                PrivateChat.Add(privateChannelId, targetChatChannel);
                // Only channel creation changes the channel-list version; later messages bump the
                // channel's own Version.
                this.ChatChannelVersion += 1;
            } else {
                targetChatChannel = PrivateChat[privateChannelId];
                // Existing channels are trimmed to the same ChatHistoryCount cap as world chat
                // before the add.
                if (targetChatChannel.ChatRecords.Count == CaldaRenSettings.ChatHistoryCount) {
                    targetChatChannel.ChatRecords.RemoveAt(0);
                }
            }
            // Every accepted message bumps both the channel's Version and the global ChatVersion.
            targetChatChannel.Version += 1;
            targetChatChannel.ChatRecords.Add(response.ChatRecord);
            LatestChat = response.ChatRecord;
            ChatVersion      += 1;
        }
    }

    /// <summary>
    /// Successful notices are forwarded to PushNotification with the server's text, color and
    /// count.
    /// </summary>
    public void ReceiveSystemNotification(SystemNotifyResponse response) {
        if (response.Success) {
            PushNotification(response.Message, response.Color, response.Count);
        }
    }

    public void ReceiveJackpotBroadcast(BroadcastJackpotResponse response) {
        if (response.Success) {
            ClientModel.SyncBigJackpotCash(response.Cash);
        }
    }

    /// <summary>
    /// Does nothing, and bumps no version, if the channel already exists. createAt records the
    /// frame count, matching channels created by ReceivePrivateChat.
    /// </summary>
    public void AddPrivateChatChannel(string userId, string userName) {
        if (PrivateChat.ContainsKey(userId)) {
            return;
        }

        PrivateChatChannel newChanel      = new PrivateChatChannel();
        newChanel.ChannelId   = userId;
        newChanel.ChannelName = userName;
        newChanel.createAt    = Time.frameCount;
        newChanel.ChatRecords = new List<ChatRecord>();
        PrivateChat.Add(userId, newChanel);
        ChatChannelVersion += 1;
    }

    /// <summary>
    /// The version is bumped even when no channel existed for userId.
    /// </summary>
    public void RemovePrivateChatChannel(string userId) {
        PrivateChat.Remove(userId);

        ChatChannelVersion += 1;
    }

    /// <summary>
    /// Installed as the TCP disconnect delegate after the Trigger message. It drops chat first,
    /// then waits for the loading overlay to close before showing error text 406 with the client's
    /// error code and message. Confirming the dialog runs NetworkRetry.
    /// </summary>
    void ShowNetErrorAndRetry() {
        if (NetChatClient.Connected) {
            NetChatClient.Disconnect("TCP ERROR!");
        }

        GameUI.Instance.HideLoading(delegate() {
            GameUI.Instance.ShowNetError(TextData.getClientText(406), NetClient.NetErrorCode, NetClient.NetError, delegate() {
                NetworkRetry();
            });
        });
    }

    /// <summary>
    /// Sets sync flag 1 on the model, then takes one of two paths. With a non-empty session value
    /// it reconnects and re-checks the session; otherwise it fades back to the login screen.
    /// </summary>
    private void NetworkRetry() {
        if(ClientModel != null) {
            ClientModel.SetSyncFlag(1);
        }
        // Check if user already login
        if (!string.IsNullOrEmpty(NetSession.Value)) {

            GameUI.Instance.ShowLoading(TextData.getClientText(407), false, true);

            // Allows 30 seconds for the reconnect.
            ConnectServer(30.0f, delegate() {

                GameUI.Instance.ShowLoading(TextData.getClientText(408), false, true);

                NET_CheckSession(delegate(LoginResponse response) {

                    GameUI.Instance.HideLoading();

                    // A failed check only hides the overlay, so networkRetryOK stays false.
                    if (response.Success) {

                        // Chat is reconnected here because the Trigger handler, which normally
                        // starts it, does not run on a session check.
                        ConnectChatServer();

                        networkRetryOK = true;

                        // Check if new update
                        if (response.IsNewVersion) {
                            ShowUpdateClient();
                        }

                    }
                });

            },

            // On Error
            delegate() {
                // Connect errors and later disconnects both lead back to the same retry dialog, so
                // each failure offers another retry.
                GameUI.Instance.HideLoading(delegate() {
                    ShowNetErrorAndRetry();
                });
            },
            // On Disconnected
            delegate() {
                GameUI.Instance.HideLoading(delegate() {
                    ShowNetErrorAndRetry();
                });
            });

        } else { // Go to login screen
            GameUI.Instance.SetActiveInteraction(false);

            // Input is blocked for the whole 2-second fade. Teardown runs after the fade-out step,
            // and input returns after the fade-in step.
            SceneDirector.Instance.Transtion(new TransitionFade() {
                duration   = 2.0f,
                tweenOut   = TweenFunc.TweenType.Cubic_EaseOut,
                tweenIn    = TweenFunc.TweenType.Cubic_EaseOut,
                onStepOutDidFinish = delegate() {

                    GameUI.Instance.ReleaseAllUIInstances();

                    // Reset
                    Relogin();

                    // When Login is already the current state, its exit and enter handlers are run
                    // directly instead of calling ChangeState.
                    if (_gameStateMachine.CurrentState.Equals(GameState.Login)) {
                        GameLogin(GSMachine.StateEvent.Exit);
                        GameLogin(GSMachine.StateEvent.Enter);
                    } else { 
                        _gameStateMachine.ChangeState(GameState.Login);
                    }

                },

                onStepInDidFinish = delegate() {
                    GameUI.Instance.SetActiveInteraction(true);
                }

            }); // Transition
        }

    } // NetworkRetry

    /// <summary>
    /// Replaces any onHandleMsg already on the handler with a wrapper. If MsgError is empty and
    /// Status is 5, the text becomes "Unknown server error! (5)". A disconnecting error whose
    /// status equals Command.VersionOutdated routes the disconnect to RequireClientUpdate and never
    /// calls cb. Other disconnecting errors close the link and then call cb. Non-disconnecting
    /// errors call cb only after the error dialog is dismissed.
    /// </summary>
    void SendRequest<T>(Request request, MessageHandler<T> handler, MessageHandler<T>.OnHandleMsg cb)
        where T : MsgReceiveResponse, new() {
        // Cache
        handler.onHandleMsg = delegate(T msg) {

            if (!msg.Success) { // On Error
                    string errorMsg = string.Format("{0} ({1})", !string.IsNullOrEmpty(msg.NetMsg.MsgError)?msg.NetMsg.MsgError:"Unknown server error!", msg.NetMsg.Status);
                if (msg.NetMsg.IsDisconnected) { // Server diconnected?
                    if (msg.NetMsg.Status == (int)Command.VersionOutdated) {
                        NetClient.SetDisconnectedDelegate(RequireClientUpdate);
                        NetClient.Disconnect(errorMsg);
                    } else {
                        NetClient.Disconnect(errorMsg);
                        if (cb != null) { cb(msg); }
                    }

                } else {
                    GameUI.Instance.ShowServerError(TextData.getClientText(63), errorMsg, delegate() {
                        if (cb != null) { cb(msg); }
                    });
                }
            } else { // OK
                if (cb != null) { cb(msg); }
            }
        };

        NetClient.SendRequest(request, handler);
    }

    /// <summary>
    /// Works like SendRequest but shows loading text 409 first, and every outcome waits until the
    /// overlay has hidden. There is no VersionOutdated special case here, so disconnecting errors
    /// always close the link and call cb.
    /// </summary>
    void SendRequestWithLoading<T>(Request request, MessageHandler<T> handler, MessageHandler<T>.OnHandleMsg cb)
        where T : MsgReceiveResponse, new() {

        GameUI.Instance.ShowLoading(TextData.getClientText(409), true, false);

        // Cache
        handler.onHandleMsg = delegate(T msg) {

            GameUI.Instance.HideLoading(delegate() {

                if (!msg.Success) { // On Error
                    string errorMsg = string.Format("{0} ({1})", !string.IsNullOrEmpty(msg.NetMsg.MsgError)?msg.NetMsg.MsgError:"Unknown server error!", msg.NetMsg.Status);
                    if (msg.NetMsg.IsDisconnected) { // Server diconnected?
                        NetClient.Disconnect(errorMsg);
                        if (cb != null) { cb(msg); }
                    } else {
                        GameUI.Instance.ShowServerError(TextData.getClientText(63), errorMsg, delegate() {
                            if (cb != null) { cb(msg); }
                        });
                    }

                } else { // OK
                    if (cb != null) { cb(msg); }
                }
            });
        };


        NetClient.SendRequest(request, handler);
    }

    /// <summary>
    /// A null handler sends with no response wrapper. Errors always show the dialog and never close
    /// the chat link. checkTimeout is passed through to the chat client.
    /// </summary>
    void CHAT_SendRequest<T>(Request request, MessageHandler<T> handler, MessageHandler<T>.OnHandleMsg cb, bool checkTimeout = true)
        where T : MsgReceiveResponse, new() {

        // Cache
        if (handler != null) {
            handler.onHandleMsg = delegate(T msg) {

                if (!msg.Success) { // On Error
                        string errorMsg = string.Format("{0} ({1})", !string.IsNullOrEmpty(msg.NetMsg.MsgError)?msg.NetMsg.MsgError:"Unknown server error!", msg.NetMsg.Status);
                    GameUI.Instance.ShowServerError(TextData.getClientText(63), errorMsg, delegate() {
                        if (cb != null) { cb(msg); }
                    });
                } else { // OK
                    if (cb != null) { cb(msg); }
                }
            };
        }
        NetChatClient.SendRequest(request, handler, checkTimeout);
    }

    // Update Chat server

    private void UpdateNetwork() {
        // While pumping is on, both clients process queued messages. Once DoConnectServer has set
        // netConnected, a TCP drop stops pumping. A chat drop after role load closes chat and
        // schedules a retry 3 seconds later. For example, if chat drops at 10, ConnectChatServer
        // runs on the first frame after 13, and the next retry time moves to 5 seconds after that.
        if (shouldUpdateNetwork) {
            NetClient.ProcessMessages();

            NetChatClient.ProcessMessages();

            if (netConnected) {
                if (NetClient.Disconnected) {
                    shouldUpdateNetwork = false;
                    netConnected = false;
                    NetClient.Disconnect();
                } else if (IsRoleLoaded && NetChatClient.Disconnected && !shouldReconnectChat) {
                    NetChatClient.Disconnect();
                    shouldReconnectChat = true;
                    nextTimeRetryConnectChat = Time.time + 3.0f;
                }

                if (shouldReconnectChat && Time.time > nextTimeRetryConnectChat) {
                    ConnectChatServer();

                    nextTimeRetryConnectChat = Time.time + 5.0f;
                }
            }
        }
    } // UpdateNetwork

    /// <summary>
    /// The guild id is captured before NetSync so a change can be detected. For example, 12
    /// becoming 0 clears the guild data, the guild chat history and its version. A move from 12 to
    /// 15, or 0 staying 0, leaves them as they are.
    /// </summary>
    void SyncClientModel(object data) {
        int guildId = ClientModel.CommunicationData.GuildId;
        ClientModel.NetSync(data);
        if (guildId > 0 && ClientModel.CommunicationData.GuildId == 0) {
            _guildData = null;
            GuildChatHistory.Clear();
            GuildChatVersion = 0;
        }
    }
    // END - Client Side Logic Control
    //===================

    //===================
    // Google Billing

    // Multi - Pack
    public List<string>             DefaultPackIds { get; private set; }
    /// <summary>
    /// Starts as a copy of DefaultPackIds in ConfigGoogleBilling; BuyPack accepts only ids in this
    /// set.
    /// </summary>
    public HashSet<string>          AvailablePackIds { get; private set; }  // Pacs availabel from Google Play iOS Itune

    /// <summary>
    /// Returns the dictionary itself, so changes made by the caller affect mNativePacks.
    /// </summary>
    public Dictionary<string, object> GetNativePacks() {
        return mNativePacks;
    }

    public void DoExchange() { // For Gold/Cash
        ShowPayment();
    }

    /// <summary>
    /// Loads the payment UI asynchronously over an overlay and releases it when its close callback
    /// fires.
    /// </summary>
    public void ShowPayment() {
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<PaymentUI>("UI/PaymentUI", delegate(PaymentUI paymentUI) {
            paymentUI.Show(delegate() {
                GameUI.Instance.ReleaseUI(paymentUI, true);
            });
        });
    }

    /// <summary>
    /// Returns null for an index outside DefaultPackIds.
    /// </summary>
    public string PackIdByIdx(int indexDefault) {
        if (indexDefault >= 0 && indexDefault < DefaultPackIds.Count) {
            return DefaultPackIds[indexDefault];
        }
        return null;
    }

    /// <summary>
    /// An index outside DefaultPackIds reports client text 428 through cbError, which must
    /// therefore be non-null.
    /// </summary>
    public void BuyPack(int indexDefault, Action cbSuccess, Action<string> cbError, Action onStartVerify) {
        if (indexDefault >= 0 && indexDefault < DefaultPackIds.Count) {
            string packId = DefaultPackIds[indexDefault];
            BuyPack(packId, cbSuccess, cbError, onStartVerify);
        } else {
            cbError(TextData.getClientText(428));
        }
    }

    /// <summary>
    /// Buys only when the pack id is in AvailablePackIds and IsBanIAP is false; otherwise it
    /// reports the same text 428.
    /// </summary>
    public void BuyPack(string packId, Action cbSuccess, Action<string> cbError, Action onStartVerify) {
        if (AvailablePackIds.Contains(packId) && !IsBanIAP) {
                GoogleBilling_BuyPack(packId, cbSuccess, cbError, onStartVerify);
        } else {
            cbError(TextData.getClientText(428));
        }
    }

    /// <summary>
    /// Splits the product setting on ';', so "a;b" gives two ids and "a;;b" also keeps an empty id.
    /// Clears the stored purchase callbacks. Each Java handle is created only while its field is
    /// null, so repeat calls reuse them. configIAB is then called on the Android UI thread through
    /// runOnUiThread.
    /// </summary>
    public void ConfigGoogleBilling() {
        DefaultPackIds = new List<string>(CaldaRenSettings.GoogleListProducts.Split(';'));
        AvailablePackIds = new HashSet<string>(DefaultPackIds);
        mBuySuccessCb = null;
        mBuyFailedCb = null;
        // Cache JNI Calls

        if (GOOGLE_BILLING_PUB_KEY == null) {
            GOOGLE_BILLING_PUB_KEY = new AndroidJavaObject("java.lang.String", CaldaRenSettings.GoogleBase64EncodedPublicKey);
        }

        if (mNotifyObject == null) {
            mNotifyObject = new AndroidJavaObject("java.lang.String", "GameFlow");
        }
        if (mProcessPurchaseMethod == null) {
            mProcessPurchaseMethod = new AndroidJavaObject("java.lang.String", "IABVerifyGooglePurchase");
        }
        if (mProcessPurchasesMethod == null) {
            mProcessPurchasesMethod = new AndroidJavaObject("java.lang.String", "IABVerifyUnConsumedGooglePurchases");
        }
        if (mSetupErrorMethod == null) {
            mSetupErrorMethod = new AndroidJavaObject("java.lang.String", "IABSetupError");
        }
        if (mQueryErrorMethod == null) {
            mQueryErrorMethod = new AndroidJavaObject("java.lang.String", "IABQueryError");
        }
        if (mPurchaseErrorMethod == null) {
            mPurchaseErrorMethod = new AndroidJavaObject("java.lang.String", "IABPurchaseError");
        }
        if (mConsumeErrorMethod == null) {
            mConsumeErrorMethod = new AndroidJavaObject("java.lang.String", "IABConsumeError");
        }

        if (clsPaymentActivity == null) {
            clsPaymentActivity = new AndroidJavaClass("com.galdano.AndroidWebViewActivity");
        }

        if (unityPlayer == null) {
            unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }
        if (activity == null) {
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }

        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            clsPaymentActivity.CallStatic("configIAB", GOOGLE_BILLING_PUB_KEY,
                           mNotifyObject,
                           mProcessPurchaseMethod,
                           mProcessPurchasesMethod,
                           mSetupErrorMethod,
                           mQueryErrorMethod,
                           mPurchaseErrorMethod,
                           mConsumeErrorMethod,
                           true)));
    }

    /// <summary>
    /// Clears the local cache of unfulfilled purchases before asking the native side, on its UI
    /// thread, to process unconsumed ones.
    /// </summary>
    public void QuerryUnconsumedPurchases() {
        mUnfullfilledPurchases.Clear();
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            clsPaymentActivity.CallStatic("processUnconsumedPurchases")));
    }

    /// <summary>
    /// Disposes every Java handle that ConfigGoogleBilling creates.
    /// </summary>
    public void CleanUpGoogleBilling() {
        // Cleanup JNI
        GOOGLE_BILLING_PUB_KEY.Dispose();
        clsPaymentActivity.Dispose();
        unityPlayer.Dispose();
        activity.Dispose();

        mNotifyObject.Dispose();
        mProcessPurchaseMethod.Dispose();
        mProcessPurchasesMethod.Dispose();
        mSetupErrorMethod.Dispose();
        mQueryErrorMethod.Dispose();
        mPurchaseErrorMethod.Dispose();
        mConsumeErrorMethod.Dispose();
    }

    // Must cache...
    public void GoogleBilling_BuyPack(string packId, Action cb, Action<string> errorCb, Action onStartVerify) {
        // If the pack already has a cached unfulfilled purchase, that purchase is verified instead
        // of a new one being started. On success it is consumed on the UI thread, removed from the
        // cache and cb runs. On failure it is consumed only when the code is 3, then errorCb gets
        // the error text.
        if (mUnfullfilledPurchases.ContainsKey(packId)) { // Already process
            // Async...
            if (onStartVerify != null) {
                onStartVerify();
            }
            Dictionary<string, object> purchase = mUnfullfilledPurchases[packId];
            StartCoroutine(VerifyPurchase(purchase, delegate(object purchase1) {
                activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                                                                       clsPaymentActivity.CallStatic("consumePurchase", packId)));
                mUnfullfilledPurchases.Remove(packId);
                if (cb != null) { cb(); }
            }, delegate(object purchase2, long code, string error) {
                if (code == 3) {
                    activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                                                                           clsPaymentActivity.CallStatic("consumePurchase", packId)));
                }
                if (errorCb != null) { errorCb(error); }
            }));
            return; // If already on process, return
        }

        // Bills...
        StartCoroutine(RegisterTransaction( delegate(string payload) {

            // Must set Cache - cause simultaneously use callback
            this.mOnStartVerify = onStartVerify;
            // The callbacks are kept in fields because the purchase result comes back on another
            // path. Starting a second purchase before the first reports overwrites them.
            this.mBuySuccessCb = cb;
            this.mBuyFailedCb = errorCb;

            // The payload comes from RegisterTransaction, and errorCb is passed as its failure
            // callback. The Java strings are built on the UI thread, just before doPurchase is
            // called with the pack id and payload.
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                AndroidJavaObject mDevPayload = new AndroidJavaObject("java.lang.String", payload);
                AndroidJavaObject mPackId = new AndroidJavaObject("java.lang.String", packId);
                clsPaymentActivity.CallStatic("doPurchase", mPackId, mDevPayload);
            }));

        }, errorCb));
    }
    // END - Google Billing
    //===================
}
