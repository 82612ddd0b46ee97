// Stand-in for the game server: a hero's skills and tactics (skill exp, tactics learnt, swapped, destroyed).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// A hero's _KY_NANG is [skill, exp, level, total level]: the level is the last SkillOfHeroExpInfo
    /// row (up to 5, the client's top) that the exp reaches. _CHIEN_PHAP and _MUU_LUOC hold three
    /// tactic slots each (0 empty); slot 0 is the one the hero uses first.
    /// </summary>
    public partial class GameService {
        const int SkillLevelTop = 5;
        // The tactic books of the client's LearnBinhPhap: 26-37 teach a ChienPhap, 38-49 a MuuLuoc.
        const int ChienPhapBookFirst = 26, MuuLuocBookFirst = 38, MuuLuocBookLast = 49;
        static readonly string[] TacticPacks = { "_CHIEN_PHAP", "_MUU_LUOC" };

        static int[] Tactics(JsonObject hero, string pack) {
            var slots = new int[3];
            var have = hero[pack] as JsonArray;
            for (int i = 0; have != null && i < Math.Min(3, have.Count); i++) slots[i] = (int)Number(have[i]);
            return slots;
        }

        static JsonArray IntArray(int[] values) {
            return new JsonArray(values.Select(x => (JsonNode)x).ToArray());
        }

        /// <summary>The hero's skill exp and level (its total level as much higher) after gaining exp; null at the top level.</summary>
        static List<Body> GainSkillExp(JsonObject role, int heroId, int gain) {
            var skill = HeroOf(role, heroId)["_KY_NANG"].AsArray().Select(x => (int)Number(x)).ToArray();
            if (skill.Length < 4 || skill[2] >= SkillLevelTop) return null;
            skill[1] = Math.Min(skill[1] + gain, Design<SkillOfHeroExpInfo>()[SkillLevelTop].Exp);
            int level = skill[2];
            while (level < SkillLevelTop && skill[1] >= Design<SkillOfHeroExpInfo>()[level + 1].Exp) level++;
            skill[3] += level - skill[2];
            skill[2] = level;
            return HeroChange(role, heroId, new JsonObject { ["_KY_NANG"] = IntArray(skill) });
        }

        /// <summary>A skill or tactic item used on the hero onHero[0] (slot onHero[1]): its changes, or null when the item is not one or cannot be used so.</summary>
        static IEnumerable<Body> UseSkillItem(JsonObject role, int item, int count, int[] onHero) {
            var info = (ItemInfo)DesignRow(typeof(ItemInfo), item);
            var hero = HeroOf(role, onHero[0]);
            if (info == null || hero == null || info.Params == null) return null;
            if (info.UseHandler == ItemUserHandlerId.ItemGainHeroSkillExp) return GainSkillExp(role, onHero[0], info.Params[0] * count);
            if (item < ChienPhapBookFirst || item > MuuLuocBookLast || onHero.Length < 2) return null;
            string pack = TacticPacks[item < MuuLuocBookFirst ? 0 : 1];
            int[] slots = Tactics(hero, pack);
            int slot = onHero[1], tactic = info.Params[0];
            if (slot < 0 || slot > 2 || slots[slot] > 0 || slots.Contains(tactic)) return null;
            slots[slot] = tactic;
            return HeroChange(role, onHero[0], new JsonObject { [pack] = IntArray(slots) });
        }

        /// <summary>
        /// Finds the hero's tactic and lets change rearrange its pack's slots (given the tactic's slot);
        /// the hero's new pack.
        /// </summary>
        void TacticChange(GameConnection c, Req req, int heroId, int tactic, Func<int[], int, string> change) {
            RoleChange(c, req, (role, blocks, body) => {
                var hero = HeroOf(role, heroId);
                if (hero == null) return "No such hero";
                foreach (string pack in TacticPacks) {
                    int[] slots = Tactics(hero, pack);
                    int slot = Array.IndexOf(slots, tactic);
                    if (tactic <= 0 || slot < 0) continue;
                    string error = change(slots, slot);
                    if (error != null) return error;
                    blocks.AddRange(HeroChange(role, heroId, new JsonObject { [pack] = IntArray(slots) }));
                    return null;
                }
                return "The hero has no tactic " + tactic;
            });
        }

        // DestroyBinhPhapRequest keys 0 hero, 1 tactic: the tactic's slot is emptied.
        [Cmd(75)]
        void DestroyBinhPhap(GameConnection c, Req req) {
            TacticChange(c, req, req.Data.getInt(DestroyBinhPhapRequest._HERO), req.Data.getInt(DestroyBinhPhapRequest._BINH_PHAP), (slots, slot) => {
                slots[slot] = 0;
                return null;
            });
        }

        // SwapBinhPhapRequest keys 0 hero, 1 tactic: the tactic takes slot 0, the tactic there its slot.
        [Cmd(83)]
        void SwapBinhPhap(GameConnection c, Req req) {
            TacticChange(c, req, req.Data.getInt(SwapBinhPhapRequest._HERO), req.Data.getInt(SwapBinhPhapRequest._BINH_PHAP), (slots, slot) => {
                if (slot == 0) return "The tactic is first already";
                (slots[0], slots[slot]) = (slots[slot], slots[0]);
                return null;
            });
        }
    }
}
