// Stand-in for the game server: the account requests of the system menu (reset, bind e-mail or Facebook, rename, gift code).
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
        readonly Dictionary<Account, HashSet<string>> usedGiftCodes = new Dictionary<Account, HashSet<string>>();
        JsonObject giftCodes;

        // ResetAccountRequest keys 0 confirmation text (the role's name), 1 cash (the reset price).
        [Cmd(35)]
        void ResetAccount(GameConnection c, Req req) {
            string confirm = req.Data.getString(0);
            int cash = req.Data.getInt(1);
            RoleChange(c, req, (role, blocks, body) => {
                var account = c.Account;
                if (!string.Equals(confirm, account.RoleName, StringComparison.OrdinalIgnoreCase)) return "Type your role name to confirm the reset";
                int price = Price(role, PurchaseItems.RESET_ACCOUNT);
                if (cash != price) return string.Format("The price is {0}, not {1}", price, cash);
                if (Number(role["PROP_GAME"]["PROP_CASH"]) < price) return "Not enough cash";
                host.Log(string.Format("game -> role {0} of user {1} reset", account.RoleName, account.UserId));
                account.Role = null;
                return null;
            });
        }

        // GetEmailRegisterRewardRequest keys 0 account, 1 password (when no e-mail is bound yet), 2 has e-mail.
        [Cmd(40)]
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
        [Cmd(39)]
        void BindFacebook(GameConnection c, Req req) {
            string fbId = req.Data.getString(0), token = req.Data.getString(1);
            BindForReward(c, req, "PROP_HAS_FACEBOOK", "PROP_CAN_RECEIVE_FACEBOOK_REWARD", CommomGiftId.Register_facebook, account => {
                if (string.IsNullOrEmpty(fbId) || string.IsNullOrEmpty(token)) return "No Facebook account";
                if (world.Accounts.Any(a => a.Facebook == fbId)) return "This Facebook account is bound to another role";
                account.Facebook = fbId;
                return null;
            });
        }

        /// <summary>
        /// Binds (bind answers null, or the error) when the role has nothing bound yet, or takes a reward still
        /// due; marks the role and gives the reward of giftId, synced back.
        /// </summary>
        void BindForReward(GameConnection c, Req req, string hasField, string canReceiveField, int giftId, Func<Account, string> bind) {
            bool has = req.Data.getBoolean(2);
            RoleChange(c, req, (role, blocks, body) => {
                var game = role["PROP_GAME"].AsObject();
                if ((bool)game[hasField] != has) return "The account has changed, please try again";
                if (has && !(bool)game[canReceiveField]) return "The reward was already received";
                if (!has) {
                    string error = bind(c.Account);
                    if (error != null) return error;
                }
                var change = new JsonObject { [hasField] = true, [canReceiveField] = false };
                var items = new JsonObject();
                Give(role, Gift(Design<CommomGiftInfo>()[giftId].Gift, 1), change, items);
                blocks.AddRange(Change(role, "PROP_GAME", change));
                if (items.Count > 0) blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                return null;
            });
        }

        // RenameRequest key 0 the new name; one rename card is used.
        [Cmd(231)]
        void Rename(GameConnection c, Req req) {
            string name = req.Data.getString(0);
            lock (world.Lock) {
                if (!string.IsNullOrEmpty(name) && world.RoleNameTaken(name)) {
                    Fail(c, req, ErrorMsg.USER_NAME_ALREADY_EXIST, "This name is already taken");
                    return;
                }
            }
            RoleChange(c, req, (role, blocks, body) => {
                if (string.IsNullOrEmpty(name)) return "The name must not be empty";
                int card = RenameCardId();
                int cards = ItemCount(role, card);
                if (cards < 1) return "You need a rename card";
                blocks.AddRange(Change(role, "PROP_INDEX", new JsonObject { ["_USER_NAME"] = name }));
                blocks.AddRange(ItemChange(role, card, cards - 1));
                host.Log(string.Format("game -> role of user {0} renamed {1}", c.Account.UserId, name));
                return null;
            });
        }

        // GiftCodeApplyRequest key HASH the code (upper case); the answer's key 0 is the reward, a GiftPack.
        [Cmd(79)]
        void ApplyGiftCode(GameConnection c, Req req) {
            string code = req.Data.getString((int)GiftCodeApplyRequest.BSK.HASH);
            RoleChange(c, req, (role, blocks, body) => {
                if (giftCodes == null) {
                    var root = JsonNode.Parse(File.ReadAllText(host.StatePath ?? Path.Combine(AppContext.BaseDirectory, "state.json")));
                    giftCodes = root["giftCodes"] == null ? new JsonObject() : root["giftCodes"].DeepClone().AsObject();
                }
                var gift = string.IsNullOrEmpty(code) ? null : giftCodes[code] as JsonObject;
                if (gift == null) return "This gift code does not exist";
                HashSet<string> used;
                if (!usedGiftCodes.TryGetValue(c.Account, out used)) usedGiftCodes[c.Account] = used = new HashSet<string>();
                if (!used.Add(code)) return "This gift code was already used";
                var game = new JsonObject();
                var items = new JsonObject();
                Give(role, gift, game, items);
                blocks.AddRange(Change(role, "PROP_GAME", game));
                if (items.Count > 0) blocks.AddRange(Change(role, "PROP_INVENTORY", new JsonObject { ["_ITEMS"] = items }));
                body.Child(GiftCodeAppleResponse._REWARD_PACK, ModelWriter.Encode(typeof(GiftPack), gift));
                return null;
            });
        }

        /// <summary>The item that is used as a rename card (ItemInfo.UseHandler is Item_Rename_Card).</summary>
        static int RenameCardId() {
            return Design<ItemInfo>().Values.First(i => i.UseHandler == ItemUserHandlerId.Item_Rename_Card).id;
        }
    }
}
