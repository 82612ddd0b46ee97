/*
 * Drives the hero detail's level, rebirth, retirement and property-removal screens from Home.
 * Every test works on its own logged-in session, already opened on one hero's detail. Each step
 * plays the UI command and waits on the client model for the server's result. It then checks the
 * level, the exp total, and the gold, cash and item counts against the account's starting values.
 * The expected numbers come from that starting state, so the tests depend on it.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// Job J19's hero level, rebirth, retirement and properties, driven from Home with the server
/// state's account "trainer": heroes 1 (the warlord, level 118), 2 (level 75, a helmet and
/// title 1) and 3 (level 1), listed in that order; ten exp items of 1,000 (item 64).
/// </summary>
[Collection("Engine")]
public class HeroLevelJobsTests {
    /// <summary>
    /// The client model from the GameFlow singleton; the waits poll it until the server's reply is
    /// applied.
    /// </summary>
    static ClientModel Model {
        get { return GameFlow.Instance.ClientModel; }
    }

    /// <summary>
    /// A null hero means the hero is not owned, which is how the retire test detects a finished
    /// retirement.
    /// </summary>
    static HeroModel Hero(int id) {
        return Model.GetHero(id);
    }

    /// <summary>
    /// Logs in, opens the hero list and taps the given cell, so the returned session is already on
    /// that hero's detail; the caller disposes of it.
    /// </summary>
    static GameSession AtHeroDetail(int cell) {
        var s = new GameSession();
        s.LogIn("trainer", "trainer123");
        s.Open("call HomeUI.ShowListHeroes", "HeroListUI");
        s.Open("call HeroListUI.ShowHeroDetail HeroListCell#" + cell, "HeroDetailUI");
        return s;
    }

    [Fact]
    public void J19_LevelUpTwoHeroesWithOneSeveralAndABoughtExpItem() {
        using (var s = AtHeroDetail(2)) {
            s.Open("call HeroDetailTabHero.ShowIncExp", "HeroAddExpUI");
            // One exp item gives 1,000 exp, which takes hero 3 from level 1 to level 5 with no exp
            // left over.
            s.Play("call HeroAddExpUI.UseExp VipAddTimeCell#0");
            s.WaitUntil(() => Hero(3).Level == 5, "hero 3 reaches level 5 (HeroExpInfo 1,000)");
            // The bar reads 0 out of the 500 that level 5 needs, which confirms that the item was
            // used up exactly.
            Assert.Contains("text exp: \"0/500\"", s.Run("screen"));
            // Holding the cell for one second uses items repeatedly until UseEnd; how many are
            // used depends on the timing, so the next wait derives the exp from the items left.
            s.Play("call FastUseExpItemsUI.UseStart VipAddTimeCell#0", "wait 1", "call FastUseExpItemsUI.UseEnd");
            // Hero 3 began with 0 exp, so the total must be 1,000 for each item used; with 6 items
            // left, for example, it must be 4,000.
            s.WaitUntil(() => Hero(3).ExpSum == (10 - Model.Inventory.GetItemCount(64)) * 1000L, "the held items give their exp");
            // Fewer than 8 left means that the hold used at least two items after the first single
            // use.
            Assert.True(Model.Inventory.GetItemCount(64) < 8);
            long exp = Hero(3).ExpSum;
            s.Play("call HeroAddExpUI.BuyExp VipAddTimeCell#1");
            if (s.WaitForScreen("ConfirmCash2UI", 2f)) s.Play("call ConfirmCash2UI.Confirm");
            s.WaitUntil(() => Hero(3).ExpSum == exp + 10000, "the bought item gives 10,000 exp");
            // The bought item costs 25 of the starting 1,000 cash.
            Assert.Equal(1000 - 25, Model.GameModel.Cash);
            s.Play("key Escape", "key Escape");
            Assert.True(s.WaitFor(() => !s.Has("HeroDetailUI")), s.Run("screen"));

            s.Open("call HeroListUI.ShowHeroDetail HeroListCell#1", "HeroDetailUI");
            s.Open("call HeroDetailTabHero.ShowIncExp", "HeroAddExpUI");
            s.Play("call HeroAddExpUI.UseExp VipAddTimeCell#0");
            // Hero 2 starts at 277,500 exp, so a single item brings the total to 278,500.
            s.WaitUntil(() => Hero(2).ExpSum == 278500, "hero 2 gains 1,000 exp");
        }
    }

    [Fact]
    public void J19_RebirthOfTwoHeroesAndOneBelowItsLevelShowsTheCodesMessage() {
        using (var s = AtHeroDetail(0)) {
            foreach (int cell in new[] { 0, 1 }) {
                int hero = cell + 1;
                // The first pass is already on hero 1's detail; the second pass opens cell 1, hero
                // 2, from the list.
                if (cell > 0) s.Open("call HeroListUI.ShowHeroDetail HeroListCell#" + cell, "HeroDetailUI");
                s.Open("call HeroDetailTabHero.ShowReborn", "HeroRebornUI");
                // RebornDetailInfo 1001 (kind 1) and 2001 (kind 2), the first rebirth's bonus.
                Assert.Contains(new[] { "bonusStr: \"+5\"", "bonusInt: \"+5\"" }[cell], s.Run("screen"));
                s.Open("call HeroRebornUI.ShowBonusDetail", "HeroRebornBonusUI");
                s.Play("call HeroRebornBonusUI.Close");
                long gold = Model.GameModel.Gold;
                s.Play("call HeroRebornUI.Confirm");
                // A rebirth sets the hero back to level 1 and raises the rebirth count by one.
                s.WaitUntil(() => Hero(hero).RebornCount == 1 && Hero(hero).Level == 1, "hero " + hero + " is reborn");
                // RebornInfo 1: 200,000 gold.
                Assert.Equal(gold - 200000, Model.GameModel.Gold);
                Assert.True(s.WaitFor(() => !s.Has("HeroRebornUI")), s.Run("screen"));
                s.Play("key Escape");
                Assert.True(s.WaitFor(() => !s.Has("HeroDetailUI")), s.Run("screen"));
            }
            // Hero 3 is at level 1, which is below the level 70 that rebirth requires.
            s.Open("call HeroListUI.ShowHeroDetail HeroListCell#2", "HeroDetailUI");
            s.Open("call HeroDetailTabHero.ShowReborn", "HeroRebornUI");
            s.Open("call HeroRebornUI.Confirm", "MessageUI");
            // The client text is formatted with 70, the required level, and the hero's count
            // staying at 0 shows that nothing changed.
            Assert.Contains(string.Format(TextData.getClientText(319), 70), s.Run("screen"));
            Assert.Equal(0, Hero(3).RebornCount);
        }
    }

    [Fact]
    public void J19_RetireTwoHeroesOneAfterRemovingItsProperties() {
        using (var s = AtHeroDetail(1)) {
            s.Open("call HeroDetailUI.Retire", "HeroRetireUI");
            s.Open("call HeroRetireUI.ShowRemove", "HeroRemovePropertiesUI");
            // The list reads: helmet yes, title 1, and no for the last two properties; this
            // matches hero 2's starting state.
            Assert.Contains("Properties: Yes, General title 1, No, No", s.Run("screen"));
            s.Play("call HeroRemovePropertiesUI.Confirm");
            s.WaitUntil(() => Hero(2).Helmet.IsEmpty && Hero(2).Title == 0, "hero 2's properties are removed");
            // Removing the properties returns helmet 151 to the inventory.
            Assert.True(Model.Inventory.Equipments.Dictionary.ContainsKey(151));
            Assert.True(s.WaitFor(() => !s.Has("HeroRemovePropertiesUI")), s.Run("screen"));
            s.Play("call HeroRetireUI.Confirm");
            s.WaitUntil(() => Hero(2) == null, "hero 2 retires");
            s.Play("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("HeroDetailUI")), s.Run("screen"));

            // Once hero 2 is gone, the list moves up, so cell 1 now holds hero 3.
            s.Open("call HeroListUI.ShowHeroDetail HeroListCell#1", "HeroDetailUI");
            s.Open("call HeroDetailUI.Retire", "HeroRetireUI");
            s.Play("call HeroRetireUI.Confirm");
            s.WaitUntil(() => Hero(3) == null, "hero 3 retires");
            // DataHelper.HeroRetireRewards: 30% of hero 2's 277,500 exp in 8 items 2 and 3 items 3 (five
            // of each at the start); item 8 for each (rare) hero.
            Assert.Equal(new[] { 13, 8, 2 }, new[] { 2, 3, 8 }.Select(Model.Inventory.GetItemCount));
        }
    }

    [Fact]
    public void J19_HoldingExpItemsPastTheTopLevelUsesOnlyTheItemsNeeded() {
        using (var s = AtHeroDetail(0)) {
            s.Open("call HeroDetailTabHero.ShowIncExp", "HeroAddExpUI");
            // 600 exp to level 119: one item, however long the hold.
            s.Play("call FastUseExpItemsUI.UseStart VipAddTimeCell#0", "wait 1", "call FastUseExpItemsUI.UseEnd");
            s.WaitUntil(() => Hero(1).Level == 119, "hero 1 reaches the top level");
            // Ten items minus the one used leaves nine.
            Assert.Equal(9, Model.Inventory.GetItemCount(64));
            // At the top level, a further use is refused with a message, and no item is used.
            s.Open("call HeroAddExpUI.UseExp VipAddTimeCell#0", "MessageUI");
            Assert.Contains(TextData.getClientText(143), s.Run("screen"));
        }
    }
}
