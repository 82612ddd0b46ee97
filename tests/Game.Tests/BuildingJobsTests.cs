/*
 * Plays building upgrades, worker, land and hero assignments, relief, time items, special
 * resources and the income breakdown by tapping through a castle's screens with script lines. It
 * then checks both the screen dump and the buildings held in the GameFlow singleton's client
 * model. The helpers send each line with Run and turn a failed wait into an assertion failure that
 * carries the screen dump. Model checks wait on the building or on a dialog's close, so each one
 * reads the state after the step rather than before it.
 */
using System;
using Xunit;

/// <summary>
/// Jobs J11 (buildings), J12 (HQ relief) and J15 (speed-ups), driven from a castle's view as the
/// player taps them, against the server stand-in, with the account "builder" (2,500 gold, time items); the
/// income breakdown with "surveyor" (heroes in the headquarters and the farm, half the farm's workers).
/// </summary>
[Collection("Engine")]
public class BuildingJobsTests {
    /// <summary>
    /// Opens the first castle on builder's map, passing 10f as the wait limit where the other
    /// helpers use WaitForScreen's default.
    /// </summary>
    static GameSession AtCastle() {
        var session = new GameSession();
        session.LogIn("builder", "builder123");
        session.Run("call HomeUI.SelectCastle MapCastleUnit#0");
        if (!session.WaitForScreen("CastleUI", 10f)) throw new TimeoutException("no castle view: " + session.Run("screen"));
        return session;
    }

    static void OpenBuilding(GameSession session, int type) {
        session.Run("call CastleBuildingsDetail.ClickBuildingDetail " + type);
        Assert.True(session.WaitForScreen("BuildingUI"), session.Run("screen"));
    }

    static void Open(GameSession session, string call, string screen) {
        session.Run("call " + call);
        Assert.True(session.WaitForScreen(screen), session.Run("screen"));
    }

    /// <summary>
    /// Looks the building up afresh on each call, keyed by castle id and building type, so the
    /// lambdas given to WaitFor see what the latest reply wrote.
    /// </summary>
    static BuildingModel Building(int castle, int type) {
        return GameFlow.Instance.ClientModel.UserCastles.OccupiedCastles[castle].Buildings[type];
    }

    [Fact]
    public void J11_UpgradeTheFarmAndSkipItsDelay_ThenTheHeadquartersLackGold() {
        using (var session = AtCastle()) {
            OpenBuilding(session, 2);
            Open(session, "BuildingUI.ShowUpgradeBuilding", "BuildingUpradeUI");
            // 2,500 gold less the 1,000 shown here is the 1500 checked after confirming.
            Assert.Contains("goldCost: \"<color=#E8D18EFF>1,000</color>\"", session.Run("screen"));
            session.Run("call BuildingUpradeUI.Confirm false");
            // UpgradingLevel 2 marks the running upgrade; Level reaches 2 only after the skip
            // below.
            Assert.True(session.WaitFor(() => Building(1, 2).UpgradingLevel == 2 && !session.Has("BuildingUpradeUI")), session.Run("screen"));
            Assert.Equal(1500, GameFlow.Instance.ClientModel.GameModel.Gold);
            // A prefix of the countdown, so it passes anywhere from 0:01:50 to 0:01:59 while the
            // clock runs down.
            Assert.Contains("timer: \"0:01:5", session.Run("screen"));

            Open(session, "BuildingUI.SkipUpgrade", "SkipTimeItemUI");
            Open(session, "SkipTimeItemUI.FinishNow", "ConfirmCashUI");
            session.Run("call ConfirmCashUI.Confirm");
            Assert.True(session.WaitFor(() => Building(1, 2).Level == 2), session.Run("screen"));
            Assert.Contains("buildingLevel: \"Lv.2\"", session.Run("screen"));

            // The headquarters' next level costs 2,000 gold: the client's own check stops it.
            session.Run("call BuildingUI.Close");
            Assert.True(session.WaitFor(() => !session.Has("BuildingUI")));
            OpenBuilding(session, 1);
            Open(session, "BuildingUI.ShowUpgradeBuilding", "BuildingUpradeUI");
            session.Run("call BuildingUpradeUI.Confirm false");
            // 2,000 against the 1,500 left: the client shows a message naming Gold, the
            // headquarters keeps UpgradingLevel 0, and gold is unchanged.
            Assert.True(session.WaitForScreen("MessageUI"), session.Run("screen"));
            Assert.Contains("Gold", session.Run("screen"));
            Assert.Equal(0, Building(1, 1).UpgradingLevel);
            Assert.Equal(1500, GameFlow.Instance.ClientModel.GameModel.Gold);
        }
    }

