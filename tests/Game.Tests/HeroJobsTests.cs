/*
 * Drives the hero, equipment, seal, inventory, recruit, summon, patrol and title screens through
 * GameSession commands, exactly as a player would tap through them from Home. Each test opens a
 * screen with a "call" or "set" command and waits for it to appear. It then waits for the client
 * model, read through GameFlow, to reflect the server's reply. Finally it checks costs and counts
 * against the account's starting values. The helpers share one pattern: play a command, then
 * assert the expected screen appears, with the screen dump as the failure message. Each test owns
 * its session and disposes of it at the end of its using block.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// Jobs J19-J28 (heroes, skills, equipment, seals, inventory, recruit, summon, patrol, titles), each
/// driven as the player does from Home, with the server state's account "keeper" (heroes 1-3 with
/// loyalty 90/95/110, equipment 101-104 and seals 107/114 in the inventory, general titles 1-2
/// researched, recruit and summon tickets).
/// </summary>
[Collection("Engine")]
public class HeroJobsTests {
    /// <summary>
    /// Every test starts from a new session logged in to the same account, so the hero ids,
    /// inventory pieces and starting gold and cash that the assertions count on are always the
    /// fresh ones.
    /// </summary>
    static GameSession Keeper() {
        var session = new GameSession();
        session.LogIn("keeper", "keeper123");
        return session;
    }

    /// <summary>
    /// Reads the client's model through the GameFlow singleton, so every check sees the client's
    /// copy as updated by server replies; that is why the tests poll it with WaitUntil instead of
    /// reading it once.
    /// </summary>
    static ClientModel Model {
        get { return GameFlow.Instance.ClientModel; }
    }

    /// <summary>
    /// The tests treat a null result as "this hero is not owned": recruit and summon wait for it to
    /// become non-null, and retire waits for it to become null.
    /// </summary>
    static HeroModel Hero(int id) {
        return Model.GetHero(id);
    }

    /// <summary>Runs the commands; fails on a command error or a new exception of the game's code.</summary>
    // Hero list sorted by power: cell 0 hero 1 (500), cell 1 hero 2 (300), cell 2 hero 3 (100).
    static void OpenHeroList(GameSession s) {
        // When WaitForScreen fails, the assertion message is the current screen dump, so the
        // failure shows what was open instead.
        s.Play("call HomeUI.ShowListHeroes");
        Assert.True(s.WaitForScreen("HeroListUI"), s.Run("screen"));
    }

    static void OpenHeroDetail(GameSession s, int cell) {
        // "call" on a list cell acts as the tap on that cell; the detail view replaces nothing, so
        // a later Escape returns to the list.
        s.Play("call HeroListUI.ShowHeroDetail HeroListCell#" + cell);
        Assert.True(s.WaitForScreen("HeroDetailUI"), s.Run("screen"));
    }

    [Fact]
    public void J19_HeroDetailAndLoyaltyRaisedWithGoldForTwoHeroes() {
        using (var s = Keeper()) {
            OpenHeroList(s);
            OpenHeroDetail(s, 0);
            // The screen dump is text of the form "text name: \"value\"", which is what the
            // Contains checks below match against.
            string detail = s.Run("screen");
            Assert.Contains("Tran Minh", detail);
            Assert.Contains("text loyal: \"90\"", detail);
            Assert.Contains("text age: \"25\"", detail);
            // The retirement info opens and closes.
            s.Open("call HeroDetailTabHero.ShowRetire", "UIController");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("UIController"), "the retirement info closes");
            s.Play("call HeroDetailTabHero.ShowIncLoyal");
            Assert.True(s.WaitForScreen("HeroIncLoyalUI"));
            s.Play("call HeroIncLoyalUI.ConfirmFood");
            // Hero 1 starts at 90; the food confirm raises it to 100, which the list and detail
            // both show.
            s.WaitUntil(() => Hero(1).Loyal == 100, "hero 1's loyalty is raised");
            Assert.Contains("text loyal: \"100\"", s.Run("screen"));
            s.Play("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("HeroDetailUI")));

            // IncHeroLoyal can be called straight from a list cell, without opening the detail
            // first; cell 1 is hero 2, at 95.
            s.Play("call HeroListUI.IncHeroLoyal HeroListCell#1");
            Assert.True(s.WaitForScreen("HeroIncLoyalUI"));
            s.Play("call HeroIncLoyalUI.ConfirmFood");
            // The gold check sums both raises: 90 to 100 and 95 to 100.
            s.WaitUntil(() => Hero(2).Loyal == 100, "hero 2's loyalty is raised");
            // DataHelper.CostGoldIncHeroLoyal: (100 - 90) * 1000 + (100 - 95) * 1000.
            Assert.Equal(50000 - 15000, Model.GameModel.Gold);
        }
    }

    [Fact]
    public void J19_LoyaltyAtItsTopShowsTheCodesMessageAndSendsNothing() {
        using (var s = Keeper()) {
            OpenHeroList(s);
            // Cell 2 is hero 3, whose loyalty of 110 is already above the cap of 100, so the
            // client stops the request before any dialog opens.
            s.Play("call HeroListUI.IncHeroLoyal HeroListCell#2");
            Assert.True(s.WaitForScreen("MessageUI"));
            Assert.Contains("Loyalty is already at its maximum.", s.Run("screen"));
            Assert.False(s.Has("HeroIncLoyalUI"));
            // The unchanged value shows that nothing was sent and no change was applied.
            Assert.Equal(110, Hero(3).Loyal);
        }
    }

    [Fact]
    public void J20_ChangeTheSkillOfTwoHeroesForCash() {
        using (var s = Keeper()) {
            OpenHeroList(s);
            foreach (int cell in new[] { 0, 1 }) {
                int heroId = cell + 1;
                // The skill id and the cash are taken before each change, so each loop pass checks
                // only its own cost; the second pass starts from the first pass's lower cash.
                int before = Hero(heroId).KyNang.Id;
                long cash = Model.GameModel.Cash;
                OpenHeroDetail(s, cell);
                // The skill tab has to be switched on before its ChangeSkill method can be called.
                s.Play("set HeroDetailUI.tabSkill on", "call HeroDetailTabSkill.ChangeSkill");
                Assert.True(s.WaitForScreen("HeroChangeSkillUI"));
                s.Play("call HeroChangeSkillUI.Change");
                // The cash confirmation may or may not appear, so the test waits at most 2 seconds
                // and confirms only if it shows; either path must end in the skill change.
                if (s.WaitForScreen("ConfirmCash2UI", 2f)) s.Play("call ConfirmCash2UI.Confirm");
                // The server gives the next skill id, so for example a skill of 5 becomes 6.
                s.WaitUntil(() => Hero(heroId).KyNang.Id == before + 1, "the skill is changed");
                // PROP_PRICES 8 (change a hero's skill) is 20 cash.
                Assert.Equal(cash - 20, Model.GameModel.Cash);
                // The first Escape closes the skill dialog and the second closes the hero detail,
                // returning to the list for the next cell.
                s.Play("key Escape", "key Escape");
                Assert.True(s.WaitFor(() => !s.Has("HeroDetailUI")), s.Run("screen"));
            }
        }
    }

    [Fact]
    public void J21_EquipTwoHeroesFromTheInventory() {
        using (var s = Keeper()) {
            OpenHeroList(s);
            OpenHeroDetail(s, 0);
            // Slot 0 (helmet) is empty: the grid of helmets (101, 102) opens.
            s.Play("call HeroDetailTabHero.ChangeEquipment 0");
            Assert.True(s.WaitForScreen("InventoryGridEquipmentUI"));
            // The piece in cell 0 of the helmet grid is put on at once; its id is read back from
            // the hero instead of being assumed.
            s.Play("call InventoryGridEquipmentUI.ShowSelectedEquip InventoryCell#0");
            s.WaitUntil(() => !Hero(1).Helmet.IsEmpty, "hero 1 wears a helmet");
            int helmet = Hero(1).Helmet.Id;
            // Once worn, a piece leaves the inventory dictionary, so an equipped piece is never
            // counted twice.
            Assert.False(Model.Inventory.Equipments.Dictionary.ContainsKey(helmet));
            s.Play("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("HeroDetailUI")), s.Run("screen"));

            OpenHeroDetail(s, 1);
            // Slot 1 is the armour slot; hero 2's grid lists only armour, and cell 0 holds piece
            // 103.
            s.Play("call HeroDetailTabHero.ChangeEquipment 1");
            Assert.True(s.WaitForScreen("InventoryGridEquipmentUI"));
            s.Play("call InventoryGridEquipmentUI.ShowSelectedEquip InventoryCell#0");
            s.WaitUntil(() => Hero(2).Armor.Id == 103, "hero 2 wears the armour 103");
            Assert.False(Model.Inventory.Equipments.Dictionary.ContainsKey(103));
        }
    }

    /// <summary>
    /// Leaves the inventory open with the given piece selected; ShowItemDetail and Delete in the
    /// callers act on that selection.
    /// </summary>
    static void OpenInventoryPiece(GameSession s, int pieceId) {
        s.Play("call HomeUI.ShowInventory");
        Assert.True(s.WaitForScreen("InventoryUI"), s.Run("screen"));
        // Taps cells 0 to 29 in order and stops at the first one whose selection has the wanted
        // id; the piece must therefore sit in one of the first 30 cells, and no cell before it may
        // return an error.
        int cell = Enumerable.Range(0, 30).First(i => {
            string shown = s.Run("call InventoryGridEquipmentUI.ShowSelectedEquip InventoryCell#" + i);
            Assert.False(shown.StartsWith("error:"), shown);
            // The selection is kept in a private field, so reflection reads it from the first
            // InventoryTabEquipment in the scene.
            var field = typeof(InventoryTabEquipment).GetField("selectedEquip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var selected = (Equipment)field.GetValue(UnityEngine.Object.FindObjectsOfType<InventoryTabEquipment>().First());
            return selected != null && selected.Id == pieceId;
        });
        Assert.True(cell >= 0);
    }

    [Fact]
    public void J22_UpgradeTheLevelOfTwoPieces() {
        using (var s = Keeper()) {
            foreach (int piece in new[] { 101, 103 }) {
                OpenInventoryPiece(s, piece);
                // The gold is read after the piece is found and before the upgrade, so only the
                // upgrade's own cost is measured.
                long gold = Model.GameModel.Gold;
                s.Play("call InventoryTabEquipment.ShowItemDetail");
                Assert.True(s.WaitForScreen("EquipmentViewUI"), s.Run("screen"));
                s.Play("call EquipmentDetailUI.ShowUpgradeLevel");
                Assert.True(s.WaitForScreen("EquipmentUpgradeUI"), s.Run("screen"));
                s.Play("call EquipmentUpgradeUI.OnConfirm1");
                // Both pieces start at level 1, and one confirm raises them by exactly one level.
                s.WaitUntil(() => Model.Inventory.Equipments[piece].Level == 2, "piece " + piece + " is at level 2");
                // ClothesLevelInfo level 2: 200 gold.
                Assert.Equal(gold - 200, Model.GameModel.Gold);
                // Three Escapes close the upgrade dialog, the piece view and the inventory, so the
                // next pass opens the inventory again from Home.
                s.Play("key Escape", "key Escape", "key Escape");
                Assert.True(s.WaitFor(() => !s.Has("InventoryUI")), s.Run("screen"));
            }
        }
    }

    [Fact]
    public void J22_APieceAtItsTopLevelShowsTheCodesMessage() {
        using (var s = Keeper()) {
            // 104 is of quality 2 (QualityInfo.MaxLevel 20) and at level 20.
            OpenInventoryPiece(s, 104);
            // Piece 104 opens the regular equipment view; only the upgrade step is refused.
            s.Play("call InventoryTabEquipment.ShowItemDetail");
            Assert.True(s.WaitForScreen("EquipmentViewUI"));
            s.Play("call EquipmentDetailUI.ShowUpgradeLevel");
            Assert.True(s.WaitForScreen("MessageUI"), s.Run("screen"));
            // The message is compared with the client text table entry, so the test follows the
            // table's wording.
            Assert.Contains(TextData.getClientText(132), s.Run("screen"));
            Assert.False(s.Has("EquipmentUpgradeUI"));
        }
    }

    [Fact]
    public void J23_ChangeTheKingdomOfTwoSeals() {
        using (var s = Keeper()) {
            foreach (int seal in new[] { 107, 114 }) {
                // The starting kingdom is read from the model before any change, because the
                // expected value is derived from it.
                int kingdom = Model.Inventory.Equipments[seal].SealKingdom;
                OpenInventoryPiece(s, seal);
                s.Play("call InventoryTabEquipment.ShowItemDetail");
                // Seals open SealViewUI rather than EquipmentViewUI, which is how the item detail
                // tells the two kinds apart.
                Assert.True(s.WaitForScreen("SealViewUI"), s.Run("screen"));
                s.Play("call SealViewUI.ChangeKingdom");
                Assert.True(s.WaitForScreen("SealChangeKingdomUI"), s.Run("screen"));
                // The cash is read only after the kingdom dialog is open, so nothing before the
                // confirm is counted in the cost.
                long cash = Model.GameModel.Cash;
                s.Play("call SealChangeKingdomUI.ConfirmChange");
                // The kingdom moves to the next of five and wraps around: kingdom 3 becomes 4, and
                // kingdom 5 becomes 5 % 5 + 1 = 1.
                s.WaitUntil(() => Model.Inventory.Equipments[seal].SealKingdom == kingdom % 5 + 1, "seal " + seal + " changes kingdom");
                // PROP_PRICES 21 (change a seal's kingdom) is 50 cash.
                Assert.Equal(cash - 50, Model.GameModel.Cash);
                s.Play("key Escape", "key Escape", "key Escape");
                Assert.True(s.WaitFor(() => !s.Has("InventoryUI")), s.Run("screen"));
            }
        }
    }

    [Fact]
    public void J24_InventoryDeletesAPieceOfEquipmentAfterTheConfirmation() {
        using (var s = Keeper()) {
            // With piece 102 selected, the slot counter shows the six pieces the inventory holds.
            OpenInventoryPiece(s, 102);
            Assert.Contains("text numSlots: \"6/100\"", s.Run("screen"));
            s.Play("call InventoryTabEquipment.Delete");
            Assert.True(s.WaitForScreen("MessageActionUI"), s.Run("screen"));
            // Action 0 of the message dialog is the one that confirms the deletion; the piece is
            // removed only after this step.
            s.Play("call MessageActionUI.OnAction 0");
            s.WaitUntil(() => !Model.Inventory.Equipments.Dictionary.ContainsKey(102), "piece 102 is deleted");
            // The counter drops by one as soon as the model no longer holds the piece.
            Assert.Contains("text numSlots: \"5/100\"", s.Run("screen"));
        }
    }

    /// <summary>
    /// A null tab leaves the dialog on its default recruit tab; any other name is the toggle to
    /// switch on, such as toggleSummon or toggleExplore.
    /// </summary>
    static void OpenRecruit(GameSession s, string tab) {
        s.Play("call HomeUI.ShowRecruitHero");
        Assert.True(s.WaitForScreen("RecruitHeroUI"), s.Run("screen"));
        if (tab != null) s.Play("set RecruitHeroUI." + tab + " on");
    }

    // A broadcast may show above the recruit dialog, so it takes up to three Escapes to close.
    static void CloseRecruit(GameSession s) {
        // The loop stops early once the dialog is gone and gives each Escape one second, so a
        // dialog that closes at once costs only one key press.
        for (int i = 0; i < 3 && s.Has("RecruitHeroUI"); i++) {
            s.Play("key Escape");
            s.WaitFor(() => !s.Has("RecruitHeroUI"), 1f);
        }
        // Screen() gives the same dump that Run("screen") gives, so the failure shows what was
        // left open.
        Assert.False(s.Has("RecruitHeroUI"), s.Screen());
    }

    [Fact]
    public void J25_RecruitWithTheTicketThenForCash() {
        using (var s = Keeper()) {
            OpenRecruit(s, null);
            // The first recruit uses the ticket, item 57, so no cash confirmation is expected.
            s.Play("call RecruitHeroTabRecruit.Normalx1");
            s.WaitUntil(() => Hero(4) != null, "hero 4 is recruited");
            // A count of 0 shows that the account's single ticket was used up.
            Assert.Equal(0, Model.Inventory.GetItemCount(57));
            // The recruit effect reveals the hero's avatar; tapping it opens the hero.
            RecruitHeroTabRecruit tab = UnityEngine.Object.FindObjectsOfType<RecruitHeroTabRecruit>().Single();
            // The avatar is active only after the reveal effect finishes, and ShowHeroNormalx1 is
            // called only after that.
            s.WaitUntil(() => tab.giftNormalAvatar.gameObject.activeInHierarchy, "the recruited hero shows");
            s.Open("call RecruitHeroTabRecruit.ShowHeroNormalx1", "HeroDetailUI");
            // The name is checked with its colour tag as the screen renders it, so both the hero
            // and its displayed quality must match.
            s.WaitForText("text heroName: \"<color=#E8D18EFF>Ngo Lam</color>\"");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("HeroDetailUI"), "the hero closes");
            // With the ticket gone, the next recruit is paid in cash, so the cash is read just
            // before it.
            long cash = Model.GameModel.Cash;
            s.Play("call RecruitHeroTabRecruit.Normalx1");
            // The cash confirmation is optional here, as it is for the skill change.
            if (s.WaitForScreen("ConfirmCash2UI", 2f)) s.Play("call ConfirmCash2UI.Confirm");
            s.WaitUntil(() => Hero(5) != null, "hero 5 is recruited");
            // PROP_PRICES 3 (recruit x1) is 10 cash.
            Assert.Equal(cash - 10, Model.GameModel.Cash);
        }
    }

    [Fact]
    public void J25_ARevealCutShortByATabSwitchStillShowsTheHeroAndTheDialogCloses() {
        using (var s = Keeper()) {
            OpenRecruit(s, null);
            RecruitHeroTabRecruit tab = UnityEngine.Object.FindObjectsOfType<RecruitHeroTabRecruit>().Single();
            s.Play("call RecruitHeroTabRecruit.Normalx1");
            // The overlay marks the reveal in progress, so the tab switch below lands in the
            // middle of the reveal.
            s.WaitUntil(() => tab.overlayNormal.gameObject.activeInHierarchy, "the reveal starts");
            // Switching to summon and back to recruit interrupts the reveal; the avatar must still
            // show afterwards, and the dialog must still close.
            s.Play("set RecruitHeroUI.toggleSummon on", "set RecruitHeroUI.toggleRecruit on");
            s.WaitUntil(() => tab.giftNormalAvatar.gameObject.activeInHierarchy, "the recruited hero shows");
            CloseRecruit(s);
        }
    }

    [Fact]
    public void J25_RetiringTheRecruitedHeroShowsItsRewards() {
        using (var s = Keeper()) {
            OpenRecruit(s, null);
            s.Play("call RecruitHeroTabRecruit.Normalx1");
            // The hero must exist before its avatar is tapped, because retirement acts on the hero
            // that the detail shows.
            s.WaitUntil(() => Hero(4) != null, "hero 4 is recruited");
            RecruitHeroTabRecruit tab = UnityEngine.Object.FindObjectsOfType<RecruitHeroTabRecruit>().Single();
            s.WaitUntil(() => tab.giftNormalAvatar.gameObject.activeInHierarchy, "the recruited hero shows");
            s.Open("call RecruitHeroTabRecruit.ShowHeroNormalx1", "HeroDetailUI");
            // The detail instance is captured now because its overlay is polled after the retire
            // dialog closes.
            HeroDetailUI detail = UnityEngine.Object.FindObjectsOfType<HeroDetailUI>().Single();
            s.Open("call HeroDetailUI.Retire", "HeroRetireUI");
            s.Play("call HeroRetireUI.Confirm");
            // Retirement removes the hero from the model before the rewards are shown.
            s.WaitUntil(() => Hero(4) == null, "hero 4 retires");
            // Retiring always gives item 7 or 8 (HandlersHeroLevel QuyAn); the dialog closes once they are dismissed.
            s.WaitUntil(() => detail.overlay.activeInHierarchy, "the rewards show");
            // Hiding the reward overlay is the step that closes the hero detail; before it, the
            // detail stays open.
            s.Play("call HeroDetailUI.HideOverlay");
            s.WaitUntil(() => !s.Has("HeroDetailUI"), "the hero closes");
        }
    }

    [Fact]
    public void J26_SummonTwoHeroesOfTheKingdomWithTickets() {
        using (var s = Keeper()) {
            OpenRecruit(s, "toggleSummon");
            // Kingdom 1's heroes by stats: Tran Minh (owned), Ly Binh (7), Cao Lo (9).
            s.Play("call RecruitHeroTabSummon.ShowSelectedCell SummonHeroSelectCell#1");
            s.Play("call RecruitHeroTabSummon.SummonHero");
            s.WaitUntil(() => Hero(7) != null, "Ly Binh is summoned");
            // DataHelper.CostSummonHero: 399, a fifth of it (80) for the first summon.
            Assert.Equal(500 - 80, Model.Inventory.GetItemCount(59));
            s.Play("call RecruitHeroTabSummon.ShowSelectedCell SummonHeroSelectCell#2");
            s.Play("call RecruitHeroTabSummon.SummonHero");
            s.WaitUntil(() => Hero(9) != null, "Cao Lo is summoned");
            // The second summon costs the full 399, leaving 500 - 80 - 399 = 21.
            Assert.Equal(500 - 80 - 399, Model.Inventory.GetItemCount(59));
        }
    }

    [Fact]
    public void J27_PatrolOnceThenTheCooldownShowsTheCodesMessage() {
        using (var s = Keeper()) {
            OpenRecruit(s, "toggleExplore");
            // The patrol's gold cost is measured from this value and expected to be 100.
            long gold = Model.GameModel.Gold;
            s.Play("call RecruitHeroTabExplore.DoPatrol");
            Assert.True(s.WaitForScreen("PatrolAssignHeroUI"), s.Run("screen"));
            // Cell 0 of the assign list is picked before Confirm, because the patrol needs an
            // assigned hero.
            s.Play("call PatrolAssignHeroUI.SelectHeroCell HeroSelectCell#0", "call PatrolAssignHeroUI.Confirm");
            // The daily count going from 0 to 1 marks the finished patrol.
            s.WaitUntil(() => Model.Activity.SummonData.PatrolDailyCount == 1, "the patrol is done");
            Assert.Equal(gold - 100, Model.GameModel.Gold);
            Assert.True(s.WaitFor(() => !s.Has("PatrolAssignHeroUI")));

            // A second patrol on the same day is refused by the client with the cooldown message,
            // and the assign dialog never opens.
            s.Play("call RecruitHeroTabExplore.DoPatrol");
            Assert.True(s.WaitForScreen("MessageUI"), s.Run("screen"));
            Assert.Contains(TextData.getClientText(156), s.Run("screen"));
            Assert.False(s.Has("PatrolAssignHeroUI"));
        }
    }

    [Fact]
    public void J28_GiveTwoGeneralTitlesAndALockedTitleShowsTheCodesMessage() {
        using (var s = Keeper()) {
            s.Play("call HomeUI.ShowManagement");
            Assert.True(s.WaitForScreen("GeneralTitleUI"), s.Run("screen"));
            // Titles 1 and 2 are researched; the hero picker lists the heroes but the warlord (1).
            s.Play("call GeneralTitleUI.ChangeHero GeneralTitleCell#0");
            Assert.True(s.WaitForScreen("HeroListUI"), s.Run("screen"));
            s.Play("call HeroListUI.ShowHeroDetail HeroListCell#0");
            // Titles maps a title id to the hero id holding it, and 0 means that no hero holds it.
            s.WaitUntil(() => Model.UserHeroes.Titles[1] > 0, "title 1 is given");
            int first = Model.UserHeroes.Titles[1];
            // The link goes both ways: the hero's own Title field names the same title.
            Assert.Equal(1, Hero(first).Title);
            Assert.True(s.WaitFor(() => !s.Has("HeroListUI")), s.Run("screen"));

            s.Play("call GeneralTitleUI.ChangeHero GeneralTitleCell#1");
            Assert.True(s.WaitForScreen("HeroListUI"), s.Run("screen"));
            // Cell 1 of the picker is used so that the second title goes to a different hero,
            // which the next assert checks.
            s.Play("call HeroListUI.ShowHeroDetail HeroListCell#1");
            s.WaitUntil(() => Model.UserHeroes.Titles[2] > 0, "title 2 is given");
            Assert.NotEqual(first, Model.UserHeroes.Titles[2]);
            Assert.True(s.WaitFor(() => !s.Has("HeroListUI")), s.Run("screen"));

            // Cell 2 is a title that has not been researched, so a message appears instead of the
            // picker.
            s.Play("call GeneralTitleUI.ChangeHero GeneralTitleCell#2");
            Assert.True(s.WaitForScreen("MessageActionUI"), s.Run("screen"));
            Assert.Contains(TextData.getClientText(374), s.Run("screen"));
        }
    }

    [Fact]
    public void J28_ASummonedHeroOfTheKingdomBecomesTheWarlordAndTheOldOneATitleCandidate() {
        using (var s = Keeper()) {
            OpenRecruit(s, "toggleSummon");
            // Selecting and summoning are played in one call; the summoned hero belongs to the
            // same kingdom as the warlord.
            s.Play("call RecruitHeroTabSummon.ShowSelectedCell SummonHeroSelectCell#1", "call RecruitHeroTabSummon.SummonHero");
            // The summon opens the reward panel, which has to be hidden before CloseRecruit can
            // reach the recruit dialog.
            s.WaitUntil(() => Hero(7) != null && s.Has("GiftCodeRewardsUI"), "Ly Binh is summoned");
            s.Play("call GiftCodeRewardsUI.HideGiftRewards");
            s.WaitUntil(() => !s.Has("GiftCodeRewardsUI"), "the reward panel closes");
            CloseRecruit(s);
            s.Open("call HomeUI.ShowManagement", "GeneralTitleUI");
            // The picker lists kingdom 1's heroes by power: Tran Minh (1, the warlord), Ly Binh (7).
            s.Open("call GeneralTitleUI.ChangeWarlord", "HeroListUI");
            s.Play("call HeroListUI.ShowHeroDetail HeroListCell#1");
            // Both the UserHeroes record and the IndexModel must name hero 7, so the whole client
            // view agrees on the warlord.
            s.WaitUntil(() => Model.UserHeroes.WarlordId == 7 && Model.IndexModel.Warlord == 7, "Ly Binh is the warlord");
            s.WaitUntil(() => !s.Has("HeroListUI"), "the picker closes");
            // The title screen refreshes its warlord cell, whose avatar texture is named by the
            // hero id.
            Assert.Equal("7", UnityEngine.Object.FindObjectsOfType<GeneralTitleUI>().Single().heroDetailCell.heroAvatar.texture.name);
            s.Open("call GeneralTitleUI.ChangeHero GeneralTitleCell#0", "HeroListUI");
            // The title picker lists the old warlord, hero 1, but leaves out the new warlord.
            string candidates = GameSession.ScreenOf(s, "HeroListUI");
            Assert.Contains("Tran Minh", candidates);
            Assert.DoesNotContain("Ly Binh", candidates);
            // Ngo Lam (4) is not the role's.
            s.Driver.Flow.NET_AssignWarlord(4, ok => { });
            s.WaitForText("No such hero (" + ErrorMsg.INVALID_REQUEST + ")");
            // After the refusal, the warlord stays hero 7.
            Assert.Equal(7, Model.UserHeroes.WarlordId);
        }
    }
}
