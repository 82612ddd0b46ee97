// Stand-in for the game server: the account requests of the system menu (reset, bind e-mail or Facebook, rename, gift code) and the client-version check at login.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// The account jobs. Binding an e-mail or Facebook marks the role (PROP_HAS_EMAIL, PROP_HAS_FACEBOOK)
    /// and gives the CommomGiftInfo reward of that kind (2 e-mail, 1 Facebook) once; a reset drops the role,
    /// so the next login creates one; a rename takes a rename card (the item whose use handler is
    /// Item_Rename_Card) and a free name; a gift code is one of the state file's "giftCodes" (code to
    /// GiftPack fields), once an account.
    /// </summary>
    public partial class GameService {
        /// <summary>Clients older than this version ("major.minor.build") are told to update at login; null: none.</summary>
        public string MinClientVersion;

        readonly Dictionary<string, Account> facebookUsers = new Dictionary<string, Account>();
        readonly Dictionary<Account, HashSet<string>> usedGiftCodes = new Dictionary<Account, HashSet<string>>();
        JsonObject giftCodes;

        // LoginRequest key 8 is the client version: an outdated client gets the update status with the
        // disconnect flag, which makes it require an update; any other login goes on as usual.
        [Cmd(Command.LOGIN)]
        void LoginWithVersion(GameConnection c, Req req) {
            string version = req.Data.getString(LoginRequest.VERSION);
            if (MinClientVersion != null && version != null && Version.Parse(version) < Version.Parse(MinClientVersion)) {
                host.Log(string.Format("game -> {0} status {1}: client {2} is older than {3}", req.Cmd, Command.VersionOutdated, version, MinClientVersion));
                c.Send(new Body()
                    .Long(NetMessage.PROP_HEADER_ID, req.Id)
                    .Int(NetMessage.PROP_HEADER_CMD, req.Cmd)
                    .Int(NetMessage.PROP_HEADER_STATUS, Command.VersionOutdated)
                    .Bool(NetMessage.PROP_HEADER_IS_DISCONNECT, true)
                    .Str(NetMessage.PROP_HEADER_IS_ERR_TEXT, "Please update the game to " + MinClientVersion));
                return;
            }
            Login(c, req);
        }

        // ResetAccountRequest keys 0 confirmation text (the role's name), 1 cash (the reset price).
        [Cmd(Command.RESET_ACCOUNT)]
        void ResetAccount(GameConnection c, Req req) {
            string confirm = req.Data.getString(0);
            int cash = req.Data.getInt(1);
            var account = c.Account;
            lock (world.Lock) {
                if (account == null || account.Role == null) {
                    Fail(c, req, ErrorMsg.WRONG_SESSION, "Not logged in");
                    return;
                }
                if (!string.Equals(confirm, account.RoleName, StringComparison.OrdinalIgnoreCase)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Type your role name to confirm the reset");
                    return;
                }
                int price = AccountPrice(account.Role, PurchaseItems.RESET_ACCOUNT);
                if (cash != price) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, string.Format("The price is {0}, not {1}", price, cash));
                    return;
                }
                if (AccountNumber(account.Role["PROP_GAME"]["PROP_CASH"]) < price) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "Not enough cash");
                    return;
                }
                host.Log(string.Format("game -> role {0} of user {1} reset", account.RoleName, account.UserId));
                account.Role = null;
            }
            c.Send(Wire.Reply(req));
        }

        // GetEmailRegisterRewardRequest keys 0 account, 1 password (when no e-mail is bound yet), 2 has e-mail.
        [Cmd(Command.GET_EMAIL_REGISTER_REWARD)]
        void BindEmail(GameConnection c, Req req) {
            string user = req.Data.getString(0), password = req.Data.getString(1);
            BindForReward(c, req, "PROP_HAS_EMAIL", "PROP_CAN_RECEIVE_EMAIL_REWARD", CommomGiftId.Register_email, account => {
                if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password)) return "Account and password must not be empty";
                if (world.FindUser(user) != null) return "Account already exists";
                account.User = user;
                account.Password = password;
                return null;
            });
        }

        // GetFBRegisterRewardRequest keys 0 Facebook user id, 1 token (when no Facebook is bound yet), 2 has Facebook.
        [Cmd(Command.GET_FACEBOOK_REGISTER_REWARD)]
        void BindFacebook(GameConnection c, Req req) {
            string fbId = req.Data.getString(0), token = req.Data.getString(1);
            BindForReward(c, req, "PROP_HAS_FACEBOOK", "PROP_CAN_RECEIVE_FACEBOOK_REWARD", CommomGiftId.Register_facebook, account => {
                if (string.IsNullOrEmpty(fbId) || string.IsNullOrEmpty(token)) return "No Facebook account";
                if (facebookUsers.ContainsKey(fbId)) return "This Facebook account is bound to another role";
                facebookUsers[fbId] = account;
                return null;
            });
        }

        /// <summary>
        /// Binds (bind answers null, or the error) when the role has nothing bound yet, or takes a reward still
        /// due; marks the role and gives the reward of giftId, synced back.
        /// </summary>
        void BindForReward(GameConnection c, Req req, string hasField, string canReceiveField, int giftId, Func<Account, string> bind) {
            bool has = req.Data.getBoolean(2);
            var account = c.Account;
            List<Body> blocks;
            lock (world.Lock) {
                if (account == null || account.Role == null) {
                    Fail(c, req, ErrorMsg.WRONG_SESSION, "Not logged in");
                    return;
                }
                var game = account.Role["PROP_GAME"].AsObject();
                if ((bool)game[hasField] != has) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The account has changed, please try again");
                    return;
                }
                if (has && !(bool)game[canReceiveField]) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "The reward was already received");
                    return;
                }
                if (!has) {
                    string error = bind(account);
                    if (error != null) {
                        Fail(c, req, ErrorMsg.INVALID_REQUEST, error);
                        return;
                    }
                }
                var change = new JsonObject { [hasField] = true, [canReceiveField] = false };
                var items = new JsonObject();
                AccountGive(account.Role, CommonGift(giftId), change, items);
                blocks = AccountChange(account.Role, "PROP_GAME", change);
                if (items.Count > 0) blocks.AddRange(AccountChange(account.Role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
            }
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // RenameRequest key 0 the new name; one rename card is used.
        [Cmd(Command.RENAME)]
        void Rename(GameConnection c, Req req) {
            string name = req.Data.getString(0);
            var account = c.Account;
            List<Body> blocks;
            lock (world.Lock) {
                if (account == null || account.Role == null) {
                    Fail(c, req, ErrorMsg.WRONG_SESSION, "Not logged in");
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
                var items = account.Role["PROP_INVENTORY"]["_ITEMS"] as JsonObject;
                string card = RenameCardId().ToString();
                long cards = items != null && items.ContainsKey(card) ? AccountNumber(items[card]) : 0;
                if (cards < 1) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "You need a rename card");
                    return;
                }
                blocks = AccountChange(account.Role, "PROP_INDEX", new JsonObject { ["_USER_NAME"] = name });
                blocks.AddRange(AccountChange(account.Role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = new JsonObject { [card] = cards - 1 } }));
            }
            host.Log(string.Format("game -> role of user {0} renamed {1}", account.UserId, name));
            c.Send(Wire.Reply(req).Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        // GiftCodeApplyRequest key HASH the code (upper case); the answer's key 0 is the reward, a GiftPack.
        [Cmd(Command.APPLY_GIFT_CODE)]
        void ApplyGiftCode(GameConnection c, Req req) {
            string code = req.Data.getString((int)GiftCodeApplyRequest.BSK.HASH);
            var account = c.Account;
            JsonObject gift;
            List<Body> blocks;
            lock (world.Lock) {
                if (account == null || account.Role == null) {
                    Fail(c, req, ErrorMsg.WRONG_SESSION, "Not logged in");
                    return;
                }
                if (giftCodes == null) {
                    var root = JsonNode.Parse(File.ReadAllText(host.StatePath ?? Path.Combine(AppContext.BaseDirectory, "state.json")));
                    giftCodes = root["giftCodes"] == null ? new JsonObject() : root["giftCodes"].DeepClone().AsObject();
                }
                gift = string.IsNullOrEmpty(code) ? null : giftCodes[code] as JsonObject;
                if (gift == null) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This gift code does not exist");
                    return;
                }
                HashSet<string> used;
                if (!usedGiftCodes.TryGetValue(account, out used)) usedGiftCodes[account] = used = new HashSet<string>();
                if (!used.Add(code)) {
                    Fail(c, req, ErrorMsg.INVALID_REQUEST, "This gift code was already used");
                    return;
                }
                var game = new JsonObject();
                var items = new JsonObject();
                AccountGive(account.Role, gift, game, items);
                blocks = AccountChange(account.Role, "PROP_GAME", game);
                if (items.Count > 0) blocks.AddRange(AccountChange(account.Role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
            }
            c.Send(Wire.Reply(req)
                .Child(GiftCodeAppleResponse._REWARD_PACK, ModelWriter.Encode(typeof(GiftPack), gift))
                .Children(NetMessage.PROP_HEADER_SYNC_DATA, blocks));
        }

        static readonly Dictionary<int, string> AccountResourceFields = new Dictionary<int, string> {
            { ResourceType.RES_TURN, "PROP_TURN" }, { ResourceType.RES_FOOD, "PROP_FOOD" }, { ResourceType.RES_GOLD, "PROP_GOLD" },
            { ResourceType.RES_CASH, "PROP_CASH" }, { ResourceType.RES_NHIET_HUYET, "PROP_NHIET_HUYET" }, { ResourceType.RES_GLORY, "PROP_GLORY" } };

        /// <summary>Adds a gift's resources (those kept in PROP_GAME) to the game change and its items to the item change.</summary>
        static void AccountGive(JsonObject role, JsonObject gift, JsonObject game, JsonObject items) {
            var resources = gift["_RESOURCES"] as JsonObject;
            if (resources != null) {
                foreach (var r in resources) {
                    string field;
                    if (!AccountResourceFields.TryGetValue((int)AccountNumber(r.Value[0]), out field)) continue;
                    long now = AccountNumber(game.ContainsKey(field) ? game[field] : role["PROP_GAME"][field]);
                    game[field] = now + AccountNumber(r.Value[1]);
                }
            }
            var gotItems = gift["_ITEMS"] as JsonObject;
            if (gotItems != null) {
                var have = role["PROP_INVENTORY"]["_ITEMS"] as JsonObject;
                foreach (var it in gotItems) {
                    string id = AccountNumber(it.Value[0]).ToString();
                    long now = items.ContainsKey(id) ? AccountNumber(items[id]) : have != null && have.ContainsKey(id) ? AccountNumber(have[id]) : 0;
                    items[id] = now + AccountNumber(it.Value[1]);
                }
            }
        }

        /// <summary>The GiftPack fields of a CommomGiftInfo row: its rows [type, id, amount], 1 a resource, 2 an item.</summary>
        static JsonObject CommonGift(int id) {
            var gift = new JsonObject();
            foreach (int[] row in Design<CommomGiftInfo>()[id].Gift) {
                string part = row[0] == 1 ? "_RESOURCES" : row[0] == 2 ? "_ITEMS" : null;
                if (part == null) continue;
                var into = gift[part] as JsonObject;
                if (into == null) gift[part] = into = new JsonObject();
                into[(into.Count + 1).ToString()] = new JsonArray(row[1], row[2], 0);
            }
            return gift;
        }

        /// <summary>The item that is used as a rename card (ItemInfo.UseHandler is Item_Rename_Card).</summary>
        static int RenameCardId() {
            return Design<ItemInfo>().Values.First(i => i.UseHandler == ItemUserHandlerId.Item_Rename_Card).id;
        }

        static int AccountPrice(JsonObject role, int id) {
            var prices = role["PROP_PRICES"] == null ? null : role["PROP_PRICES"]["_PRICES"] as JsonObject;
            return prices != null && prices.ContainsKey(id.ToString()) ? (int)AccountNumber(prices[id.ToString()]) : 0;
        }

        /// <summary>Merges a change into one top-level part of the role; the sync blocks of the change.</summary>
        static List<Body> AccountChange(JsonObject role, string property, JsonObject change) {
            if (role[property] == null) role[property] = new JsonObject();
            World.Merge(role[property].AsObject(), change);
            return ModelWriter.SyncBlocks(property, change);
        }

        static long AccountNumber(JsonNode node) {
            if (node == null) return 0;
            string text = node.ToString();
            return text.StartsWith("$now") ? ModelWriter.Now(text) : (long)double.Parse(node.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
