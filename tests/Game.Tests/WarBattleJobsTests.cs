using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// The army in a war battle (J54 guild war, J55 Thanh Dam, J58 Co Loa), war titles and missions, the replays of
/// the fights with each troop's losses, the fight played after a move and the skip of the wait to move; the guild
/// war members (J53). warlord: guild war room 2 (team A, base 66) and Thanh Dam commander; coloa: vice president of
/// Van Lang (team B of room 2, waiting on tile 67 after an attack) and in the Co Loa battle; warwait: team A of room
/// 2, waiting on tile 80 after a move, with 3 gems; lord: president of Lac Viet.
/// </summary>
[Collection("Engine")]
public class WarBattleJobsTests {
    /// <summary>The report's line of one side's losses: lost of deployed troops of the soldier type.</summary>
    static string Losses(int lost, int deployed, int soldier) {
        int unit = SoldierInfo.mapInfo[soldier].Unit;
        return string.Format(TextData.getClientText(182), lost * 100 / deployed, Utility.StringHelper.FormatNumber(lost * unit),
            Utility.StringHelper.FormatNumber(deployed * unit));
    }

    [Fact]
    public void J54_TheGuildWarArmyListsTheHeroesAndItsAttackIsReplayedWithItsLosses() {
        using (var s = new GameSession()) {
            WarMapJobsTests.OpenGuildWar(s);
            BattleModel battle = Model(s).BattleData;

            // The army at the base: the role's heroes are listed; the first camp takes 400 of its 800 cavalry.
            s.Open("call GuildWarBattleUI.ShowSetupForces", "SetupFightingBaseUI");
            s.WaitForText("text heroName: \"<color=#E8D18EFF>Tran Minh</color>\"");
            s.Play("set FightingBasePageUI.slider 0.5", "call SetupFightingBaseUI.Confirm");
            s.WaitUntil(() => !s.Has("SetupFightingBaseUI"), "the army kept");
            Assert.Equal(new[] { 1, 1, 2, 400 }, battle.GuildWarForce.GetTroop(0).Values.Take(4));

            // The small castle of tile 54 is taken; the replay draws the troop and its 40 lost of 400.
            WarMapJobsTests.Tap(s, 66);
            WarMapJobsTests.Tap(s, 53);
            s.WaitUntil(() => battle.LMC_Position == 53, "the step to tile 53");
            WarMapJobsTests.SkipTo(s, 54);
            s.WaitForText("text battlePoints: \"45/45\"");
            s.Open("call GuildWarBattleUI.ShowLog", "GuildWarLogsUI");
            s.Open("call GuildWarLogsUI.ShowReport GuildWarLogRow#0", "BattleReportUI");
            s.WaitForText("text leftSoldierReport: \"" + Losses(40, 400, 2) + "\"");
            Assert.Contains("text tacticsName: \"" + ChienPhapInfo.mapInfo[1].Name + "\"", s.Screen());
        }
    }

    [Fact]
    public void J54_AViceGivesHimselfAWarTitleAndThenAMissionOnAGuildWarTile() {
        using (var s = new GameSession()) {
            s.LogIn("coloa", "coloa123");
            s.Open("call HomeUI.ShowActivity", "ActivityUI");
            s.Open("call ActivityUI.GuildWar", "GuildWarRoomUI");
            s.Open("call GuildWarRoomUI.ShowSetupTitle", "GuildWarAssignTitleUI");
            // The leader holds the first title; coloa takes the second.
            s.WaitForText("text memberName: \"Thuc Phan\\n(200010)\"");
            Assert.Contains("text memberTitle: \"WAR RANK 1\"", ScreenOf(s, "GuildWarAssignTitleUI"));
            s.Play("call GuildWarAssignTitleUI.EditMemberTitle " + Cell<GuildWarTitleRow>(r => r.memberName.text.StartsWith("CoLoaLord")),
                "call GuildWarAssignTitleUI.SetMemberTitle 2");
            s.WaitUntil(() => ScreenOf(s, "GuildWarAssignTitleUI").Contains("text memberTitle: \"WAR RANK 2\""), "the title given");

            // In the battle the commander marks the free road of tile 53 for defence (choice 1): kept for his side.
            s.Open("call GuildWarRoomUI.ActionRoom GuildWarRoomPlayingCell#0", "GuildWarBattleUI");
            WarMapJobsTests.Tap(s, 53);
            s.Open("wait 0", "BattleTileEnemyUI");
            s.Play("set BattleTileEnemyUI.filterMission 1", "wait 1", "key Escape");
            s.WaitUntil(() => !s.Has("BattleTileEnemyUI"), "the tile closed");
            WarMapJobsTests.Tap(s, 53);
            s.Open("wait 0", "BattleTileEnemyUI");
            Assert.Equal(1, Object.FindObjectsOfType<BattleTileEnemyUI>().Single().filterMission.value);
        }
    }

