/*
 * Same threaded, double-buffered design as the TCP client, but over a UdpClient. Connect prepares
 * the send queues and the wake event, and the connector creates the socket and starts a reader and
 * a sender. ProcessMessages, on the caller's thread, checks timeouts, swaps the receive arrays,
 * sends heartbeats and dispatches messages. Each request goes out as one datagram built from
 * NetRequest.ToArray and carries TokenHeader rather than the raw session value. Worker failures
 * always overwrite NetError and NetErrorCode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using System.IO;
using System.Net;
using System.Net.Sockets;

public class NetUDPClient
{
    public const int NET_NONE = 0;
    public const int NET_ERROR_CONNECT = 1;
    public const int NET_ERROR_RECEIVE = 2;
    public const int NET_ERROR_SEND = 3;
    public const int NET_ERROR_CLIENT = 4;

    protected const int READ_THREAD_TIMEOUT = 100;

    private const int MAX_MESSAGES_PER_FRAME = 256;

    /// <summary>
    /// Set by UpdateTokerHeader and passed into every NetRequest; it is null until that method
    /// runs.
    /// </summary>
    private string TokenHeader;

    private Action disconnectedInvoker;
    private float lastHeartBeat = 0.0f;

    private UdpClient client;

    private Thread connector;
    private Thread readWorker;
    private Thread sendWorkder;

    private NetworkReceiver netReceiver;

    volatile MsgDecode[] receiveHead;
    volatile MsgDecode[] receiveTail;

    /// <summary>
    /// Filled-slot count for receiveTail, guarded by objReceiveLock.
    /// </summary>
    int receiveMsgsTail = 0;

    volatile Queue<NetRequest> sendHead;
    volatile Queue<NetRequest> sendTail;

    EventWaitHandle needSend;

    /// <summary>
    /// Request ids start at 1; HandleMessage treats a ResponseId above zero as a response.
    /// </summary>
    long sentRequestCounter = 0;

    int threadSpeed = 100;

    float sendTimeout = 30.0f;
    int HeartBeatRate = 10;

    private MsgDecode[] receivedMsgs1 = new MsgDecode[MAX_MESSAGES_PER_FRAME];
    private MsgDecode[] receivedMsgs2 = new MsgDecode[MAX_MESSAGES_PER_FRAME];
    private Queue<NetRequest> sendMsg1 = new Queue<NetRequest>();
    private Queue<NetRequest> sendMsg2 = new Queue<NetRequest>();

    private Dictionary<long, MsgReceiveHandler> responseQueue = new Dictionary<long, MsgReceiveHandler>();
    private Dictionary<int, MsgReceiveHandler> commandHandlers = new Dictionary<int, MsgReceiveHandler>();
    private Dictionary<long, RequestTimeOut> requestsTimeOut = new Dictionary<long, RequestTimeOut>();

    private System.Object objReceiveLock = new System.Object();
    private System.Object objSendLock = new System.Object();

    public NetUDPClient(string hostAddress, ushort port, Session netSession)
    {
        Host = hostAddress;
        Port = port;
        NetSession = netSession;
    }

    public string Host { get; private set; }
    public UInt16 Port { get; private set; }

    protected int ThreadSpeed
    {
        set
        {
            threadSpeed = value;
        }
        get
        {
            return threadSpeed;
        }
    }

    public void SetThreadSpeed(int speed)
    {
        ThreadSpeed = speed;
    }

    public void SetSendTimeout(float seconds)
    {
        sendTimeout = seconds;
    }

    public void SetHeartBeatRate(int seconds)
    {
        HeartBeatRate = seconds;
    }

    public Session NetSession { get; private set; }

    public void UpdateTokerHeader(string userId)
    {
        // Joins the user id and the session value with an underscore; user 42 with session abc
        // gives 42_abc.
        TokenHeader = string.Format("{0}_{1}", userId, NetSession.Value);
    }

    public void SetDisconnectedDelegate(Action onDisconnected)
    {
        disconnectedInvoker = onDisconnected;
    }

    public bool Connected { get; protected set; }
    public bool Disconnected { get; protected set; }

    public string NetError { get; private set; }

    public int NetErrorCode { get; private set; }

    /// <summary>
    /// Finalizer; always runs Disconnect("Unload"), even when never connected, which also invokes
    /// any disconnect callback.
    /// </summary>
    ~NetUDPClient()
    {
        Disconnect("Unload");
    }

    /// <summary>
    /// Creates the send queues and the event here, so SendRequest works before the connector
    /// finishes. The first Set leaves the auto-reset event signalled until the sender waits, so
    /// early requests are sent once the sender starts.
    /// </summary>
    public void Connect(Action onConnectError)
    {
        if (!Connected)
        {
            Disconnected = false;
            NetErrorCode = 0;
            disconnectedInvoker = onConnectError;
            sendHead = sendMsg1;
            sendTail = sendMsg2;
            requestsTimeOut.Clear();
            needSend = new EventWaitHandle(false, EventResetMode.AutoReset);

            connector = new Thread(ThreadedConnect);
            connector.Start(new object[] { Host, Port });
            lastHeartBeat = Time.time;
        }
    }

    /// <summary>
    /// Disconnect() itself leaves Connected and Disconnected as they are, so this overload sets
    /// them first; code 4 is NET_ERROR_CLIENT.
    /// </summary>
    public void Disconnect(string errorMsg)
    {
        NetError = errorMsg;
        NetErrorCode = 4;

        Connected = false;
        Disconnected = true;

        Disconnect();
    }

    /// <summary>
    /// Marks the connection lost and wakes the sender, so its loop sees Connected false and ends;
    /// the socket stays open until Disconnect is called.
    /// </summary>
    public void NetTimeOut()
    {
        NetError = "Send time out!";
        NetErrorCode = 4;

        Connected = false;
        Disconnected = true;

        if (needSend != null)
            needSend.Set();
    }

    /// <summary>
    /// Closing the UdpClient makes a blocked Receive throw, which ends the reader loop; client is
    /// then nulled, so ProcessMessages sends no further heartbeats.
    /// </summary>
    public void Disconnect()
    {
        OnDisconnected();

        if (client != null)
            client.Close();

        if (needSend != null)
            needSend.Set();

        responseQueue.Clear();
        requestsTimeOut.Clear();

        client = null;
    }

    /// <summary>
    /// Throws on a duplicate cmd, as Dictionary.Add does.
    /// </summary>
    public void RegisterHandler(int cmd, MsgReceiveHandler handler)
    {
        commandHandlers.Add(cmd, handler);
    }

    /// <summary>
    /// With checkTimeout false the handler is stored for the response but no timeout record is
    /// made, so that request can never fail the connection. The handler dictionaries are unlocked,
    /// so call this on the ProcessMessages thread.
    /// </summary>
    public void SendRequest(Request request, MsgReceiveHandler msgHandler = null, bool checkTimeout = true)
    {
        sentRequestCounter++;
        if (msgHandler != null)
        {
            responseQueue.Add(sentRequestCounter, msgHandler);
            if (checkTimeout)
                requestsTimeOut.Add(sentRequestCounter, new RequestTimeOut { Handler = msgHandler, TimeSend = Time.time });
        }

        NetRequest netReq = NetRequest.Create(sentRequestCounter, TokenHeader, request);

        lock (objSendLock)
        {
            sendTail.Enqueue(netReq);
            needSend.Set();
        }

        lastHeartBeat = Time.time;
    }

    public void ProcessMessages()
    {
        // Returns before dispatch when not connected, so messages still in the receive arrays are
        // not handled after a disconnect.
        if (!Connected) return;

        // check timeout
        if (requestsTimeOut.Count > 0)
        {
            float timeNow = Time.time;
            bool hasTimeout = false;
            foreach (var recTimeOut in requestsTimeOut.Values)
            {                
                // Any pending request older than sendTimeout triggers NetTimeOut and skips
                // dispatch; sent at 10 s with timeout 30, it trips when checked at 40.5 s.
                if (timeNow > recTimeOut.TimeSend + sendTimeout)
                {
                    hasTimeout = true;
                    break;
                }
            }

            if (hasTimeout)
            {
                NetTimeOut();
                return;
            }
        }

        int size = Exchange();
        if (client != null)
        {
            if (size > 0)
            {
                lastHeartBeat = Time.time;
            }
            else if ((lastHeartBeat + HeartBeatRate) < Time.time)
            {
                // A request built from 1 with no handler is sent after HeartBeatRate seconds
                // without a received batch or a send.
                Request netRequest = new Request(1, null);
                SendRequest(netRequest, null, false);
            }
        }

        for (int i = 0; i < size; i++)
        {
            // Skips empty slots, then nulls each dispatched one so the head array keeps no
            // references.
            if (receiveHead[i] != null)
            {
                HandleMessage(receiveHead[i]);
                receiveHead[i] = null;
            }
        }
    }

    /// <summary>
    /// Ignores its argument and reads Host and Port directly. UdpClient only fixes the default
    /// remote host, with no handshake, so Connected is true as soon as the socket exists. The
    /// receiver and arrays are set before the workers start because both use them at once.
    /// </summary>
    private void ThreadedConnect(object hostAndPort)
    {
        try
        {
            netReceiver = new NetworkReceiver();
            receiveHead = receivedMsgs1;
            receiveTail = receivedMsgs2;

            client = new UdpClient(Host, Port);
            Connected = true;

            readWorker = new Thread(ReadAsync);
            readWorker.Start();

            sendWorkder = new Thread(SendAsync);
            sendWorkder.Start();
        }
        catch (Exception e)
        {
            NetError = e.Message;
            NetErrorCode = NET_ERROR_CONNECT;
            Connected = false;
            Disconnected = true;
        }
    }

    /// <summary>
    /// Reader loop: each Receive blocks for one datagram and records its sender in
    /// RemoteIpEndPoint, and netReceiver may hold a partial frame across datagrams. An exception
    /// clears Connected, so the loop ends after the catch.
    /// </summary>
    private void ReadAsync()
    {
        List<MsgDecode> list = new List<MsgDecode>(MAX_MESSAGES_PER_FRAME);
        IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

        int count = 0;
        while (Connected)
        {
            try
            {
                byte[] receiveBytes = client.Receive(ref RemoteIpEndPoint);
                netReceiver.Receive(receiveBytes, 0, receiveBytes.Length, list);

                // Copies only as many messages as the tail has room for; the rest stay in list
                // until the next datagram's pass.
                if (list.Count > 0 && receiveMsgsTail < MAX_MESSAGES_PER_FRAME)
                {
                    count = 0;
                    lock (objReceiveLock)
                    {                        
                        for (int i = 0; i < list.Count; ++i)
                        {
                            receiveTail[receiveMsgsTail] = list[i];
                            receiveMsgsTail++;
                            count++;
                            if (receiveMsgsTail == MAX_MESSAGES_PER_FRAME) break;
                        }
                    }
                    if (count < list.Count)
                        list.RemoveRange(0, count);
                    else
                        list.Clear();
                }

                Thread.Sleep(ThreadSpeed);
            }
            catch (Exception e)
            {
                NetError = e.Message;
                NetErrorCode = NET_ERROR_RECEIVE;

                Connected = false;
                Disconnected = true;
            }
        }
    }

    /// <summary>
    /// Sender loop: each request is sent as one datagram of NetRequest.ToArray bytes with no length
    /// prefix. Peeking before Send and dequeuing after it keeps a failed request queued. When the
    /// queue is empty, the loop waits on needSend and then swaps in the whole tail queue.
    /// </summary>
    private void SendAsync()
    {
        try
        {
            while (Connected)
            {
                if (sendHead.Count > 0)
                {
                    NetRequest netReq = sendHead.Peek();
                    byte[] output = netReq.ToArray();
                    client.Send(output, output.Length);
                    sendHead.Dequeue();
                }
                else
                {
                    needSend.WaitOne();

                    lock (objSendLock)
                    {
                        if (sendTail.Count > 0)
                        {
                            Queue<NetRequest> temp = sendTail;
                            sendTail = sendHead;
                            sendHead = temp;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            NetError = e.Message;
            NetErrorCode = NET_ERROR_SEND;
            
            Connected = false;
            Disconnected = true;
        }
    }

    /// <summary>
    /// Only invokes and clears the callback; unlike the TCP client, it changes no flags.
    /// </summary>
    private void OnDisconnected()
    {
        if (disconnectedInvoker != null)
        {
            disconnectedInvoker();
        }
        disconnectedInvoker = null;
    }

    /// <summary>
    /// Swaps the receive arrays under objReceiveLock and returns how many messages the new head
    /// holds, clearing the old head for reuse as the tail; returns 0 when nothing arrived.
    /// </summary>
    private int Exchange()
    {
        int size = 0;
        lock (objReceiveLock)
        {
            if (receiveMsgsTail > 0)
            {
                // queues
                size = receiveMsgsTail;
                receiveMsgsTail = 0;

                // queues swap
                MsgDecode[] temp = receiveHead;
                receiveHead = receiveTail;
                receiveTail = temp;

                // clear tail queue
                Array.Clear(receiveTail, 0, MAX_MESSAGES_PER_FRAME);
            }
        }
        return size;
    }

    /// <summary>
    /// Response ids above zero go to the stored handler, and both of its entries are removed; other
    /// messages go to the handler for MsgCmd, if one is registered.
    /// </summary>
    private void HandleMessage(MsgDecode decode)
    {
        NetMessage msgReceived = new NetMessage(decode);
        if (msgReceived.ResponseId > 0)
        {
            MsgReceiveHandler msgHandler = null;
            responseQueue.TryGetValue(msgReceived.ResponseId, out msgHandler);
            if (msgHandler != null)
                msgHandler.HandleMsgReceive(msgReceived);

            responseQueue.Remove(msgReceived.ResponseId);
            requestsTimeOut.Remove(msgReceived.ResponseId);
        }
        else
        {
            MsgReceiveHandler msgHandler = null;
            commandHandlers.TryGetValue(msgReceived.MsgCmd, out msgHandler);
            if (msgHandler != null)
                msgHandler.HandleMsgReceive(msgReceived);
        }
    }
}
