// Stand-in for the game server: the Thanh Dam and Co Loa wars (registration, the war forces).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// Thanh Dam: a role registers for one match of the day (PROP_BATTLE _THANH_DAM_CHIEN _ROOM_ID);
    /// a match counts the roles registered for it.
    /// </summary>
    public partial class GameService {
        /// <summary>The roles registered for a Thanh Dam match (their PROP_BATTLE _THANH_DAM_CHIEN _ROOM_ID).</summary>
        int ThanhDamJoined(int match) {
            return world.Accounts.Count(a => a.Role != null && Int(a.Role["PROP_BATTLE"]?["_THANH_DAM_CHIEN"]?["_ROOM_ID"]) == match);
        }

        // SetupLmcForceRequest keys 0..5 (command 133): the troops of the role's Thanh Dam force.
        [Cmd(133)]
        void ThanhDamSetupForce(GameConnection c, Req req) {
            SetupWarForce(c, req, "_THANH_DAM_CHIEN", "_FORCE");
        }

        // TDCRegisterRequest key 0 match: the role joins one match of the day, once.
        [Cmd(132)]
        void ThanhDamRegister(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            int match = req.Data.getInt(TDCRegisterRequest.ROOM_ID);
            List<Body> blocks;
            lock (world.Lock) {
                var tdc = RolePart(RolePart(c.Account.Role, "PROP_BATTLE"), "_THANH_DAM_CHIEN");
                if (!Design<TDCRoomInfo>().ContainsKey(match)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such match");
                    return;
                }
                if (Int(tdc["_ROOM_ID"]) != 0) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You are already registered for a match");
                    return;
                }
                blocks = ChangeRole(c.Account, ("PROP_BATTLE", new JsonObject { ["_THANH_DAM_CHIEN"] = new JsonObject { ["_ROOM_ID"] = match } }));
            }
            c.Send(ThanhDamRooms(Wire.Push(Command.TDCFetchRoomData)));
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        /// <summary>Keeps the troops of a request (keys 0..5) as the role's force in PROP_BATTLE part.key.</summary>
        void SetupWarForce(GameConnection c, Req req, string part, string key) {
            if (!InRole(c, req)) return;
            var troops = Troops(req, 6);
            List<Body> blocks;
            lock (world.Lock) {
                var role = c.Account.Role;
                var heroes = role["PROP_HEROES"]["_HEROES"].AsObject();
                var unknown = troops.Values.FirstOrDefault(t => t[PackTroopParams._HERO_ID] > 0 && !heroes.ContainsKey(t[PackTroopParams._HERO_ID].ToString()));
                if (unknown != null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Unknown hero " + unknown[PackTroopParams._HERO_ID]);
                    return;
                }
                var force = new JsonObject();
                foreach (var t in troops) force[t.Key.ToString()] = new JsonArray(t.Value.Select(v => (JsonNode)v).ToArray());
                RolePart(RolePart(role, "PROP_BATTLE"), part).Remove(key);
                blocks = ChangeRole(c.Account, ("PROP_BATTLE", new JsonObject { [part] = new JsonObject { [key] = force } }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }
    }

    /// <summary>
    /// One Co Loa session a day: guilds register while it is open (the guild's
    /// _DAILY_COLOA_REGISTER_ROOMS holds the session), the match starts CoLoaStartIn seconds ahead.
    /// </summary>
    public partial class GameService {
        const int CoLoaSession = 1, CoLoaStartIn = 120, CoLoaRegisterFor = 60;

        // CLRegisterRequest key 0 session: an officer registers the guild; the session's data is pushed.
        [Cmd(246)]
        void CoLoaRegister(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            int session = req.Data.getInt(CLRegisterRequest._ROOM_ID);
            lock (world.Lock) {
                var guild = GuildAsOfficer(c, req, false);
                if (guild == null) return;
                var rooms = guild["_DAILY_COLOA_REGISTER_ROOMS"] as JsonArray;
                if (session != CoLoaSession) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "No such session");
                    return;
                }
                if (rooms != null && rooms.Any(r => Int(r) == session)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Your guild is already registered");
                    return;
                }
                if (rooms == null) guild["_DAILY_COLOA_REGISTER_ROOMS"] = rooms = new JsonArray();
                rooms.Add(session);
            }
            c.Send(Wire.Reply(req));
            c.Send(CoLoaRegistration(Wire.Push(Command.CLFetchRegisterData), c.Account));
        }

        // CLSetupForceRequest keys 0..5: the troops of the role's Co Loa force (PROP_BATTLE _COLOA _FORCE).
        [Cmd(247)]
        void CoLoaSetupForce(GameConnection c, Req req) {
            SetupWarForce(c, req, "_COLOA", "_FORCE");
        }
    }
}
