// Stand-in for the game server: the war requests (guild war rooms, Thanh Dam rooms, arena, Co Loa registration).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// The guild war rooms are read from the state file's "guildWarRooms" part (a list of the
    /// client's GuildWarRoomModel fields) when first asked for, and kept in memory; a room's host
    /// and client are guild ids.
    /// </summary>
    public partial class GameService {
        JsonArray warRooms;

        JsonArray WarRooms {
            get {
                if (warRooms == null) {
                    var root = JsonNode.Parse(File.ReadAllText(host.StatePath ?? Path.Combine(AppContext.BaseDirectory, "state.json")));
                    warRooms = root["guildWarRooms"] == null ? new JsonArray() : root["guildWarRooms"].DeepClone().AsArray();
                }
                return warRooms;
            }
        }

        /// <summary>The guild's power for the war: the sum of its members' power.</summary>
        static int GuildPower(JsonObject guild) {
            return ((JsonObject)guild["_MEMBERS"]).Sum(p => p.Value["_POWER"] == null ? 0 : (int)p.Value["_POWER"]);
        }

        // FetchListRoomRequest keys 0 page, 1 page size.
        [Cmd(104)]
        void FetchGuildWarRooms(GameConnection c, Req req) {
            int page = req.Data.getInt(0), size = req.Data.getInt(1);
            List<Body> list;
            int count;
            lock (world.Lock) {
                count = WarRooms.Count;
                list = WarRooms.Skip(page * size).Take(size).Select(r => ModelWriter.Encode(typeof(GuildWarRoomModel), (JsonObject)r)).ToList();
            }
            c.Send(Wire.Reply(req).Children(FetchListRoomResponse._LIST_ROOM, list).Int(FetchListRoomResponse._BOARD_SIZE, count));
        }

        // LmcUpdatePowerRequest: the guild with its power counted again.
        [Cmd(120)]
        void GuildWarUpdatePower(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            JsonObject guild;
            lock (world.Lock) {
                guild = GuildOf(c.Account);
                if (guild == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You are not in a guild");
                    return;
                }
                guild["_POWER"] = GuildPower(guild);
            }
            c.Send(Wire.Reply(req).Child(FetchMyGuildResponse._GUILD, EncodeGuild(guild)));
        }

        // LmcUnlockActionRequest: the player cancels the accept that the power update opened. The
        // power update here holds no lock, so there is nothing to release beyond the check.
        [Cmd(122)]
        void GuildWarUnlockAction(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            lock (world.Lock) {
                if (GuildOf(c.Account) == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You are not in a guild");
                    return;
                }
            }
            c.Send(Wire.Reply(req));
        }

        // SelectMembersRequest key 0 user ids: the members an officer picks for the guild war carry
        // _SELECTED_LMC, the others lose it; a user id outside the guild is refused. The guild is pushed.
        [Cmd(131)]
        void GuildWarSelectMembers(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            string[] users = req.Data.getArrayString(SelectMembersRequest.SELECT_LIST) ?? new string[0];
            JsonObject guild;
            lock (world.Lock) {
                guild = GuildAsOfficer(c, req, false);
                if (guild == null) return;
                var members = (JsonObject)guild["_MEMBERS"];
                if (users.Any(u => u == null || !members.ContainsKey(u))) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This player is not in your guild");
                    return;
                }
                foreach (var m in members) m.Value["_SELECTED_LMC"] = users.Contains(m.Key);
                TouchGuild(guild);
            }
            c.Send(Wire.Reply(req));
            PushGuild(c, guild);
        }

        // CreateRoomRequest keys 0 strong, 1 start time: a room hosted by the player's guild.
        [Cmd(103)]
        void CreateGuildWarRoom(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            lock (world.Lock) {
                var guild = GuildAsOfficer(c, req, false);
                if (guild == null) return;
                int id = (int)guild["_ID"];
                if (WarRooms.Any(r => (int)r["_HOST_ID"] == id || (int)r["_CLIENT_ID"] == id)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Your guild already has a room");
                    return;
                }
                WarRooms.Add(new JsonObject {
                    ["_ID"] = WarRooms.Select(r => (int)r["_ID"]).DefaultIfEmpty(0).Max() + 1,
                    ["_CREATE_AT"] = Now(),
                    ["_START_AT"] = req.Data.getLong(CreateRoomRequest._START_AT),
                    ["_HOST_ID"] = id,
                    ["_HOST_ICON"] = (int)guild["_ICON"],
                    ["_HOST_NAME"] = (string)guild["_NAME"],
                    ["_HOST_POWER"] = GuildPower(guild),
                    ["_HOST_STRONG"] = req.Data.getInt(CreateRoomRequest._STRONG),
                    ["_CLIENT_ID"] = 0,
                });
            }
            c.Send(Wire.Reply(req));
        }

        // JoinRoomRequest keys 0 strong, 1 room: the player's guild takes the open side; the
        // room becomes the player's guild war room.
        [Cmd(105)]
        void JoinGuildWarRoom(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            int roomId = req.Data.getInt(JoinRoomRequest._ROOM);
            List<Body> blocks;
            lock (world.Lock) {
                var guild = GuildAsOfficer(c, req, false);
                if (guild == null) return;
                var room = WarRooms.FirstOrDefault(r => (int)r["_ID"] == roomId) as JsonObject;
                if (room == null || (int)room["_CLIENT_ID"] != 0) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This room is no longer open");
                    return;
                }
                if ((int)room["_HOST_ID"] == (int)guild["_ID"]) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Your guild hosts this room");
                    return;
                }
                room["_CLIENT_ID"] = (int)guild["_ID"];
                room["_CLIENT_ICON"] = (int)guild["_ICON"];
                room["_CLIENT_NAME"] = (string)guild["_NAME"];
                room["_CLIENT_POWER"] = GuildPower(guild);
                room["_CLIENT_STRONG"] = req.Data.getInt(JoinRoomRequest._STRONG);
                blocks = ChangeRole(c.Account, ("PROP_BATTLE", new JsonObject { ["_LMC_ROOM_ID"] = roomId }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // DestroyRoomRequest key 0 room: the host takes back a room nobody has taken.
        [Cmd(106)]
        void DestroyGuildWarRoom(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            int roomId = req.Data.getInt(DestroyRoomRequest._ROOM);
            lock (world.Lock) {
                var guild = GuildAsOfficer(c, req, false);
                if (guild == null) return;
                var room = WarRooms.FirstOrDefault(r => (int)r["_ID"] == roomId);
                if (room == null || (int)room["_HOST_ID"] != (int)guild["_ID"] || (int)room["_CLIENT_ID"] != 0) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This room cannot be cancelled");
                    return;
                }
                WarRooms.Remove(room);
            }
            c.Send(Wire.Reply(req));
        }

        // SetupLmcForceRequest keys 0..5 (command 107): the troops of the role's guild war force (PROP_BATTLE _LMC_FORCE).
        [Cmd(107)]
        void GuildWarSetupForce(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            var force = new JsonObject();
            foreach (var t in Troops(req, 6)) force[t.Key.ToString()] = new JsonArray(t.Value.Select(v => (JsonNode)v).ToArray());
            List<Body> blocks;
            lock (world.Lock) {
                RolePart(c.Account.Role, "PROP_BATTLE").Remove("_LMC_FORCE");
                blocks = ChangeRole(c.Account, ("PROP_BATTLE", new JsonObject { ["_LMC_FORCE"] = force }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // TDCFetchResponse: for each Thanh Dam match (0 unused, then one a TDCRoomInfo time of
        // today), the players joined and its start time.
        [Cmd(212)]
        void FetchThanhDamRooms(GameConnection c, Req req) {
            c.Send(ThanhDamRooms(Wire.Reply(req)));
        }

        /// <summary>The Thanh Dam matches (also pushed on a registration), with the players registered here (HandlersMap).</summary>
        Body ThanhDamRooms(Body reply) {
            long midnight = Now() / 86400 * 86400;
            var rooms = Design<TDCRoomInfo>().Values.OrderBy(r => r.id).ToList();
            int[] members;
            lock (world.Lock) {
                members = new[] { 0 }.Concat(rooms.Select(r => ThanhDamJoined(r.id))).ToArray();
            }
            long[] start = new[] { midnight }.Concat(rooms.Select(r => midnight + r.Hour * 3600 + r.Minute * 60)).ToArray();
            return reply.Ints(TDCFetchResponse.NUM_OF_MEMBERS, members).Longs(TDCFetchResponse.START_AT, start);
        }

        // ArenaFetchDataResponse key 0: the arena session (HandlersArena).
        [Cmd(244)]
        void FetchArena(GameConnection c, Req req) {
            Body arena;
            lock (world.Lock) {
                arena = EncodeArena();
            }
            c.Send(Wire.Reply(req).Child(ArenaFetchDataResponse._DATA, arena));
        }

        // CLFetchRegisterDataResponse: the Co Loa session, its times, the guilds registered and
        // the player's guild.
        [Cmd(256)]
        void FetchCoLoaRegistration(GameConnection c, Req req) {
            if (!InRole(c, req)) return;
            c.Send(CoLoaRegistration(Wire.Reply(req), c.Account));
        }

        /// <summary>
        /// The Co Loa session's answer (also pushed on a registration): registration open from an
        /// hour ago to a minute ahead, the match from CoLoaStartIn ahead for an hour, its start as [hour, minute].
        /// </summary>
        Body CoLoaRegistration(Body reply, Account account) {
            long now = Now();
            Body mine = null;
            List<Body> registered;
            lock (world.Lock) {
                var guild = GuildOf(account);
                if (guild != null) mine = EncodeGuild(guild);
                registered = Guilds.Select(p => (JsonObject)p.Value)
                    .Where(g => g["_DAILY_COLOA_REGISTER_ROOMS"] is JsonArray a && a.Count > 0).Select(EncodeGuild).ToList();
            }
            var start = DateTimeOffset.FromUnixTimeSeconds(now + CoLoaStartIn).ToLocalTime();
            reply.Int(CLFetchRegisterDataResponse._SESSION_ID, CoLoaSession)
                .Longs(CLFetchRegisterDataResponse._START_TIME, new[] { now + CoLoaStartIn, now + CoLoaStartIn + 3600 })
                .Longs(CLFetchRegisterDataResponse._REGISTER_TIME, new[] { now - 3600, now + CoLoaRegisterFor })
                .Children(CLFetchRegisterDataResponse._REGISTER_GUILDS, registered)
                .Ints(CLFetchRegisterDataResponse._HOURS, new[] { start.Hour, start.Minute });
            if (mine != null) reply.Child(CLFetchRegisterDataResponse._MY_GUILD, mine);
            return reply;
        }
    }
}
