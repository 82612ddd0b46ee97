using System;
using System.Linq;
using Xunit;
using static GameSession;

/// <summary>
/// Quests move on when the player does what they ask (J37 main and goal quests, J38 daily quests, J40 newbie
/// quests), driven as a player against the server stand-in: "keeper" (main quest "Upgrade the headquarters"),
/// a role made by CreateRole (daily quests), "guided" (newbie quest "Research"), "general" (castles under conquest).
/// </summary>
[Collection("Engine")]
public class QuestProgressJobsTests {
    /// <summary>From Home: the castle view of the role's capital, then the building of the type.</summary>
    static void OpenCapitalBuilding(GameSession s, int type) {
        s.Open("call HomeUI.SelectCastle MapCastleUnit#" + (Model(s).CapitalCastle.CastleInfo.Type - 1), "CastleUI");
        s.Open("call CastleBuildingsDetail.ClickBuildingDetail " + type, "BuildingUI");
    }

    /// <summary>Account fresh makes a role of this name and comes Home.</summary>
    static void NewRole(GameSession s, string name) {
        s.Play("call LoginUI.SignIn", "set LoginUI.loginAcc fresh", "set LoginUI.loginPass fresh123", "call LoginUI.Login");
        Assert.True(s.WaitForScreen("CreateRoleUI", 20f), s.Screen());
        s.Play("set CreateRoleUI.inputRoleId " + name, "call CreateRoleUI.Confirm");
        s.WaitUntil(() => s.Has("HomeUI") && !s.Has("CreateRoleUI"), "the new role at Home");
    }

    /// <summary>In the open building: its upgrade, finished at once for cash.</summary>
    static void UpgradeNow(GameSession s) {
        s.Open("call BuildingUI.ShowUpgradeBuilding", "BuildingUpradeUI");
        s.Play("call BuildingUpradeUI.Confirm false");
        s.WaitUntil(() => !s.Has("BuildingUpradeUI"), "the upgrade starts");
        s.Open("call BuildingUI.SkipUpgrade", "SkipTimeItemUI");
        s.Open("call SkipTimeItemUI.FinishNow", "ConfirmCashUI");
        s.Play("call ConfirmCashUI.Confirm");
        s.WaitForText("buildingLevel: \"Lv.2\"");
    }

    /// <summary>From Home: the force of the castle of this map unit, attacked by the first hero leading the soldiers of this row (the first) that he may take.</summary>
    static void Attack(GameSession s, int castleUnit, int force, int soldierRow = 0) {
        s.Open("call HomeUI.SelectCastle MapCastleUnit#" + castleUnit, "CastleUI");
        s.Open("call CastleUI.AttackTroop " + force, "SetupAttackUI");
        s.Open("call FightingMap.SetupBase FightingBase#0", "SetupFightingBaseUI");
        s.Play("call SetupFightingBaseUI.SelectHeroCell HeroSelectCell#1");
        s.Open("call FightingBasePageUI.ShowSelectSoldier", "FightingSelectSoldierUI");
        s.Play("call FightingSelectSoldierUI.SelectSoldier FightingSelectSoldierCell#" + soldierRow);
        s.WaitUntil(() => !s.Has("FightingSelectSoldierUI"), "the soldiers are chosen");
        s.Play("call SetupFightingBaseUI.Confirm");
        s.WaitUntil(() => !s.Has("SetupFightingBaseUI"), "the camp is set up");
        s.Open("call SetupAttackUI.Confirm", "BattleUI");
    }

    static void BackHome(GameSession s) {
        s.Play("call BuildingUI.Close");
        s.WaitUntil(() => !s.Has("BuildingUI"), "the building closes");
        s.Play("call CastleUI.Close");
        s.WaitUntil(() => s.Has("HomeUI") && !s.Has("CastleUI"), "back at Home");
    }

