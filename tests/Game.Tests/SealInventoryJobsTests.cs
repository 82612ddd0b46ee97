/*
 * Drives seal and inventory work through a live GameSession on the sealer account, then checks the
 * results in the shared ClientModel: gold, cash, item and gem counts, and the seals' own fields.
 * Helpers open the inventory, pick a seal by its cell in the sorted seals tab, and close
 * everything again, so each step starts from the same screen. Cell order follows quality and
 * level, so a test that consumes or upgrades a seal must pick later cells from the new order.
 * Sealer can edit the account's server data before login, for states the stock account lacks.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;
using static GameSession;

/// <summary>
/// Jobs J23 (seal level, quality, fusion, enchant, extra rows) and J24 (gems tab, items tab), driven
/// from the inventory as the player does, with the server state's account "sealer": seals 301 (white,
/// level 1), 302 (green, 1), 303 (green, 20), 304-306 (white, 10), seal and enchant stones (79, 80),
/// gems 1 (9) and 6 (4).
/// </summary>
[Collection("Engine")]
public class SealInventoryJobsTests {
    /// <summary>
    /// Reads the client model through the GameFlow singleton, so it reflects whichever session is
    /// current.
    /// </summary>
    static ClientModel Model {
        get { return GameFlow.Instance.ClientModel; }
    }

    static Equipment Seal(int id) {
        return Model.Inventory.Equipments[id];
    }

    /// <summary>
    /// The edit runs before LogIn, so the edited account is what the login loads. Without an edit,
    /// the stock account is used.
    /// </summary>
    static GameSession Sealer(Action<JsonObject> before = null) {
        var s = new GameSession();
        if (before != null) {
            s.ChangeRole("sealer", before);
        }
        s.LogIn("sealer", "sealer123");
        return s;
    }

    // The seals tab sorts by quality, then level, then name: at first cell 0 is 303, 1 302, 2-3
    // 305/306, 4 304, 5 301.
    static void OpenSeal(GameSession s, int cell) {
        // Each Open names the screen its call must bring up. The seal detail opens only after a
        // cell has been selected on the seals tab.
        s.Open("call HomeUI.ShowInventory", "InventoryUI");
        s.Play("set InventoryTabEquipment.tabSeal on", "call InventoryGridEquipmentUI.ShowSelectedEquip InventoryCell#" + cell);
        s.Open("call InventoryTabEquipment.ShowItemDetail", "SealViewUI");
    }

    static void CloseInventory(GameSession s) {
        // Each Escape closes one layer, so up to five presses cover dialogs stacked over the
        // inventory. WaitFor with a condition that is never true just pauses 0.3 s between
        // presses.
        for (int i = 0; i < 5 && s.Has("InventoryUI"); i++) {
            s.Play("key Escape");
            s.WaitFor(() => false, 0.3f);
        }
        Assert.False(s.Has("InventoryUI"), s.Run("screen"));
    }

    /// <summary>Opens the level dialog; its first material cell (the inventory's own cells come first).</summary>
    static string FirstMaterial(GameSession s) {
        // The count is taken before the dialog opens, so it covers only the inventory's cells and
        // equals the index of the dialog's first cell.
        int inventory = UnityEngine.Object.FindObjectsOfType<InventoryCell>().Length;
        s.Open("call SealViewUI.UpgradeLevel", "SealUpgradeLevelUI");
        return "InventoryCell#" + inventory;
    }

    [Fact]
    public void J23_UpgradeTheLevelOfTwoSealsWithMaterials() {
        using (var s = Sealer()) {
            // 301 eats the first material, 303 (green, level 20): SealExpTreeInfo 200 + SealQualityInfo 20 exp.
            // 302 then eats a white seal of level 10: 100 + 10 exp.
            foreach (var (seal, cell, exp, level) in new[] { (301, 5, 220, 3), (302, 0, 110, 2) }) {
                // At first 301 is in cell 5. Once 303 is eaten the order shifts and 302 moves up
                // to cell 0. 220 exp takes 301 from level 1 to 3, and 110 exp takes 302 to 2.
                OpenSeal(s, cell);
                long gold = Model.GameModel.Gold;
                int materials = Model.Inventory.Equipments.Dictionary.Count;
                s.Play("call SealUpgradeLevelUI.ShowSelectedEquip " + FirstMaterial(s));
                // The preview is checked before Confirm, so the level it shows must already match
                // the level the server grants.
                Assert.Contains("text upgradedLevel: \"<color=#00ff00>" + level + "</color>\"", s.Run("screen"));
                s.Play("call SealUpgradeLevelUI.Confirm");
                // Waits for the result to reach the model before money and counts are compared. At
                // 900 a point, 220 exp costs 198,000 gold and 110 exp costs 99,000.
                s.WaitUntil(() => Seal(seal).Level == level, "seal " + seal + " reaches level " + level);
                // DataHelper.CostGoldUpgradeSeal: 900 gold an exp point.
                Assert.Equal(gold - exp * 900, Model.GameModel.Gold);
                // The material seal is consumed, so the equipment dictionary loses exactly one
                // entry.
                Assert.Equal(materials - 1, Model.Inventory.Equipments.Dictionary.Count);
                CloseInventory(s);
            }
            // 303 was the first material of the first round, so it must be gone after both rounds.
            Assert.False(Model.Inventory.Equipments.Dictionary.ContainsKey(303));
        }
    }

    [Fact]
    public void J23_FuseASealRaiseTheQualityOfAnotherAndOpenAndChangeItsExtraRow() {
        using (var s = Sealer()) {
            // Cell 4 is 304. The two material cells picked next must be 305 and 306, since both
            // vanish after the fusion.
            OpenSeal(s, 4);
            s.Open("call SealViewUI.Fusion", "SealFusionUI");
            Assert.Contains("text numMaterials:", s.Run("screen"));
            s.Play("call SealFusionUI.ShowSelectedEquip InventorySealCell#0", "call SealFusionUI.ShowSelectedEquip InventorySealCell#1");
            // Confirm asks a question first; action 0 accepts it and brings up the result screen.
            s.Open("call SealFusionUI.Confirm", "MessageActionUI");
            s.Open("call MessageActionUI.OnAction 0", "SealFusionResultUI");
            Assert.Equal(2, Seal(304).Quality);
            Assert.False(Model.Inventory.Equipments.Dictionary.ContainsKey(305) || Model.Inventory.Equipments.Dictionary.ContainsKey(306));
            // SealQualityInfo: green seals reach level 20.
            Assert.Contains("text maxLevel: \"20\"", s.Run("screen"));
            CloseInventory(s);

            // 303 (green, level 20) still sorts first, ahead of 304, which is now green at level
            // 10.
            OpenSeal(s, 0);
            long gold = Model.GameModel.Gold;
            s.Open("call SealViewUI.UpgradeQuality", "SealUpgradeQualityUI");
            s.Play("call SealUpgradeQualityUI.Confirm");
            // Gold is read before the quality upgrade, so the later check covers both the 3000 and
            // the 10000 spent. Stone 79 falls by 3, to 2.
            s.WaitUntil(() => Seal(303).Quality == 3, "seal 303 turns blue");
            // SealQualityInfo 3: 3 seal stones and 3000 gold; SealExtraRowInfo 1: 10000 gold.
            Assert.Equal(2, Model.Inventory.GetItemCount(79));
            s.Open("call SealViewUI.UnlockExtra 0", "SealUnlockExtraUI");
            s.Play("call SealUnlockExtraUI.Confirm");
            // Unlocking gives the first extra row id 5, shown with an effect of +15.
            s.WaitUntil(() => Seal(303).SealExtra1Id == 5, "seal 303 opens its first extra row");
            Assert.Equal(gold - 3000 - 10000, Model.GameModel.Gold);
            Assert.Contains("text Effect: \"+15\"", s.Run("screen"));
            long cash = Model.GameModel.Cash;
            s.Open("call SealViewUI.ChangeExtra", "SealChangeExtraUI");
            s.Play("call SealChangeExtraUI.Confirm");
            // Changing the row rerolls its type; here the reroll lands on id 6.
            s.WaitUntil(() => Seal(303).SealExtra1Id == 6, "the extra row changes");
            // SealExtraRowInfo 1: 10 cash.
            Assert.Equal(cash - 10, Model.GameModel.Cash);
        }
    }

    [Fact]
    public void J23_ALockedExtraRowKeepsItsTypeAndAddsItsPriceToTheChange() {
        // Gives 303 two open extra rows and 1000 cash before login, so only the row left unlocked
        // can change and the cash total is known.
        using (var s = Sealer(role => {
            var seal = role["PROP_INVENTORY"]["_CLOTHES"]["303"];
            seal[Equipment._SEAL_EXTRA_1_ID] = 5;
            seal[Equipment._SEAL_EXTRA_1_VALUE] = 10;
            seal[Equipment._SEAL_EXTRA_2_ID] = 6;
            seal[Equipment._SEAL_EXTRA_2_VALUE] = 10;
            role["PROP_GAME"]["PROP_CASH"] = 1000L;
        })) {
            OpenSeal(s, 0);
            s.Open("call SealViewUI.ChangeExtra", "SealChangeExtraUI");
            // Locks the first row. Its lock icon must show, and its price is added to the change
            // cost.
            s.Play("set SealChangeExtraUI.toggles[0] on");
            // SealExtraRowInfo 2: 20 cash, and the first lock (PROP_PRICES 22) 10.
            Assert.Contains("text costCash: \"<color=#E8D18EFF>30</color>\"", s.Run("screen"));
            Assert.True(UnityEngine.Object.FindObjectsOfType<SealChangeExtraUI>()[0].objLocks[0].activeSelf);
            s.Play("call SealChangeExtraUI.Confirm");
            // Only row 2 may change. Row 1 keeps id 5 and value 10, and 1000 - 30 leaves 970 cash.
            s.WaitUntil(() => Seal(303).SealExtra2Id != 6, "the unlocked row changes");
            Assert.Equal((5, 10), (Seal(303).SealExtra1Id, Seal(303).SealExtra1Value));
            Assert.Equal(970, Model.GameModel.Cash);
        }
    }

    [Fact]
    public void J23_EnchantTwoSealsAndBelowTheTopLevelTheQualityShowsTheCodesMessage() {
        using (var s = Sealer()) {
            long gold = Model.GameModel.Gold;
            // In the stock order, 301 is in cell 5 and 302 is in cell 1.
            foreach (var (seal, cell) in new[] { (301, 5), (302, 1) }) {
                OpenSeal(s, cell);
                s.Open("call SealViewUI.Enchant", "SealEnchantUI");
                s.Open("call SealEnchantUI.Confirm", "SealEnchantResultUI");
                Assert.Contains("text levelNew: \"+1\"", s.Run("screen"));
                Assert.Equal(1, Seal(seal).SealEnchantLevel);
                s.Play("call SealEnchantResultUI.Confirm");
                CloseInventory(s);
            }
            // SealEnchantInfo 1: an enchant stone and 1000 gold each.
            Assert.Equal(3, Model.Inventory.GetItemCount(80));
            // Two enchants at 1000 gold each cost 2000. The count of stone 80 shows it fell from
            // 5, one per enchant.
            Assert.Equal(gold - 2000, Model.GameModel.Gold);

            // 302 is green at level 1, below the top level of 20, so the quality upgrade shows
            // client text 386 with 20 filled in instead of opening its dialog.
            OpenSeal(s, 1);
            s.Open("call SealViewUI.UpgradeQuality", "MessageUI");
            Assert.Contains(TextData.getClientText(386, 20), s.Run("screen"));
            Assert.False(s.Has("SealUpgradeQualityUI"));
        }
    }

    [Fact]
    public void J24_MergeGemsAndDeleteSeveral() {
        using (var s = Sealer()) {
            s.Open("call HomeUI.ShowInventory", "InventoryUI");
            s.Play("set InventoryUI.toggleGem on", "call InventoryGridGemUI.SelectGem InventoryGemCell#0");
            long gold = Model.GameModel.Gold;
            s.Open("call InventoryTabGem.LevelUp", "LevelUpGemUI");
            s.Play("call LevelUpGemUI.Confirm");
            // GemInfo 2: three gems 1 and 200 gold each.
            s.WaitUntil(() => Model.Inventory.GetGemCount(2) == 3, "nine gems 1 make three gems 2");
            Assert.Equal(0, Model.Inventory.GetGemCount(1));
            Assert.Equal(gold - 600, Model.GameModel.Gold);

            s.Play("call InventoryGridGemUI.SelectGem InventoryGemCell#1");
            s.Open("call InventoryTabGem.Delete", "InventoryDeleteMultiUI");
            // Deleting 3 of the 4 gems 6 leaves 1.
            s.Play("set InventoryDeleteMultiUI.inputCount 3", "call InventoryDeleteMultiUI.Confirm");
            s.WaitUntil(() => Model.Inventory.GetGemCount(6) == 1, "three gems 6 are deleted");
        }
    }

    [Fact]
    public void J24_TheGemTabShowsNoUpgradeButton() {
        using (var s = Sealer()) {
            s.Open("call HomeUI.ShowInventory", "InventoryUI");
            // The upgrade object must be inactive in the hierarchy.
            s.Play("set InventoryUI.toggleGem on");
            // The tab's grid has no upgrade action (InventoryTabGem shows it with gem 0).
            Assert.False(UnityEngine.Object.FindObjectsOfType<InventoryTabGem>().Single().gridInventory.objUpgrade.activeInHierarchy);
        }
    }

    [Fact]
    public void J24_ExpandTheEquipmentAndGemTabsForCashAndWithTooLittleCashTheCodesMessage() {
        using (var s = Sealer()) {
            s.Open("call HomeUI.ShowInventory", "InventoryUI");
            // Cash is read only once, so the second expansion is checked as 40 in total: 20 for
            // each tab.
            long cash = Model.GameModel.Cash;
            s.Open("call InventoryTabEquipment.ExpandInventory", "ConfirmCashUI");
            s.Play("call ConfirmCashUI.Confirm");
            // PROP_PRICES 7 (extend inventory) is 20 cash; the stand-in adds 10 slots.
            s.WaitUntil(() => Model.Inventory.EquipmentSize == 110, "the equipment tab holds 110");
            // Also waits for the tab's capacity label to show the new size.
            s.WaitForText("/110\"");
            Assert.Equal(cash - 20, Model.GameModel.Cash);
            s.Play("set InventoryUI.toggleGem on");
            s.Open("call InventoryTabGem.ExpandInventory", "ConfirmCashUI");
            s.Play("call ConfirmCashUI.Confirm");
            s.WaitUntil(() => Model.Inventory.GemSize == 110, "the gem tab holds 110");
            Assert.Equal(cash - 40, Model.GameModel.Cash);
        }
        using (var s = new GameSession()) {
            // "quester" has 5 cash.
            s.LogIn("quester", "quest123");
            s.Open("call HomeUI.ShowInventory", "InventoryUI");
            // With 5 cash against a cost of 20, the confirm shows client text 333 naming resource
            // type 5, and the size stays at 100.
            s.Open("call InventoryTabEquipment.ExpandInventory", "ConfirmCashUI");
            s.Play("call ConfirmCashUI.Confirm");
            s.WaitForText(string.Format(TextData.getClientText(333), ResourceTypeInfo.mapInfo[5].Name));
            Assert.Equal(100, Model.Inventory.EquipmentSize);
        }
    }

    [Fact]
    public void J24_TheItemsTabListsEachHeldItemWithItsCount() {
        using (var s = new GameSession()) {
            s.LogIn("smith", "smith123");
            s.Open("call HomeUI.ShowInventory", "InventoryUI");
            s.Play("set InventoryUI.toggleItem on");
            // Each item smith holds (6, 7 and 50 among them) has a cell; selecting it names the item.
            int held = Model.Inventory.Items.Dictionary.Count(p => p.Value > 0);
            // Only items with a positive count get a cell, so cells 0 to held - 1 are selected in
            // turn.
            var names = Enumerable.Range(0, held).Select(i => {
                s.Play("call InventoryGridItemUI.SelectGem InventoryItemCell#" + i);
                // ScreenOf reads the inventory screen alone, and the first itemName line is taken
                // from it.
                return ScreenOf(s, "InventoryUI").Split('\n').First(l => l.Contains("text itemName: ")).Trim();
            }).ToList();
            // Assert.Subset takes the superset first, so all three named items must be among the
            // names collected.
            Assert.Subset(names.ToHashSet(), new[] { "Item 6", "Item 7", "Item 50" }.Select(n => "text itemName: \"" + n + "\"").ToHashSet());
            Assert.Contains("text amount: \"100\"", s.Run("screen"));
        }
    }
}
