using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs J21 (put on / take off all) and J22 (star, quality, limit break, sockets and gems, break
/// down, special forging), driven as the player does, with the server state's account "smith": hero 2
/// wears the weapon 205 (level 35) and the mount 206; in the inventory the helmet 201 (quality 1, level
/// 10) and the armour 202 (quality 2, level 20), each with socket 1 open, and the helmet 203 and armour
/// 204 (quality 5, level 50; 204 with a hero bonus at forging level 10); 100 star stones (6), 4 socket
/// materials (7), 5 quality materials (50), gems 1 (x2) and 6; for the special forging 10 forging sand
/// (70), 19 forging silver (71), one forging charm (72) and 1,000 cash.
/// </summary>
[Collection("Engine")]
public class EquipmentJobsTests {
    static GameSession Smith() {
        var session = new GameSession();
        session.LogIn("smith", "smith123");
        return session;
    }

    static ClientModel Model {
        get { return GameFlow.Instance.ClientModel; }
    }

    static Equipment Piece(int id) {
        return Model.Inventory.Equipments[id];
    }

    /// <summary>The driver's name ("Cell#k") of the list cell of that index inside the last screen T (the dialog on top).</summary>
    static string CellIn<T>(string cell, int index) {
        var cells = Player.Driver.HierarchyOrder().SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Name == cell).ToList();
        int k = cells.FindLastIndex(c => {
            Transform t = c.transform;
            while (t != null && t.GetComponent(typeof(T)) == null) t = t.parent;
            return t != null && (int)c.GetType().GetProperty("Index").GetValue(c) == index;
        });
        Assert.True(k >= 0, "no " + cell + " " + index + " in " + typeof(T).Name);
        return cell + "#" + k;
    }

    /// <summary>From Home: the inventory, the piece chosen, its view (the break tab or the upgrade tab).</summary>
    static void OpenPiece(GameSession s, int pieceId, bool breakTab = false) {
        s.Open("call HomeUI.ShowInventory", "InventoryUI");
        var field = typeof(InventoryTabEquipment).GetField("selectedEquip", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Contains(Enumerable.Range(0, 10), i => {
            s.Play("call InventoryGridEquipmentUI.ShowSelectedEquip " + CellIn<InventoryTabEquipment>("InventoryCell", i));
            var selected = (Equipment)field.GetValue(UnityEngine.Object.FindObjectsOfType<InventoryTabEquipment>().First());
            return selected != null && selected.Id == pieceId;
        });
        s.Open("call InventoryTabEquipment." + (breakTab ? "ShowBreakItem" : "ShowItemDetail"), "EquipmentViewUI");
    }

    static void BackHome(GameSession s) {
        s.Play("key Escape", "key Escape", "key Escape");
        Assert.True(s.WaitFor(() => !s.Has("InventoryUI")), s.Run("screen"));
    }

    [Fact]
    public void J21_TakeOffAllThenFastPutOnForTwoHeroes() {
        using (var s = Smith()) {
            s.Open("call HomeUI.ShowListHeroes", "HeroListUI");
            // Sorted by power: cell 0 hero 1, cell 1 hero 2.
            s.Open("call HeroListUI.ShowHeroDetail HeroListCell#1", "HeroDetailUI");
            HeroModel two = Model.GetHero(2);
            s.Play("call HeroDetailTabHero.TakeOffEquipments");
            s.WaitUntil(() => two.Weapon.IsEmpty && two.Riding.IsEmpty, "hero 2 takes all off");
            Assert.DoesNotContain("equipName", s.Run("screen"));
            Assert.True(Model.Inventory.Equipments.Dictionary.ContainsKey(205) && Model.Inventory.Equipments.Dictionary.ContainsKey(206));
            // DataHelper.FastHeroEquip: the best of each type (quality first), 205 and 206 back on.
            s.Play("call HeroDetailTabHero.FastEquip");
            s.WaitUntil(() => two.Helmet.Id == 203 && two.Armor.Id == 204 && two.Weapon.Id == 205 && two.Riding.Id == 206, "hero 2 is equipped");
            Assert.Contains("Equipment 4</color>", s.Run("screen"));
            s.Play("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("HeroDetailUI")), s.Run("screen"));

            s.Open("call HeroListUI.ShowHeroDetail HeroListCell#0", "HeroDetailUI");
            s.Play("call HeroDetailTabHero.FastEquip");
            HeroModel one = Model.GetHero(1);
            s.WaitUntil(() => one.Helmet.Id == 201 && one.Armor.Id == 202, "hero 1 is equipped");
            Assert.Contains("Equipment 2</color>\"\n  text equipLevel: \"20\"", s.Run("screen"));
            Assert.DoesNotContain(Model.Inventory.Equipments.Dictionary.Values, e => !e.IsEmpty);
        }
    }

    [Fact]
    public void J22_RaiseTheStarAndTheQualityOfTwoPieces() {
        using (var s = Smith()) {
            // ClothesStarInfo star 1 of kinds 1 and 2: 20 and 80 stones; QualityInfo 2 and 3: 2 and 3 of item 50.
            foreach (var (piece, stones, materials) in new[] { (201, "100</color>/20", "5</color>/2"), (202, "80</color>/80", "3</color>/3") }) {
                OpenPiece(s, piece);
                int quality = Piece(piece).Quality;
                s.Open("call EquipmentDetailUI.ShowUpgradeStar", "EquipmentUpgradeStarUI");
                Assert.Contains(stones, s.Run("screen"));
                s.Play("call EquipmentUpgradeStarUI.Confirm");
                s.WaitUntil(() => Piece(piece).Star == 1, "piece " + piece + " has a star");
                s.Play("key Escape");
                Assert.True(s.WaitFor(() => !s.Has("EquipmentUpgradeStarUI")), s.Run("screen"));
                // The piece is at its quality's top level (QualityInfo.MaxLevel 10, 20).
                s.Open("call EquipmentDetailUI.ShowEnhanceQuality", "EquipmentEnhanceQualityUI");
                Assert.Contains(materials, s.Run("screen"));
                s.Play("call EquipmentEnhanceQualityUI.Confirm");
                s.WaitUntil(() => Piece(piece).Quality == quality + 1, "piece " + piece + " is of the next quality");
                BackHome(s);
            }
            Assert.Equal(0, Model.Inventory.GetItemCount(6));
            Assert.Equal(0, Model.Inventory.GetItemCount(50));
        }
    }

    [Fact]
    public void J22_LimitBreakTwoPiecesAndOneBelowLevel50ShowsTheCodesMessage() {
        using (var s = Smith()) {
            OpenPiece(s, 201);
            s.Play("call EquipmentDetailUI.ShowLimitBreak");
            Assert.True(s.WaitForScreen("MessageUI"), s.Run("screen"));
            Assert.Contains(TextData.getClientText(167), s.Run("screen"));
            Assert.False(s.Has("EquipmentLimitBreakUI"));
            s.Play("key Escape");
            BackHome(s);

            // 203 takes the helmet 201 (exp 10 + 20 + one open socket 10), 204 the armour 202 (70 + 40 + 10);
            // BreakthroughInfo: 40 exp a level above 50.
            foreach (var (piece, top) in new[] { (203, 51), (204, 53) }) {
                OpenPiece(s, piece);
                s.Open("call EquipmentDetailUI.ShowLimitBreak", "EquipmentLimitBreakUI");
                s.Play("call EquipmentLimitBreakUI.ShowSelectedEquip " + CellIn<EquipmentLimitBreakUI>("InventoryCell", 0));
                Assert.Contains("text upgradedLevel: \"<color=#00ff00>" + top + "</color>\"", s.Run("screen"));
                s.Play("call EquipmentLimitBreakUI.Confirm");
                s.WaitUntil(() => DataHelper.EquipmentLevelMax(Piece(piece)) == top, "piece " + piece + " reaches " + top);
                Assert.False(Model.Inventory.Equipments.Dictionary.ContainsKey(piece - 2));
                BackHome(s);
            }
        }
    }

    [Fact]
    public void J22_OpenSocketsPutInAndTakeOutGems() {
        using (var s = Smith()) {
            foreach (var (piece, gem) in new[] { (201, 1), (202, 6) }) {
                OpenPiece(s, piece);
                // Socket 2 is locked: GemSocketInfo 2 needs 2 socket materials.
                s.Open("call EquipmentDetailUI.ShowAttachGem 1", "EquipmentMakeHoleUI");
                Assert.Contains(Model.Inventory.GetItemCount(ItemID.Hole) + "</color>/2", s.Run("screen"));
                s.Play("call EquipmentMakeHoleUI.Confirm");
                s.WaitUntil(() => Piece(piece).Geme2 == 0, "socket 2 of " + piece + " is open");
                s.Open("call EquipmentDetailUI.ShowAttachGem 0", "InventoryGridGemUI");
                // The grid sorts the gems by level, then type: 1, 6. (InventoryGridGemUI#0 is the inventory's gem tab.)
                int cell = gem == 1 ? 0 : 1;
                s.Play("call InventoryGridGemUI#1.SelectGem " + CellIn<InventoryGridGemUI>("InventoryGemCell", cell));
                s.WaitUntil(() => Piece(piece).Geme1 == gem, "gem " + gem + " is in " + piece);
                Assert.Contains("text Value: \"+" + gem + "\"", s.Run("screen"));
                BackHome(s);
            }
            Assert.Equal(0, Model.Inventory.GetItemCount(ItemID.Hole));
            Assert.Equal(1, Model.Inventory.GetGemCount(1));
            Assert.Equal(0, Model.Inventory.GetGemCount(6));

            // The grid of a filled socket starts with the empty place that takes the gem out.
            OpenPiece(s, 201);
            s.Open("call EquipmentDetailUI.ShowAttachGem 0", "InventoryGridGemUI");
            s.Play("call InventoryGridGemUI#1.SelectGem " + CellIn<InventoryGridGemUI>("InventoryGemCell", 0));
            s.WaitUntil(() => Piece(201).Geme1 == 0, "the gem is out of 201");
            Assert.Equal(2, Model.Inventory.GetGemCount(1));
        }
    }

    [Fact]
    public void J22_BreakDownTwoPieces() {
        using (var s = Smith()) {
            long gold = Model.GameModel.Gold;
            OpenPiece(s, 201, true);
            // The picker lists the other pieces without gems, the best first: 203.
            s.Open("call EquipmentBreakUI.OnAddEquip", "InventoryGridBreakUI");
            s.Play("call InventoryGridBreakUI.ShowSelectedEquip " + CellIn<InventoryGridBreakUI>("InventoryCell", 0), "call InventoryGridBreakUI.Confirm");
            Assert.True(s.WaitFor(() => !s.Has("InventoryGridBreakUI")), s.Run("screen"));
            // ClothesLevelInfo 10 and 50, star stones of ClothesStarInfo (5 + 5), QualityInfo 1 and 5 (1 + 5 of item 50).
            string gifts = s.Run("screen");
            Assert.Contains("text giftGold: \"3,000\"", gifts);
            Assert.Contains("text giftHacThach: \"10\"", gifts);
            Assert.Contains("text giftLucThiet: \"6\"", gifts);
            s.Play("call EquipmentBreakUI.Confirm");
            s.WaitUntil(() => !Model.Inventory.Equipments.Dictionary.ContainsKey(201) && !Model.Inventory.Equipments.Dictionary.ContainsKey(203), "201 and 203 are broken");
            Assert.Equal(gold + 3000, Model.GameModel.Gold);
            Assert.Equal(110, Model.Inventory.GetItemCount(6));
            Assert.Equal(11, Model.Inventory.GetItemCount(50));
        }
    }

    /// <summary>Taps Upgrade; a bonus at its top value asks first (EquipmentSpecialUpgradeUI.Upgrade).</summary>
    static void Forge(GameSession s, Equipment piece) {
        s.Play("call EquipmentSpecialUpgradeUI.Upgrade");
        if ((piece.PerEffectVal == 10 && piece.PerEffectId != 4) || (piece.PerEffectVal == 9 && piece.PerEffectId == 4)) {
            Assert.True(s.WaitForScreen("MessageActionUI"), s.Run("screen"));
            s.Play("call MessageActionUI.OnAction 0");
        }
    }

    /// <summary>From Home: hero 2's weapon 205 (level 35, quality 5) in its special forging dialog.</summary>
    static Equipment OpenForging(GameSession s) {
        s.Open("call HomeUI.ShowListHeroes", "HeroListUI");
        s.Open("call HeroListUI.ShowHeroDetail HeroListCell#1", "HeroDetailUI");
        Equipment weapon = Model.GetHero(2).Weapon;
        s.Open("call HeroDetailTabHero.ChangeEquipment 2", "EquipmentViewUI");
        s.Open("call EquipmentDetailUI.ShowSpecialHeroUpgrade", "EquipmentSpecialUpgradeUI");
        return weapon;
    }

    [Fact]
    public void J22_SpecialForgingOfAHerosWeaponKeptRevertedAndLevelledUp() {
        using (var s = Smith()) {
            Equipment weapon = OpenForging(s);
            // The charm (72) pays in place of 19 of item 71; sure success costs price 19 (100).
            Assert.Contains("text materialCost: \"Free: 1\"", s.Run("screen"));
            Assert.Contains("text costCash: \"100\"", s.Run("screen"));
            Forge(s, weapon);
            s.WaitUntil(() => weapon.PerCanRevert && weapon.NextPerHeroId > 0, "a result waits");
            Assert.InRange(weapon.NextPerEffectId, 1, 12);
            Assert.Equal(0, Model.Inventory.GetItemCount(72));
            Assert.Equal(900, Model.GameModel.Cash);
            // The first result can only be kept.
            int hero = weapon.NextPerHeroId, effect = weapon.NextPerEffectId;
            s.Play("call EquipmentSpecialUpgradeUI.ConfirmResult");
            s.WaitUntil(() => !weapon.PerCanRevert && weapon.PerHeroId == hero && weapon.PerEffectId == effect, "the result is kept");
            int value = weapon.PerEffectVal;

            // Keeping the hero and the effect type: prices 19, 16 and 17 (170) and 19 of item 71.
            s.Play("set EquipmentSpecialUpgradeUI.toggleKeepHero on", "set EquipmentSpecialUpgradeUI.toggleKeepAttrType on");
            Assert.Contains("text costCash: \"170\"", s.Run("screen"));
            Assert.Contains(">19</color>\"", s.Run("screen"));
            Forge(s, weapon);
            s.WaitUntil(() => weapon.PerCanRevert, "a second result waits");
            Assert.Equal(hero, weapon.NextPerHeroId);
            Assert.Equal(effect, weapon.NextPerEffectId);
            Assert.Equal(730, Model.GameModel.Cash);
            Assert.Equal(0, Model.Inventory.GetItemCount(71));
            s.Play("call EquipmentSpecialUpgradeUI.ConfirmRevert");
            s.WaitUntil(() => !weapon.PerCanRevert && weapon.NextPerHeroId == 0, "the old bonus stays");
            Assert.Equal(value, weapon.PerEffectVal);

            // Without materials the server refuses.
            Forge(s, weapon);
            Assert.True(s.WaitForScreen("serverErrorUI"), s.Run("screen"));
            Assert.Contains("Not enough forging silver", GameSession.ScreenOf(s, "serverErrorUI"));
            s.Play("call MessageUI.Confirm");
            Assert.Equal(730, Model.GameModel.Cash);

            // The bonus's level 1 asks DacCheLevelInfo 1's 10 of item 70.
            s.Open("call EquipmentSpecialUpgradeUI.LevelUp", "EquipmentSpecialLevelUpUI");
            Assert.Contains(">10</color>\"", s.Run("screen"));
            s.Play("call EquipmentSpecialLevelUpUI.LevelUp");
            s.WaitUntil(() => weapon.PerLevel == 1, "the bonus is at level 1");
            Assert.Equal(0, Model.Inventory.GetItemCount(70));
            s.WaitForText("PERFECT EFFECT LEVEL: 2");
        }
    }

    [Fact]
    public void J22_SpecialForgingOptionsSetThePriceAndTheTopLevelReviewShowsItsLevel() {
        using (var s = Smith()) {
            Equipment weapon = OpenForging(s);
            Func<string> forging = () => GameSession.ScreenOf(s, "EquipmentSpecialUpgradeUI");
            // CostCashInfo prices: 19 sure success 100, 15 a chosen hero 100, 16 keep the hero 50, 17 keep the type 20, 18 and the value 40.
            Assert.Contains("text successPercent: \"100%\"", forging());
            s.Play("set EquipmentSpecialUpgradeUI.toogleUseCash off");
            Assert.Contains("text successPercent: \"80%\"", forging());
            s.Play("set EquipmentSpecialUpgradeUI.toogleUseCash on", "call EquipmentSpecialUpgradeUI.ShowSelectHero");
            // The picker's first cell is empty; then Tran Minh (1).
            s.WaitUntil(() => UnityEngine.Object.FindObjectsOfType<HeroListUI>().Length == 2, "the hero picker opens");
            s.Play("call HeroListUI#1.ShowHeroDetail " + CellIn<HeroListUI>("HeroListCell", 1));
            s.WaitForText("text costCash: \"200\"");
            Forge(s, weapon);
            s.WaitUntil(() => weapon.PerCanRevert && weapon.NextPerHeroId == 1, "Tran Minh's result waits");
            s.Play("call EquipmentSpecialUpgradeUI.ConfirmResult");
            s.WaitUntil(() => !weapon.PerCanRevert && weapon.PerHeroId == 1, "the result is kept");

            s.Play("set EquipmentSpecialUpgradeUI.toggleKeepHero on");
            Assert.Contains("toggle toggleNewHero: off", forging());
            Assert.Contains("text costCash: \"150\"", forging());
            s.Play("set EquipmentSpecialUpgradeUI.toggleKeepAttrType on", "set EquipmentSpecialUpgradeUI.filterAttrValue 1");
            Assert.Contains("text costCash: \"190\"", forging());
            s.Play("call EquipmentSpecialUpgradeUI.Upgrade");
            s.WaitForText(TextData.getClientText(383));
            s.Play("call MessageUI.Confirm", "set EquipmentSpecialUpgradeUI.filterAttrValue 0");
            Assert.Contains("text costCash: \"170\"", forging());
            Forge(s, weapon);
            s.WaitUntil(() => weapon.PerCanRevert && weapon.NextPerHeroId == 1, "the kept hero's result waits");
            s.Play("key Escape", "key Escape", "key Escape", "key Escape");
            Assert.True(s.WaitForScreen("HomeUI"), s.Run("screen"));
            Assert.Contains("text cash: \"630\"", GameSession.ScreenOf(s, "HomeUI"));

            // The armour 204 has a bonus at the top forging level: the review shows the level, without a cost.
            OpenPiece(s, 204);
            s.Open("call EquipmentDetailUI.ShowSpecialHeroUpgrade", "EquipmentSpecialUpgradeUI");
            s.Open("call EquipmentSpecialUpgradeUI.LevelUp", "EquipmentSpecialLevelUpUI");
            string review = GameSession.ScreenOf(s, "EquipmentSpecialLevelUpUI");
            Assert.Contains("PERFECT EFFECT LEVEL: 10", review);
            Assert.DoesNotContain("materialsCost", review);
        }
    }

    [Fact]
    public void J22_TheHeroPickerSortedByLevelStillStartsWithItsEmptyCell() {
        using (var s = Smith()) {
            OpenForging(s);
            s.Play("call EquipmentSpecialUpgradeUI.ShowSelectHero");
            s.WaitUntil(() => UnityEngine.Object.FindObjectsOfType<HeroListUI>().Length == 2, "the hero picker opens");
            // The prefab's dropdown lists the eight sorts (HeroListUI.FILTER_*); the blank one has none.
            string picker = GameSession.Cell<HeroListUI>(h => h.name.StartsWith("HeroListUI2"));
            UnityEngine.Object.FindObjectsOfType<HeroListUI>().Single(h => h.name.StartsWith("HeroListUI2")).filter.AddOptions(Enumerable.Range(0, 8).Select(i => "sort " + i).ToList());
            s.Play("set " + picker + ".filter " + HeroListUI.FILTER_LEVEL, "call " + picker + ".OnFilterChanged");
            s.Play("call " + picker + ".ShowHeroDetail " + CellIn<HeroListUI>("HeroListCell", 1));
            s.WaitForText("text costCash: \"200\"");
        }
    }
}
