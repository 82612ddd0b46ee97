// Stand-in for the game server: the listeners (game TCP, chat UDP, HTTP files) on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer {

    /// <summary>
    /// Runs the stand-in servers. Set the ports (0 picks a free one; the chosen ports are read back
    /// from the same properties after Start), then Start(); Stop() closes everything.
    /// </summary>
    public class GameServerHost {
        public string Address = "127.0.0.1";
        public int GamePort = 27001;
        public int ChatPort = 27002;
        public int HttpPort = 27080;
        /// <summary>The data file; state.json beside the program when null.</summary>
        public string StatePath;
        public Action<string> Log = Console.WriteLine;

        public World World { get; private set; }
        public GameService Game { get; private set; }
        public ChatService Chat { get; private set; }

        TcpListener tcp;
        UdpClient udp;
        HttpListener http;
        volatile bool running;
        readonly List<GameConnection> connections = new List<GameConnection>();

        public void Start() {
            World = World.Load(StatePath ?? Path.Combine(AppContext.BaseDirectory, "state.json"));
            Chat = new ChatService(this);
            Game = new GameService(this);
            var ip = IPAddress.Parse(Address);
            running = true;

            tcp = new TcpListener(ip, GamePort);
            tcp.Start();
            GamePort = ((IPEndPoint)tcp.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "game-accept" }.Start();

            udp = new UdpClient(new IPEndPoint(ip, ChatPort));
            ChatPort = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            new Thread(ChatLoop) { IsBackground = true, Name = "chat" }.Start();

            if (HttpPort == 0) HttpPort = FreePort(ip);
            http = new HttpListener();
            http.Prefixes.Add(string.Format("http://{0}:{1}/", Address, HttpPort));
            http.Start();
            new Thread(HttpLoop) { IsBackground = true, Name = "http" }.Start();

            Log(string.Format("game tcp {0}:{1}, chat udp {0}:{2}, http http://{0}:{3}/", Address, GamePort, ChatPort, HttpPort));
        }

        public void Stop() {
            running = false;
            try { tcp.Stop(); } catch (Exception) { }
            try { udp.Close(); } catch (Exception) { }
            try { http.Close(); } catch (Exception) { }
            lock (connections) {
                foreach (var c in connections) c.Close();
                connections.Clear();
            }
        }

        /// <summary>Closes every game connection, as the server does when it drops its clients.</summary>
        public void CloseGameConnections() {
            lock (connections) {
                foreach (var c in connections) c.Close();
            }
        }

        static int FreePort(IPAddress ip) {
            var probe = new TcpListener(ip, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void AcceptLoop() {
            while (running) {
                TcpClient client;
                try {
                    client = tcp.AcceptTcpClient();
                } catch (Exception) {
                    return;
                }
                var connection = new GameConnection(this, client);
                lock (connections) connections.Add(connection);
                new Thread(() => {
                    connection.Run();
                    lock (connections) connections.Remove(connection);
                }) { IsBackground = true, Name = "game-client" }.Start();
            }
        }

        void ChatLoop() {
            while (running) {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] data;
                try {
                    data = udp.Receive(ref from);
                } catch (SocketException) {
                    if (!running) return;
                    continue;
                } catch (ObjectDisposedException) {
                    return;
                }
                try {
                    Chat.Receive(from, data);
                } catch (Exception e) {
                    Log("chat: " + e);
                }
            }
        }

        internal void SendChat(IPEndPoint to, Body body) {
            byte[] frame = Wire.Frame(body);
            try {
                udp.Send(frame, frame.Length, to);
            } catch (Exception e) {
                Log("chat send: " + e.Message);
            }
        }

        void HttpLoop() {
            while (running) {
                HttpListenerContext context;
                try {
                    context = http.GetContext();
                } catch (Exception) {
                    return;
                }
                try {
                    string path = context.Request.Url.AbsolutePath.TrimEnd('/');
                    string text = null, type = "application/json";
                    if (path == "/chatfilter") {
                        text = World.ChatFilter;
                        type = "text/plain";
                    } else if (path == "/news") {
                        text = World.News;
                    } else if (path == "/paymentinfo") {
                        text = World.PaymentInfo;
                    }
                    var response = context.Response;
                    if (text == null) {
                        response.StatusCode = 404;
                        text = "not found";
                        type = "text/plain";
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    response.ContentType = type + "; charset=utf-8";
                    response.ContentLength64 = bytes.Length;
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                    response.Close();
                    Log(string.Format("http {0} {1}", path, response.StatusCode));
                } catch (Exception e) {
                    Log("http: " + e.Message);
                }
            }
        }
    }

    /// <summary>One game client on TCP: frames in through NetworkReceiver, frames out as NetworkSend.</summary>
    public class GameConnection {
        readonly GameServerHost host;
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly object sendLock = new object();

        public Account Account;

        public GameConnection(GameServerHost host, TcpClient client) {
            this.host = host;
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
        }

        public void Run() {
            var receiver = new NetworkReceiver();
            var messages = new List<MsgDecode>();
            byte[] buffer = new byte[4096];
            try {
                while (true) {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    if (read <= 0) break;
                    receiver.Receive(buffer, 0, read, messages);
                    if (receiver.IsError) break;
                    foreach (var message in messages) {
                        var req = Req.From(message);
                        // The heartbeat (three 0x01 bytes) carries no command and wants no answer.
                        if (req.Cmd == 0) continue;
                        host.Game.Handle(this, req);
                    }
                    messages.Clear();
                }
            } catch (IOException) {
            } catch (ObjectDisposedException) {
            } catch (Exception e) {
                host.Log("game client: " + e);
            }
            host.Log("game client disconnected" + (Account != null ? ": " + Account.User : ""));
            Close();
        }

        public void Send(Body body) {
            byte[] frame = Wire.Frame(body);
            lock (sendLock) {
                try {
                    stream.Write(frame, 0, frame.Length);
                    stream.Flush();
                } catch (Exception) {
                }
            }
        }

        public void Close() {
            try { client.Close(); } catch (Exception) { }
        }
    }
}
