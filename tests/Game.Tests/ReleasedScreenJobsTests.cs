using System.Text.RegularExpressions;
using Xunit;
using static GameSession;

/// <summary>
/// A screen its caller releases with one argument is destroyed, so the next show builds
/// it anew: a report opened again lists its troops once (J30), and the guild war rooms open after another
/// role logs in (J53).
/// </summary>
[Collection("Engine")]
public class ReleasedScreenJobsTests {
    static int Troops(GameSession s) {
        return Regex.Matches(ScreenOf(s, "BattleReportUI"), "text tacticsName: ").Count;
    }

    [Fact]
    public void J30_AReportOpenedAgainListsItsTroopsOnce() {
        using (var s = new GameSession()) {
            s.LogIn("warrior", "warrior123");
            s.Open("call HomeUI.ShowFighting", "FightingUI");
            s.Open("call FightingUI.ShowBattleHistory", "FightingReportsUI");
            s.Open("call FightingReportsUI.ShowReport FightingReportCell#0", "BattleReportUI");
            int troops = Troops(s);
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("BattleReportUI"), "the report closes");
            s.Open("call FightingReportsUI.ShowReport FightingReportCell#0", "BattleReportUI");
            Assert.Equal(troops, Troops(s));
        }
    }

    [Fact]
    public void J53_TheWarRoomsOpenWithoutAnErrorAfterAnotherRoleLogsIn() {
        using (var s = new GameSession()) {
            // The rooms read the guild's data once its screen has been opened.
            s.LogIn("lord", "lord123");
            s.Open("call HomeUI.ShowGuild", "GuildSceneUI");
            s.WaitForText("Gather at the capital.");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("GuildSceneUI"), "the guild screen closes");
            s.Open("call HomeUI.ShowActivity", "ActivityUI");
            s.Open("call ActivityUI.GuildWar", "GuildWarRoomUI");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("GuildWarRoomUI"), "the rooms close");
            s.Play("key Escape");
            s.WaitUntil(() => s.Has("HomeUI") && !s.Has("ActivityUI"), "back home");
            FightRulesJobsTests.Relog(s, "coloa");
            s.Open("call HomeUI.ShowActivity", "ActivityUI");
            s.Open("call ActivityUI.GuildWar", "GuildWarRoomUI");
            s.Play("wait 1");
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }
    }
}
