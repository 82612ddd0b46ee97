using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs J08 (home screen / world map), J09 (a castle's view), J10 (the PvE campaign and its battle replay) and J17
/// (turn and season info), driven as a player drives them against the server stand-in.
/// </summary>
[Collection("Engine")]
public class HomeCastleTests {
    /// <summary>The account of the server state whose role has castles under conquest (3: no force beaten, 4: all four camps beaten).</summary>
    static GameSession AtHomeAsCampaigner() {
        var session = new GameSession();
        session.LogIn("general", "general123");
        return session;
    }

    static ClientModel Model {
        get { return GameFlow.Instance.ClientModel; }
    }

    /// <summary>From Home: taps the map unit of a castle and waits for its castle view.</summary>
    static void OpenCastle(GameSession session, int castleType) {
        session.Run("call HomeUI.SelectCastle MapCastleUnit#" + (castleType - 1));
        Assert.True(session.WaitForScreen("CastleUI"), session.Run("screen"));
    }

    /// <summary>In the castle view: attacks the castle's force with the first hero leading infantry from the first camp.</summary>
    static void AttackWithFirstHero(GameSession session, int troopIdx) {
        session.Run("call CastleUI.AttackTroop " + troopIdx);
        Assert.True(session.WaitForScreen("SetupAttackUI"), session.Run("screen"));
        SetUpFirstCamp(session);
        session.Run("call SetupAttackUI.Confirm");
    }

    /// <summary>The first camp of the attack: the first hero, leading as much infantry (the first type the player has) as he can.</summary>
    static void SetUpFirstCamp(GameSession session) {
        SetUpCamp(session, 0, 1, null);
        Assert.Contains("text numHeroes: \"1/2\"", session.Run("screen"));
    }

    /// <summary>A camp of the attack: the hero of the picker's cell leading infantry, as many as typed (null: as many as he can).</summary>
    static void SetUpCamp(GameSession session, int camp, int heroCell, string soldiers) {
        session.Run("call FightingMap.SetupBase FightingBase#" + camp);
        Assert.True(session.WaitForScreen("SetupFightingBaseUI"), session.Run("screen"));
        // Cell 0 of the hero picker is the "remove" slot; cell 1 the first hero, cell 2 the second.
        session.Run("call SetupFightingBaseUI.SelectHeroCell HeroSelectCell#" + heroCell);
        session.Run("call FightingBasePageUI.ShowSelectSoldier");
        Assert.True(session.WaitForScreen("FightingSelectSoldierUI"), session.Run("screen"));
        session.Run("call FightingSelectSoldierUI.SelectSoldier FightingSelectSoldierCell#0");
        Assert.True(session.WaitFor(() => !session.Has("FightingSelectSoldierUI")), session.Run("screen"));
        if (soldiers != null) session.Run("set FightingBasePageUI.inputSoldiers " + soldiers);
        session.Run("call SetupFightingBaseUI.Confirm");
        Assert.True(session.WaitFor(() => !session.Has("SetupFightingBaseUI")), session.Run("screen"));
    }

    /// <summary>Waits for the replay to show its last turn, then leaves the battle back to the castle view.</summary>
    static string WatchBattle(GameSession session) {
        Assert.True(session.WaitForScreen("BattleUI"), session.Run("screen"));
        BattleUI battle = Object.FindObjectsOfType<BattleUI>().Single();
        Assert.True(session.WaitFor(() => battle.battleLog.text.Length > 0 && battle.campEffect != null && !battle.campEffect.activeSelf
            && battle.battleLog.text.Contains("Tactic 12"), 20f), session.Run("screen"));
        string screen = session.Run("screen");
        session.Run("call BattleUI.Exit");
        Assert.True(session.WaitFor(() => !session.Has("BattleUI") && session.Has("CastleUI")), session.Run("screen"));
        return screen;
    }

    [Fact]
    public void J08_HomeShowsTheRolesCastlesResourcesAndQuestSuggestion() {
        using (var session = GameSession.AtHome()) {
            string screen = session.Run("screen");
            Assert.Contains("text playerName: \"DemoLord\\n(100001)\"", screen);
            Assert.Contains("text gold: \"50,000\"", screen);
            Assert.Contains("text food: \"50,000\"", screen);
            Assert.Contains("text turn: \"300\"", screen);
            Assert.Contains("text detail: \"Upgrade the headquarters\"", screen);
            // Every castle place of the map carries its name; the role's two castles are shown as occupied.
            Assert.Contains("text castleName: \"Phong Chau\"", screen);
            Assert.Contains("text castleName: \"Co Loa\"", screen);
            HomeUI home = Object.FindObjectsOfType<HomeUI>().Single();
            Assert.Equal(Enumerable.Range(1, 21), home.listCastles.Select(u => u.id));
            Assert.Equal(new[] { 1, 2 }, home.listCastles.Where(u => u.Occupied).Select(u => u.id));
            Assert.Same(home.listCastles[0], home.CapitalUnit());
        }
    }

    [Fact]
    public void J09_TappingCastlesOnTheMapOpensTheirViewsAndClosingReturnsHome() {
        using (var session = GameSession.AtHome()) {
            OpenCastle(session, 1);
            string screen = session.Run("screen");
            Assert.Contains("text castleName: \"Phong Chau\"", screen);
            Assert.Contains("text nameBuilding: \"Headquarters (Lv.1)\"", screen);
            Assert.Contains("text nameBuilding: \"Dockyard (Lv.1)\"", screen);

            // The second castle of the list: its own buildings detail.
            session.Run("call CastleUI.SelectCastleCell CastleSelectCell#1");
            CastleBuildingsDetail detail = Object.FindObjectsOfType<CastleBuildingsDetail>().Single();
            Assert.Equal("Tam Dai", detail.castleName.text);

            session.Run("call CastleUI.Close");
            Assert.True(session.WaitFor(() => session.Has("HomeUI") && !session.Has("CastleUI")), session.Run("screen"));
        }
    }

    [Fact]
    public void J09_TheSpyCentreOfACastleAsksForResearchWhileItsFeatureIsLocked() {
        using (var session = AtHomeAsCampaigner()) {
            OpenCastle(session, 1);
            session.Run("call CastleBuildingsDetail.ClickBuildingDetail " + Constant.Building.SPY);
            Assert.True(session.WaitForScreen("MessageActionUI"), session.Run("screen"));
            Assert.Contains(TextData.getClientText(370), session.Run("screen"));
            Assert.False(session.Has("BuildingUI"));
        }
    }

    [Fact]
    public void J10_CampaignBattlesBeatAForceAndTakeACastleFromItsLord() {
        using (var session = AtHomeAsCampaigner()) {
            long infantry = Model.GameModel.SoldiersPack[2];
            OpenCastle(session, 3);
            Assert.Contains("text troopName: \"Garrison 1\"", session.Run("screen"));
            // Two camps: the second hero leading 120 typed infantry, the first hero as many as he can (380).
            session.Run("call CastleUI.AttackTroop 0");
            Assert.True(session.WaitForScreen("SetupAttackUI"), session.Run("screen"));
            SetUpCamp(session, 0, 2, "120");
            SetUpCamp(session, 1, 1, null);
            string setup = session.Run("screen");
            Assert.Contains("text numHeroes: \"2/2\"", setup);
            Assert.Contains("text heroName: \"Le Hoa\"\n  text soldiers: \"120/600\"", setup);
            Assert.Contains("text numSoldiers: \"500/1,400\"", setup);
            session.Run("call SetupAttackUI.Confirm");
            string battle = WatchBattle(session);
            Assert.Contains("text mapName: \"Battlefield 3\"", battle);
            Assert.Contains("text playerName: \"Campaigner\"", battle);
            Assert.Contains("Le Hoa", battle);
            // The first force (50 soldiers) is beaten; the battle cost half the defenders' number of soldiers, of the 500 sent.
            Assert.Contains("text allSoldiers: \"475\"", battle);
            Assert.Equal(1, Model.UserCastles.InProgressCastles[3]);
            Assert.Equal(infantry - 25, Model.GameModel.SoldiersPack[2]);

            // Castle 4: its four camps are beaten, so its lord's force is next; beating it takes the castle.
            session.Run("call CastleUI.Close");
            Assert.True(session.WaitFor(() => session.Has("HomeUI") && !session.Has("CastleUI")), session.Run("screen"));
            OpenCastle(session, 4);
            AttackWithFirstHero(session, 4);
            WatchBattle(session);
            Assert.True(Model.UserCastles.OccupiedCastles.Dictionary.ContainsKey(4));
            Assert.True(session.WaitFor(() => session.Run("screen").Contains("text castleName: \"Vu Ninh\"\n  text castleLevel: \"1\"")),
                session.Run("screen"));
        }
    }

    [Fact]
    public void J10_AWonBattlesResultShowsTheGoldItsForceGives() {
        using (var session = AtHomeAsCampaigner()) {
            long gold = Model.GameModel.Gold;
            OpenCastle(session, 3);
            AttackWithFirstHero(session, 0);
            Assert.True(session.WaitForScreen("BattleUI"), session.Run("screen"));
            session.Run("call BattleUI.ShowResult");
            Assert.True(session.WaitForScreen("BattleRewardUI"), session.Run("screen"));
            // Castle 3 (enemy power 3000, five forces): its first force gives a fifth of it.
            Assert.Contains("text amount: \"+600\"", session.Run("screen"));
            Assert.Equal(gold + 600, Model.GameModel.Gold);
        }
    }

    [Fact]
    public void J10_AnAttackWithoutTroopsShowsTheCodesMessageAndAForceNotYetReachableIsRefused() {
        using (var session = AtHomeAsCampaigner()) {
            OpenCastle(session, 3);
            session.Run("call CastleUI.AttackTroop 2");
            Assert.True(session.WaitForScreen("SetupAttackUI"), session.Run("screen"));
            session.Run("call SetupAttackUI.Confirm");
            Assert.True(session.WaitForScreen("MessageUI"), session.Run("screen"));
            Assert.Contains(TextData.getClientText(160), session.Run("screen"));
            session.Run("call MessageUI.Confirm");

            // With a troop the client sends it; the server refuses a force behind one not yet beaten.
            SetUpFirstCamp(session);
            session.Run("call SetupAttackUI.Confirm");
            Assert.True(session.WaitForScreen("serverErrorUI"), session.Run("screen"));
            Assert.Contains("This force cannot be attacked yet", session.Run("screen"));
            Assert.Equal(0, Model.UserCastles.InProgressCastles[3]);
            Assert.False(session.Has("BattleUI"));
        }
    }

    [Fact]
    public void J10_AnArmyIsValidOnlyWithItsDeployedCampsFirst() {
        ArmyForceParams Forces(params bool[] deployed) {
            var forces = new ArmyForceParams();
            for (int i = 0; i < deployed.Length; i++) {
                var troop = new PackTroopParams(PackTroopParams.COUNT);
                if (deployed[i]) {
                    troop.HeroId = 1;
                    troop.SoldierId = 1;
                    troop.DeployedNumber = 10;
                }
                forces.Dictionary.Add(i, troop);
            }
            return forces;
        }
        Assert.True(DataHelper.IsFightingForcesValid(Forces(true, false), 2));
        Assert.True(DataHelper.IsFightingForcesValid(Forces(true, true), 2));
        Assert.False(DataHelper.IsFightingForcesValid(Forces(false, true), 2));
        Assert.False(DataHelper.IsFightingForcesValid(Forces(false, false), 2));
        // Camps past the open ones are not looked at.
        Assert.True(DataHelper.IsFightingForcesValid(Forces(true, false, true), 2));
    }

    [Fact]
    public void J17_TurnInfoAndSeasonInfoOpenFromHome() {
        using (var session = GameSession.AtHome()) {
            session.Run("call HomeUI.ShowSeasonInfo");
            Assert.True(session.WaitForScreen("SeasonInfoUI"), session.Run("screen"));
            string screen = session.Run("screen");
            Assert.Contains("text title: \"SPRING\"", screen);
            Assert.Contains("text bonus: \"Crops grow quickly.\"", screen);
            Assert.Contains("text timer: \"Time left: 167:59:", screen);
            session.Run("call SeasonInfoUI.Close");
            Assert.True(session.WaitFor(() => !session.Has("SeasonInfoUI")), session.Run("screen"));

            // The turn info is a plain dialog (a UIController prefab with its DialogAnim).
            session.Run("call HomeUI.ShowTurnInfo");
            Assert.True(session.WaitForScreen("UIController"), session.Run("screen"));
            // Its close button: the dialog's own DialogAnim.Close.
            Object.FindObjectsOfType<UIController>().Single(u => u.GetType() == typeof(UIController)).GetComponent<DialogAnim>().Close();
            Assert.True(session.WaitFor(() => !session.Has("UIController")), session.Run("screen"));
            Assert.True(session.Has("HomeUI"));
        }
    }
}
