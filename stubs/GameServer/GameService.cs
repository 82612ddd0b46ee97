// Stand-in for the game server: what it answers to each game request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer {

    /// <summary>Marks a GameService method as the handler of a game command.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CmdAttribute : Attribute {
        public readonly int Cmd;
        public CmdAttribute(int cmd) { Cmd = cmd; }
    }

    /// <summary>
    /// Answers the game requests. Login, register, session check and role creation change the
    /// state; the role is then pushed (RoleLoad with the sync blocks, then Trigger). A request with
    /// no handler of its own is refused (INVALID_REQUEST, naming the request).
    /// </summary>
    public partial class GameService {
        // MsgDecode.getUnixTime adds this to the times it reads.
        const long UnixTimeBase = 1388509200;

        readonly GameServerHost host;
        readonly World world;
        readonly Dictionary<int, Action<GameConnection, Req>> handlers = new Dictionary<int, Action<GameConnection, Req>>();
        readonly Dictionary<int, string> requestNames = new Dictionary<int, string>();

        public GameService(GameServerHost host) {
            this.host = host;
            world = host.World;
            // The handlers stand in this file and the partial files beside it, marked [Cmd(n)].
            foreach (var method in typeof(GameService).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)) {
                var cmd = method.GetCustomAttribute<CmdAttribute>();
                if (cmd != null) {
                    handlers[cmd.Cmd] = (Action<GameConnection, Req>)Delegate.CreateDelegate(typeof(Action<GameConnection, Req>), this, method);
                }
            }
            NameRequests();
        }

        /// <summary>Command numbers to request class names, for the log, from the client's own classes.</summary>
        void NameRequests() {
            foreach (var type in typeof(Request).Assembly.GetTypes()) {
                if (!typeof(Request).IsAssignableFrom(type) || type == typeof(Request)) continue;
                var ctor = type.GetConstructor(new[] { typeof(FBEncode) });
                if (ctor == null) continue;
                try {
                    var request = (Request)ctor.Invoke(new object[] { null });
                    requestNames[request.cmd] = type.Name;
                } catch (Exception) {
                }
            }
        }

        public string NameOf(int cmd) {
            string name;
            return requestNames.TryGetValue(cmd, out name) ? name : "cmd " + cmd;
        }

        public void Handle(GameConnection c, Req req) {
            host.Log(string.Format("game <- {0} ({1}) id {2}", req.Cmd, NameOf(req.Cmd), req.Id));
            Action<GameConnection, Req> handler;
            if (handlers.TryGetValue(req.Cmd, out handler)) {
                handler(c, req);
            } else {
                Fail(c, req, ErrorMsg.INVALID_REQUEST, NameOf(req.Cmd) + " is not served");
            }
        }

        void Fail(GameConnection c, Req req, int status, string error) {
            host.Log(string.Format("game -> {0} status {1}: {2}", req.Cmd, status, error));
            c.Send(Wire.Reply(req, status, error));
        }

        static long Now() {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        // LoginRequest keys 0 user id (session check), 1 user, 2 password, 3 Facebook id, 4 its token,
        // 6 register, 8 client version, 9 device id; the session of a check is the request's header 126.
        // A client older than the state's minClientVersion gets the update status with the disconnect
        // flag, which makes it require an update.
        [Cmd(1)]
        void Login(GameConnection c, Req req) {
            var d = req.Data;
            string version = d.getString(LoginRequest.VERSION);
            if (world.MinClientVersion != null && version != null && Version.Parse(version) < Version.Parse(world.MinClientVersion)) {
                host.Log(string.Format("game -> {0} status {1}: client {2} is older than {3}", req.Cmd, Command.VersionOutdated, version, world.MinClientVersion));
                c.Send(new Body()
                    .Long(NetMessage.PROP_HEADER_ID, req.Id)
                    .Int(NetMessage.PROP_HEADER_CMD, req.Cmd)
                    .Int(NetMessage.PROP_HEADER_STATUS, Command.VersionOutdated)
                    .Bool(NetMessage.PROP_HEADER_IS_DISCONNECT, true)
                    .Str(NetMessage.PROP_HEADER_IS_ERR_TEXT, "Please update the game to " + world.MinClientVersion));
                return;
            }
            string facebookId = d.getString(LoginRequest.FACEBOOK_ID);
            string userId = d.getString(LoginRequest.USER_ID);
            string user = d.getString(LoginRequest.EMAIL);
            string password = d.getString(LoginRequest.PASSWORD);
            string device = d.getString(LoginRequest.DEVICE_ID);
            Account account;
            string session;
            lock (world.Lock) {
                if (userId != null) {
                    account = world.FindUserId(userId);
                    if (account == null || account.Session == null || account.Session != req.Session) {
                        Fail(c, req, ErrorMsg.WRONG_SESSION, "Session expired, please log in again");
                        return;
                    }
                    session = account.Session;
                } else if (facebookId != null) {
                    // The account bound to this Facebook id, or a new one for a new id.
                    if (facebookId.Length == 0 || string.IsNullOrEmpty(d.getString(LoginRequest.FACEBOOK_TOKEN))) {
                        Fail(c, req, ErrorMsg.WRONG_FB_ACCESS_TOKEN, "Facebook sign-in failed");
                        return;
                    }
                    account = world.Accounts.FirstOrDefault(a => a.Facebook == facebookId);
                    if (account == null) {
                        account = world.Register(null, null);
                        account.Facebook = facebookId;
                    }
                    session = world.NewSession(account);
                } else if (d.getBoolean(LoginRequest.IS_REGISTER)) {
                    if (string.IsNullOrEmpty(user) && string.IsNullOrEmpty(password)) {
                        // Play now: one guest account per device.
                        account = world.Accounts.FirstOrDefault(a => a.User == null && a.Device != null && a.Device == device);
                        if (account == null) {
                            account = world.Register(null, null);
                            account.Device = device;
                        }
                    } else if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password)) {
                        Fail(c, req, ErrorMsg.INVALID_REQUEST, "Account and password must not be empty");
                        return;
                    } else if (world.FindUser(user) != null) {
                        Fail(c, req, ErrorMsg.ACCOUNT_ALREADY_EXIST, "Account already exists");
                        return;
                    } else {
                        account = world.Register(user, password);
                    }
                    session = world.NewSession(account);
                } else {
                    account = world.FindUser(user);
                    if (account == null) {
                        Fail(c, req, ErrorMsg.LOAD_ACCOUNT_FAIL, "Account does not exist");
                        return;
                    }
                    if (account.Password != password) {
                        Fail(c, req, ErrorMsg.WRONG_PASSWORD, "Wrong password");
                        return;
                    }
                    session = world.NewSession(account);
                }
                c.Account = account;
            }
            c.Send(Wire.Reply(req)
                .Long(LoginResponse.TIME, Now() - UnixTimeBase)
                .Str(LoginResponse.USER_ID, account.UserId)
                .Str(LoginResponse.ROLE_ID, account.RoleName)
                .Str(LoginResponse.SESSION, session)
                .Long(LoginResponse.LOCK_TO, 0)
                .Int(LoginResponse.SERVER_VERSION, world.ServerVersion)
                .Bool(LoginResponse.NEW_VERSION_IS_RELEASED, world.NewVersionReleased)
                .Bool(LoginResponse.BAN_IAP, false));
            host.Log(string.Format("game -> login ok: user {0}, role {1}", account.UserId, account.RoleName ?? "(none)"));
            if (account.Role != null) {
                PushRole(c);
            }
        }

        // RoleCreateRequest keys 0 role name, 1 kingdom.
        [Cmd(3)]
        void CreateRole(GameConnection c, Req req) {
            string name = req.Data.getString(RoleCreateRequest.ROLE_ID);
            int kingdom = req.Data.getInt(RoleCreateRequest.SU_QUAN_ID);
            var account = c.Account;
            lock (world.Lock) {
                if (account == null) {
                    Fail(c, req, ErrorMsg.WRONG_SESSION, "Not logged in");
                    return;
                }
                if (account.Role != null) {
                    Fail(c, req, ErrorMsg.ROLE_ALREADY_EXIST, "The account already has a role");
                    return;
                }
                if (string.IsNullOrEmpty(name)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The name must not be empty");
                    return;
                }
                if (world.RoleNameTaken(name)) {
                    Fail(c, req, ErrorMsg.USER_NAME_ALREADY_EXIST, "This name is already taken");
                    return;
                }
                if (KingdomInfo.mapInfo != null && !KingdomInfo.mapInfo.ContainsKey(kingdom)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Unknown kingdom " + kingdom);
                    return;
                }
                world.CreateRole(account, name, kingdom, true);
                OpenCampaign(account.Role);
                // The goal quests of the castles held ("Own two castles") count its one castle.
                GoalProgress(account.Role, new List<Body>(), 1, account.Role["PROP_CASTLES"]["PROP_CASTLES"].AsObject().Count);
            }
            c.Send(Wire.Reply(req)
                .Str(RoleCreateResponse.ROLE_ID, name)
                .Int(RoleCreateResponse.SU_QUAN_ID, kingdom));
            host.Log(string.Format("game -> role created: {0}, kingdom {1}", name, kingdom));
            PushRole(c);
        }

        // SaveTutorialStepRequest key 0 step: stored on the role and synced back.
        [Cmd(65)]
        void SaveTutorialStep(GameConnection c, Req req) {
            int step = req.Data.getInt(SaveTutorialStepRequest._STEP);
            ReplySync(c, req, "PROP_INDEX", new JsonObject { ["_TUTORIAL_STEP"] = step });
        }

        // ChangePasswordRequest keys 0 old password, 1 new password.
        [Cmd(34)]
        void ChangePassword(GameConnection c, Req req) {
            string old = req.Data.getString(0), password = req.Data.getString(1);
            lock (world.Lock) {
                if (c.Account == null || c.Account.User == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This account has no password");
                    return;
                }
                if (c.Account.Password != old) {
                    Fail(c, req, ErrorMsg.WRONG_PASSWORD, "Wrong password");
                    return;
                }
                if (string.IsNullOrEmpty(password)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The new password must not be empty");
                    return;
                }
                c.Account.Password = password;
            }
            c.Send(Wire.Reply(req));
        }

        // FetchOpponentsRequest keys 0 pivot (a user id), 3 keep the pivot, 4 how many above it, 5 how many
        // below it: FetchOpponentsResponse key 0, that part of the ladder (one IndexModel per role, by glory).
        [Cmd(31)]
        void FetchOpponents(GameConnection c, Req req) {
            string pivot = req.Data.getString(FetchOpponentsRequest._PIVOT);
            bool keepPivot = req.Data.getBoolean(FetchOpponentsRequest._KEEP_PIVOT);
            int higher = req.Data.getInt(FetchOpponentsRequest._HIGHER_SIZE), lower = req.Data.getInt(FetchOpponentsRequest._LOWER_SIZE);
            List<Body> roles;
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                var ladder = world.Accounts.Where(a => a.Role != null)
                    .OrderByDescending(a => (long)a.Role["PROP_INDEX"]["_GLORY"]).ThenBy(a => a.UserId, StringComparer.Ordinal).ToList();
                int at = ladder.FindIndex(a => a.UserId == pivot);
                if (at < 0) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such player on the ladder");
                    return;
                }
                int from = Math.Max(0, at - higher);
                roles = ladder.Skip(from).Take(at - from)
                    .Concat(ladder.Skip(keepPivot ? at : at + 1).Take(lower + (keepPivot ? 1 : 0)))
                    .Select(a => ModelWriter.Encode(typeof(IndexModel), a.Role["PROP_INDEX"].AsObject()))
                    .ToList();
            }
            c.Send(Wire.Reply(req).Children(FetchOpponentsResponse._OPPONENTS, roles));
        }

        /// <summary>
        /// Applies a change to one top-level part of the role and answers status 0 with the sync
        /// blocks of that change.
        /// </summary>
        void ReplySync(GameConnection c, Req req, string property, JsonObject change) {
            List<Body> blocks;
            lock (world.Lock) {
                if (!InRole(c, req)) return;
                World.Merge(c.Account.Role[property].AsObject(), change);
                blocks = ModelWriter.SyncBlocks(property, change);
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        /// <summary>RoleLoad (4) with the whole role as sync blocks, then Trigger (68).</summary>
        public void PushRole(GameConnection c) {
            List<Body> blocks;
            lock (world.Lock) {
                blocks = ModelWriter.SyncBlocks(c.Account.Role);
            }
            c.Send(Wire.Push(Command.ROLE_LOAD).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
            // A pause between frames, so the client reads the big RoleLoad apart from the next one.
            Thread.Sleep(50);
            c.Send(Wire.Push(Command.SERVER_TRIGGER).Int(1, 0));
            host.Log(string.Format("game -> RoleLoad ({0} sync blocks), Trigger", blocks.Count));
        }
    }
}
