using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// A guild made by CreateGuild in the list of others (J49, J50), a hero
/// the state gives no skill (Pham Son, hero 3 of the state's template) leading a camp (J29), battles with
/// each tactic the seeded heroes hold (J29) and the losses of the battle report (J30).
/// </summary>
[Collection("Engine")]
public class FightRulesJobsTests {
    internal static void Relog(GameSession s, string account) {
        s.Play("call HomeUI.ShowSystem", "call SystemUI.SelectMenu 0");
        s.WaitUntil(() => s.Has("LoginUI") && !s.Has("HomeUI") && !s.Has("loadingUI"), "logged out");
        s.LogIn(account, account + "123");
    }

    static void LeaveGuildScreen(GameSession s) {
        s.Play("key Escape");
        s.WaitUntil(() => !s.Has("GuildSceneUI"), "the guild screen closes");
    }

    [Fact]
    public void J49_J50_ACreatedGuildIsListedToOthersWhoAskToJoinAreApprovedAndLeave() {
        using (var s = new GameSession()) {
            s.LogIn("demo", "demo123");
            s.Play("call HomeUI.ShowGuild");
            s.WaitForText("《Lac Viet》");
            s.Open("call GuildListUI.CreateNew", "CreateGuildUI");
            s.Play("set CreateGuildUI.inputName \"Tay Son\"", "call CreateGuildUI.Create");
            s.WaitForText("Leader: DemoLord");
            LeaveGuildScreen(s);

            Relog(s, "master");
            s.Play("call HomeUI.ShowGuild");
            s.WaitForText("《Tay Son》");
            s.Play("call GuildListUI.JoinGuild " + Cell<GuildRow>(r => r.guildName.text.Contains("Tay Son")));
            s.WaitForText("Waiting for approval");
            LeaveGuildScreen(s);

            Relog(s, "demo");
            s.Play("call HomeUI.ShowGuild");
            s.WaitForText("Leader: DemoLord");
            s.Play("call GuildUI.ViewJoinRequests");
            s.WaitForText("Master");
            s.Play("call GuildApproveRequestsUI.ApproveRequest " + Cell<GuildRequestRow>(r => r.memberName.text.StartsWith("Master")));
            s.WaitUntil(() => s.Driver.Flow.GuildData.GetMember("100004") != null, "Master is a member");
            s.Play("key Escape");
            LeaveGuildScreen(s);

            Relog(s, "master");
            s.Play("call HomeUI.ShowGuild");
            s.WaitForText("Members: 2/30");
            s.Open("call GuildUI.ExitGuild", "MessageActionUI");
            s.Play("call MessageActionUI.OnAction 0");
            s.WaitForText("《Tay Son》");
            Assert.Equal(0, Model(s).CommunicationData.GuildId);
            Assert.False(s.Has("serverErrorUI"));
        }
    }

    /// <summary>From the fighting screen, the attack on RivalOne with the hero of the picker's cell (1: hero 1) in the first camp.</summary>
    static void SetUpAttack(GameSession s, int heroCell) {
        s.WaitForText("text opponentName: \"RivalOne (");
        s.Open("call FightingUI.ShowOpponentInfo " + Cell<FightingOpponentCell>(c => c.opponentName.text.StartsWith("RivalOne")), "OpponentInfoUI");
        s.Open("call OpponentInfoUI.DoAttack", "SetupAttackUI");
        s.Open("call FightingMap.SetupBase FightingBase#0", "SetupFightingBaseUI");
        s.Play("call SetupFightingBaseUI.SelectHeroCell HeroSelectCell#" + heroCell);
    }

    /// <summary>Confirms the camp and the attack; waits for the turn of the attacker's tactic, then the defender's (the last).</summary>
    static BattleUI Attack(GameSession s, int tactic, int defenderTactic) {
        s.Play("call SetupFightingBaseUI.Confirm");
        s.WaitUntil(() => !s.Has("SetupFightingBaseUI"), "the camp is set");
        s.Open("call SetupAttackUI.Confirm", "BattleUI");
        BattleUI battle = Object.FindObjectsOfType<BattleUI>().Single();
        Assert.True(s.WaitFor(() => battle.battleLog.text.Contains("Tactic " + tactic + ","), 30f), s.Screen());
        Assert.True(s.WaitFor(() => battle.battleLog.text.Contains("Tactic " + defenderTactic + ","), 30f), s.Screen());
        return battle;
    }

    // lord's first defence camp, with Pham Son (hero 3) picked to lead it.
    static void OpenCampWithPhamSon(GameSession s) {
        s.LogIn("lord", "lord123");
        s.Open("call HomeUI.ShowFighting", "FightingUI");
        s.Open("call FightingUI.SetupDefense", "SetupDefenseUI");
        s.Open("call FightingMap.SetupBase FightingBase#0", "SetupFightingBaseUI");
        s.Play("call SetupFightingBaseUI.SelectHeroCell HeroSelectCell#3");
    }

