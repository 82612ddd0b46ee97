/*
 * Plays the barracks, research and resource overview flows through a GameSession's script lines
 * (call, set, screen), then checks the screen dump and the client model held by the GameFlow
 * singleton. Steps whose result depends on a reply wait for the model or the dump to change, or
 * for a dialog to open or close, before anything is asserted. Each test must log in before the
 * model is read, since the model belongs to whichever session logged in last.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// Jobs J13 (barracks), J14 (research) and J16 (resource overview), driven as the player taps them
/// against the server stand-in: the account "builder" (2,500 gold, 20,000 food, all soldier types at
/// level 1, two castles, time items), and "keeper" whose soldier types are not researched.
/// </summary>
[Collection("Engine")]
public class BarrackResearchTests {
    /// <summary>
    /// Read afresh on every use, so lambdas handed to WaitUntil see the model as replies change it;
    /// xUnit runs all classes in the Engine collection one after another, so no other test changes
    /// this singleton in the meantime.
    /// </summary>
    static ClientModel Model {
        get { return GameFlow.Instance.ClientModel; }
    }

    /// <summary>
    /// Goes from login to one building's screen: the first castle on the map is picked, then the
    /// building whose number is type; a wait that fails throws with the current screen dump, so the
    /// report shows where the flow stopped.
    /// </summary>
    static GameSession AtBuilding(string account, string password, int type) {
        var session = new GameSession();
        session.LogIn(account, password);
        session.Play("call HomeUI.SelectCastle MapCastleUnit#0");
        if (!session.WaitForScreen("CastleUI")) throw new TimeoutException("no castle view: " + session.Run("screen"));
        session.Play("call CastleBuildingsDetail.ClickBuildingDetail " + type);
        if (!session.WaitForScreen("BuildingUI")) throw new TimeoutException("no building screen: " + session.Run("screen"));
        return session;
    }

    // ---- J13 barracks ----

    [Fact]
    public void J13_RecruitTwoSoldierTypesSkipTheWaitAndRaiseMorale() {
        using (var s = AtBuilding("builder", "builder123", 6)) {
            // Read before recruiting, so the 550 awaited later is known to be this 500 plus the 50
            // recruited.
            Assert.Contains("text soldierNum: \"500\"", s.Run("screen"));
            long cash = Model.GameModel.Cash;

            // 50 infantry without a hero: a turn a tenth of the barracks' 400 (popularity 80 of 500), a food each.
            s.Open("call BarrackUI.ChieuMo 2", "BarrackRecruitSoldierUI");
            s.Play("set BarrackRecruitSoldierUI.inputLand 50");
            string dialog = s.Run("screen");
            Assert.Contains("text maxSoldiers: \"+400\"", dialog);
            // At 40 a turn, 50 soldiers take one full turn and a started second, so 50 / 40 = 1.25
            // is shown rounded up to 2.
            Assert.Contains("text costTime: \"<color=#E8D18EFF>2</color>\"", dialog);
            Assert.Contains("text foodCost: \"<color=#E8D18EFF>50</color>\"", dialog);
            s.Play("call BarrackRecruitSoldierUI.Confirm");
            s.WaitUntil(() => Model.GameModel.SoldiersPack[2] == 550, "50 infantry are recruited");
            Assert.Equal(50, Model.GameModel.Shield);
            Assert.Equal(20000 - 50, Model.GameModel.Food);
            // 298 is the 300 turns the account starts with less the 2 shown above.
            Assert.Equal(298, Model.GameModel.Turn);
            // A prefix match: any countdown whose dump text starts with 0: passes while the clock
            // runs.
            s.WaitUntil(() => s.Run("screen").Contains("text recruitTimer: \"0:"), "the recruiting countdown shows");

            // Skipping the 30 minutes costs a gem a started 5 minutes.
            s.Open("call BarrackRecruitSoldierUI.SkipMobinh", "ConfirmCashUI");
            // 30 minutes at a gem a started 5 minutes gives 30 / 5 = 6, so the dialog must show 6
            // and the cash below must fall by exactly 6.
            Assert.Contains("text textCash: \"6\"", s.Run("screen"));
            s.Play("call ConfirmCashUI.Confirm");
            // The skip counts as done once MoBinhPack[2] has fallen to 0 and the cash dialog has
            // closed; both are awaited so the next screen read sees the finished state.
            s.WaitUntil(() => Model.GameModel.MoBinhPack[2] == 0 && !s.Has("ConfirmCashUI"), "the wait is skipped");
            Assert.Equal(cash - 6, Model.GameModel.Cash);
            Assert.DoesNotContain("recruitTimer", s.Run("screen"));
            s.Play("call BarrackRecruitSoldierUI.Close");
            s.WaitUntil(() => !s.Has("BarrackRecruitSoldierUI"), "the dialog closes");

            // 30 archers led by a hero, who is then busy recruiting.
            s.Open("call BarrackUI.ChieuMo 3", "BarrackRecruitSoldierUI");
            Assert.Contains("Recruit soldiers ARCHERS", s.Run("screen"));
            // Play takes several lines at once; the hero cell is picked before the count is
            // entered.
            s.Play("call BarrackRecruitSoldierUI.SelectHeroCell HeroSelectCell#0", "set BarrackRecruitSoldierUI.inputLand 30");
            s.Play("call BarrackRecruitSoldierUI.Confirm");
            // 330 is the 300 archers held before, plus the 30 recruited.
            s.WaitUntil(() => Model.GameModel.SoldiersPack[3] == 330, "30 archers are recruited");
            Assert.Equal(70, Model.GameModel.Bows);
            Assert.Contains(Model.UserHeroes.Heroes.Dictionary.Values, h => h.Job.Id == 2);
            s.Play("call BarrackRecruitSoldierUI.Close");
            s.WaitUntil(() => !s.Has("BarrackRecruitSoldierUI"), "the dialog closes");
            // soldierNum now reads 330, the archers' count, where it read 500 before any
            // recruiting.
            Assert.Contains("text soldierNum: \"330\"", s.Run("screen"));

            // Training: a free hero raises morale by the barracks' 8 for ten turns.
            s.Play("call BarrackUI.ShowTabLuyenBinh");
            s.Open("call BarrackUI.LuyenBinh", "BarrackIncreaseMoraleUI");
            s.Play("call BarrackIncreaseMoraleUI.SelectHeroCell HeroSelectCell#0");
            // Ten turns of training show as a cost of 10 before confirming; the same 10 reappear
            // in the turn total below.
            Assert.Contains("text costTime: \"<color=#E8D18EFF>10</color>\"", s.Run("screen"));
            s.Play("call BarrackIncreaseMoraleUI.Confirm");
            // The morale value and the dialog's close are awaited together, so the nhiethuyet text
            // read next has already been refreshed.
            s.WaitUntil(() => Model.GameModel.NhietHuyet == 8 && !s.Has("BarrackIncreaseMoraleUI"), "morale rises");
            Assert.Contains("text nhiethuyet: \"8\"", s.Run("screen"));
            // 300 turns less 2 (infantry), 1 (archers) and 10 (morale).
            Assert.Equal(287, Model.GameModel.Turn);
        }
    }

    [Fact]
    public void J13_ALockedSoldierTypeAsksForItsResearchAndOpensTheArmyResearch() {
        using (var s = AtBuilding("keeper", "keeper123", 6)) {
            // For keeper, ChieuMo 2 opens a message with an action instead of the recruit dialog;
            // texts come from TextData.getClientText, so the checks follow the loaded text table
            // instead of fixed wording.
            s.Open("call BarrackUI.ChieuMo 2", "MessageActionUI");
            Assert.Contains(TextData.getClientText(369), s.Run("screen"));
            Assert.False(s.Has("BarrackRecruitSoldierUI"));
            // Action 0 of that message opens the research categories with the army toggle on.
            s.Open("call MessageActionUI.OnAction 0", "ResearchCategoriesUI");
            Assert.Contains("text title: \"" + TextData.getClientText(268) + "\"", s.Run("screen"));
            Assert.Contains("toggle toggleArmy: on", s.Run("screen"));
        }
    }

    // ---- J14 research ----

    // The army tab is the second ResearchCategoryUI; its cells (positions 1 and 2) are ResearchCell 2 and 3.
    const string ArmyTab = "ResearchCategoryUI#1.ShowCellDetail ResearchCell#";

    [Fact]
    public void J14_StartAResearchAndSkipItThenFinishAnotherWithATimeItem() {
        using (var s = AtBuilding("builder", "builder123", 7)) {
            s.Open("call ResearchUI.OnArmy", "ResearchCategoriesUI");
            Assert.Contains("text researchName: \"Research 1\"", s.Run("screen"));

            s.Open("call " + ArmyTab + "2", "ResearchUpgradeDetailUI");
            Assert.Contains("text title: \"RESEARCH 1\"", s.Run("screen"));
            // The affordable colour: 1,000 of 2,500 gold, which leaves the 1500 checked after the
            // start.
            Assert.Contains("text costGold: \"<color=#E8D18EFF>1,000</color>\"", s.Run("screen"));
            s.Play("call ResearchUpgradeDetailUI.DoResearch");
            s.WaitUntil(() => Model.IsResearching(1) && !s.Has("ResearchUpgradeDetailUI"), "research 1 runs");
            Assert.Equal(1500, Model.GameModel.Gold);

            // The running research: its progress dialog, then the skip for gems.
            s.Open("call " + ArmyTab + "2", "ResearchUpgradeProgressUI");
            s.Open("call ResearchUpgradeProgressUI.DoResearch", "SkipTimeItemUI");
            s.Open("call SkipTimeItemUI.FinishNow", "ConfirmCashUI");
            s.Play("call ConfirmCashUI.Confirm");
            // Both the finished research and the closed skip dialog are awaited before the level
            // is read.
            s.WaitUntil(() => Model.IsReseached(1) && !s.Has("SkipTimeItemUI"), "research 1 is done");
            Assert.Equal(1, Model.ResearchLevel(1));
            // 1/3 shows level 1 of the cell's three levels.
            s.WaitUntil(() => s.Run("screen").Contains("text progress: \"1/3\""), "the cell shows level 1");

            // Position 2: ten minutes of a time item end its five.
            s.Open("call " + ArmyTab + "3", "ResearchUpgradeDetailUI");
            s.Play("call ResearchUpgradeDetailUI.DoResearch");
            s.WaitUntil(() => Model.IsResearching(4) && !s.Has("ResearchUpgradeDetailUI"), "research 4 runs");
            s.Open("call " + ArmyTab + "3", "ResearchUpgradeProgressUI");
            s.Open("call ResearchUpgradeProgressUI.DoResearch", "SkipTimeItemUI");
            // UseStart then UseEnd on the first item row spend one time item.
            s.Play("call FastUseTimeItemsUI.UseStart SkipTimeItemRow#0", "call FastUseTimeItemsUI.UseEnd");
            s.WaitUntil(() => Model.IsReseached(4), "research 4 is done");
            // 2 of the three time items the account holds are left (x3 in the workshop speed-up
            // test), and 1,500 less research 4's 1,000 leaves 500 gold.
            Assert.Equal(2, Model.Inventory.Items[53]);
            Assert.Equal(500, Model.GameModel.Gold);

            // Level 2 of position 1 costs 2,000 gold: the client's own check stops it.
            s.Open("call " + ArmyTab + "2", "ResearchUpgradeDetailUI");
            // The red colour marks the price as unaffordable: 2,000 against the 500 gold left.
            Assert.Contains("text costGold: \"<color=#FF0000FF>2,000</color>\"", s.Run("screen"));
            s.Open("call ResearchUpgradeDetailUI.DoResearch", "MessageUI");
            // Text 333 takes the resource name as its argument, here Gold.
            Assert.Contains(string.Format(TextData.getClientText(333), "Gold"), s.Run("screen"));
            Assert.False(Model.IsResearching(2));
        }
    }

    [Fact]
    public void J14_ASecondResearchWhileTheOnlySlotIsBusyIsRefused() {
        using (var s = AtBuilding("builder", "builder123", 7)) {
            s.Open("call ResearchUI.OnArmy", "ResearchCategoriesUI");
            s.Open("call " + ArmyTab + "2", "ResearchUpgradeDetailUI");
            s.Play("call ResearchUpgradeDetailUI.DoResearch");
            s.WaitUntil(() => Model.IsResearching(1) && !s.Has("ResearchUpgradeDetailUI"), "research 1 runs");

            // With research 1 in the only slot, research 4 costs 1,000 against 1,500 gold, so the
            // client's gold check passes and the refusal has to come from the server.
            s.Open("call " + ArmyTab + "3", "ResearchUpgradeDetailUI");
            s.Play("call ResearchUpgradeDetailUI.DoResearch");
            s.WaitUntil(() => s.Run("screen").Contains("No research slot is free"), "the server refuses");
            Assert.False(Model.IsResearching(4));
            // Gold is still 1500, so the refused request took nothing.
            Assert.Equal(1500, Model.GameModel.Gold);
        }
    }

    // ---- J16 resource overview ----

    [Fact]
    public void J16_TheFoodPerHourCountsEveryCastlesFarmAfterTheStoreFills() {
        using (var s = new GameSession()) {
            // Both castles' farms have worked for 100,000 hours, so the first castle already fills the store.
            s.ChangeRole("builder", role => {
                foreach (var castle in role["PROP_CASTLES"]["PROP_CASTLES"].AsObject()) {
                    var farm = castle.Value["PROP_BUILDINGS"]["2"];
                    farm["PROP_WORKERS"] = 100;
                    farm["PROP_REAL_WORKERS"] = 100;
                    // 360,000,000 seconds is the 100,000 hours named above (100,000 × 3,600).
                    farm["PROP_LAST_UPDATE_AT"] = "$now-360000000";
                }
                role["PROP_GAME"]["PROP_FOOD"] = 0;
            });
            s.LogIn("builder", "builder123");
            // The expected rate comes from DataHelper.FoodPerHour itself, one value per occupied
            // castle, so the test checks that the overview adds up every castle rather than
            // matching a fixed number.
            var rates = Model.UserCastles.OccupiedCastles.Dictionary.Values.Select(c => DataHelper.FoodPerHour(c, Model)).ToList();
            Assert.Equal(2, rates.Count);
            Assert.All(rates, rate => Assert.True(rate > 0));
            s.Open("call HomeUI.ShowFoodInfo", "ResourcesDetailUI");
            // The sum is formatted with Utility.StringHelper.FormatNumber and wrapped in + and /h
            // to match the dump.
            s.WaitForText("text foodIncTotal: \"+" + Utility.StringHelper.FormatNumber(rates.Sum()) + "/h\"");
        }
    }

    [Fact]
    public void J16_GoldFoodAndArmyShowARowACastle_AndACastleOpensItsWorkshop() {
        using (var s = new GameSession()) {
            s.LogIn("builder", "builder123");
            s.Open("call HomeUI.ShowGoldInfo", "ResourcesDetailUI");
            // Waiting for a castle row's name makes sure the per-castle rows are built before the
            // dump is read.
            s.WaitUntil(() => s.Run("screen").Contains("text castleName: \"Tam Dai\""), "the gold rows show");
            string gold = s.Run("screen");
            Assert.Contains("text totalGold: \"2,500\"", gold);
            Assert.Contains("text castleName: \"Phong Chau\"", gold);
            Assert.Contains("text workers: \"(0/200)\"", gold);

            s.Play("call HomeUI.ShowFoodInfo");
            // Food shows as 20k while gold shows as 2,500, so the two totals are formatted
            // differently.
            s.WaitUntil(() => s.Run("screen").Contains("text totalFood: \"20k\""), "the food tab shows");
            Assert.Contains("text foodInc: \"+0/h\"", s.Run("screen"));

            s.Play("call HomeUI.ShowSoldiersInfo");
            s.WaitUntil(() => s.Run("screen").Contains("text peasantsTotal: \"1,000\""), "the army tab shows");
            string army = s.Run("screen");
            Assert.Contains("text soldierName: \"Archers (1):\"", army);
            Assert.Contains("text soldierAmount: \"300\"", army);
            Assert.Contains("text totalSoldiers: \"2,000\"", army);
            Assert.Contains("text castleName: \"Tam Dai\"", army);

            // The equipment tab: a row an equipment type, each castle's factory adding its part.
            s.Play("set ResourcesDetailUI.toggleSoldierEquip on");
            // WaitForText matches several dump lines at once, each indented two spaces and joined
            // by a newline, so the total +16/h must be followed directly by Phong Chau's +8/h row.
            s.WaitForText("text equipName: \"Amount of Shields\"\n  text equipIncTotal: \"+16/h\"\n  text castleName: \"Phong Chau\"\n  text amount: \"+8/h\"");
            Assert.Contains("text equipName: \"Amount of Ships\"", s.Run("screen"));

            s.Play("call HomeUI.ShowGoldInfo");
            s.WaitUntil(() => s.Run("screen").Contains("text totalGold:"), "the gold tab shows");
            // GoldCastleCell#1 is the second castle's row; tapping it leaves the overview for that
            // castle's workshop screen.
            s.Open("call GoldDetailUI.ShowCastleWorkshop GoldCastleCell#1", "BuildingUI");
            Assert.Contains("text buildingName: \"Workshop\"", s.Run("screen"));
        }
    }
}