    [Fact]
    public void J37_UpgradingTheHeadquartersFinishesTheMainQuestOnTheBarThenItIsClaimed() {
        using (var s = new GameSession()) {
            s.LogIn("keeper", "keeper123");
            Assert.Contains("text detail: \"Upgrade the headquarters\"\n  text progress: \"0/1\"", ScreenOf(s, "HomeUI"));
            OpenCapitalBuilding(s, 1);
            UpgradeNow(s);
            BackHome(s);
            // A done quest leaves the suggestion bar; the quest list offers its reward.
            Assert.DoesNotContain("Upgrade the headquarters", ScreenOf(s, "HomeUI"));
            long gold = Model(s).GameModel.Gold;
            s.Open("call HomeUI.ShowQuest", "QuestUI");
            s.Play("call QuestTabMain.GetReward MainQuestCell#0");
            s.WaitUntil(() => ScreenOf(s, "QuestUI").Contains("Upgrade a farm"), "the next main quest opens");
            Assert.Equal(gold + 1000, Model(s).GameModel.Gold);
        }
    }

    [Fact]
    public void J38_ANewRoleTrainsSoldiersAndClaimsTheDailyQuest() {
        using (var s = new GameSession()) {
            NewRole(s, "Trainee");
            OpenCapitalBuilding(s, 6);
            s.Play("call BarrackUI.ShowTabLuyenBinh");
            s.Open("call BarrackUI.LuyenBinh", "BarrackIncreaseMoraleUI");
            s.Play("set BarrackIncreaseMoraleUI.inputLand 8", "call BarrackIncreaseMoraleUI.Confirm");
            s.WaitUntil(() => !s.Has("BarrackIncreaseMoraleUI"), "morale rises");
            BackHome(s);
            long food = Model(s).GameModel.Food;
            s.Open("call HomeUI.ShowQuest", "QuestUI");
            s.Play("set QuestUI.toggleDaily on");
            Assert.Contains("Progress: 0/10", ScreenOf(s, "QuestUI"));
            // The finished quest is listed first.
            s.Play("call QuestTabDaily.GetReward DailyQuestCell#0");
            s.WaitForText("Progress: 1/10");
            Assert.DoesNotContain("Train soldiers", ScreenOf(s, "QuestUI"));
            Assert.Equal(food + 500, Model(s).GameModel.Food);
        }
    }

    /// <summary>An army research started from the capital's academy, and back at Home.</summary>
    static void StartResearch(GameSession s) {
            OpenCapitalBuilding(s, 7);
            s.Open("call ResearchUI.OnArmy", "ResearchCategoriesUI");
            s.Open("call ResearchCategoryUI#1.ShowCellDetail ResearchCell#2", "ResearchUpgradeDetailUI");
            s.Play("call ResearchUpgradeDetailUI.DoResearch");
            s.WaitUntil(() => !s.Has("ResearchUpgradeDetailUI"), "the research starts");
            s.Play("key Escape");
            BackHome(s);
    }

    [Fact]
    public void J40_StartingAResearchFinishesTheNewbieQuestAndTheBarClaimsIt() {
        using (var s = new GameSession()) {
            s.LogIn("guided", "guided123");
            Assert.Contains("text detail: \"Research\"", ScreenOf(s, "HomeUI"));
            StartResearch(s);
            Assert.Contains("text detail: \"<color=#4AEE41FF>Research</color>\"", ScreenOf(s, "HomeUI"));
            s.Play("call HomeUI.ShowNewBieGuideQuest");
            s.WaitUntil(() => ScreenOf(s, "HomeUI").Contains("text detail: \"Conquer Tam Dai\""), "the next newbie quest");
            Assert.Equal(53, Model(s).GetCurrentNewbieQuest().QuestId);
        }
    }

    [Fact]
    public void J37_J38_TakingACastleWinsTheDailyCampaignQuestAndMovesTheGoal() {
        using (var s = new GameSession()) {
            s.LogIn("general", "general123");
            // Castle 4: its lord's force is next; beating it takes the castle, the role's third.
            // The first hero leads as many infantry as he can (380, above the lord's 250).
            Attack(s, 3, 4);
            s.Play("call BattleUI.Exit");
            s.WaitUntil(() => !s.Has("BattleUI"), "the battle closes");
            s.Play("call CastleUI.Close");
            s.WaitUntil(() => s.Has("HomeUI") && !s.Has("CastleUI"), "back at Home");
            s.Open("call HomeUI.ShowQuest", "QuestUI");
            s.Play("set QuestUI.toggleAchievement on");
            s.Play("call QuestTabGoal.GetReward GoalQuestCell#0");
            s.WaitUntil(() => ScreenOf(s, "QuestUI").Contains("Own three castles"), "the next goal quest");
            Assert.Contains("text progress: \"3/3\"", ScreenOf(s, "QuestUI"));
            s.Play("set QuestUI.toggleDaily on");
            long gold = Model(s).GameModel.Gold;
            s.Play("call QuestTabDaily.GetReward DailyQuestCell#0");
            s.WaitForText("Progress: 1/10");
            Assert.DoesNotContain("Win a campaign battle", ScreenOf(s, "QuestUI"));
            Assert.True(Model(s).GameModel.Gold >= gold + 500);
        }
    }

