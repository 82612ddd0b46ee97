// Stand-in for the chat server: chat login and the relay of chat lines over UDP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// Chat over UDP. Requests come unframed (one datagram each, header 126 = "userId_session"),
    /// answers and pushes go framed. A chat login (16) binds the sender's address to its account and
    /// answers the world history; a line in world (10), guild (11) or private (12) chat is answered to
    /// its sender and pushed to the other chat clients it is for. The world history starts with the
    /// state file's "chatHistory" lines; its "notices" are pushed (SystemNotify, 80) to each client
    /// after its chat login. Say and Notify stand for another player's line and a system notice.
    /// </summary>
    public class ChatService {
        const int HistorySize = 50;

        readonly GameServerHost host;
        readonly World world;
        readonly Dictionary<IPEndPoint, Account> clients = new Dictionary<IPEndPoint, Account>();
        readonly List<JsonObject> worldHistory = new List<JsonObject>();
        readonly Dictionary<int, List<JsonObject>> guildHistory = new Dictionary<int, List<JsonObject>>();
        readonly List<JsonObject> notices = new List<JsonObject>();

        public ChatService(GameServerHost host) {
            this.host = host;
            world = host.World;
            var root = JsonNode.Parse(File.ReadAllText(host.StatePath ?? Path.Combine(AppContext.BaseDirectory, "state.json")));
            foreach (var line in root["chatHistory"] as JsonArray ?? new JsonArray()) {
                worldHistory.Add(line.DeepClone().AsObject());
            }
            foreach (var notice in root["notices"] as JsonArray ?? new JsonArray()) {
                notices.Add(notice.AsObject());
            }
        }

        /// <summary>A world line (or, with toUserId, a private line) from another player, relayed as their client's would be.</summary>
        public void Say(string userId, string text, string toUserId = null) {
            Account sender;
            lock (world.Lock) {
                sender = world.FindUserId(userId);
            }
            var record = Record(sender, text);
            int cmd = toUserId == null ? Command.WORLD_CHAT : Command.PRIVATE_CHAT;
            if (toUserId == null) Keep(worldHistory, record);
            var push = Wire.Push(cmd).Long(WorldChatResponse._LOCK_TO, 0).Child(WorldChatResponse._CHAT_RECORD, Encode(record));
            foreach (var target in Targets(null, sender, a => toUserId == null || a.UserId == toUserId)) {
                host.SendChat(target, push);
            }
        }

        /// <summary>A system notice for the top-bar ticker to every chat client: text, colour (TopBarNotificationData) and showings.</summary>
        public void Notify(string message, int color, int count) {
            foreach (var target in Targets(null, null, a => true)) {
                host.SendChat(target, NoticeBody(message, color, count));
            }
        }

        static Body NoticeBody(string message, int color, int count) {
            return Wire.Push(Command.SYSTEM_MSG)
                .Str(SystemNotifyResponse.PROPERTY_MSG, message)
                .Int(SystemNotifyResponse.PROPERTY_COLOR, color)
                .Int(SystemNotifyResponse.PROPERTY_COUNT, count);
        }

        List<IPEndPoint> Targets(IPEndPoint from, Account sender, Func<Account, bool> receives) {
            lock (clients) {
                return clients.Where(p => !p.Key.Equals(from) && p.Value != sender && receives(p.Value)).Select(p => p.Key).ToList();
            }
        }

        public void Receive(IPEndPoint from, byte[] data) {
            var decode = Wire.Decode(data, data.Length);
            // The heartbeat is one 0x01 byte, which is no message.
            if (decode == null) return;
            var req = Req.From(decode);
            if (req.Cmd == 0) return;
            host.Log(string.Format("chat <- {0} id {1} from {2}", req.Cmd, req.Id, from));
            switch (req.Cmd) {
            case Command.CHAT_LOGIN:
                Login(from, req);
                break;
            case Command.WORLD_CHAT:
            case Command.GUILD_CHAT:
            case Command.PRIVATE_CHAT:
                Line(from, req);
                break;
            case Command.FETCH_GUILD_CHAT_HISTORY:
                History(from, req, GuildLines(GuildOf(Sender(from))));
                break;
            case Command.FETCH_WORLD_CHAT_HISTORY:
                History(from, req, worldHistory);
                break;
            default:
                host.SendChat(from, Wire.Reply(req));
                break;
            }
        }

        Account Sender(IPEndPoint from) {
            lock (clients) {
                Account account;
                return clients.TryGetValue(from, out account) ? account : null;
            }
        }

        // LoginChatRequest keys 0 user id, 1 device id, 2 session, 3 client version.
        void Login(IPEndPoint from, Req req) {
            string userId = req.Data.getString(LoginChatRequest._USER_ID);
            string session = req.Data.getString(LoginChatRequest._TOKEN);
            Account account;
            lock (world.Lock) {
                account = world.FindUserId(userId);
            }
            if (account == null || account.Session == null || account.Session != session || account.Role == null) {
                host.SendChat(from, Wire.Reply(req, ErrorMsg.WRONG_SESSION, "Session expired"));
                return;
            }
            lock (clients) {
                foreach (var old in clients.Where(p => p.Value == account).Select(p => p.Key).ToList()) {
                    clients.Remove(old);
                }
                clients[from] = account;
            }
            History(from, req, worldHistory);
            foreach (var notice in notices) {
                host.SendChat(from, NoticeBody((string)notice["message"], (int)notice["color"], (int)notice["count"]));
            }
        }

        void History(IPEndPoint from, Req req, List<JsonObject> lines) {
            List<Body> records;
            lock (lines) {
                records = lines.Select(r => ModelWriter.Encode(typeof(ChatRecord), r)).ToList();
            }
            host.SendChat(from, Wire.Reply(req).Children(FetchWChatHistoryResponse._RECORDS, records));
        }

        // The guild the client itself counts the player in: CommunicationModel._GUILD_ID.
        static int GuildOf(Account account) {
            if (account == null || account.Role == null) return 0;
            var id = account.Role["PROP_COMMUNICATION"]?["_GUILD_ID"];
            return id == null ? 0 : (int)id;
        }

        List<JsonObject> GuildLines(int guild) {
            lock (guildHistory) {
                List<JsonObject> lines;
                if (!guildHistory.TryGetValue(guild, out lines)) {
                    lines = new List<JsonObject>();
                    guildHistory[guild] = lines;
                }
                return lines;
            }
        }

        // The request's key 0 is the text; a private line has the receiver's user id in key 1.
        void Line(IPEndPoint from, Req req) {
            var sender = Sender(from);
            if (sender == null) {
                host.SendChat(from, Wire.Reply(req, ErrorMsg.WRONG_SESSION, "Not logged in to chat"));
                return;
            }
            string text = req.Data.getString(WorldChatRequest._MSG);
            var record = Record(sender, text);
            Body answer, push;
            Func<Account, bool> receives;
            if (req.Cmd == Command.WORLD_CHAT) {
                Keep(worldHistory, record);
                answer = Wire.Reply(req).Long(WorldChatResponse._LOCK_TO, 0).Child(WorldChatResponse._CHAT_RECORD, Encode(record));
                push = Wire.Push(req.Cmd).Long(WorldChatResponse._LOCK_TO, 0).Child(WorldChatResponse._CHAT_RECORD, Encode(record));
                receives = a => true;
            } else if (req.Cmd == Command.GUILD_CHAT) {
                int guild = GuildOf(sender);
                if (guild <= 0) {
                    host.SendChat(from, Wire.Reply(req, ErrorMsg.COMMON_ERROR, "You are not in a guild"));
                    return;
                }
                Keep(GuildLines(guild), record);
                answer = Wire.Reply(req).Child(GuildChatResponse._CHAT_RECORD, Encode(record));
                push = Wire.Push(req.Cmd).Child(GuildChatResponse._CHAT_RECORD, Encode(record));
                receives = a => GuildOf(a) == guild;
            } else {
                string to = req.Data.getString(PrivateChatRequest._DEST_USER_ID);
                answer = Wire.Reply(req).Long(PrivateChatResponse._LOCK_TO, 0).Child(PrivateChatResponse._CHAT_RECORD, Encode(record));
                push = Wire.Push(req.Cmd).Long(PrivateChatResponse._LOCK_TO, 0).Child(PrivateChatResponse._CHAT_RECORD, Encode(record));
                receives = a => a.UserId == to;
            }
            host.SendChat(from, answer);
            var targets = Targets(from, sender, receives);
            foreach (var target in targets) {
                host.SendChat(target, push);
            }
            host.Log(string.Format("chat -> line {0} from {1} relayed to {2}", req.Cmd, sender.UserId, targets.Count));
        }

        static JsonObject Record(Account sender, string text) {
            return new JsonObject {
                ["_CREATE_AT"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["_USER_ID"] = sender.UserId,
                ["_USER_NAME"] = sender.RoleName,
                ["_VIP_LEVEL"] = VipLevel(sender),
                ["_CHAT_CONTENT"] = text ?? "",
            };
        }

        static Body Encode(JsonObject record) {
            return ModelWriter.Encode(typeof(ChatRecord), record);
        }

        static void Keep(List<JsonObject> lines, JsonObject record) {
            lock (lines) {
                lines.Add(record);
                if (lines.Count > HistorySize) lines.RemoveAt(0);
            }
        }

        static int VipLevel(Account account) {
            var vip = account.Role["PROP_GAME"]["_VIP_INFO"] as JsonArray;
            return vip != null && vip.Count > 0 ? (int)vip[0] : 0;
        }
    }
}
