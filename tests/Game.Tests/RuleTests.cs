/*
 * Checks game rules directly against DataHelper and MsgDecode, with no session: the equipment sort
 * order, the seal upgrade gold cost, the hero level lookup and 64-bit ZigZag decoding. Tests that
 * need table rows first replace the static mapInfo dictionaries, so each test holds exactly the
 * rows its assertions count on.
 */
using System;
using System.Collections.Generic;
using Xunit;

// Rules of the game's own code that were mended in place (comparers, formulas, decoders).
public class RuleTests {
    /// <summary>
    /// Builds an equipment from a raw array of Equipment.COUNT ints, the form Sync takes; every
    /// field except type and quality stays 0.
    /// </summary>
    static Equipment Equip(int itemType, int quality) {
        int[] v = new int[Equipment.COUNT];
        v[Equipment._ITEM_TYPE] = itemType;
        v[Equipment._QUALITY] = quality;
        var e = new Equipment();
        e.Sync(v);
        return e;
    }

    [Fact]
    public void EquipmentSortPutsEmptiesFirstAndKeepsTheComparerContract() {
        ClothesInfo.mapInfo = new Dictionary<int, ClothesInfo> {
            { 1, new ClothesInfo { id = 1, Name = "A", Type = ClothesInfo.HELMET, Strength = 5, Intelligence = 5, Agility = 5, Soldiers = 5, Kind = 1 } },
        };
        var rnd = new Random(7);
        for (int round = 0; round < 20; round++) {
            var list = new List<Equipment>();
            for (int i = 0; i < 200; i++) {
                // Seed 7 makes every round repeatable. About half the items are empty and
                // qualities 1 to 5 repeat often, so the sort meets many equal pairs.
                list.Add(rnd.Next(2) == 0 ? new Equipment() : Equip(1, 1 + rnd.Next(5)));
            }
            int empties = list.FindAll(e => e.IsEmpty).Count;
            DataHelper.SortEquipmentsByAttribute(list, DataHelper.EQUIP_FILTER_ATT_DEFAULT);
            for (int i = 0; i < list.Count; i++) {
                Assert.Equal(i < empties, list[i].IsEmpty);
            }
            for (int i = empties + 1; i < list.Count; i++) {
                Assert.True(list[i - 1].Quality >= list[i].Quality);
            }
        }
    }

    [Fact]
    public void SealUpgradeGoldDoesNotOverflowForLargeExp() {
        var client = new ClientModel();
        // 3,000,000 exp at 900 gold each is 2,700,000,000, which is above int.MaxValue
        // (2,147,483,647), so the cost must be computed in long.
        Assert.Equal(2700000000L, DataHelper.CostGoldUpgradeSeal(3000000, client));
        Assert.Equal(900L, DataHelper.CostGoldUpgradeSeal(1, client));
    }

    [Fact]
    public void HeroLevelFromExpPutsAThresholdInTheHigherLevel() {
        HeroExpInfo.mapInfo = new Dictionary<int, HeroExpInfo>();
        for (int level = 1; level <= DataHelper.HERO_LEVEL_MAX; level++) {
            HeroExpInfo.mapInfo[level] = new HeroExpInfo { id = level, Exp = (level - 1) * 100 };
        }
        Assert.Equal(1, DataHelper.HeroLevelFromExp(0));
        Assert.Equal(1, DataHelper.HeroLevelFromExp(99));
        Assert.Equal(2, DataHelper.HeroLevelFromExp(100));
        // Level n starts at (n-1)*100 exp, so 450 lies between level 5 (400) and level 6 (500) and
        // gives 5.
        Assert.Equal(5, DataHelper.HeroLevelFromExp(450));
        Assert.Equal(DataHelper.HERO_LEVEL_MAX - 1, DataHelper.HeroLevelFromExp((DataHelper.HERO_LEVEL_MAX - 1) * 100 - 1));
        Assert.Equal(DataHelper.HERO_LEVEL_MAX, DataHelper.HeroLevelFromExp((DataHelper.HERO_LEVEL_MAX - 1) * 100));
    }

    [Fact]
    public void ZigZag64DecodesTheWholeRange() {
        foreach (long v in new long[] { 0, 1, -1, 2, -3, long.MaxValue, long.MinValue, (1L << 62), -(1L << 62) - 1 }) {
            long encoded = (v << 1) ^ (v >> 63);
            Assert.Equal(v, MsgDecode.decodeZigZag64(encoded));
        }
        // 5 is binary 101. Shifting right gives 2, the low bit 1 flips every bit, and 2 ^ -1 is
        // -3.
        Assert.Equal(-3L, MsgDecode.decodeZigZag64(5));
    }
}
