using System;
using System.Linq;
using Xunit;

/// <summary>
/// Job J20 (hero skills and tactics) driven from Home, with the server state's account "tactician":
/// heroes 1-3 (list cells 0-2) with skills 1-3 at skill levels 1, 1 and 5, hero 1 with the tactics
/// 1, 2, 3; skill exp items 61 (100 exp, x10) and 62 (500 exp), tactic books 26 (tactic 1) and 30
/// (tactic 5), strategy book 38 (tactic 13).
/// </summary>
[Collection("Engine")]
public class HeroSkillJobsTests {
    static ClientModel Model {
        get { return GameFlow.Instance.ClientModel; }
    }

    static HeroModel Hero(int id) {
        return Model.GetHero(id);
    }

    /// <summary>Logs in and opens the skill tab of the hero of the list's cell (sorted by power).</summary>
    static GameSession SkillTab(int cell, GameSession s = null) {
        if (s == null) {
            s = new GameSession();
            s.LogIn("tactician", "tactician123");
            s.Open("call HomeUI.ShowListHeroes", "HeroListUI");
        }
        s.Open("call HeroListUI.ShowHeroDetail HeroListCell#" + cell, "HeroDetailUI");
        s.Play("set HeroDetailUI.tabSkill on");
        return s;
    }

    /// <summary>Closes the hero's screens back to the hero list.</summary>
    static void BackToList(GameSession s) {
        for (int i = 0; i < 5 && s.Has("HeroDetailUI"); i++) s.Play("key Escape", "wait 0.5");
        Assert.False(s.Has("HeroDetailUI"), s.Run("screen"));
    }

    [Fact]
    public void J20_SkillExpWithOneAndSeveralItemsForTwoHeroesAndNoneAtTheTopLevel() {
        using (var s = SkillTab(0)) {
            s.Open("call HeroDetailTabSkill.UpgradeSkill", "HeroAddSkillExpUI");
            s.Play("call HeroAddSkillExpUI.UseExp VipAddTimeCell#0");
            s.WaitUntil(() => Hero(1).KyNang.Exp == 200, "one item gives skill exp");
            Assert.Contains("text exp: \"100/300\"", s.Run("screen"));
            // Held down, the button uses several items at once (FastUseExpItemsUI).
            s.Play("call FastUseExpItemsUI.UseStart VipAddTimeCell#0", "wait 1", "call FastUseExpItemsUI.UseEnd");
            s.WaitUntil(() => Model.Inventory.GetItemCount(61) < 8, "several items are used");
            int used = 9 - Model.Inventory.GetItemCount(61);
            s.WaitUntil(() => Hero(1).KyNang.Exp == 200 + 100 * used, "their exp is added");
            Assert.Equal(2, Hero(1).KyNang.Level);
            BackToList(s);

            SkillTab(1, s);
            s.Open("call HeroDetailTabSkill.UpgradeSkill", "HeroAddSkillExpUI");
            s.Play("call HeroAddSkillExpUI.UseExp VipAddTimeCell#1");
            // SkillOfHeroExpInfo: level 2 from 400 exp, level 3 from 900.
            s.WaitUntil(() => Hero(2).KyNang.Level == 2, "hero 2's skill reaches level 2");
            string screen = s.Run("screen");
            Assert.Contains("text exp: \"200/500\"", screen);
            Assert.Contains("text level: \"2\"", screen);
            // The first row bought for its cash (shop 46, item 61) and used at once.
            long cash = Model.GameModel.Cash;
            s.Open("call HeroAddSkillExpUI.BuyExp VipAddTimeCell#0", "ConfirmCash2UI");
            s.Play("call ConfirmCash2UI.Confirm");
            s.WaitUntil(() => Hero(2).KyNang.Exp == 700, "the bought item gives skill exp");
            Assert.Equal(cash - ShopInfo.mapInfo[46].Cash, Model.GameModel.Cash);
            BackToList(s);

            SkillTab(2, s);
            s.Open("call HeroDetailTabSkill.UpgradeSkill", "HeroAddSkillExpUI");
            s.Open("call HeroAddSkillExpUI.UseExp VipAddTimeCell#0", "MessageUI");
            Assert.Contains(TextData.getClientText(144), s.Run("screen"));
            Assert.Equal(9 - used, Model.Inventory.GetItemCount(61));
        }
    }