    [Fact]
    public void J11_TheWorkshopGetsWorkersLandAndAHero() {
        using (var session = AtCastle()) {
            OpenBuilding(session, 3);
            Open(session, "BuildingUI.ShowDeployWorkers", "BuildingDeployWorkersUI");
            session.Run("set BuildingDeployWorkersUI.inputWorkers 150");
            // The preview shows 850 free before confirming: 1,000 peasants less the 150 entered.
            Assert.Contains("freePop: \"850\"", session.Run("screen"));
            session.Run("call BuildingDeployWorkersUI.Confirm");
            Assert.True(session.WaitFor(() => !session.Has("BuildingDeployWorkersUI")), session.Run("screen"));
            Assert.Contains("workers: \"150/200\"", session.Run("screen"));

            Open(session, "BuildingUI.ShowExploreLand", "BuildingExploreLandUI");
            // Exploring needs a hero, picked before the amount is entered.
            session.Run("call BuildingExploreLandUI.SelectHeroCell HeroSelectCell#0");
            session.Run("set BuildingExploreLandUI.inputLand 10");
            session.Run("call BuildingExploreLandUI.Confirm");
            Assert.True(session.WaitFor(() => !session.Has("BuildingExploreLandUI")), session.Run("screen"));
            Assert.Contains("landBuilding: \"30\"", session.Run("screen"));
            Assert.Equal(10, GameFlow.Instance.ClientModel.UserCastles.OccupiedCastles[1].LandWaste);

            Open(session, "BuildingUI.ChangeHero", "BuildingAssingHeroUI");
            session.Run("call BuildingAssingHeroUI.SelectHeroCell HeroSelectCell#1");
            session.Run("call BuildingAssingHeroUI.Confirm");
            // A Staff above 0 marks an assigned hero, and GetHero turns that id into the hero
            // checked below.
            Assert.True(session.WaitFor(() => Building(1, 3).Staff > 0 && !session.Has("BuildingAssingHeroUI")), session.Run("screen"));
            HeroModel hero = GameFlow.Instance.ClientModel.GetHero(Building(1, 3).Staff);
            // The hero's FuncId is checked against 3, the number the workshop was opened with.
            Assert.Equal(3, hero.Func.FuncId);
            Assert.Contains("heroName:", session.Run("screen"));
        }
    }

    [Fact]
    public void J11_TheServerRefusesASecondUpgradeInTheSameCastle() {
        using (var session = AtCastle()) {
            OpenBuilding(session, 2);
            Open(session, "BuildingUI.ShowUpgradeBuilding", "BuildingUpradeUI");
            session.Run("call BuildingUpradeUI.Confirm false");
            Assert.True(session.WaitFor(() => Building(1, 2).UpgradingLevel == 2 && !session.Has("BuildingUpradeUI")));
            session.Run("call BuildingUI.Close");
            Assert.True(session.WaitFor(() => !session.Has("BuildingUI")));
            OpenBuilding(session, 3);
            Open(session, "BuildingUI.ShowUpgradeBuilding", "BuildingUpradeUI");
            session.Run("call BuildingUpradeUI.Confirm false");
            // This refusal comes from the server while the farm upgrade of the same castle is
            // still running; the workshop keeps UpgradingLevel 0, and only the farm's 1,000 has
            // left the gold.
            Assert.True(session.WaitFor(() => session.Run("screen").Contains("Another building of this castle is being upgraded")), session.Run("screen"));
            Assert.Equal(0, Building(1, 3).UpgradingLevel);
            Assert.Equal(1500, GameFlow.Instance.ClientModel.GameModel.Gold);
        }
    }

    [Fact]
    public void J12_ReliefRaisesTheCastlePopularity() {
        using (var session = AtCastle()) {
            OpenBuilding(session, 1);
            Assert.Contains("popularity: \"80\"", session.Run("screen"));
            Open(session, "TuongPhuUI.PhatChan", "PhatChanUI");
            session.Run("call PhatChanUI.SelectHeroCell HeroSelectCell#0");
            session.Run("set PhatChanUI.inputPopularity 5");
            // The preview adds the entered 5 to the 80 popularity before anything is confirmed.
            Assert.Contains("morale: \"85\"", session.Run("screen"));
            session.Run("call PhatChanUI.Confirm");
            Assert.True(session.WaitFor(() => !session.Has("PhatChanUI")), session.Run("screen"));
            Assert.Contains("popularity: \"85\"", session.Run("screen"));
            // 295 is five below the 300 turns the account starts with.
            Assert.Equal(295, GameFlow.Instance.ClientModel.GameModel.Turn);
        }
    }

    [Fact]
    public void J12_ANegativeReliefAmountIsHeldAtZero() {
        using (var session = AtCastle()) {
            OpenBuilding(session, 1);
            Open(session, "TuongPhuUI.PhatChan", "PhatChanUI");
            session.Run("call PhatChanUI.SelectHeroCell HeroSelectCell#0");
            session.Run("set PhatChanUI.inputPopularity -5");
            // -5 is held at 0, so the preview stays at 80 + 0 = 80.
            Assert.Contains("morale: \"80\"", session.Run("screen"));
        }
    }

