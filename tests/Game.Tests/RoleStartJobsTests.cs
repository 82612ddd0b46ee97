/*
 * Plays a new account from sign-in through role creation, then checks that the new role's prices,
 * troop size, shop tabs, jackpot, recruits and patrol match what the tables and screens state.
 * Created drives the login and CreateRoleUI screens and returns only once home is up with the
 * creation and loading screens gone. Each test therefore starts from a role with 1000 cash and
 * heroes 1-3. The items test instead logs in a prepared account, so its inventory is known before
 * a recruit uses up its ticket.
 */
using System.Linq;
using Xunit;
using static GameSession;

/// <summary>
/// What a role made by CreateRole (account "fresh") starts with: the CostCashInfo prices, its troop
/// size, the sale-off offers and the jackpot; and the recruit (J25) and the patrol (J27) served as
/// their screens state them; the items tab after "keeper" uses up its recruit ticket (J24).
/// </summary>
[Collection("Engine")]
public class RoleStartJobsTests {
    /// <summary>
    /// Waits for home, with both the creation and the loading screen gone, so a test's first tap
    /// reaches home.
    /// </summary>
    static GameSession Created() {
        var s = new GameSession();
        s.Play("call LoginUI.SignIn", "set LoginUI.loginAcc fresh", "set LoginUI.loginPass fresh123", "call LoginUI.Login");
        Assert.True(s.WaitForScreen("CreateRoleUI", 20f), s.Screen());
        s.Play("set CreateRoleUI.inputRoleId Newcomer", "call CreateRoleUI.Confirm");
        Assert.True(s.WaitFor(() => s.Has("HomeUI") && !s.Has("CreateRoleUI") && !s.Has("loadingUI"), 20f), s.Screen());
        return s;
    }

    [Fact]
    public void J25_J36_ACreatedRoleIsSentTheTablePricesThatHomeAndTheRecruitTabShow() {
        using (var s = Created()) {
            // The jackpot entry on home shows for a new role.
            Assert.True(UnityEngine.Object.FindObjectsOfType<HomeUI>().Single().objJackpot.activeSelf);
            s.Open("call HomeUI.ShowRecruitHero", "RecruitHeroUI");
            // CostCashInfo 3-6: recruit x1 10, x10 90, special x1 50, special x10 450.
            string screen = ScreenOf(s, "RecruitHeroUI");
            Assert.Contains("text normalx1Cash: \"10\"", screen);
            Assert.Contains("text normalx10Cash: \"90\"", screen);
            Assert.Contains("text specialx1Cash: \"50\"", screen);
            Assert.Contains("text specialx10Cash: \"450\"", screen);
        }
    }

    [Fact]
    public void J29_J32_J36_ACreatedRoleHasItsTroopSizeEveryShopTabAndTheJackpot() {
        using (var s = Created()) {
            s.Open("call HomeUI.ShowFighting", "FightingUI");
            s.Open("call FightingUI.SetupDefense", "SetupDefenseUI");
            // A new role's defence shows 0 of 2 heroes, the troop size it starts with.
            s.WaitForText("text numHeroes: \"0/2\"");
            s.Play("call SetupDefenseUI.Close");
            s.WaitUntil(() => !s.Has("SetupDefenseUI"), "the defence closes");
            s.Play("call FightingUI.Close");
            s.WaitUntil(() => !s.Has("FightingUI"), "the fighting screen closes");

            s.Open("call HomeUI.ShowShop", "ShopUI");
            // SaleOffInfo 1: 100 cut to 80 (slot price 0: the table's).
            s.Play("set ShopUI.toggleSaleOff on");
            // A cut from 100 to 80 shows as -20%, since (100 - 80) / 100 = 0.2.
            s.WaitForText("text saleoffPercent: \"-20%\"");
            // Every shop tab is switched on in turn. The only check is that none threw, since the
            // engine collects exceptions rather than stopping the test.
            foreach (string tab in new[] { "toggleSpecial", "toggleUpgrade", "toggleResource", "toggleMarket", "toggleSellToMarket", "toggleSaleOff" }) {
                s.Play("set ShopUI." + tab + " on");
            }
            Assert.Empty(UnityEngine.Engine.Exceptions);

            s.Open("call HomeUI.ShowJackpot", "JackpotUI");
            long gold = Model(s).GameModel.Gold;
            s.Play("call JackpotUI.Luckyx1");
            // The free ticket draws slot 0: 1,000 gold.
            s.WaitUntil(() => Model(s).GameModel.Gold == gold + 1000, "the free draw pays");
            // The draw used up the free ticket.
            Assert.Equal(0, Model(s).Activity.Jackpot.FreeTickets);
        }
    }

