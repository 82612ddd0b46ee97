/*
 * Runs a TCP client for a Unity game that connects, reads and writes on three background threads,
 * and hands decoded messages to the main thread. The main thread queues requests with SendRequest
 * and calls ProcessMessages each frame, which drains received messages and dispatches them either
 * to a per-request handler by response id or to a registered command handler. Each direction uses
 * a pair of buffers that are swapped under a lock, so each side mostly works on its own buffer.
 * Connection failures, request timeouts and socket errors only set the Connected, Disconnected and
 * NetError properties, which callers are expected to poll.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using UnityEngine;

public class NetTCPClient
{
    /// <summary>
    /// Values stored in NetErrorCode; the read and send threads record an error only while it is
    /// still NET_NONE, so the first recorded cause is kept.
    /// </summary>
    public const int NET_NONE = 0;
    public const int NET_ERROR_CONNECT = 1;
    public const int NET_ERROR_RECEIVE = 2;
    public const int NET_ERROR_SEND = 3;
    public const int NET_ERROR_CLIENT = 4;

    protected const int READ_THREAD_TIMEOUT = 100;
    /// <summary>
    /// Capacity of each receive buffer, which caps how many messages one ProcessMessages call can
    /// dispatch.
    /// </summary>
    private const int MAX_MESSAGES_PER_FRAME = 256;
    private const int READ_BUFFER_SIZE = 2048;

    /// <summary>
    /// Invoked at most once by OnDisconnected, then cleared; Connect replaces whatever
    /// SetDisconnectedDelegate stored.
    /// </summary>
    private Action disconnectedInvoker;

    TcpClient client;
    NetworkStream netStream;

    Thread connector;
    Thread readWorker;
    Thread sendWorkder;

    /// <summary>
    /// Double buffer: the read thread fills receiveTail, and Exchange swaps it with receiveHead,
    /// which the main thread then dispatches.
    /// </summary>
    volatile MsgDecode[] receiveHead;
    volatile MsgDecode[] receiveTail;

    /// <summary>
    /// Number of filled slots in receiveTail, guarded by objReceiveLock.
    /// </summary>
    int receiveMsgsTail = 0;

    /// <summary>
    /// Request ids start at 1 because the counter is incremented before use, so a ResponseId of 0
    /// can mean an unsolicited command in HandleMessage.
    /// </summary>
    long sentRequestCounter = 0;

    /// <summary>
    /// SendRequest appends to sendTail under objSendLock, while the send thread drains sendHead
    /// without the lock and swaps the two only when its head is empty.
    /// </summary>
    volatile Queue<NetRequest> sendHead;
    volatile Queue<NetRequest> sendTail;

    /// <summary>
    /// Auto-reset, so a Set made while the send thread is busy stays signalled and its next WaitOne
    /// returns at once instead of missing the request.
    /// </summary>
    EventWaitHandle needSend;

    NetworkReceiver netReceiver;

    long lastPingAlive = 0;

    /// <summary>
    /// Time.time of the last send or non-empty receive; the heartbeat in ProcessMessages is
    /// measured from it.
    /// </summary>
    float lastHeartBeat = 0.0f;
    /// <summary>
    /// Milliseconds the read thread sleeps between read passes.
    /// </summary>
    int threadSpeed = 100;

    private byte[] readBuffer = new byte[READ_BUFFER_SIZE];
    private MsgDecode[] receivedMsgs1 = new MsgDecode[MAX_MESSAGES_PER_FRAME];
    private MsgDecode[] receivedMsgs2 = new MsgDecode[MAX_MESSAGES_PER_FRAME];
    private Queue<NetRequest> sendMsg1 = new Queue<NetRequest>();
    private Queue<NetRequest> sendMsg2 = new Queue<NetRequest>();

    /// <summary>
    /// Both keyed by request id and filled together in SendRequest; HandleMessage and Disconnect
    /// remove entries from both.
    /// </summary>
    private Dictionary<long, MsgReceiveHandler> responseQueue = new Dictionary<long, MsgReceiveHandler>();
    private Dictionary<int, MsgReceiveHandler> commandHandlers = new Dictionary<int, MsgReceiveHandler>();
    private Dictionary<long, RequestTimeOut> requestsTimeOut = new Dictionary<long, RequestTimeOut>();

    private System.Object objReceiveLock = new System.Object();
    private System.Object objSendLock = new System.Object();

    /// <summary>
    /// Seconds compared against Time.time, as are HeartBeatRate's seconds.
    /// </summary>
    float sendTimeout = 30.0f;
    int HeartBeatRate = 10;

    public NetTCPClient(string hostAddress, ushort port, Session netSession)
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

    public Session NetSession { get; private set; }

    public void SetDisconnectedDelegate(Action onDisconnected)
    {
        disconnectedInvoker = onDisconnected;
    }

    public bool Connected { get; protected set; }
    public bool Disconnected { get; protected set; }

    public string NetError { get; private set; }

    public int NetErrorCode { get; private set; }

    public void SetSendTimeout(float seconds)
    {
        sendTimeout = seconds;
    }

    public void SetHeartBeatRate(int seconds)
    {
        HeartBeatRate = seconds;
    }

    ~NetTCPClient()
    {
        if (Connected)
        {
            Disconnect();
        }
    }

    /// <summary>
    /// Ignored while Connected, so a second call does not start another connect thread.
    /// </summary>
    public void Connect(Action onConnectError)
    {
        if (!Connected)
        {
            Disconnected = false;
            // Resetting the code lets the worker threads record a fresh error for this connection.
            NetErrorCode = 0;
            disconnectedInvoker = onConnectError;

            connector = new Thread(ThreadedConnect);
            connector.Start(new object[] { Host, Port });
            lastHeartBeat = Time.time;
        }
    }

    public void Disconnect(string errorMsg)
    {
        NetError = errorMsg;
        // Code 4 is NET_ERROR_CLIENT; setting it before the stream closes stops the worker
        // threads' catch blocks from overwriting this message.
        NetErrorCode = 4;
        Disconnect();
    }

    public void Disconnect()
    {
        // Clears Connected first, so the read and send loops stop at their next check.
        OnDisconnected();

        if (netStream != null)
            netStream.Close();

        if (client != null)
            client.Close();

        // Wakes a send thread blocked in WaitOne so it can see Connected is false and exit.
        if (needSend != null)
            needSend.Set();

        responseQueue.Clear();
        requestsTimeOut.Clear();
    }

    public void RegisterHandler(int cmd, MsgReceiveHandler handler)
    {
        commandHandlers.Add(cmd, handler);
    }

    /// <summary>
    /// Needs the connect thread to have created sendTail and needSend, which happens before
    /// Connected becomes true.
    /// </summary>
    public void SendRequest(Request request, MsgReceiveHandler msgHandler = null)
    {
        sentRequestCounter++;
        if (msgHandler != null)
        {
            // A handler is stored only when given, so requests without one are never timed out.
            responseQueue.Add(sentRequestCounter, msgHandler);
            requestsTimeOut.Add(sentRequestCounter, new RequestTimeOut { Handler = msgHandler, TimeSend = Time.time });
        }

        NetRequest netReq = NetRequest.Create(sentRequestCounter, NetSession.Value, request);

        lock (objSendLock)
        {
            sendTail.Enqueue(netReq);
            needSend.Set();
        }

        lastHeartBeat = Time.time;
    }

    public void ProcessMessages()
    {
        // check timeout
        if (requestsTimeOut.Count > 0)
        {
            // Example: with sendTimeout 30, a request sent at 12.0 times out once Time.time passes
            // 42.0; a single late reply marks the whole connection lost.
            float timeNow = Time.time;
            bool hasTimeout = false;
            foreach (var recTimeOut in requestsTimeOut.Values)
            {
                if (timeNow > recTimeOut.TimeSend + sendTimeout)
                {
                    hasTimeout = true;
                    break;
                }
            }

            if (hasTimeout)
            {
                NetError = "Send time out!";
                NetErrorCode = 4;
                Connected = false;
                Disconnected = true;
                // Returns without closing the socket or calling the disconnect delegate; only the
                // state and error are set.
                return;
            }
        }

        // Takes ownership of whatever the read thread has buffered since the last call.
        int size = Exchange();
        if (client != null)
        {
            if (size > 0)
            {
                lastHeartBeat = Time.time;
            }
            else if (Connected && (lastHeartBeat + HeartBeatRate) < Time.time)
            {
                // Sent only on a frame with no received messages and after HeartBeatRate seconds
                // with no traffic; SendRequest then resets lastHeartBeat.
                Request netRequest = new Request(3, null);
                SendRequest(netRequest);
            }
        }
        for (int i = 0; i < size; i++)
        {
            HandleMessage(receiveHead[i]);
            // Nulling the slot releases the message; Exchange also clears this array before the
            // read thread reuses it.
            receiveHead[i] = null;
        }
    }

    public long LastPingAlive { get { return lastPingAlive; } }

    /// <summary>
    /// PingAlive. Do not use with threading connecting !
    /// </summary>
    public bool PingAlive(bool check = true)
    {
        // With check false no socket test is made and the call just stamps lastPingAlive, as the
        // worker threads do after each successful read or write.
        bool isAlive = !check || (client != null && Connected);
        if (isAlive)
        {
            if (check)
            {
                if (client.Client.Poll(0, SelectMode.SelectRead))
                {
                    byte[] buff = new byte[1];
                    // A readable socket that yields zero bytes on a peek has been closed by the
                    // peer; peeking leaves any real data for the read thread.
                    if (client.Client.Receive(buff, SocketFlags.Peek) == 0)
                    {
                        // Client disconnected
                        isAlive = false;
                    }
                }
            }
        }

        // Stored as seconds since the Unix epoch in UTC, or -1 when the peer is gone.
        if (isAlive)
            lastPingAlive = (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        else
            lastPingAlive = -1;

        return isAlive;
    }

    private void ThreadedConnect(object hostAndPort)
    {
        // The connect thread receives host and port packed in the object array built by Connect.
        string host = (string)((object[])hostAndPort)[0];
        UInt16 port = (UInt16)((object[])hostAndPort)[1];

        try
        {
            client = new TcpClient(host, port);

	        //Client side : When you send a request which exceeds the default maximum byte size of 8K it is split into {N} number of packets, 
	        //where the size of each packet is determined by what is the TcpClient.SendBufferSize for your client computer.
            client.Client.NoDelay = true;
            // NoDelay disables Nagle's algorithm so small requests go out without waiting to be
            // combined.
            client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
            client.SendBufferSize = 1024;

            netStream = client.GetStream();

            needSend = new EventWaitHandle(false, EventResetMode.AutoReset);
            sendHead = sendMsg1;
            sendTail = sendMsg2;

            netReceiver = new NetworkReceiver();
            receiveHead = receivedMsgs1;
            receiveTail = receivedMsgs2;

            // Set once the queues and the wait handle exist: the main thread starts sending when it sees it.
            Connected = true;
            readWorker = new Thread(ReadAsync);
            readWorker.Start();

            sendWorkder = new Thread(SendAsync);
            sendWorkder.Start();


            // Records the connection time in lastPingAlive.
            PingAlive(false);
        }
        catch (Exception e)
        {
            NetError = e.Message;
            NetErrorCode = NET_ERROR_CONNECT;
            Connected = false;
            Disconnected = true;
        }
    }

    private void ReadAsync()
    {
        List<MsgDecode> list = new List<MsgDecode>(MAX_MESSAGES_PER_FRAME);
        int numRead = 0;

        try
        {
            while (Connected)
            {
                if (!netStream.CanRead)
                {
                    break;
                }

                do
                {
                    // Read blocks until data arrives; the inner loop keeps reading while more
                    // bytes are already waiting, feeding each chunk to the decoder, which may
                    // append whole messages to the list.
                    numRead = netStream.Read(readBuffer, 0, READ_BUFFER_SIZE);
                    if (numRead > 0)
                    {
                        netReceiver.Receive(readBuffer, 0, numRead, list);
                        PingAlive(false);
                    }
                }
                while ((netStream.DataAvailable) && (numRead > 0));
                // A zero-byte read means the server closed the stream; the throw routes it to the
                // catch as a receive error.
                if (numRead == 0)
                    throw new Exception("Closed by server!");

                // Messages that do not fit stay in the local list for a later pass. Example: 300
                // decoded with an empty tail copies 256 and keeps 44 until the main thread calls
                // Exchange.
                if (list.Count > 0 && receiveMsgsTail < MAX_MESSAGES_PER_FRAME)
                {
                    int count = 0;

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

                    list.RemoveRange(0, count);
                }

                // Sleeps between passes whether or not messages were delivered.
                Thread.Sleep(ThreadSpeed);
            }
        }
        catch (Exception e)
        {
            if (NetErrorCode == NET_NONE)
            {
                NetError = e.Message;
                NetErrorCode = NET_ERROR_RECEIVE;
                Connected = false;
                Disconnected = true;
            }
        }
    }

    private void SendAsync()
    {
        try
        {
            while (Connected)
            {
                // Dequeues only after Write and Flush succeed, so a failing write leaves the
                // request at the head.
                if (sendHead.Count > 0)
                {
                    NetRequest netReq = sendHead.Peek();
                    byte[] output = NetworkSend.CreateSendBytes(netReq);

                    netStream.Write(output, 0, output.Length);
                    netStream.Flush();

                    sendHead.Dequeue();

                    PingAlive(false);
                }
                else
                {
                    needSend.WaitOne();

                    lock (objSendLock)
                    {
                        if (sendTail.Count > 0)
                        {
                            // The empty head becomes the new tail that SendRequest fills, so no
                            // queue is ever shared outside the lock.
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
            if (NetErrorCode == NET_NONE)
            {
                NetError = e.Message;
                NetErrorCode = NET_ERROR_SEND;
                Connected = false;
                Disconnected = true;
            }
        }
    }

    private void OnDisconnected()
    {
        Connected = false;
        Disconnected = true;

        if (disconnectedInvoker != null)
        {
            disconnectedInvoker();
        }
        // Clearing the delegate keeps a later Disconnect or the finalizer from invoking it twice.
        disconnectedInvoker = null;
    }

    private int Exchange()
    {
        int size = 0;
        lock (objReceiveLock)
        {
            if (receiveMsgsTail > 0)
            {
                // queues
                size = receiveMsgsTail;
                // Resetting the count under the lock makes the read thread start at slot 0 of the
                // array it receives after the swap.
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

    private void HandleMessage(MsgDecode decode)
    {
        NetMessage msgReceived = new NetMessage(decode);
        // A positive ResponseId answers a request sent here and goes to its stored handler;
        // otherwise the message is dispatched by MsgCmd.
        if (msgReceived.ResponseId > 0)
        {
            MsgReceiveHandler msgHandler = null;
            responseQueue.TryGetValue(msgReceived.ResponseId, out msgHandler);
            if (msgHandler != null)
                msgHandler.HandleMsgReceive(msgReceived);

            // Removed even when no handler was found, which also stops the entry from timing out.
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