    [Fact]
    public void J15_ATimeItemEndsTheWorkshopUpgrade() {
        using (var session = AtCastle()) {
            OpenBuilding(session, 3);
            Open(session, "BuildingUI.ShowUpgradeBuilding", "BuildingUpradeUI");
            session.Run("call BuildingUpradeUI.Confirm false");
            Assert.True(session.WaitFor(() => Building(1, 3).UpgradingLevel == 2 && !session.Has("BuildingUpradeUI")));
            Open(session, "BuildingUI.SkipUpgrade", "SkipTimeItemUI");
            // x3 is the count before use; spending one leaves the 2 checked after the upgrade
            // ends.
            Assert.Contains("itemAmount: \"x3\"", session.Run("screen"));
            // UseStart then UseEnd on the first row spend one item.
            session.Run("call FastUseTimeItemsUI.UseStart SkipTimeItemRow#0");
            session.Run("call FastUseTimeItemsUI.UseEnd");
            Assert.True(session.WaitFor(() => Building(1, 3).Level == 2 && !session.Has("SkipTimeItemUI")), session.Run("screen"));
            Assert.Equal(2, GameFlow.Instance.ClientModel.Inventory.Items[53]);
            Assert.Contains("buildingLevel: \"Lv.2\"", session.Run("screen"));
        }
    }

    [Fact]
    public void J18_SpecialResourcesOfTheCastleShowTheirBonus() {
        using (var session = AtCastle()) {
            Open(session, "CastleBuildingsDetail.ShowSpecialResource 1", "SpecialResourceBuildingUI");
            Assert.Contains("title: \"FERTILE LAND\"", session.Run("screen"));
            Assert.Contains("bonus: \"+10% food\"", session.Run("screen"));
            // The first dialog is closed, and its absence awaited, before the second is opened, so
            // the two are not read together.
            session.Run("call SpecialResourceBuildingUI.Close");
            Assert.True(session.WaitFor(() => !session.Has("SpecialResourceBuildingUI")));
            Open(session, "CastleBuildingsDetail.ShowSpecialResource 2", "SpecialResourceBuildingUI");
            Assert.Contains("title: \"ORE MINE\"", session.Run("screen"));
        }
    }

    [Fact]
    public void J11_TheInfoOfTheFarmAndTheWorkshopBreaksDownTheirIncome() {
        using (var session = new GameSession()) {
            session.LogIn("surveyor", "survey123");
            Open(session, "HomeUI.SelectCastle MapCastleUnit#0", "CastleUI");
            OpenBuilding(session, 2);
            Open(session, "BuildingUI.ShowInfoDetail", "BuildingInfoDetailUI");
            // Base 32 (20 land); the governor's 4% and the steward's 3% of it; the farm's level 1 adds 100%.
            // With 80% popularity and half the workers: (32 + 1 + 0 + 32) * 0.8 * 0.5 = 26 an hour.
            string info = session.Run("screen");
            // Bonuses drop their fractions: 4% of 32 is 1.28, shown +1, and 3% of 32 is 0.96,
            // shown +0, which rounding would have made +1.
            Assert.Contains("text tTongTran: \"<color=#E8D18EFF>Tran Minh</color>\"\n  text bonusTongTran: \"+1 (4%)\"", info);
            Assert.Contains("text tHero: \"<color=#E8D18EFF>Le Hoa</color>\"\n  text bonusHero: \"+0 (3%)\"", info);
            Assert.Contains("text buildingLevel: \"Lv.1\"\n  text bonusBuilding: \"+32 (100%)\"\n  text workerEffect: \"50%\"", info);
            Assert.Contains("text valTotal: \"26\"", info);

            session.Run("call BuildingInfoDetailUI.Close");
            session.Run("call BuildingUI.Close");
            // The detail is closed first, then the building, and both closes are awaited before
            // the next building is opened.
            Assert.True(session.WaitFor(() => !session.Has("BuildingUI") && !session.Has("BuildingInfoDetailUI")), session.Run("screen"));
            // The workshop has no steward and no workers: nothing comes in, whatever its bonuses.
            OpenBuilding(session, 3);
            Open(session, "BuildingUI.ShowInfoDetail", "BuildingInfoDetailUI");
            info = session.Run("screen");
            Assert.Contains("text tHero: \"No function\"", info);
            // Whatever this bonus adds, the 0% worker effect multiplies the total down to 0, just
            // as the farm's 50% halved it above.
            Assert.Contains("text bonusOther: \"+16 (50%)\"", info);
            Assert.Contains("text workerEffect: \"0%\"", info);
            Assert.Contains("text valTotal: \"0\"", info);
        }
    }
}
