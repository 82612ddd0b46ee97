// Stand-in for the game server: the Co Loa battle (map, sending a warrior out, the steps, reserves, tops, force).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer {

    /// <summary>
    /// The Co Loa battle of session CoLoaSession is read from the state file's "coLoaBattle" part when first asked
    /// for and kept in memory: CoLoaSessionModel fields (its cells sparse), "defenders" (the defending warriors as top
    /// entries), "strong" (their strength by user id) and "queue" (reserve cell to the user ids waiting there); its
    /// times are its own, the match being under way. Three lanes of CoLoaLane cells: the attackers' reserve at a lane's
    /// first cell, the defenders' at its last (the castle). A warrior sent out waits in its reserve; each step the
    /// attackers on the board walk one cell, beating a defender in their way unless it is the stronger (then the
    /// attacker goes home to revive), the first one waiting steps into the lane, and one that reaches the castle hits
    /// it and goes home. Each step is pushed (253) to the players who opened the map, their own changes as sync
    /// blocks; the steps stop when nothing moves.
    /// </summary>
    public partial class GameService {
        const int CoLoaLane = 19, CoLoaStepMs = 1000, CoLoaWinPoints = 100, CoLoaCastleHit = 500, CoLoaRevive = 60;
        JsonObject coLoaBattle;
        readonly List<GameConnection> coLoaViewers = new List<GameConnection>();
        Timer coLoaTimer;

        JsonObject CoLoaBattle {
            get {
                if (coLoaBattle == null) {
                    var root = JsonNode.Parse(File.ReadAllText(host.StatePath ?? Path.Combine(AppContext.BaseDirectory, "state.json")));
                    coLoaBattle = root["coLoaBattle"].AsObject();
                    coLoaBattle["queue"] = new JsonObject();
                    // The times are fixed when the battle is read ("$now-60" once, not at each push).
                    coLoaBattle["_START_TIME"] = new JsonArray(coLoaBattle["_START_TIME"].AsArray().Select(t => (JsonNode)Number(t)).ToArray());
                }
                return coLoaBattle;
            }
        }

        JsonObject CoLoaCell(int id) {
            var cells = CoLoaBattle["_CELLS"].AsObject();
            if (cells[id.ToString()] == null) cells[id.ToString()] = new JsonObject();
            return cells[id.ToString()].AsObject();
        }

        JsonArray CoLoaQueue(int cell) {
            var queue = CoLoaBattle["queue"].AsObject();
            if (queue[cell.ToString()] == null) queue[cell.ToString()] = new JsonArray();
            return queue[cell.ToString()].AsArray();
        }

        static JsonObject CoLoaOf(Account account) {
            var coLoa = RolePart(account.Role, "PROP_BATTLE")["_COLOA"] as JsonObject;
            return coLoa ?? new JsonObject();
        }

        /// <summary>The attackers in the battle (their Co Loa room is the session), as top entries of their points.</summary>
        List<(Account account, JsonObject top)> CoLoaAttackers() {
            int owner = Int(CoLoaBattle["_OWNER_GUILD_ID"]);
            return world.Accounts.Where(a => a.Role != null && Int(CoLoaOf(a)["_ROOM_ID"]) == CoLoaSession && GuildIdOf(a) != owner)
                .Select(a => (a, new JsonObject {
                    ["_ID"] = int.Parse(a.UserId), ["_USER_ID"] = a.UserId, ["_USER_NAME"] = a.RoleName,
                    ["_WARLORD_ID"] = Int(a.Role["PROP_HEROES"]?["_WARLORD"]), ["_KINGDOM_ID"] = Int(a.Role["PROP_INDEX"]?["_KINGDOM_ID"]),
                    ["_POWER"] = Int(CoLoaOf(a)["_CONG_HUAN"]) })).ToList();
        }

        /// <summary>The attacking guilds by points: the guild's name, icon (as warlord), warriors (as kingdom) and points.</summary>
        List<JsonObject> CoLoaGuildTop() {
            return CoLoaAttackers().GroupBy(p => GuildIdOf(p.account)).Select(g => {
                var guild = Guilds[g.Key.ToString()];
                return new JsonObject { ["_ID"] = g.Key, ["_USER_ID"] = g.Key.ToString(), ["_USER_NAME"] = (string)guild["_NAME"],
                    ["_WARLORD_ID"] = Int(guild["_ICON"]), ["_KINGDOM_ID"] = g.Count(), ["_POWER"] = g.Sum(p => Int(p.top["_POWER"])) };
            }).OrderByDescending(t => Int(t["_POWER"])).ToList();
        }

        /// <summary>The map (all cells in order, reserves counting their queue, the two best attacking guilds) and a step's moves.</summary>
        Body CoLoaMap(Body body, Dictionary<int, int[]> moves, int[] lostHp) {
            var fields = new JsonObject(CoLoaBattle.Where(p => p.Key.StartsWith("_") && p.Key != "_CELLS").Select(p => KeyValuePair.Create(p.Key, p.Value?.DeepClone())));
            var cells = new JsonObject();
            for (int id = 0; id < 3 * CoLoaLane; id++) {
                // Every field goes, so that a cell left empty is emptied on the client too.
                var cell = new JsonObject { ["_ID"] = id, ["_OWNER"] = 0, ["_NUM_OF_WARRIOR"] = 0, ["_OWNER_ID"] = 0, ["_CUR_WARRIOR"] = "" };
                World.Merge(cell, CoLoaCell(id).DeepClone().AsObject());
                if (id % CoLoaLane == 0 || id % CoLoaLane == CoLoaLane - 1) cell["_NUM_OF_WARRIOR"] = CoLoaQueue(id).Count;
                cells[id.ToString()] = cell;
            }
            fields["_CELLS"] = cells;
            fields["_TOP_2_ATT_GUILDS"] = new JsonArray(CoLoaGuildTop().Take(2).ToArray<JsonNode>());
            int step = Int(CoLoaBattle["_MOVE_STEP"]);
            return body.Child(CLGetMapResponse._MAP, ModelWriter.Encode(typeof(CoLoaSessionModel), fields))
                .MapInts(CLGetMapResponse._MOVE_INFO, moves).Ints(CLGetMapResponse._DEC_HP_OF_CASTLE, lostHp)
                .Int(CLGetMapResponse._MOVE_STEP, step).MapInts(CLGetMapResponse._NEXT_MOVE_INFO, new Dictionary<int, int[]>())
                .Int(CLGetMapResponse._NEXT_STEP_AT, (int)(Now() + CoLoaStepMs / 1000)).Bool(CLGetMapResponse._NEXT_STEP_IS_ATTACKER, true);
        }

        // CLGetMapRequest keys 0 version, 1 session: a guild of the battle enters it (PROP_BATTLE _COLOA _ROOM_ID), its
        // war's heroes (WarHeroes) for the force set in battle.
        [Cmd(253)]
        void CoLoaGetMap(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            int session = req.Data.getInt(CLGetMapRequest._ROOM_ID);
            Body reply;
            lock (world.Lock) {
                var guild = GuildOf(c.Account);
                var rooms = guild?["_DAILY_COLOA_REGISTER_ROOMS"] as JsonArray;
                if (session != CoLoaSession || guild == null || (Int(guild["_ID"]) != Int(CoLoaBattle["_OWNER_GUILD_ID"]) && (rooms == null || !rooms.Any(r => Int(r) == session)))) {
                    Fail(c, req, ErrorMsg.COLOA_REGISTER_DENY, "Your guild is not in this battle");
                    return;
                }
                var blocks = ChangeRole(c.Account, ("PROP_BATTLE", new JsonObject { ["_COLOA"] = new JsonObject { ["_ROOM_ID"] = session, ["_HEROES"] = WarHeroes(c.Account.Role) } }));
                if (!coLoaViewers.Contains(c)) coLoaViewers.Add(c);
                reply = CoLoaMap(Wire.Reply(req), new Dictionary<int, int[]>(), new int[0]).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks);
            }
            c.Send(reply);
        }

        // CLXuatChienRequest keys 0 reserve cell, 1 skip, 2 cash: the warrior, at home and with a force, waits in
        // its side's reserve (PROP_BATTLE _COLOA _POSITION) until the next step sends it into the lane. One still
        // reviving (_LOCK_TO) goes out at once when skipping, for gems when cash is given, else for gold (the prices of
        // DataHelper.CoLoa_CostReborn*, by the seconds from the battle's start to its death).
        [Cmd(248)]
        void CoLoaSendOut(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            int cell = req.Data.getInt(CLXuatChienRequest._CELL_ID);
            bool skip = req.Data.getBoolean(CLXuatChienRequest._IS_SKIP);
            List<Body> blocks;
            lock (world.Lock) {
                var coLoa = CoLoaOf(c.Account);
                var game = c.Account.Role["PROP_GAME"];
                bool reviving = Number(coLoa["_LOCK_TO"]) > Now();
                int died = (int)(Number(coLoa["_DIED_AT"]) - Number(CoLoaBattle["_START_TIME"][0]));
                bool gems = req.Data.getInt(CLXuatChienRequest._SKIP_CASH) > 0;
                long price = gems ? DataHelper.CoLoa_CostRebornCash(died) : DataHelper.CoLoa_CostRebornGold(died);
                string pay = gems ? "PROP_CASH" : "PROP_GOLD";
                bool defender = GuildIdOf(c.Account) == Int(CoLoaBattle["_OWNER_GUILD_ID"]);
                var force = coLoa["_FORCE"] as JsonObject;
                string error = Int(coLoa["_ROOM_ID"]) != CoLoaSession ? "You are not in this battle"
                    : force == null || !force.Any(t => Int(t.Value[PackTroopParams._HERO_ID]) > 0) ? "Set up your war force first"
                    : Int(coLoa["_POSITION"]) != -1 ? "Your warrior is already out"
                    : cell < 0 || cell >= 3 * CoLoaLane || cell % CoLoaLane != (defender ? CoLoaLane - 1 : 0) ? "Send your warrior from your side's reserve"
                    : reviving && !skip ? "Your warrior is still reviving"
                    : reviving && Number(game[pay]) < price ? (gems ? "Not enough gems" : "Not enough gold") : null;
                if (error != null) {
                    Fail(c, req, ErrorMsg.COLOA_CAN_NOT_DO, error);
                    return;
                }
                CoLoaQueue(cell).Add(c.Account.UserId);
                blocks = ChangeRole(c.Account, ("PROP_BATTLE", new JsonObject { ["_COLOA"] = new JsonObject { ["_POSITION"] = cell, ["_LOCK_TO"] = 0 } }));
                if (reviving) blocks.AddRange(ChangeRole(c.Account, ("PROP_GAME", new JsonObject { [pay] = Number(game[pay]) - price })));
                if (coLoaTimer == null) coLoaTimer = new Timer(_ => CoLoaStep(), null, CoLoaStepMs, CoLoaStepMs);
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
            CoLoaPush(new Dictionary<int, int[]>(), new int[0], new Dictionary<Account, List<Body>>());
        }

        /// <summary>One step of the attackers (see the class); pushes it, or stops the steps when nothing moved.</summary>
        void CoLoaStep() {
            var moves = new Dictionary<int, int[]>();
            var lostHp = new List<int>();
            var changes = new Dictionary<Account, List<Body>>();
            lock (world.Lock) {
                Action<Account, int, int> award = (account, position, points) => {
                    var coLoa = CoLoaOf(account);
                    int total = Int(coLoa["_CONG_HUAN"]) + points;
                    var change = new JsonObject { ["_POSITION"] = position, ["_CONG_HUAN"] = total, ["_PEAK_CONG_HUAN"] = Math.Max(total, Int(coLoa["_PEAK_CONG_HUAN"])) };
                    // Beaten: home, reviving for CoLoaRevive seconds.
                    if (points < 0) change = new JsonObject { ["_POSITION"] = -1, ["_DIED_AT"] = Now(), ["_LOCK_TO"] = Now() + CoLoaRevive };
                    if (!changes.ContainsKey(account)) changes[account] = new List<Body>();
                    changes[account].AddRange(ChangeRole(account, ("PROP_BATTLE", new JsonObject { ["_COLOA"] = change })));
                };
                for (int first = 0; first < 3 * CoLoaLane; first += CoLoaLane) {
                    int castle = first + CoLoaLane - 1;
                    for (int id = castle - 1; id > first; id--) {
                        var from = CoLoaCell(id);
                        if (Int(from["_OWNER"]) != CLDefine.CL_OWNER_ATT || Int(from["_NUM_OF_WARRIOR"]) == 0) continue;
                        var account = world.FindUserId(Int(from["_OWNER_ID"]).ToString());
                        if (id + 1 == castle) {
                            CoLoaBattle["_HEAL_OF_CASTLE"] = Math.Max(0, Int(CoLoaBattle["_HEAL_OF_CASTLE"]) - CoLoaCastleHit);
                            lostHp.Add(CoLoaCastleHit);
                            moves[moves.Count] = new[] { id, castle, 3 };
                            award(account, -1, CoLoaWinPoints);
                        } else {
                            var to = CoLoaCell(id + 1);
                            bool enemy = Int(to["_OWNER"]) == CLDefine.CL_OWNER_DEF && Int(to["_NUM_OF_WARRIOR"]) > 0;
                            if (!enemy && Int(to["_NUM_OF_WARRIOR"]) > 0) continue;
                            // A defender stronger than the attacker (state "strong", by user id) beats it, unless a guard (item 85) holds.
                            bool beaten = enemy && Int(CoLoaOf(account)["_STRONG"]) < Int(CoLoaBattle["strong"]?[Int(to["_OWNER_ID"]).ToString()])
                                && Number(CoLoaBattle["_BUFF_BAO_HO"]?[account.UserId]) <= Now();
                            if (enemy) {
                                // The fight's script, for the attacker's guild and the defenders' to replay.
                                string defender = Int(to["_OWNER_ID"]).ToString();
                                int script = KeepWarScript(CoLoa, GuildIdOf(account), account.Role, CoLoaOf(account)["_FORCE"], (string)to["_CUR_WARRIOR"],
                                    Math.Max(1, Int(CoLoaBattle["defenders"]?[defender]?["_WARLORD_ID"])), Math.Max(1, Int(CoLoaBattle["strong"]?[defender])), !beaten);
                                var logs = CoLoaBattle["_COMBAT_LOGS"].AsObject();
                                logs[(logs.Count + 1).ToString()] = new JsonObject { ["_POS"] = id + 1, ["_ATTACK_GUILD"] = GuildIdOf(account),
                                    ["_ATTACK_NAME"] = account.RoleName, ["_DEFEND_NAME"] = (string)to["_CUR_WARRIOR"], ["_ATT_CONG_HUAN"] = beaten ? 0 : CoLoaWinPoints,
                                    ["_ATTACK_TEXT"] = beaten ? 8 : 7, ["_DEFEND_TEXT"] = beaten ? 9 : 10,
                                    ["_ATTACK_SCRIPT_ID"] = script, ["_DEFEND_SCRIPT_ID"] = ShareWarScript(script, Int(CoLoaBattle["_OWNER_GUILD_ID"])) };
                            }
                            if (!beaten) CoLoaBattle["_CELLS"][(id + 1).ToString()] = from.DeepClone();
                            moves[moves.Count] = new[] { id, id + 1, beaten ? 5 : 2 };
                            award(account, beaten ? -1 : id + 1, beaten ? -1 : enemy ? CoLoaWinPoints : 0);
                        }
                        CoLoaBattle["_CELLS"][id.ToString()] = new JsonObject();
                    }
                    var queue = CoLoaQueue(first);
                    if (queue.Count > 0 && Int(CoLoaCell(first + 1)["_NUM_OF_WARRIOR"]) == 0) {
                        var account = world.FindUserId((string)queue[0]);
                        queue.RemoveAt(0);
                        CoLoaBattle["_CELLS"][(first + 1).ToString()] = new JsonObject { ["_OWNER"] = CLDefine.CL_OWNER_ATT, ["_NUM_OF_WARRIOR"] = 1,
                            ["_OWNER_ID"] = int.Parse(account.UserId), ["_CUR_WARRIOR"] = account.RoleName };
                        moves[moves.Count] = new[] { first, first + 1, 1 };
                        award(account, first + 1, 0);
                    }
                }
                if (moves.Count == 0) {
                    coLoaTimer?.Dispose();
                    coLoaTimer = null;
                    return;
                }
                CoLoaBattle["_MOVE_STEP"] = Int(CoLoaBattle["_MOVE_STEP"]) + 1;
                CoLoaBattle["_DATA_VERSION"] = Int(CoLoaBattle["_DATA_VERSION"]) + 1;
            }
            CoLoaPush(moves, lostHp.ToArray(), changes);
        }

        /// <summary>Pushes the map (253) to the players who opened it, each one's own changes first.</summary>
        void CoLoaPush(Dictionary<int, int[]> moves, int[] lostHp, Dictionary<Account, List<Body>> changes) {
            List<(GameConnection c, Body body)> sends;
            lock (world.Lock) {
                sends = coLoaViewers.Where(v => v.Account != null).SelectMany(v => {
                    var list = new List<(GameConnection, Body)>();
                    if (changes.TryGetValue(v.Account, out var blocks)) list.Add((v, Wire.Push(Command.ROLE_LOAD).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks)));
                    list.Add((v, CoLoaMap(Wire.Push(Command.CLGetMap), moves, lostHp)));
                    return list;
                }).ToList();
            }
            foreach (var (c, body) in sends) c.Send(body);
        }

        // CLListDuPhongRequest key 0 reserve cell: the warriors waiting there.
        [Cmd(258)]
        void CoLoaReserve(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            List<Body> warriors;
            lock (world.Lock) {
                warriors = CoLoaQueue(req.Data.getInt(CLListDuPhongRequest._CELL_ID)).Select(id => world.FindUserId((string)id))
                    .Select(a => ModelWriter.Encode(typeof(WarriorModel), new JsonObject { ["_USER_ID"] = a.UserId, ["_USER_NAME"] = a.RoleName,
                        ["_POWER"] = Int(CoLoaOf(a)["_STRONG"]) })).ToList();
            }
            c.Send(Wire.Reply(req).Children(CLListDuPhongResponse._LIST_WARRIOR, warriors));
        }

        // CLPullTopRequest keys 0 session, 1 list (CLDefine CL_TOP_*), 2 version: the attacking guilds, the attackers
        // or the defenders by points; the version is the map's data version.
        [Cmd(257)]
        void CoLoaTop(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            int list = req.Data.getInt(CLPullTopRequest._TOP_ID);
            List<Body> top;
            int version;
            lock (world.Lock) {
                var entries = list == CLDefine.CL_TOP_ATTACK_GUILDS ? CoLoaGuildTop()
                    : list == CLDefine.CL_TOP_ATTACK_MEMBERS ? CoLoaAttackers().Select(p => p.top).ToList()
                    : CoLoaBattle["defenders"].AsObject().Select(p => p.Value.AsObject()).ToList();
                top = entries.Select(t => ModelWriter.Encode(typeof(ArenaTopElement), t)).ToList();
                version = Int(CoLoaBattle["_DATA_VERSION"]);
            }
            c.Send(Wire.Reply(req).Children(CLPullTopResponse._TOP_ARRAY, top).Int(CLPullTopResponse._DATA_VERSION, version));
        }

        // CLSetupForceInCombatRequest keys 0..5: the Co Loa force, changed at home during the battle.
        [Cmd(255)]
        void CoLoaSetupForceInCombat(GameConnection c, Req req) {
            SetupWarForce(c, req, "_COLOA", "_FORCE");
        }
    }
}