    [Fact]
    public void J25_TheFourRecruitKindsTakeTheirPriceAndGiveHeroesThenEquipment() {
        using (var s = Created()) {
            s.Open("call HomeUI.ShowRecruitHero", "RecruitHeroUI");
            RecruitHeroTabRecruit tab = UnityEngine.Object.FindObjectsOfType<RecruitHeroTabRecruit>().Single();
            s.Play("call RecruitHeroTabRecruit.Normalx1");
            Assert.True(s.WaitForScreen("ConfirmCash2UI"), s.Screen());
            // No-ask-again is ticked before confirming, so the later recruits run without this
            // cash dialog.
            s.Play("set ConfirmCash2UI.toggleNoAskAgain on", "call ConfirmCash2UI.Confirm");
            // Heroes 1-3 are the role's: the normal kind gives the next by id, the special the rarest.
            s.WaitUntil(() => tab.giftNormalAvatar.gameObject.activeInHierarchy && Model(s).GetHero(4) != null, "hero 4 shows");
            s.Play("call RecruitHeroTabRecruit.Specialx1");
            s.WaitUntil(() => tab.giftSpecialAvatar.gameObject.activeInHierarchy && Model(s).GetHero(5) != null, "hero 5 shows");
            // 10 cash for normal x1 and 50 for special x1 leave 940 of the starting 1000.
            Assert.Equal(1000 - 10 - 50, Model(s).GameModel.Cash);

            GiftCodeRewardsUI rewards = GameUI.Instance.giftcodeRewardsUI;
            foreach (string kind in new[] { "Normalx10", "Specialx10" }) {
                s.Play("call RecruitHeroTabRecruit." + kind);
                // Each ten-recruit reveal ends with a confirm button on the reward panel, and
                // ConfirmMulti closes the panel before the next kind starts.
                s.WaitUntil(() => rewards.objBtnConfirmMulti.activeInHierarchy, kind + "'s reveal ends with its confirm button");
                s.Play("call GiftCodeRewardsUI.ConfirmMulti");
                s.WaitUntil(() => !s.Has("GiftCodeRewardsUI"), "the reward panel closes");
            }
            // Ten normal: heroes 6-9 and six pieces; ten special: ten pieces.
            Assert.Equal(9, Model(s).UserHeroes.Heroes.Dictionary.Count);
            Assert.Equal(16, Model(s).Inventory.Equipments.Dictionary.Count);
            // 1000 - 10 - 50 - 90 - 450 leaves 400 cash.
            Assert.Equal(1000 - 10 - 50 - 90 - 450, Model(s).GameModel.Cash);
        }
    }