    [Fact]
    public void J29_PhamSonWhomTheStateGaveNoSkillLeadsACampUpToHisSoldierLimit() {
        using (var s = new GameSession()) {
            OpenCampWithPhamSon(s);
            // HeroInfo 3: skill 3, tactic 3, 1,100 soldiers at level 1; the forest's archers: 300 in stock.
            string camp = ScreenOf(s, "SetupFightingBaseUI");
            Assert.Contains("text skillName: \"Skill 3 (Lv.1)\"", camp);
            Assert.Contains("text chienphap: \"Tactic 3: ", camp);
            Assert.Contains("text maxSoldiers: \"/1,100\"", camp);
            Assert.Contains("input inputSoldiers: \"300\"", camp);
            s.Play("call SetupFightingBaseUI.Confirm");
            s.WaitUntil(() => !s.Has("SetupFightingBaseUI"), "the camp is set");
            s.Play("call SetupDefenseUI.Confirm");
            s.WaitUntil(() => Model(s).BattleData.DefenseInfo.GetTroop(0).HeroId == 3, "the defence is kept");
            PackTroopParams troop = Model(s).BattleData.DefenseInfo.GetTroop(0);
            Assert.Equal((3, 3, 300), (troop.ChienPhapId, troop.SoldierId, troop.DeployedNumber));
        }
    }

    [Fact]
    public void J29_ANegativeSoldierCountTypedInACampIsHeldAtZero() {
        using (var s = new GameSession()) {
            OpenCampWithPhamSon(s);
            s.Play("set FightingBasePageUI.inputSoldiers -50");
            Assert.Contains("input inputSoldiers: \"0\"", ScreenOf(s, "SetupFightingBaseUI"));
        }
    }

    [Fact]
    public void J29_ABattleWithEachTacticOfTheSeededHeroesPlaysToItsEndAndCloses() {
        using (var s = new GameSession()) {
            // RivalOne defends with her hero 2 (tactic 2 from the hero table) leading 100 infantry.
            s.ChangeRole("rival1", role => role["PROP_BATTLE"]["_DEFENSIVE_INFO"]["0"] = new System.Text.Json.Nodes.JsonArray(2, 2, 2, 100, 0, 0, 1));
            // Strategy 15, which other seeded heroes hold, in hero 1's second slot.
            s.ChangeRole("warrior", role => role["PROP_HEROES"]["_HEROES"]["1"]["_MUU_LUOC"] = new System.Text.Json.Nodes.JsonArray(13, 15, 0));
            s.LogIn("warrior", "warrior123");
            s.Open("call HomeUI.ShowFighting", "FightingUI");
            // The camp takes each hero's first tactic of his kind: hero 1 tactic 1, hero 2 strategy 14, Pham Son 3;
            // the picker gives hero 1 his strategies 13 and 15 and hero 2 his tactic 2.
            foreach (var (cell, pick, tactic) in new[] { (1, "", 1), (2, "", 14), (3, "", 3), (1, "SelectMuuLuoc 0", 13), (1, "SelectMuuLuoc 1", 15), (2, "SelectChienPhap 0", 2) }) {
                SetUpAttack(s, cell);
                if (pick != "") {
                    s.Open("call FightingBasePageUI.ShowSelectTatics", "FightingSelectHeroTacticsUI");
                    s.Play("call FightingSelectHeroTacticsUI." + pick);
                    s.WaitUntil(() => !s.Has("FightingSelectHeroTacticsUI"), "the tactic is chosen");
                }
                Attack(s, tactic, 2);
                s.Play("call BattleUI.Exit");
                s.WaitUntil(() => !s.Has("BattleUI") && s.Has("FightingUI") && !s.Has("OpponentInfoUI"), "the battle closes");
            }
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }
    }

    [Fact]
    public void J30_TheReportAfterABattleCountsTheSoldiersEachSideLost() {
        using (var s = new GameSession()) {
            s.LogIn("warrior", "warrior123");
            s.Open("call HomeUI.ShowFighting", "FightingUI");
            SetUpAttack(s, 1);
            s.Play("set FightingBasePageUI.inputSoldiers 200");
            BattleUI battle = Attack(s, 1, 12);
            // 200 beat RivalOne's 100: they lose half the defenders' number, she loses all.
            s.WaitUntil(() => battle.leftPlayer.allSoldiers.text == "150", "the battle shows 150 left");
            s.Open("call BattleUI.ShowResult", "BattleRewardUI");
            s.Open("call BattleRewardUI.ShowReport", "BattleReportUI");
            string report = ScreenOf(s, "BattleReportUI");
            Assert.Contains("Soldiers lost: 25 (50/200)", report);
            Assert.Contains("Soldiers lost: 100 (100/100)", report);
        }
    }
}
