// Stand-in for the game server: the social requests (mail, blacklist, friends, teacher and student).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// Mail lives in the role's PROP_INBOX (system mail, with rewards) and PROP_MSG (player
    /// messages), each an _INBOX map of GiftPack by mail id. The blacklist, friends, requests,
    /// teacher and students live in PROP_COMMUNICATION. Each answer carries the sync blocks of what
    /// it changed; a change to another player is kept in that player's state for their next load.
    /// </summary>
    public partial class GameService {
        // GiftPack._SOURCE of a message one player sends another.
        const int SourcePlayer = 3;
        // GuildMember._FRIEND_TYPE: 1 friend, 2 teacher, 3 student (as FriendsUI and ChatUI send them).
        const int FriendFriend = 1, FriendTeacher = 2, FriendStudent = 3;
        // The level from which a player is a teacher (DataHelper.IsTeacher: above HERO_TITLE.HEROIC).
        const int TeacherLevel = (int)HERO_TITLE.HEROIC + 1;
        // A teacher may send each student one gift a day.
        const long GiftDelay = 86400;

        // ---- mail ----

        // SendMsgRequest keys 0 receiver user id, 1 title, 2 content: a new message in the receiver's PROP_MSG.
        [Cmd(42)]
        void SendMessage(GameConnection c, Req req) {
            string to = req.Data.getString(SendMsgRequest._RECEIVER_ID);
            Account sender = c.Account, receiver;
            JsonObject message;
            lock (world.Lock) {
                receiver = world.FindUserId(to);
                if (receiver == null || receiver.Role == null) {
                    Fail(c, req, ErrorMsg.RECEIVER_NOT_EXIST, "The receiver does not exist");
                    return;
                }
                var inbox = SocialMap(SocialPart(receiver.Role, "PROP_MSG"), "_INBOX");
                int id = inbox.Select(p => int.Parse(p.Key)).DefaultIfEmpty(0).Max() + 1;
                message = new JsonObject {
                    ["_CREATE_AT"] = Now(), ["_GOT_AT"] = 0, ["_EXPIRE_AT"] = 0, ["_ID"] = id, ["_SOURCE"] = SourcePlayer,
                    ["_TITLE"] = req.Data.getString(SendMsgRequest._TITLE) ?? "",
                    ["_DESCRIPTION"] = req.Data.getString(SendMsgRequest._CONTENT) ?? "",
                    ["_IS_NEW"] = true, ["_SENDER_ID"] = sender.UserId, ["_SENDER_NAME"] = sender.RoleName,
                };
                message = new JsonObject { ["_INBOX"] = new JsonObject { [id.ToString()] = message } };
                if (receiver != sender) {
                    World.Merge(receiver.Role["PROP_MSG"].AsObject(), message);
                }
            }
            host.Log(string.Format("game -> message from {0} to {1}", sender.UserId, receiver.UserId));
            if (receiver == sender) {
                ReplySync(c, req, "PROP_MSG", message);
            } else {
                c.Send(Wire.Reply(req));
            }
        }

        // ReadMsgRequest keys 0 mail id, 1 system inbox (else messages): the mail is no longer new.
        [Cmd(43)]
        void ReadMessage(GameConnection c, Req req) {
            int id = req.Data.getInt(ReadMsgRequest._MSG_ID);
            string part = req.Data.getBoolean(ReadMsgRequest._IS_INBOX_MODEL) ? "PROP_INBOX" : "PROP_MSG";
            lock (world.Lock) {
                if (Mail(c.Account, part, id) == null) {
                    Fail(c, req, ErrorMsg.INBOX_NOT_EXIST, "The mail does not exist");
                    return;
                }
            }
            ReplySync(c, req, part, new JsonObject { ["_INBOX"] = new JsonObject { [id.ToString()] = new JsonObject { ["_IS_NEW"] = false } } });
        }

        // RemoveMsgRequest keys 0 mail ids, 1 system inbox (else messages). Mail whose rewards were
        // not taken stays.
        [Cmd(44)]
        void RemoveMessages(GameConnection c, Req req) {
            int[] ids = req.Data.getArrayInt(RemoveMsgRequest._LIST_MSG_ID) ?? new int[0];
            string part = req.Data.getBoolean(RemoveMsgRequest._IS_INBOX_MODEL) ? "PROP_INBOX" : "PROP_MSG";
            var removed = new JsonObject();
            lock (world.Lock) {
                foreach (int id in ids) {
                    var mail = Mail(c.Account, part, id);
                    if (mail == null) {
                        Fail(c, req, ErrorMsg.INBOX_NOT_EXIST, "The mail does not exist");
                        return;
                    }
                    if (HasRewards(mail) && Lng(mail["_GOT_AT"]) == 0) {
                        Fail(c, req, ErrorMsg.INVALID_REQUEST, "Take the rewards before deleting the mail");
                        return;
                    }
                    removed[id.ToString()] = null;
                }
            }
            ReplySync(c, req, part, new JsonObject { ["_INBOX"] = removed });
            Prune(c.Account);
        }

        // GetRewardMsgRequest key 0 mail id: the system mail's resources and items go to the role.
        [Cmd(45)]
        void TakeMailRewards(GameConnection c, Req req) {
            int id = req.Data.getInt(GetRewardMsgRequest._MSG_ID);
            var changes = new Dictionary<string, JsonObject>();
            lock (world.Lock) {
                var mail = Mail(c.Account, "PROP_INBOX", id);
                if (mail == null) {
                    Fail(c, req, ErrorMsg.INBOX_NOT_EXIST, "The mail does not exist");
                    return;
                }
                if (!HasRewards(mail)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This mail has no rewards");
                    return;
                }
                if (Lng(mail["_GOT_AT"]) > 0) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The rewards of this mail were already taken");
                    return;
                }
                foreach (var cell in Cells(mail, "_RESOURCES")) {
                    Grant(c.Account.Role, changes, cell[0], cell[1]);
                }
                foreach (var cell in Cells(mail, "_ITEMS")) {
                    var items = SocialMap(SocialPart(c.Account.Role, "PROP_INVENTORY"), "_ITEMS");
                    long have = items[cell[0].ToString()] == null ? 0 : Lng(items[cell[0].ToString()]);
                    Change(changes, "PROP_INVENTORY")["_ITEMS"] = new JsonObject { [cell[0].ToString()] = have + cell[1] };
                }
                Change(changes, "PROP_INBOX")["_INBOX"] = new JsonObject { [id.ToString()] = new JsonObject { ["_GOT_AT"] = Now(), ["_IS_NEW"] = false } };
            }
            ReplySyncAll(c, req, changes);
        }

        JsonObject Mail(Account account, string part, int id) {
            var inbox = account.Role[part] == null ? null : account.Role[part]["_INBOX"] as JsonObject;
            return inbox == null ? null : inbox[id.ToString()] as JsonObject;
        }

        static bool HasRewards(JsonObject mail) {
            return new[] { "_RESOURCES", "_ITEMS", "_CLOTHES", "_GEMS", "_UPDATED_HEROES", "_HEROES" }
                .Any(k => mail[k] is JsonObject o && o.Count > 0);
        }

        // The cells of a reward map ({"1": [type, quantity, view only]}).
        static IEnumerable<long[]> Cells(JsonObject mail, string key) {
            var map = mail[key] as JsonObject;
            if (map == null) yield break;
            foreach (var pair in map) {
                if (pair.Value != null) yield return pair.Value.AsArray().Select(Lng).ToArray();
            }
        }

        // A resource (ResourceType) added to the role's PROP_GAME, into the change to sync.
        static void Grant(JsonObject role, Dictionary<string, JsonObject> changes, long type, long quantity) {
            string field = ResourceField(type);
            if (field == null) throw new ArgumentException("no stand-in for resource type " + type);
            var game = SocialPart(role, "PROP_GAME");
            long have = game[field] == null ? 0 : Lng(game[field]);
            Change(changes, "PROP_GAME")[field] = have + quantity;
        }

        static string ResourceField(long type) {
            switch (type) {
            case ResourceType.RES_TURN: return "PROP_TURN";
            case ResourceType.RES_FOOD: return "PROP_FOOD";
            case ResourceType.RES_GOLD: return "PROP_GOLD";
            case ResourceType.RES_CASH: return "PROP_CASH";
            default: return null;
            }
        }

        // ---- blacklist ----

        // UpdateBlackListRequest keys 0 user id, 1 add (else remove). The list holds id, name pairs.
        [Cmd(66)]
        void UpdateBlacklist(GameConnection c, Req req) {
            string userId = req.Data.getString(UpdateBlackListRequest._DEST_USER_ID);
            bool add = req.Data.getBoolean(UpdateBlackListRequest._IS_ADD_ACTION);
            JsonArray list;
            lock (world.Lock) {
                var comm = SocialPart(c.Account.Role, "PROP_COMMUNICATION");
                list = comm["_BLACK_LIST"] is JsonArray old ? (JsonArray)old.DeepClone() : new JsonArray();
                int at = -1;
                for (int i = 0; i + 1 < list.Count; i += 2) {
                    if ((string)list[i] == userId) at = i;
                }
                if (add) {
                    var other = world.FindUserId(userId);
                    if (other == null || other.Role == null || other == c.Account) {
                        Fail(c, req, ErrorMsg.OPPONENT_NOT_EXIST, "This player does not exist");
                        return;
                    }
                    if (at >= 0) {
                        Fail(c, req, ErrorMsg.USER_IN_BLACK_LIST, "This player is already on your blacklist");
                        return;
                    }
                    list.Add(other.UserId);
                    list.Add(other.RoleName);
                } else {
                    if (at < 0) {
                        Fail(c, req, ErrorMsg.INVALID_REQUEST, "This player is not on your blacklist");
                        return;
                    }
                    list.RemoveAt(at + 1);
                    list.RemoveAt(at);
                }
            }
            ReplySync(c, req, "PROP_COMMUNICATION", new JsonObject { ["_BLACK_LIST"] = list });
        }

        // ---- friends, teacher and student ----

        // FriendFetchRequest key 0 list (1 friends, 3 teacher and students, 4 requests): that list as it stands.
        [Cmd(125)]
        void FetchFriends(GameConnection c, Req req) {
            int type = req.Data.getInt(FriendFetchRequest._FRIEND_TYPE);
            var change = new JsonObject();
            lock (world.Lock) {
                var comm = SocialPart(c.Account.Role, "PROP_COMMUNICATION");
                string[] keys = type == 1 ? new[] { "_FRIENDS" } : type == 4 ? new[] { "_REQUESTS", "_IS_HAS_REQUEST" } : new[] { "_TEACHER", "_STUDENTS" };
                foreach (string key in keys) {
                    if (comm[key] != null) change[key] = comm[key].DeepClone();
                }
            }
            ReplySync(c, req, "PROP_COMMUNICATION", change);
        }

        // FriendRequestRequest keys 0 user id, 1 type (1 friend; 2 "be my teacher" from a student,
        // 3 "be my student" from a teacher): a request in the other player's list.
        [Cmd(123)]
        void AskFriend(GameConnection c, Req req) {
            string userId = req.Data.getString(FriendRequestRequest._FRIEND_ID);
            int type = req.Data.getInt(FriendRequestRequest._FRIEND_TYPE);
            lock (world.Lock) {
                var me = c.Account;
                var other = world.FindUserId(userId);
                if (other == null || other.Role == null || other == me) {
                    Fail(c, req, ErrorMsg.OPPONENT_NOT_EXIST, "This player does not exist");
                    return;
                }
                string refusal = Refusal(me, other, type, out int status);
                if (refusal != null) {
                    Fail(c, req, status, refusal);
                    return;
                }
                var comm = SocialPart(other.Role, "PROP_COMMUNICATION");
                SocialMap(comm, "_REQUESTS")[me.UserId] = Member(me, type);
                comm["_IS_HAS_REQUEST"] = true;
            }
            c.Send(Wire.Reply(req));
        }

        // Why "me" may not become the type's relation of "other" (a friend, the student's teacher, the
        // teacher's student), or null.
        string Refusal(Account me, Account other, int type, out int status) {
            status = 0;
            if (type == FriendFriend) {
                if (SocialMap(SocialPart(me.Role, "PROP_COMMUNICATION"), "_FRIENDS")[other.UserId] != null) {
                    status = ErrorMsg.ALREADY_FRIEND;
                    return "You are already friends";
                }
                return null;
            }
            Account teacher = type == FriendTeacher ? other : me, student = type == FriendTeacher ? me : other;
            if (Level(teacher) < TeacherLevel) {
                status = ErrorMsg.TEACHER_GLORY_INVALID;
                return "The teacher's level is too low";
            }
            if (Level(student) >= TeacherLevel) {
                status = ErrorMsg.STUDENT_GLORY_INVALID;
                return "The student's level is too high";
            }
            if (TeacherOf(student) != null) {
                status = ErrorMsg.ALREADY_TEACHER;
                return "The student already has a teacher";
            }
            return null;
        }

        // FriendResponseRequest keys 0 user id, 1 type, 2 accept: the request goes; accepted, both
        // players get the relation.
        [Cmd(124)]
        void AnswerFriend(GameConnection c, Req req) {
            string userId = req.Data.getString(FriendResponseRequest._FRIEND_ID);
            int type = req.Data.getInt(FriendResponseRequest._FRIEND_TYPE);
            bool accept = req.Data.getBoolean(FriendResponseRequest._IS_ACCEPT);
            var change = new JsonObject();
            lock (world.Lock) {
                var me = c.Account;
                var comm = SocialPart(me.Role, "PROP_COMMUNICATION");
                var requests = SocialMap(comm, "_REQUESTS");
                var other = world.FindUserId(userId);
                if (requests[userId] == null || other == null || other.Role == null) {
                    Fail(c, req, ErrorMsg.REQUEST_IS_NOT_EXIST, "The request does not exist");
                    return;
                }
                // The request was sent by the other player: a type 2 asks me to be the teacher, a type 3 to be the student.
                if (accept) {
                    string refusal = Refusal(other, me, type, out int status);
                    if (refusal != null) {
                        Fail(c, req, status, refusal);
                        return;
                    }
                    if (type == FriendFriend) {
                        SocialMap(SocialPart(other.Role, "PROP_COMMUNICATION"), "_FRIENDS")[me.UserId] = Member(me, FriendFriend);
                        change["_FRIENDS"] = new JsonObject { [userId] = Member(other, FriendFriend) };
                    } else {
                        Account teacher = type == FriendTeacher ? me : other, student = type == FriendTeacher ? other : me;
                        SocialPart(student.Role, "PROP_COMMUNICATION")["_TEACHER"] = Member(teacher, FriendTeacher);
                        SocialMap(SocialPart(teacher.Role, "PROP_COMMUNICATION"), "_STUDENTS")[student.UserId] = Member(student, FriendStudent);
                        if (student == me) {
                            change["_TEACHER"] = Member(teacher, FriendTeacher);
                        } else {
                            change["_STUDENTS"] = new JsonObject { [userId] = Member(other, FriendStudent) };
                        }
                    }
                }
                change["_REQUESTS"] = new JsonObject { [userId] = null };
                change["_IS_HAS_REQUEST"] = requests.Any(p => p.Value != null && p.Key != userId);
            }
            ReplySync(c, req, "PROP_COMMUNICATION", change);
            Prune(c.Account);
        }

        // UnFriendRequest keys 0 user id, 1 type (the member's _FRIEND_TYPE): the relation ends on both sides.
        [Cmd(126)]
        void Unfriend(GameConnection c, Req req) {
            string userId = req.Data.getString(UnFriendRequest._FRIEND_ID);
            int type = req.Data.getInt(UnFriendRequest._FRIEND_TYPE);
            var change = new JsonObject();
            lock (world.Lock) {
                var me = c.Account;
                var other = world.FindUserId(userId);
                var comm = SocialPart(me.Role, "PROP_COMMUNICATION");
                if (type == FriendFriend) {
                    if (other == null || SocialMap(comm, "_FRIENDS")[userId] == null) {
                        Fail(c, req, ErrorMsg.REQUEST_IS_NOT_EXIST, "This player is not your friend");
                        return;
                    }
                    SocialMap(SocialPart(other.Role, "PROP_COMMUNICATION"), "_FRIENDS").Remove(me.UserId);
                    change["_FRIENDS"] = new JsonObject { [userId] = null };
                } else if (type == FriendTeacher) {
                    if (other == null || TeacherOf(me) != other) {
                        Fail(c, req, ErrorMsg.REQUEST_IS_NOT_EXIST, "This player is not your teacher");
                        return;
                    }
                    SocialMap(SocialPart(other.Role, "PROP_COMMUNICATION"), "_STUDENTS").Remove(me.UserId);
                    change["_TEACHER"] = NoMember();
                } else {
                    if (other == null || SocialMap(comm, "_STUDENTS")[userId] == null) {
                        Fail(c, req, ErrorMsg.STUDENT_NOT_EXIST, "This player is not your student");
                        return;
                    }
                    SocialPart(other.Role, "PROP_COMMUNICATION")["_TEACHER"] = NoMember();
                    change["_STUDENTS"] = new JsonObject { [userId] = null };
                }
            }
            ReplySync(c, req, "PROP_COMMUNICATION", change);
            Prune(c.Account);
        }

        // GiftToStudentRequest keys 0 student user id, 1 gift (TeacherGiftInfo id): the teacher pays the
        // gift's resource, the student gets it; one gift a student a day.
        [Cmd(129)]
        void GiftToStudent(GameConnection c, Req req) {
            string userId = req.Data.getString(GiftToStudentRequest.STUDENT);
            int giftId = req.Data.getInt(GiftToStudentRequest.GIFT_ID);
            var changes = new Dictionary<string, JsonObject>();
            lock (world.Lock) {
                var me = c.Account;
                var students = SocialMap(SocialPart(me.Role, "PROP_COMMUNICATION"), "_STUDENTS");
                var entry = students[userId] as JsonObject;
                var student = world.FindUserId(userId);
                if (entry == null || student == null || student.Role == null) {
                    Fail(c, req, ErrorMsg.STUDENT_NOT_EXIST, "This player is not your student");
                    return;
                }
                TeacherGiftInfo gift;
                if (!Design<TeacherGiftInfo>().TryGetValue(giftId, out gift)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Unknown gift " + giftId);
                    return;
                }
                if (entry["_CAN_SENT_TEACHER_GIFT_AT"] != null && Lng(entry["_CAN_SENT_TEACHER_GIFT_AT"]) > Now()) {
                    Fail(c, req, ErrorMsg.TEACHER_GIFT_SENT, "You already sent this student a gift today");
                    return;
                }
                string field = ResourceField(gift.ResType);
                var game = SocialPart(me.Role, "PROP_GAME");
                long have = game[field] == null ? 0 : Lng(game[field]);
                if (have < gift.ResValue) {
                    Fail(c, req, gift.ResType == ResourceType.RES_GOLD ? ErrorMsg.NOT_ENOUGH_GOLD : gift.ResType == ResourceType.RES_FOOD ? ErrorMsg.NOT_ENOUGH_FOOD : ErrorMsg.NOT_ENOUGH_TURN,
                        "Not enough resources for this gift");
                    return;
                }
                Change(changes, "PROP_GAME")[field] = have - gift.ResValue;
                var received = new Dictionary<string, JsonObject>();
                Grant(student.Role, received, gift.ResType, gift.ResValue);
                World.Merge(student.Role["PROP_GAME"].AsObject(), received["PROP_GAME"]);
                long cash = entry["_FRIEND_CASH"] == null ? 0 : Lng(entry["_FRIEND_CASH"]);
                Change(changes, "PROP_COMMUNICATION")["_STUDENTS"] = new JsonObject {
                    [userId] = new JsonObject { ["_FRIEND_CASH"] = cash + gift.ResValue, ["_CAN_SENT_TEACHER_GIFT_AT"] = Now() + GiftDelay },
                };
            }
            host.Log(string.Format("game -> gift {0} from {1} to student {2}", giftId, c.Account.UserId, userId));
            ReplySyncAll(c, req, changes);
        }

        static int Level(Account account) {
            var game = account.Role["PROP_GAME"];
            return game == null || game["PROP_LEVEL"] == null ? 0 : (int)Lng(game["PROP_LEVEL"]);
        }

        Account TeacherOf(Account account) {
            var teacher = SocialPart(account.Role, "PROP_COMMUNICATION")["_TEACHER"] as JsonObject;
            string id = teacher == null || teacher["_USER_ID"] == null ? null : (string)teacher["_USER_ID"];
            return string.IsNullOrEmpty(id) ? null : world.FindUserId(id);
        }

        /// <summary>The player as a friend, teacher or student (GuildMember fields); status 0 is online.</summary>
        static JsonObject Member(Account account, int type) {
            var index = account.Role["PROP_INDEX"];
            var heroes = account.Role["PROP_HEROES"];
            return new JsonObject {
                ["_ID"] = int.Parse(account.UserId),
                ["_USER_ID"] = account.UserId,
                ["_USER_NAME"] = account.RoleName,
                ["_WARLORD"] = heroes == null || heroes["_WARLORD"] == null ? 0 : (int)heroes["_WARLORD"],
                ["_GLORY"] = index["_GLORY"] == null ? 0 : Lng(index["_GLORY"]),
                ["_STATUS"] = account.Session != null ? 0 : Now() - 3600,
                ["_FRIEND_TYPE"] = type,
                ["_FRIEND_CASH"] = 0,
                ["_CAN_SENT_TEACHER_GIFT_AT"] = 0,
            };
        }

        // An empty teacher slot (GuildMember id 0).
        static JsonObject NoMember() {
            return new JsonObject { ["_ID"] = 0, ["_USER_ID"] = "", ["_USER_NAME"] = "", ["_FRIEND_TYPE"] = 0 };
        }

        // ---- helpers ----

        /// <summary>
        /// Drops the entries a sync took away (null, sent as REMOVE) from the role's mail and
        /// social maps, once they are synced.
        /// </summary>
        void Prune(Account account) {
            lock (world.Lock) {
                foreach (var map in new[] { account.Role["PROP_INBOX"]?["_INBOX"], account.Role["PROP_MSG"]?["_INBOX"],
                    account.Role["PROP_COMMUNICATION"]?["_FRIENDS"], account.Role["PROP_COMMUNICATION"]?["_STUDENTS"],
                    account.Role["PROP_COMMUNICATION"]?["_REQUESTS"] }.OfType<JsonObject>()) {
                    foreach (string key in map.Where(p => p.Value == null).Select(p => p.Key).ToList()) {
                        map.Remove(key);
                    }
                }
            }
        }

        static JsonObject SocialPart(JsonObject role, string property) {
            var part = role[property] as JsonObject;
            if (part == null) {
                part = new JsonObject();
                role[property] = part;
            }
            return part;
        }

        static JsonObject SocialMap(JsonObject part, string key) {
            var map = part[key] as JsonObject;
            if (map == null) {
                map = new JsonObject();
                part[key] = map;
            }
            return map;
        }

        static JsonObject Change(Dictionary<string, JsonObject> changes, string property) {
            JsonObject change;
            if (!changes.TryGetValue(property, out change)) {
                change = new JsonObject();
                changes[property] = change;
            }
            return change;
        }

        // A number of the state ("$now…" for a time relative to now).
        static long Lng(JsonNode node) {
            if (node.GetValueKind() == System.Text.Json.JsonValueKind.String) return ModelWriter.Now((string)node);
            if (node.GetValueKind() != System.Text.Json.JsonValueKind.Number) return node.GetValue<bool>() ? 1 : 0;
            return (long)double.Parse(node.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Like ReplySync, for changes to several top-level parts of the role.</summary>
        void ReplySyncAll(GameConnection c, Req req, Dictionary<string, JsonObject> changes) {
            var blocks = new List<Body>();
            lock (world.Lock) {
                foreach (var pair in changes) {
                    World.Merge(SocialPart(c.Account.Role, pair.Key), pair.Value);
                    blocks.AddRange(ModelWriter.SyncBlocks(pair.Key, pair.Value));
                }
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }
    }
}