    [Fact]
    public void J40_ANewRoleUpgradesABuildingForItsFirstNewbieQuestAndWinsAFightBesideItsCastles() {
        using (var s = new GameSession()) {
            NewRole(s, "Mason");
            Assert.Equal(51, Model(s).GetCurrentNewbieQuest().QuestId);
            OpenCapitalBuilding(s, 2);
            UpgradeNow(s);
            BackHome(s);
            Assert.True(Model(s).IsCurrentNewBiewQuestFinished());

            // The castles beside the role's own (its kingdom's capital) and the tutorial castle are open to the campaign.
            var owned = Model(s).UserCastles.OccupiedCastles.Dictionary.Keys.ToList();
            var open = Model(s).UserCastles.InProgressCastles.Dictionary.Keys.OrderBy(id => id).ToList();
            var beside = owned.SelectMany(id => CastleInfo.mapInfo[id].Neighbor).Except(owned).Distinct().ToList();
            Assert.Equal(beside.Append(DataHelper.TutorialCastleId(Model(s))).Distinct().OrderBy(id => id), open);
            Attack(s, CastleInfo.mapInfo[beside[0]].Type - 1, 0);
            s.WaitUntil(() => Model(s).UserCastles.InProgressCastles[beside[0]] == 1, "the first force beaten");
        }
    }

    [Fact]
    public void J40_ANewRoleHoldsOnlyItsCapitalAndTakingTheTutorialCastleFinishesTheLastNewbieQuest() {
        using (var s = new GameSession()) {
            NewRole(s, "Conqueror");
            Assert.Equal(new[] { Model(s).KingdomInfo.Capital }, Model(s).UserCastles.OccupiedCastles.Dictionary.Keys);
            int tutorial = DataHelper.TutorialCastleId(Model(s));
            Assert.Equal(0, Model(s).UserCastles.InProgressCastles[tutorial]);
            // The first two newbie quests, a building upgrade and a research, claimed from the bar.
            OpenCapitalBuilding(s, 2);
            UpgradeNow(s);
            BackHome(s);
            s.Play("call HomeUI.ShowNewBieGuideQuest");
            s.WaitUntil(() => Model(s).GetCurrentNewbieQuest().QuestId == 52, "the research quest");
            s.Play("call GiftCodeRewardsUI.HideGiftRewards");
            StartResearch(s);
            s.Play("call HomeUI.ShowNewBieGuideQuest");
            s.WaitUntil(() => Model(s).GetCurrentNewbieQuest().QuestId == 53, "the tutorial castle's quest");
            s.Play("call GiftCodeRewardsUI.HideGiftRewards");
            // Each of Tam Dai's forces beaten in turn; the last takes the castle and finishes the quest. A win costs half
            // the force's soldiers: infantry (the first row, 500) beat all but the fourth, which the second row (300) beats.
            var castle = CastleInfo.mapInfo[tutorial];
            for (int force = 0; force < castle.CampForces.Length; force++) {
                Attack(s, castle.Type - 1, force, force == 3 ? 1 : 0);
                s.Play("call BattleUI.Exit");
                s.WaitUntil(() => !s.Has("BattleUI"), "the battle closes");
                s.Play("call CastleUI.Close");
                s.WaitUntil(() => s.Has("HomeUI") && !s.Has("CastleUI"), "back at Home");
            }
            Assert.Contains(tutorial, Model(s).UserCastles.OccupiedCastles.Dictionary.Keys);
            Assert.True(Model(s).IsCurrentNewBiewQuestFinished());
        }
    }
}