    [Fact]
    public void J55_TheThanhDamArmyIsChangedAndTheCommanderMarksHisOwnAndTheBossTiles() {
        using (var s = new GameSession()) {
            s.LogIn("warlord", "warlord123");
            TDCModel tdc = Model(s).BattleData.TDCData;
            s.Open("call HomeUI.ShowThanhDamWar", "GuildWarBattleUI");
            s.WaitForText("text battlePoints: \"30/30\"");
            s.Open("call GuildWarBattleUI.ShowSetupForces", "SetupFightingBaseUI");
            s.WaitForText("text heroName: \"<color=#E8D18EFF>Tran Minh</color>\"");
            s.Play("set FightingBasePageUI.slider 0.25", "call SetupFightingBaseUI.Confirm");
            s.WaitUntil(() => !s.Has("SetupFightingBaseUI"), "the army kept");
            Assert.Equal(new[] { 1, 1, 2, 200 }, tdc.WarForce.GetTroop(0).Values.Take(4));

            // Road 67 then the castle of 54: the fight's replay opens.
            WarMapJobsTests.Tap(s, 66);
            WarMapJobsTests.Tap(s, 67);
            s.WaitUntil(() => tdc.Position == 67, "the step to tile 67");
            WarMapJobsTests.SkipTo(s, 54);
            s.WaitForText("text battlePoints: \"35/35\"");
            s.Open("call GuildWarBattleUI.ShowLog", "GuildWarLogsUI");
            s.Open("call GuildWarLogsUI.ShowReport GuildWarLogRow#0", "BattleReportUI");
            s.WaitForText("text leftSoldierReport: \"" + Losses(20, 200, 2) + "\"");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("BattleReportUI"), "the replay closed");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("GuildWarLogsUI"), "the log closed");