    [Fact]
    public void J24_J25_TheItemsTabOpenedBeforeShowsNoCountOrDetailOfTheTicketARecruitUsedUp() {
        using (var s = new GameSession()) {
            // "keeper" holds one recruit ticket (57), the only item it has one of, and 500 of item 59.
            s.LogIn("keeper", "keeper123");
            s.Open("call HomeUI.ShowInventory", "InventoryUI");
            s.Play("set InventoryUI.toggleItem on");
            // Picks the item cell whose amount reads 1, which is the ticket, since it is the only
            // item held singly.
            s.Play("call InventoryGridItemUI.SelectGem " + Cell<InventoryItemCell>(c => c.amount.text == "1"));
            s.WaitForText("text itemName: \"" + ItemInfo.mapInfo[57].Name + "\"");
            s.Play("key Escape");
            s.WaitUntil(() => s.Has("HomeUI") && !s.Has("InventoryUI"), "the inventory closes");

            s.Open("call HomeUI.ShowRecruitHero", "RecruitHeroUI");
            // With the ticket held, the recruit takes the ticket, and no cash dialog is waited
            // for.
            s.Play("call RecruitHeroTabRecruit.Normalx1");
            s.WaitUntil(() => Model(s).Inventory.GetItemCount(57) == 0 && Model(s).GetHero(4) != null, "the ticket recruits hero 4");
            RecruitHeroTabRecruit tab = UnityEngine.Object.FindObjectsOfType<RecruitHeroTabRecruit>().Single();
            // Escape is pressed only once the overlay is gone and the hero's avatar shows.
            s.WaitUntil(() => tab.giftNormalAvatar.gameObject.activeInHierarchy && !tab.overlayNormal.gameObject.activeSelf, "the reveal ends");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("RecruitHeroUI"), "the recruit closes");

            s.Open("call HomeUI.ShowInventory", "InventoryUI");
            s.Play("set InventoryUI.toggleItem on");
            // The cell that held item 59 shows nothing now, the detail of the ticket is gone.
            Assert.Single(s.Screen().Split('\n'), l => l.Contains("text amount: \"500\""));
            Assert.DoesNotContain(ItemInfo.mapInfo[57].Name, s.Screen());
        }
    }

    [Fact]
    public void J27_APatrolTakesTheTurnsAndGoldShownGivesTheExpAndKeepsTheHeroAway() {
        using (var s = Created()) {
            s.Open("call HomeUI.ShowRecruitHero", "RecruitHeroUI");
            s.Play("set RecruitHeroUI.toggleExplore on");
            s.Open("call RecruitHeroTabExplore.DoPatrol", "PatrolAssignHeroUI");
            // WarlordTitleInfo 1: 100 gold; 30 turns, 30 minutes, 20,000 exp.
            string screen = ScreenOf(s, "PatrolAssignHeroUI");
            // The gold cost is wrapped in a colour tag, so only the end of its line is matched.
            Assert.Contains("100</color>", screen.Split('\n').Single(l => l.Contains("text costGold: ")));
            Assert.Contains("text questExpReward: \"20,000\"", screen);
            long gold = Model(s).GameModel.Gold;
            int turns = Model(s).GameModel.Turn;
            // Every hero's exp is saved first, since the hero that went is found only afterwards
            // by its job.
            var exps = Model(s).UserHeroes.Heroes.Dictionary.ToDictionary(h => h.Key, h => h.Value.ExpSum);
            s.Play("call PatrolAssignHeroUI.SelectHeroCell HeroSelectCell#0", "call PatrolAssignHeroUI.Confirm");
            s.WaitUntil(() => Model(s).Activity.SummonData.PatrolDailyCount == 1, "the patrol starts");
            HeroModel hero = Model(s).UserHeroes.Heroes.Dictionary.Values.Single(h => h.Job.Id == JobId.job_patrol);
            // 30 minutes is 1800 s. The range allows up to ten seconds between the start and this
            // read.
            Assert.InRange(hero.Job.FinishedAt - ClientModel.ServerNow, 1790, 1800);
            Assert.Equal(exps[hero.Id] + 20000, hero.ExpSum);
            Assert.Equal(gold - 100, Model(s).GameModel.Gold);
            Assert.Equal(turns - 30, Model(s).GameModel.Turn);
            // Besides the exp, the patrol gives one of item 52 and ten of item 59.
            Assert.Equal(1, Model(s).Inventory.GetItemCount(52));
            Assert.Equal(10, Model(s).Inventory.GetItemCount(59));
            s.Play("call GiftCodeRewardsUI.HideGiftRewards");
            s.WaitUntil(() => !s.Has("GiftCodeRewardsUI"), "the reward panel closes");
        }
    }
}
