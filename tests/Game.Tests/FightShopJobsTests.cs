/*
 * Plays the PvP ladder, battle reports, scouting, shop and sale-off, market, VIP, payment and
 * jackpot screens through a logged-in client. It checks screen text, the client model and, under
 * the world lock, the server's stored roles. Warrior starts a fresh session and can edit the role
 * through ChangeRole before login, so a test can set cash, feature locks or jackpot tickets. The
 * helpers chain: OpenFighting waits for the ladder, OpponentCell finds a row's cell,
 * SetUpFirstCamp fills camp 0 from an attack or defence setup, and WatchBattle waits for the final
 * tactic and exits. Each wait ends in an assertion whose message is the current screen dump.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// Jobs J29-J36 (PvP, battle reports, scouting, shops, market, VIP, purchases, jackpot), played as the server
/// state's account "warrior" (level 3, 1000 gems, a jackpot with a free ticket, the sale-off lists, VIP items).
/// </summary>
[Collection("Engine")]
public class FightShopJobsTests {
    /// <summary>
    /// The role edit runs before LogIn so the client loads the changed values; without a callback
    /// the stored role is used unchanged.
    /// </summary>
    static GameSession Warrior(Action<JsonObject> before = null) {
        var session = new GameSession();
        if (before != null) {
            session.ChangeRole("warrior", before);
        }
        session.LogIn("warrior", "warrior123");
        return session;
    }

    /// <summary>
    /// Runs a command and fails with the screen dump if the named screen does not appear.
    /// </summary>
    static void Open(GameSession s, string call, string screen) {
        s.Run(call);
        Assert.True(s.WaitForScreen(screen), screen + " did not open: " + s.Run("screen"));
    }

    static void WaitForDialog(GameSession s, string screen, string text) {
        // The text is looked for in the whole screen dump, not only in the named screen, once that
        // screen is open.
        Assert.True(s.WaitFor(() => s.Has(screen) && s.Run("screen").Contains(text)), "no " + screen + " saying " + text + ": " + s.Run("screen"));
    }

    // ---- J29 PvP, J30 battle reports, J31 scouting ----

    /// <summary>The opponent cell of a role in the ladder: cells are numbered in the list's order.</summary>
    static string OpponentCell(GameSession s, string roleName) {
        // Ladder rows are the opponentName lines, and their order in the dump is taken as the cell
        // numbering. The name is matched with its opening quote and the " (" after it, so
        // "RivalOne" cannot match a longer name that begins the same way.
        var names = s.Run("screen").Split('\n').Where(l => l.Contains("text opponentName: ")).ToList();
        int index = names.FindIndex(l => l.Contains("\"" + roleName + " ("));
        // A missing name fails and lists every name seen in the ladder.
        Assert.True(index >= 0, roleName + " is not in the ladder: " + string.Join("\n", names));
        return "FightingOpponentCell#" + index;
    }

    static void OpenFighting(GameSession s) {
        Open(s, "call HomeUI.ShowFighting", "FightingUI");
        // The ladder counts as loaded once RivalOne's exact row text shows, so later lookups see a
        // filled list.
        Assert.True(s.WaitFor(() => s.Run("screen").Contains("text opponentName: \"RivalOne (3)\"")), s.Run("screen"));
    }

    /// <summary>In the attack setup: the first camp gets the first hero leading the first soldier type he may take.</summary>
    static void SetUpFirstCamp(GameSession s) {
        // Opens the setup of camp 0 on the map.
        s.Run("call FightingMap.SetupBase FightingBase#0");
        Assert.True(s.WaitForScreen("SetupFightingBaseUI"), s.Run("screen"));
        // Cell 0 of the hero picker is the "remove" slot; cell 1 the first hero.
        s.Run("call SetupFightingBaseUI.SelectHeroCell HeroSelectCell#1");
        // After the hero is picked, soldier cell 0 is the first soldier type offered; choosing it
        // closes the soldier picker.
        Open(s, "call FightingBasePageUI.ShowSelectSoldier", "FightingSelectSoldierUI");
        s.Run("call FightingSelectSoldierUI.SelectSoldier FightingSelectSoldierCell#0");
        Assert.True(s.WaitFor(() => !s.Has("FightingSelectSoldierUI")), s.Run("screen"));
        // Confirm closes the camp setup, and the hero count then reads 1/2 with one hero placed.
        s.Run("call SetupFightingBaseUI.Confirm");
        Assert.True(s.WaitFor(() => !s.Has("SetupFightingBaseUI")), s.Run("screen"));
        Assert.Contains("text numHeroes: \"1/2\"", s.Run("screen"));
    }

    /// <summary>Waits for the battle's last turn in the log and leaves the battle.</summary>
    static string WatchBattle(GameSession s, string lastTactic) {
        // Single requires exactly one BattleUI. Its log is polled for up to 20 seconds until the
        // given tactic name appears.
        Assert.True(s.WaitForScreen("BattleUI"), s.Run("screen"));
        BattleUI battle = UnityEngine.Object.FindObjectsOfType<BattleUI>().Single();
        Assert.True(s.WaitFor(() => battle.battleLog.text.Contains(lastTactic), 20f), s.Run("screen"));
        // The dump is taken before Exit, because callers check the battle's player names after the
        // screen has closed.
        string screen = s.Run("screen");
        s.Run("call BattleUI.Exit");
        Assert.True(s.WaitFor(() => !s.Has("BattleUI")), s.Run("screen"));
        return screen;
    }

    [Fact]
    public void J29_AttackingAnOpponentFromTheLadderPlaysTheBattleAndWinsGlory() {
        using (var s = Warrior()) {
            OpenFighting(s);
            Open(s, "call FightingUI.ShowOpponentInfo " + OpponentCell(s, "RivalOne"), "OpponentInfoUI");
            string card = s.Run("screen");
            // The card shows the name and the id on two lines, hence the escaped \n in the
            // expected text.
            Assert.Contains("text opponentName: \"RivalOne\\n(100012)\"", card);
            Assert.Contains("text kingdom: \"Kingdom of the River\"", card);

            Open(s, "call OpponentInfoUI.DoAttack", "SetupAttackUI");
            Assert.Contains("text mapName: \"Battlefield 2\"", s.Run("screen"));
            SetUpFirstCamp(s);
            s.Run("call SetupAttackUI.Confirm");
            // After the battle the client must return to FightingUI with the opponent card closed.
            string battle = WatchBattle(s, "Tactic 12");
            Assert.Contains("text playerName: \"RivalOne\"", battle);
            Assert.True(s.WaitFor(() => s.Has("FightingUI") && !s.Has("OpponentInfoUI")), s.Run("screen"));

            // After the win, glory is 2600 and turns are 290, ten below the 300 the role keeps
            // when no battle is fought. A winning report against RivalOne is stored.
            Assert.Equal(2600, Model(s).GameModel.Glory);
            Assert.Equal(290, Model(s).GameModel.Turn);
            Assert.Contains(Model(s).BattleData.CombatReports.Dictionary.Values, r => r.DefenderName == "RivalOne" && r.isWin);
        }
    }

    static string[] Ladder(GameSession s) {
        // Trimmed opponent rows in screen order, one per visible ladder cell.
        return s.Run("screen").Split('\n').Where(l => l.Contains("text opponentName: ")).Select(l => l.Trim()).ToArray();
    }

    [Fact]
    public void J29_TheLadderOpensAroundThePlayerAndNextAndPrevTurnItsPages() {
        using (var s = Warrior()) {
            OpenFighting(s);
            // Fifth by glory: the four above, the player and ten below.
            Assert.Equal(15, Ladder(s).Length);
            // The first page starts with Master, the top player.
            Assert.Contains("text opponentName: \"Master (", Ladder(s)[0]);
            // Next shows a page of 10 that includes Bellman but not RivalOne; Prev goes back to a
            // page with GuildLord and without Bellman.
            s.Run("call FightingUI.Next");
            Assert.True(s.WaitFor(() => Ladder(s).Any(l => l.Contains("\"Bellman ("))), s.Run("screen"));
            Assert.Equal(10, Ladder(s).Length);
            Assert.DoesNotContain(Ladder(s), l => l.Contains("\"RivalOne ("));
            s.Run("call FightingUI.Prev");
            Assert.True(s.WaitFor(() => Ladder(s).Any(l => l.Contains("\"GuildLord ("))), s.Run("screen"));
            Assert.DoesNotContain(Ladder(s), l => l.Contains("\"Bellman ("));
        }
    }

    [Fact]
    public void J29_J31_ARoleWithNoForceSetUpHasADefenceToSetAndItsOpponentsShowTheirWarlord() {
        using (var s = new GameSession()) {
            // The "lord" account is used; Champion's card names the hero of HeroInfo.mapInfo[1],
            // formatted by UIHelper.HeroName, as leader.
            s.LogIn("lord", "lord123");
            OpenFighting(s);
            Open(s, "call FightingUI.ShowOpponentInfo " + OpponentCell(s, "Champion"), "OpponentInfoUI");
            Assert.Contains("text leaderName: \"" + UIHelper.HeroName(HeroInfo.mapInfo[1]) + "\"", s.Run("screen"));
            Open(s, "call OpponentInfoUI.DoSpy", "ScoutEnemyReportUI");
            Assert.Contains("text opponentName: \"Champion (100081)\"", s.Run("screen"));
            // Two Escapes close the scout report and then the opponent card.
            s.Run("key Escape");
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("OpponentInfoUI") && !s.Has("ScoutEnemyReportUI")), s.Run("screen"));

            Open(s, "call FightingUI.SetupDefense", "SetupDefenseUI");
            SetUpFirstCamp(s);
            s.Run("call SetupDefenseUI.Confirm");
            Assert.True(s.WaitFor(() => !s.Has("SetupDefenseUI")), s.Run("screen"));
            // Camp 0 of the defence now holds hero 1, the first hero in the picker.
            Assert.Equal(1, Model(s).BattleData.DefenseInfo.GetTroop(0).HeroId);
        }
    }

    [Fact]
    public void J29_AShieldedOpponentAndAnEmptyForceAreRefusedWithTheCodesMessages() {
        using (var s = Warrior()) {
            OpenFighting(s);
            Open(s, "call FightingUI.ShowOpponentInfo " + OpponentCell(s, "RivalTwo"), "OpponentInfoUI");
            // Only the start of the shield timer is checked, because the minutes and seconds count
            // down.
            Assert.Contains("text shieldTimer: \"23:59:", s.Run("screen"));
            s.Run("call OpponentInfoUI.DoAttack");
            // An attack on a shielded opponent stops at this message, and no setup screen opens.
            WaitForDialog(s, "MessageUI", "The enemy is under protection.");
            Assert.False(s.Has("SetupAttackUI"));
            s.Run("call MessageUI.Confirm");
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("OpponentInfoUI")), s.Run("screen"));

            Open(s, "call FightingUI.ShowOpponentInfo " + OpponentCell(s, "RivalOne"), "OpponentInfoUI");
            Open(s, "call OpponentInfoUI.DoAttack", "SetupAttackUI");
            // Confirming with no camp filled gets the invalid-force message; no battle starts and
            // turns stay at 300.
            s.Run("call SetupAttackUI.Confirm");
            WaitForDialog(s, "MessageUI", "The war force is not valid.");
            Assert.False(s.Has("BattleUI"));
            Assert.Equal(300, Model(s).GameModel.Turn);
        }
    }

    [Fact]
    public void J29_SearchingByIdOpensTheOpponentsCardButNotOnesOwn() {
        using (var s = Warrior()) {
            OpenFighting(s);
            Open(s, "call FightingUI.SearchOpponent", "FindOpponentUI");
            // 100011 is refused as the player's own id, so no card opens; 100013 then opens
            // RivalTwo's card.
            s.Run("set InputWSAWrapper.input 100011");
            s.Run("call FindOpponentUI.Confirm");
            WaitForDialog(s, "MessageUI", "Invalid user id.");
            Assert.False(s.Has("OpponentInfoUI"));
            s.Run("call MessageUI.Confirm");

            s.Run("set InputWSAWrapper.input 100013");
            s.Run("call FindOpponentUI.Confirm");
            Assert.True(s.WaitForScreen("OpponentInfoUI"), s.Run("screen"));
            Assert.Contains("text opponentName: \"RivalTwo\\n(100013)\"", s.Run("screen"));
            Assert.Contains("text gloryLevel: \"Rank 4 (4)\"", s.Run("screen"));
        }
    }

    [Fact]
    public void J29_TheDefenceSetUpOnTheOwnMapIsKeptByTheServer() {
        using (var s = Warrior()) {
            OpenFighting(s);
            Open(s, "call FightingUI.SetupDefense", "SetupDefenseUI");
            Assert.Contains("text mapName: \"Battlefield 1\"", s.Run("screen"));
            SetUpFirstCamp(s);
            s.Run("call SetupDefenseUI.Confirm");
            Assert.True(s.WaitFor(() => !s.Has("SetupDefenseUI")), s.Run("screen"));
            PackTroopParams camp = Model(s).BattleData.DefenseInfo.GetTroop(0);
            // Camp 0 in the client model is hero 1 with soldier 2 and 500 deployed.
            Assert.Equal((1, 2, 500), (camp.HeroId, camp.SoldierId, camp.DeployedNumber));
            lock (s.Server.World.Lock) {
                // The server's role is read while holding World.Lock, so the read does not overlap
                // other code using that lock; the saved camp must serialise exactly as shown.
                Assert.Equal("[1,1,2,500,0,0,0]", s.Server.World.FindUser("warrior").Role["PROP_BATTLE"]["_DEFENSIVE_INFO"]["0"].ToJsonString());
            }
        }
    }

    [Fact]
    public void J30_TheReportsListReadsAReportAndItsRevengeOpensTheAttackOnTheAttacker() {
        using (var s = Warrior()) {
            OpenFighting(s);
            // The ladder screen already shows a report summary before the history list is opened.
            Assert.Contains("text reportText: ", s.Run("screen"));
            Open(s, "call FightingUI.ShowBattleHistory", "FightingReportsUI");
            Assert.Contains("RivalOne", s.Run("screen"));
            Open(s, "call FightingReportsUI.ShowReport FightingReportCell#0", "BattleReportUI");
            string report = s.Run("screen");
            // Report 0 is a lost defence against RivalOne ending in Tactic 12. Reading it leaves
            // script 900 in the client's FightingScripts.
            Assert.Contains("text reportResult: \"Defence failed\"", report);
            Assert.Contains("text tacticsName: \"Tactic 12\"", report);
            Assert.True(Model(s).FightingScripts.ContainsKey(900));

            // Revenge closes the report and goes straight to the attack setup.
            Open(s, "call BattleReportUI.Revenge", "SetupAttackUI");
            Assert.False(s.Has("BattleReportUI"));
            SetUpFirstCamp(s);
            s.Run("call SetupAttackUI.Confirm");
            WatchBattle(s, "Tactic 12");
            // After the revenge battle, report 900 can no longer be revenged, and the new battle
            // adds a second report, making 2.
            Assert.True(s.WaitFor(() => !Model(s).BattleData.CombatReports[900].CanRevenge), s.Run("screen"));
            Assert.Equal(2, Model(s).BattleData.CombatReports.Dictionary.Count);
        }
    }

    [Fact]
    public void J30_AReplayPullsTheStoredScriptOnceAndPlaysIt() {
        using (var s = Warrior()) {
            OpenFighting(s);
            Open(s, "call FightingUI.ShowBattleHistory", "FightingReportsUI");
            // PlayReport replays report 0 without opening it. Both players' names show, and script
            // 900 stays in FightingScripts.
            s.Run("call FightingReportsUI.PlayReport FightingReportCell#0");
            string battle = WatchBattle(s, "Tactic 12");
            Assert.Contains("text playerName: \"Warrior\"", battle);
            Assert.Contains("text playerName: \"RivalOne\"", battle);
            Assert.True(Model(s).FightingScripts.ContainsKey(900));
        }
    }

    [Fact]
    public void J31_ScoutingAnOpponentShowsTheReportAndKeepsItWithTheReports() {
        using (var s = Warrior()) {
            OpenFighting(s);
            Open(s, "call FightingUI.ShowOpponentInfo " + OpponentCell(s, "RivalOne"), "OpponentInfoUI");
            Open(s, "call OpponentInfoUI.DoSpy", "ScoutEnemyReportUI");
            string report = s.Run("screen");
            Assert.Contains("text opponentName: \"RivalOne (100012)\"", report);
            // The report lists 50k gold and 50k food. Spying costs 3 turns, taking 300 to 297.
            Assert.Contains("• Gold: 50k\\n• Food: 50k\\n• Hero: ", report);
            Assert.Equal(297, Model(s).GameModel.Turn);

            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("ScoutEnemyReportUI")));
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("OpponentInfoUI")));
            Open(s, "call FightingUI.ShowBattleHistory", "FightingReportsUI");
            // The spy action also appears in the reports list, and its cell reopens the same scout
            // report.
            Assert.Contains("RivalOne</color> was spied on", s.Run("screen"));
            Open(s, "call FightingReportsUI.ShowScoutReport ScoutReportCell#0", "ScoutEnemyReportUI");
            Assert.Contains("• Gold: 50k", s.Run("screen"));
        }
    }

    [Fact]
    public void J31_WhileSpyingIsLockedTheCardOffersTheResearchInsteadOfScouting() {
        // The role's locked-feature list holds SPY, cast to its int value for the JSON array.
        using (var s = Warrior(role => role["PROP_GAME"]["_LOCK_GAME_FEATURE"] = new JsonArray((int)GameFeatures.SPY))) {
            OpenFighting(s);
            Open(s, "call FightingUI.ShowOpponentInfo " + OpponentCell(s, "RivalOne"), "OpponentInfoUI");
            s.Run("call OpponentInfoUI.DoSpy");
            // With spying locked, the card answers with MessageActionUI instead of a report. No
            // scout report is stored and no turns are spent.
            WaitForDialog(s, "MessageActionUI", "Unlock management first.");
            Assert.False(s.Has("ScoutEnemyReportUI"));
            Assert.Empty(Model(s).BattleData.ScoutReports.Dictionary);
            Assert.Equal(300, Model(s).GameModel.Turn);
        }
    }

    // ---- J32 shop and sale-off ----

    [Fact]
    public void J32_BuyingASaleOffPackAndTwoShopItemsSpendsTheGemsAndGivesTheRewards() {
        using (var s = Warrior()) {
            Open(s, "call HomeUI.ShowShop", "ShopUI");
            string screen = s.Run("screen");
            // The first time-limited offer shows a price of 60 at 40% off.
            Assert.Contains("text saleoffPrice: \"60\"", screen);
            Assert.Contains("text saleoffPercent: \"-40%\"", screen);

            // The argument is the offer's index in the time-limited list, not its id.
            Open(s, "call ShopTabSaleOff.SelectSaleOffCellTimeLimit 0", "ConfirmBuySaleOffUI");
            s.Run("call ConfirmBuySaleOffUI.Buy");
            // The wait is for the hourly bought list to hold offer id 1. Then 1000 - 60 leaves 940
            // gems, and the pack brings item 1 to 6.
            Assert.True(s.WaitFor(() => Model(s).Activity.HourlySaleOff.BoughtList.Values.Contains(1)), s.Run("screen"));
            Assert.Equal(940, Model(s).GameModel.Cash);
            Assert.Equal(6, Model(s).Inventory.GetItemCount(1));

            s.Run("set ShopUI.toggleSpecial on");
            Assert.Contains("text itemName: \"Strategy book 1\"", s.Run("screen"));
            // Row 1 of the special tab is bought with Increase raising the count from 1 to 2.
            Open(s, "call ShopUI.BuyItemCell ShopItemRow#1", "BuyShopItemUI");
            s.Run("call BuyShopItemUI.Increase");
            Assert.Contains("input inputCount: \"2\"", s.Run("screen"));
            s.Run("call BuyShopItemUI.ConfirmBuy");
            Assert.True(s.WaitFor(() => Model(s).Inventory.GetItemCount(38) == 2), s.Run("screen"));
            // The two books cost 90 together: 940 - 90 = 850, and item 38 reaches 2 while the buy
            // screen closes.
            Assert.Equal(850, Model(s).GameModel.Cash);
            Assert.False(s.Has("BuyShopItemUI"));

            // The reward panel opened during these purchases is closed before the tabs are
            // switched.
            s.Play("call GiftCodeRewardsUI.HideGiftRewards");
            s.WaitUntil(() => !s.Has("GiftCodeRewardsUI"), "the reward panel closes");

            // Every tab opens; the merchant's inventory grid shows on its own tab, whose help opens and closes.
            foreach (string tab in new[] { "toggleUpgrade", "toggleResource", "toggleMarket" }) s.Play("set ShopUI." + tab + " on");
            // The merchant inventory grid is absent after the upgrade, resource and market tabs
            // and shows only on the sell-to-market tab.
            Assert.False(s.Has("InventoryGridEquipmentUI"));
            s.Play("set ShopUI.toggleSellToMarket on");
            Assert.Contains("text currentSellingCount: \"Merchant (0/5)\"", s.Run("screen"));
            Assert.True(s.Has("InventoryGridEquipmentUI"));
            s.Open("call ShopTabMerchant.ShowHelp", "MarketHelpUI");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("MarketHelpUI"), "the help closes");
            // No engine exception was recorded during the tab switches or the help screen.
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }
    }

    [Fact]
    public void J32_TooFewGemsShowTheCodesMessageAndABoughtOfferCannotBeBoughtAgain() {
        // Cash starts at 100.
        using (var s = Warrior(role => role["PROP_GAME"]["PROP_CASH"] = 100)) {
            Open(s, "call HomeUI.ShowShop", "ShopUI");
            // Index 1 of the time-limited list costs more than 100 gems, so the code's message
            // shows and cash stays at 100.
            Open(s, "call ShopTabSaleOff.SelectSaleOffCellTimeLimit 1", "ConfirmBuySaleOffUI");
            s.Run("call ConfirmBuySaleOffUI.Buy");
            WaitForDialog(s, "MessageUI", "Not enough Gems.");
            Assert.Equal(100, Model(s).GameModel.Cash);

            // Offer 1 of the hourly list costs 60: bought once, the code opens no second confirmation.
            s.Run("call MessageUI.Confirm");
            s.Run("call ConfirmBuySaleOffUI.Close");
            Open(s, "call ShopTabSaleOff.SelectSaleOffCellTimeLimit 0", "ConfirmBuySaleOffUI");
            s.Run("call ConfirmBuySaleOffUI.Buy");
            // Buying index 0 takes 100 - 60 = 40, and the confirmation closes.
            Assert.True(s.WaitFor(() => Model(s).GameModel.Cash == 40));
            Assert.True(s.WaitFor(() => !s.Has("ConfirmBuySaleOffUI")));
            s.Run("call ShopTabSaleOff.SelectSaleOffCellTimeLimit 0");
            // After half a second, selecting the bought offer again has opened no confirmation.
            s.Driver.Wait(0.5f);
            Assert.False(s.Has("ConfirmBuySaleOffUI"));
        }
    }

    [Fact]
    public void J32_ADailyOfferIsSoldAtTheDailyPriceThoughTheHourlyListHoldsItCheaper() {
        using (var s = Warrior()) {
            Open(s, "call HomeUI.ShowShop", "ShopUI");
            // Offer 2: 150 in its hourly slot, the table's 160 in the daily list.
            Open(s, "call ShopTabSaleOff.SelectSaleOffCellDaily 1", "ConfirmBuySaleOffUI");
            s.Run("call ConfirmBuySaleOffUI.Buy");
            Assert.True(s.WaitFor(() => Model(s).Activity.DailySaleOff.BoughtList.Values.Contains(2)), s.Run("screen"));
            // 1000 - 160 = 840 shows the daily price was charged, and the hourly bought list stays
            // empty.
            Assert.Equal(840, Model(s).GameModel.Cash);
            Assert.Empty(Model(s).Activity.HourlySaleOff.BoughtList.Values);
        }
    }

    [Fact]
    public void J32_GetSaleOffInfoTakesTheSlotPriceOrTheTablePriceAndTruncatesThePercent() {
        using (var s = Warrior()) {
            int percent, price;
            // A nonzero slot price is returned as the price, and 0 takes the table price (240 for
            // offer 3). The percent is truncated, not rounded: a price of 133 for offer 2 gives
            // 33.
            DataHelper.GetSaleOffInfo(1, 60, out percent, out price);
            Assert.Equal((40, 60), (percent, price));
            DataHelper.GetSaleOffInfo(3, 0, out percent, out price);
            Assert.Equal((20, 240), (percent, price));
            DataHelper.GetSaleOffInfo(2, 133, out percent, out price);
            Assert.Equal((33, 133), (percent, price));
        }
    }

    // ---- J33 market ----

    static void OpenMarket(GameSession s) {
        // The market tab is loaded once its page counter reads 1/1, a single page of listings.
        Open(s, "call HomeUI.ShowShop", "ShopUI");
        s.Run("set ShopUI.toggleMarket on");
        Assert.True(s.WaitFor(() => s.Run("screen").Contains("text pageText: \"1/1\"")), s.Run("screen"));
    }

    [Fact]
    public void J33_BuyingTwoListedItemsAsksOnceAndMovesThemIntoTheInventory() {
        using (var s = Warrior()) {
            OpenMarket(s);
            string market = s.Run("screen");
            // typeSummary[0] counts the listings of the first type: 2 before the first buy, 1
            // after it.
            Assert.Contains("text typeSummary[0]: \"2\"", market);
            Assert.Contains("text seller: \"<b>RivalOne</b>", market);
            Assert.Contains("text seller: \"<b>RivalTwo</b>", market);

            Open(s, "call ShopTabMarket.SelectMarketCell MarketItemCell#0", "EquipmentViewUI");
            Assert.Contains("text marketPrice: \"120\"", s.Run("screen"));
            s.Run("call EquipmentDetailUI.ConfirmBuy");
            // The first buy asks for confirmation. Ticking "no ask again" makes the second buy
            // skip ConfirmCash2UI and go straight to the purchase message.
            WaitForDialog(s, "ConfirmCash2UI", "BUY EQUIPMENT");
            s.Run("set ConfirmCash2UI.toggleNoAskAgain on");
            s.Run("call ConfirmCash2UI.Confirm");
            WaitForDialog(s, "MessageUI", "You bought <color=#00FF1EFF>Equipment 1 (Lv.3)</color>");
            s.Run("call MessageUI.Confirm");
            Assert.True(s.WaitFor(() => s.Run("screen").Contains("text typeSummary[0]: \"1\"")), s.Run("screen"));
            // 1000 - 120 = 880; the second item costs 200, leaving 680.
            Assert.Equal(880, Model(s).GameModel.Cash);

            Open(s, "call ShopTabMarket.SelectMarketCell MarketItemCell#0", "EquipmentViewUI");
            s.Run("call EquipmentDetailUI.ConfirmBuy");
            WaitForDialog(s, "MessageUI", "You bought <color=#FFD409FF>Equipment 8 (Lv.5)</color>");
            Assert.Equal(680, Model(s).GameModel.Cash);
            // Beside the weapon (equipment 3) the role had.
            Assert.Equal(new[] { 1, 3, 8 }, Model(s).Inventory.Equipments.Dictionary.Values.Select(e => e.ItemType).OrderBy(x => x).ToArray());
            // Under the world lock, seller rival1's stored cash reads 1120 after selling the first
            // item for 120.
            lock (s.Server.World.Lock) {
                Assert.Equal(1120L, (long)s.Server.World.FindUser("rival1").Role["PROP_GAME"]["PROP_CASH"]);
            }
        }
    }

    [Fact]
    public void J33_AnItemSoldMeanwhileIsRefusedByTheServerAndCostsNothing() {
        using (var s = Warrior()) {
            OpenMarket(s);
            Open(s, "call ShopTabMarket.SelectMarketCell MarketItemCell#0", "EquipmentViewUI");
            // Listing 501 is removed from rival1's stored trade records while the detail screen is
            // open, so the client still offers it. The server refuses it, cash stays at 1000, and
            // only the one equipment the role had remains.
            s.ChangeRole("rival1", role => role["PROP_TRADE"]["_TRADE_RECORDS"].AsObject().Remove("501"));
            s.Run("call EquipmentDetailUI.ConfirmBuy");
            s.Run("call ConfirmCash2UI.Confirm");
            WaitForDialog(s, "serverErrorUI", "This item is no longer on sale");
            Assert.Equal(1000, Model(s).GameModel.Cash);
            Assert.Single(Model(s).Inventory.Equipments.Dictionary);
        }
    }

    [Fact]
    public void J33_SellingOnTheMerchantTabChecksTheMinimumPriceAndListsTheItem() {
        using (var s = Warrior()) {
            Open(s, "call HomeUI.ShowShop", "ShopUI");
            s.Run("set ShopUI.toggleSellToMarket on");
            Assert.Contains("text currentSellingCount: \"Merchant (0/5)\"", s.Run("screen"));
            Open(s, "call InventoryGridEquipmentUI.ShowSelectedEquip InventoryCell#0", "EquipmentViewUI");
            Open(s, "call EquipmentDetailUI.ConfirmSell", "ConfirmSellToMarketUI");
            // The price field starts at EquipmentMinPrice for equipment 1.
            int minimum = DataHelper.EquipmentMinPrice(Model(s).Inventory.Equipments[1]);
            Assert.Contains("input inputPrice: \"" + minimum + "\"", s.Run("screen"));

            // One below the minimum is taken in through OnInputLandValueEnd and refused on
            // Confirm; no trade record is created.
            s.Run("set ConfirmSellToMarketUI.inputPrice " + (minimum - 1));
            s.Run("call ConfirmSellToMarketUI.OnInputLandValueEnd");
            s.Run("call ConfirmSellToMarketUI.Confirm");
            WaitForDialog(s, "MessageUI", "The price is below the minimum.");
            Assert.Empty(Model(s).TradeData.Records.Dictionary);
            s.Run("call MessageUI.Confirm");

            // 150 is accepted: the merchant count goes from 0/5 to 1/5, the price shows 150, and
            // the item leaves the inventory.
            s.Run("set ConfirmSellToMarketUI.inputPrice 150");
            s.Run("call ConfirmSellToMarketUI.OnInputLandValueEnd");
            s.Run("call ConfirmSellToMarketUI.Confirm");
            Assert.True(s.WaitFor(() => s.Run("screen").Contains("text currentSellingCount: \"Merchant (1/5)\"")), s.Run("screen"));
            Assert.Contains("text price: \"150\"", s.Run("screen"));
            Assert.False(s.Has("ConfirmSellToMarketUI"));
            Assert.Empty(Model(s).Inventory.Equipments.Dictionary);
        }
    }

    // ---- J34 VIP ----

    [Fact]
    public void J34_UsingAVipItemAndBuyingAnotherAddVipTimeAfterTheConfirmation() {
        using (var s = Warrior()) {
            Open(s, "call HomeUI.ShowVIP", "VipUI");
            // VIP exp reads 50/300 before anything is used.
            Assert.Contains("text vipExp: \"50/300\"", s.Run("screen"));
            Open(s, "call VipUI.AddVIPTime", "VipAddTimeUI");
            // The first cell's VIP item is held twice.
            Assert.Contains("text quanlity: \"x2\"", s.Run("screen"));

            // Using cell 0 starts a timer read as 0:29:5x, checked only by its prefix because it
            // ticks, and item 6 drops to 1.
            s.Run("call VipAddTimeUI.UseVip VipAddTimeCell#0");
            Assert.True(s.WaitFor(() => s.Run("screen").Contains("text vipTimer: \"0:29:5")), s.Run("screen"));
            Assert.Equal(1, Model(s).Inventory.GetItemCount(6));

            // Cell 2 costs 45 gems after confirmation. The timer then reads 8:29:5x and cash falls
            // to 955.
            s.Run("call VipAddTimeUI.BuyVip VipAddTimeCell#2");
            WaitForDialog(s, "ConfirmCash2UI", "BUY VIP");
            Assert.Contains("text textCash: \"<color=#E8D18EFF>45</color>\"", s.Run("screen"));
            s.Run("call ConfirmCash2UI.Confirm");
            Assert.True(s.WaitFor(() => s.Run("screen").Contains("text vipTimer: \"8:29:5")), s.Run("screen"));
            Assert.Equal(955, Model(s).GameModel.Cash);
        }
    }

    // ---- J35 premium currency ----

    [Fact]
    public void J35_ThePacksComeFromThePaymentInfoAndABuyStaysUnpaidWithTheCodesError() {
        using (var s = Warrior()) {
            Open(s, "call HomeUI.ShowPayment", "PaymentUI");
            string screen = s.Run("screen");
            Assert.Contains("text price: \"9.99USD\"", screen);
            Assert.Contains("text price: \"0.99USD\"", screen);
            // The packs are listed with 9.99USD before 4.99USD.
            Assert.True(screen.IndexOf("9.99USD") < screen.IndexOf("4.99USD"), screen);

            // Buying pack row 1 ends in the RegisterTransaction message; no gems are added and no
            // URL is opened.
            s.Run("call PaymentTabNative.BuyPack PaymentPriceRow#1");
            WaitForDialog(s, "MessageUI", "RegisterTransaction:");
            Assert.Equal(1000, Model(s).GameModel.Cash);
            Assert.Empty(Application.OpenedUrls);
        }
    }

    // ---- J36 jackpot ----

    /// <summary>The draw's animation has ended: JackpotUI lifts its lock overlay.</summary>
    static void WaitForTheWheel(GameSession s) {
        // The lock overlay stays up while a draw animates. Waiting up to 15 seconds for it to
        // clear lets the next command reach an unlocked panel.
        JackpotUI ui = UnityEngine.Object.FindObjectsOfType<JackpotUI>()[0];
        Assert.True(s.WaitFor(() => !ui.objLockOverlay.activeSelf, 15f));
    }

    [Fact]
    public void J36_TheFreeDrawThenPaidDrawsAskOnceAndTheRefreshTurnsThePrizes() {
        using (var s = Warrior()) {
            Open(s, "call HomeUI.ShowJackpot", "JackpotUI");
            string screen = s.Run("screen");
            Assert.Contains("text luckyx10Price: \"90\"", screen);
            Assert.Contains("text refreshCash: \"5\"", screen);
            // While the free ticket is unused, no single-draw price shows; ten draws cost 90 and a
            // refresh 5.
            Assert.DoesNotContain("luckyx1Price", screen);

            // The free ticket wins slot 0 (1,000 gold); its animation ends with the price shown.
            s.Run("call JackpotUI.Luckyx1");
            WaitForTheWheel(s);
            Assert.Contains("text luckyx1Price: \"10\"", s.Run("screen"));
            // Slot 0 adds 1000 gold, reaching 51000, and no gems are spent.
            Assert.Equal(51000, Model(s).GameModel.Gold);
            Assert.Equal(1000, Model(s).GameModel.Cash);

            // The second draw is paid: 10 gems after the confirmation (1000 to 990), and item 2
            // reaches 6.
            s.Run("call JackpotUI.Luckyx1");
            WaitForDialog(s, "ConfirmCash2UI", "JACKPOT");
            s.Run("set ConfirmCash2UI.toggleNoAskAgain on");
            s.Run("call ConfirmCash2UI.Confirm");
            Assert.True(s.WaitFor(() => Model(s).GameModel.Cash == 990));
            Assert.True(s.WaitFor(() => Model(s).Inventory.GetItemCount(2) == 6));
            WaitForTheWheel(s);

            // "Don't ask again": the next draw goes straight to the server.
            s.Run("call JackpotUI.Luckyx1");
            // No confirmation opens, and 990 - 10 = 980.
            Assert.False(s.Has("ConfirmCash2UI"));
            Assert.True(s.WaitFor(() => Model(s).GameModel.Cash == 980));
            WaitForTheWheel(s);

            // A refresh costs 5, so 980 - 5 = 975, and the first prize slot then holds id 2.
            s.Run("call JackpotUI.RefreshRewards");
            WaitForDialog(s, "ConfirmCash2UI", "REFRESH JACKPOT");
            s.Run("call ConfirmCash2UI.Confirm");
            Assert.True(s.WaitFor(() => Model(s).GameModel.Cash == 975));
            Assert.Equal(2, Model(s).Activity.Jackpot.Rewards[0].Id);
        }
    }

    [Fact]
    public void J36_TenDrawsRevealTheirPrizesInTheRewardPanelWhoseConfirmClosesIt() {
        using (var s = Warrior()) {
            Open(s, "call HomeUI.ShowJackpot", "JackpotUI");
            s.Run("call JackpotUI.Luckyx10");
            // A confirmation is accepted if it shows within 2 seconds. Ten draws cost 90, taking
            // 1000 to 910.
            if (s.WaitForScreen("ConfirmCash2UI", 2f)) s.Run("call ConfirmCash2UI.Confirm");
            GiftCodeRewardsUI rewards = GameUI.Instance.giftcodeRewardsUI;
            // The reveal is over once the multi-confirm button is active in the hierarchy.
            s.WaitUntil(() => rewards.objBtnConfirmMulti.activeInHierarchy, "the reveal ends with its confirm button");
            string screen = s.Run("screen");
            // Among the prizes are a 25k gold row and five rows of amount 1. They are counted by
            // exact line match, including the two-space indent.
            Assert.Contains("text amount: \"25k\"\n  text resourceName: \"Gold:\"", screen);
            Assert.Equal(5, screen.Split('\n').Count(l => l == "  text amount: \"1\""));
            Assert.Equal(910, Model(s).GameModel.Cash);
            s.Run("call GiftCodeRewardsUI.ConfirmMulti");
            Assert.True(s.WaitFor(() => !s.Has("GiftCodeRewardsUI")), s.Run("screen"));
        }
    }

    [Fact]
    public void J36_TheBigCashPrizeEndsItsAnimationAndUnlocksThePanel() {
        using (var s = Warrior(role => role["PROP_ACTIVITY"]["_JACKPOT"]["_USED_TICKET"] = 13)) {
            Open(s, "call HomeUI.ShowJackpot", "JackpotUI");
            // The free ticket wins slot 13, the big cash prize (5,000 gems).
            s.Run("call JackpotUI.Luckyx1");
            // Once the wheel unlocks, cash is 1000 plus the 5000-gem prize, 6000.
            WaitForTheWheel(s);
            Assert.Equal(6000, Model(s).GameModel.Cash);
        }
    }

    [Fact]
    public void J36_TenDrawsWithTooFewGemsShowTheCodesMessageAndSendNothing() {
        using (var s = Warrior(role => role["PROP_GAME"]["PROP_CASH"] = 50)) {
            Open(s, "call HomeUI.ShowJackpot", "JackpotUI");
            s.Run("call JackpotUI.Luckyx10");
            // With 50 gems the ten-draw price of 90 is too high. The message shows before any
            // confirmation, no gems are spent, and no ticket is used.
            WaitForDialog(s, "MessageUI", "Not enough Gems.");
            Assert.False(s.Has("ConfirmCash2UI"));
            Assert.Equal(50, Model(s).GameModel.Cash);
            Assert.Equal(0, Model(s).Activity.Jackpot.UsedTickets);
        }
    }
}