            // The player put down (a tap on his tile), the own road 67 and the boss of 40 get missions that stay.
            WarMapJobsTests.Tap(s, 54);
            foreach (var (tile, screen, mission) in new[] { (67, "BattleTilePlayerUI", 1), (40, "BattleTileBossUI", 0) }) {
                WarMapJobsTests.Tap(s, tile);
                s.Open("wait 0", screen);
                s.Play("set " + screen + ".filterMission " + mission, "wait 1", "key Escape");
                s.WaitUntil(() => !s.Has(screen), "the tile closed");
                WarMapJobsTests.Tap(s, tile);
                s.Open("wait 0", screen);
                Assert.Equal(mission, MissionShown());
                s.Play("key Escape");
                s.WaitUntil(() => !s.Has(screen), "the tile closed");
            }
        }
    }

    [Fact]
    public void J53_TheMembersPickedForTheGuildWarAreKeptAndShownChosenAgain() {
        using (var s = new GameSession()) {
            s.LogIn("lord", "lord123");
            s.Open("call HomeUI.ShowActivity", "ActivityUI");
            s.Open("call ActivityUI.GuildWar", "GuildWarRoomUI");
            s.Open("call GuildWarRoomUI.Register", "RegisterGuildWarUI");
            // The president (always chosen) and Ly Bi; Ba Trieu is left out.
            s.Open("call RegisterGuildWarUI.ShowMembers", "GuildWarMembersUI");
            s.Play("call GuildWarMembersUI.SelectMember " + Cell<GuildWarMemberRowUI>(r => r.memberName.text.StartsWith("Ly Bi")), "key Escape");
            s.WaitForText(TextData.getClientText(62));
            Assert.Equal(new[] { "100003", "200002" }, s.Driver.Flow.GuildData.Members.Dictionary.Values.Where(m => m.SelectedGuildWar).Select(m => m.UserId).OrderBy(u => u));
            s.Play("call MessageUI.Confirm");
            s.Open("call RegisterGuildWarUI.ShowMembers", "GuildWarMembersUI");
            s.WaitUntil(() => Chosen("Ly Bi") && !Chosen("Ba Trieu"), "the members chosen before");
        }
    }

    /// <summary>Whether the members dialog shows the member chosen.</summary>
    static bool Chosen(string name) {
        return Object.FindObjectsOfType<GuildWarMemberRowUI>().Single(r => r.memberName.text.StartsWith(name)).toggleSelected.isOn;
    }

    [Fact]
    public void J54_SkippingTheWaitToMoveTakesItsCashAndWithoutEnoughCashIsRefused() {
        // coloa waits after an attack (price 14): the skip to road 68 takes its 5 gems.
        using (var s = new GameSession()) {
            WarMapJobsTests.OpenWarMap(s, "coloa");
            long cash = Model(s).GameModel.Cash;
            WarMapJobsTests.Tap(s, 67);
            WarMapJobsTests.Tap(s, 68);
            s.Open("wait 0", "GuildWarSkipMoveUI");
            int price = Model(s).GetPrice(14);
            s.WaitForText("text costCash: \"" + price + "\"");
            s.Play("call GuildWarSkipMoveUI.Confirm true");
            s.WaitUntil(() => Model(s).BattleData.LMC_Position == 68 && !s.Has("GuildWarSkipMoveUI"), "the skipped move");
            Assert.Equal(cash - price, Model(s).GameModel.Cash);
        }
        // warwait, with 3 gems, cannot pay the 5 of a move's wait; he pays its 30 turns instead.
        using (var s = new GameSession()) {
            WarMapJobsTests.OpenWarMap(s, "warwait");
            WarMapJobsTests.Tap(s, 80);
            WarMapJobsTests.Tap(s, 81);
            s.Open("wait 0", "GuildWarSkipMoveUI");
            s.Play("call GuildWarSkipMoveUI.Confirm true");
            s.Open("wait 0", "serverErrorUI");
            Assert.Contains("Not enough cash", s.Screen());
            Assert.Equal((80, 3L), (Model(s).BattleData.LMC_Position, Model(s).GameModel.Cash));
            int turns = Model(s).GameModel.Turn;
            s.Play("call MessageUI.Confirm", "call GuildWarSkipMoveUI.Confirm false");
            s.WaitUntil(() => Model(s).BattleData.LMC_Position == 81, "the move paid in turns");
            Assert.Equal(turns - 30, Model(s).GameModel.Turn);
        }
    }

    [Fact]
    public void J54_AMoveMakesThePlayerWaitAndTheNextStepSkipsItForItsPrice() {
        using (var s = new GameSession()) {
            WarMapJobsTests.OpenGuildWar(s);
            long cash = Model(s).GameModel.Cash;
            WarMapJobsTests.Tap(s, 66);
            WarMapJobsTests.Tap(s, 53);
            s.WaitForText("text waitMoveTimer: \"00:");
            // The skip after a move is priced PROP_PRICES 13.
            WarMapJobsTests.SkipTo(s, 54);
            s.WaitUntil(() => Model(s).BattleData.LMC_Position == 54, "the skipped move");
            Assert.Equal(cash - Model(s).GetPrice(13), Model(s).GameModel.Cash);
        }
    }

    [Fact]
    public void J54_AMoveOntoAHeldTilePlaysItsFightAndTheBattleCloses() {
        using (var s = new GameSession()) {
            WarMapJobsTests.OpenWarMap(s, "warlord");
            WarMapJobsTests.Tap(s, 66);
            WarMapJobsTests.Tap(s, 53);
            s.WaitUntil(() => Model(s).BattleData.LMC_Position == 53, "the step to tile 53");
            // The small castle of 54: its fight is played, won, and left back to the map.
            WarMapJobsTests.SkipTo(s, 54);
            s.Open("wait 0", "BattleUI");
            BattleUI fight = Object.FindObjectsOfType<BattleUI>().Single();
            // The castle's troop strikes last with its tactic 12.
            Assert.True(s.WaitFor(() => fight.battleLog.text.Contains(ChienPhapInfo.mapInfo[12].Name) && !fight.campEffect.activeSelf, 20f), s.Screen());
            s.Play("call BattleUI.Exit");
            s.WaitUntil(() => !s.Has("BattleUI") && s.Has("GuildWarBattleUI"), "the fight closed");
            Assert.Equal(54, Model(s).BattleData.LMC_Position);
        }
    }

    /// <summary>The mission choice of the own or boss tile shown.</summary>
    static int MissionShown() {
        var own = Object.FindObjectsOfType<BattleTilePlayerUI>().SingleOrDefault();
        return own != null ? own.filterMission.value : Object.FindObjectsOfType<BattleTileBossUI>().Single().filterMission.value;
    }

    [Fact]
    public void J58_TheCoLoaArmyOpensWithItsTacticAndIsSetAtHome() {
        using (var s = new GameSession()) {
            s.LogIn("coloa", "coloa123");
            s.Open("call HomeUI.ShowActivity", "ActivityUI");
            s.Open("call ActivityUI.ColoaWar", "ColoaWarRegisterUI");
            // The army before the battle opens with the state's tactic.
            s.Open("call ColoaWarRegisterUI.SetupWarForces", "SetupGuildWarUI");
            s.Open("call FightingMap.SetupBase FightingBase#0", "SetupFightingBaseUI");
            s.WaitForText("text chienphap: \"" + ChienPhapInfo.mapInfo[1].Name + ":");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("SetupFightingBaseUI"), "the camp closed");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("SetupGuildWarUI"), "the army closed");

            // In the battle, at home: the war's heroes listed, the army changed.
            s.Run("call ColoaWarRegisterUI.Register");
            var register = Object.FindObjectsOfType<ColoaWarRegisterUI>().Single();
            s.WaitUntil(() => register.objBtnPlay.activeSelf, "registered");
            s.Open("call ColoaWarRegisterUI.Play", "CoLoaWarBattleUI");
            s.Open("call CoLoaWarBattleUI.SetupForces", "SetupFightingBaseUI");
            s.WaitForText("text heroName: \"<color=#E8D18EFF>Tran Minh</color>\"");
            s.Play("set FightingBasePageUI.slider 0.5", "call SetupFightingBaseUI.Confirm");
            s.WaitUntil(() => !s.Has("SetupFightingBaseUI"), "the army kept");
            Assert.Equal(new[] { 1, 1, 2, 400 }, Model(s).BattleData.CoLoaData.WarForce.GetTroop(0).Values.Take(4));
        }
    }
}