    [Fact]
    public void J20_AutoChangeSkillRerollsUntilTheChosenSkillForTwoHeroes() {
        using (var s = SkillTab(0)) {
            foreach (int hero in new[] { 1, 2 }) {
                if (hero == 2) SkillTab(1, s);
                long cash = Model.GameModel.Cash;
                s.Open("call HeroDetailTabSkill.ChangeSkill", "HeroChangeSkillUI");
                s.Open("call HeroChangeSkillUI.ShowAutoChange", "AutoChangeHeroSkillUI");
                // The filter lists skills 1-35 first: index hero + 1 is skill hero + 2, two rerolls away.
                s.Play("set AutoChangeHeroSkillUI.selectedSkillFilter " + (hero + 1), "call AutoChangeHeroSkillUI.DoIt");
                s.WaitUntil(() => Hero(hero).KyNang.Id == hero + 2 && s.Run("screen").Contains(TextData.getClientText(86)), "the chosen skill is reached");
                // Two rerolls at PROP_PRICES 8 (20 cash).
                Assert.Equal(cash - 40, Model.GameModel.Cash);
                Assert.Contains(TextData.getClientText(451, "Skill " + (hero + 2), 20), s.Run("screen"));
                BackToList(s);
            }
        }
    }

    [Fact]
    public void J20_TacticsShownSwappedDestroyedAndLearntOnTwoHeroes() {
        using (var s = SkillTab(0)) {
            s.Open("call HeroDetailTabSkill.ShowCP 1", "ChienPhapDetailUI");
            string detail = s.Run("screen");
            Assert.Contains("text title: \"TACTICS - TACTIC 2\"", detail);
            Assert.Contains("text difficulty: \"Normal\"", detail);
            s.Play("call ChienPhapDetailUI.SetPriority");
            s.WaitUntil(() => Hero(1).ChienPhap.Values.SequenceEqual(new[] { 2, 1, 3 }) && !s.Has("ChienPhapDetailUI"), "tactic 2 goes first");

            s.Open("call HeroDetailTabSkill.ShowCP 2", "ChienPhapDetailUI");
            s.Open("call ChienPhapDetailUI.Remove", "MessageActionUI");
            s.Play("call MessageActionUI.OnAction 0");
            s.WaitUntil(() => Hero(1).ChienPhap[2] == 0 && !s.Has("ChienPhapDetailUI"), "tactic 3 is destroyed");

            // The empty slot offers the books whose tactic the hero lacks: 30, not 26 (tactic 1).
            s.Open("call HeroDetailTabSkill.ShowCP 2", "HeroLearnBinhPhapUI");
            string books = s.Run("screen");
            Assert.Contains("text binhphapName: \"Tactic 5\"", books);
            Assert.DoesNotContain("binhphapName: \"Tactic 1\"", books);
            s.Play("call HeroLearnBinhPhapUI.UseItem HeroLearnBinhPhapCell#0");
            s.WaitUntil(() => Hero(1).ChienPhap[2] == 5 && !s.Has("HeroLearnBinhPhapUI"), "tactic 5 is learnt");
            Assert.Contains("text Name: \"Tactic 5\"", s.Run("screen"));
            Assert.Equal(0, Model.Inventory.GetItemCount(30));
            BackToList(s);

            SkillTab(1, s);
            s.Open("call HeroDetailTabSkill.ShowML 0", "HeroLearnBinhPhapUI");
            s.Play("call HeroLearnBinhPhapUI.UseItem HeroLearnBinhPhapCell#0");
            s.WaitUntil(() => Hero(2).MuuLuoc[0] == 13, "hero 2 learns the strategy 13");
            Assert.Equal(0, Model.Inventory.GetItemCount(38));
        }
    }
}
