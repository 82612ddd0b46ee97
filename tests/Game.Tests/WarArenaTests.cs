using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// Jobs J55-J57 (Thanh Dam registration, arena, Co Loa registration), each driven as the player does it:
/// the screens' own methods through `call`, typing through `set`. The arena plays champion (level 10),
/// the war registrations play lord, who leads the guild Lac Viet.
/// </summary>
[Collection("Engine")]
public class WarArenaTests {
    static GameSession As(string account) {
        var session = new GameSession();
        session.LogIn(account, account + "123");
        return session;
    }

    /// <summary>In the war force setup: the first camp gets the first hero leading the first soldier type he may take.</summary>
    static void SetUpFirstCamp(GameSession s) {
        s.Run("call FightingMap.SetupBase FightingBase#0");
        Assert.True(s.WaitForScreen("SetupFightingBaseUI"), s.Screen());
        // Cell 0 of the hero picker is the "remove" slot; cell 1 the first hero.
        s.Run("call SetupFightingBaseUI.SelectHeroCell HeroSelectCell#1");
        s.Run("call FightingBasePageUI.ShowSelectSoldier");
        Assert.True(s.WaitForScreen("FightingSelectSoldierUI"), s.Screen());
        s.Run("call FightingSelectSoldierUI.SelectSoldier FightingSelectSoldierCell#0");
        Assert.True(s.WaitFor(() => !s.Has("FightingSelectSoldierUI")), s.Screen());
        s.Run("call SetupFightingBaseUI.Confirm");
        Assert.True(s.WaitFor(() => !s.Has("SetupFightingBaseUI")), s.Screen());
    }

    // ---- J56 arena ----

    [Fact]
    public void J56_TheArenaTakesAForceARegistrationVotesReportsAndPurchases() {
        using (var s = As("champion")) {
            s.Run("call HomeUI.ShowArena");
            Assert.True(s.WaitForScreen("ArenaUI"), s.Screen());
            s.WaitForText("text registerStatus: \"" + TextData.getClientText(505) + "\"");
            Assert.Contains("text numOfRegister: \"4\"", s.Screen());

            // The war force: one camp set, sent, kept as the arena force.
            s.Run("call ArenaTabRegister.SetupForces");
            Assert.True(s.WaitForScreen("SetupGuildWarUI"), s.Screen());
            SetUpFirstCamp(s);
            Assert.Contains("text numHeroes: \"1/2\"", s.Screen());
            s.Run("call SetupGuildWarUI.Confirm");
            Assert.True(s.WaitFor(() => !s.Has("SetupGuildWarUI")), s.Screen());
            Assert.Equal(1, DataHelper.NumDeployHeroes(Model(s).BattleData.ArenaData.WarForce));

            s.Run("call ArenaTabRegister.Register");
            s.WaitForText("text registerStatus: \"" + TextData.getClientText(509) + "\"");
            Assert.Equal(1, Model(s).BattleData.ArenaData.ArenaId);
            s.WaitForText("text numOfRegister: \"5\"");

            s.Run("set ArenaTabRegister.toggleLeaderboard true");
            s.WaitForText("text leaderName: \"RivalTwo\\n(100013)\"");
            Assert.Contains("text leaderName: \"Master\\n(100004)\"", s.Screen());

            // The round of 64: a free vote for Warrior, then one for Master at 25 arena coins.
            s.Run("set ArenaUI.toggleBattle true");
            s.WaitForText("text warriorName: \"Warrior\\n(100011)\"");
            Assert.Contains("text numVote: \"3\"", s.Screen());
            s.Run("call ArenaTabBattle.VoteA ArenaDuelRow#0");
            Assert.True(s.WaitForScreen("ConfirmCashUI"), s.Screen());
            s.Run("call ConfirmCashUI.Confirm");
            s.WaitForText("text numVote: \"4\"");
            Assert.True(s.WaitFor(() => !s.Has("ConfirmCashUI")), s.Screen());
            Assert.Equal("100011", Model(s).BattleData.ArenaData.Vote1Team);
            Assert.Equal(100, Model(s).GameModel.ArenaCoin);
            s.Run("call ArenaTabBattle.VoteB ArenaDuelRow#1");
            Assert.True(s.WaitForScreen("ConfirmCashUI"), s.Screen());
            Assert.Contains("text textMessage: \"Vote for Master?\"", s.Screen());
            Assert.Contains("text textCash: \"<color=#E8D18EFF>25</color>\"", s.Screen());
            s.Run("call ConfirmCashUI.Confirm");
            s.WaitForText("text numVote: \"3\"");
            Assert.True(s.WaitFor(() => Model(s).GameModel.ArenaCoin == 75), s.Screen());
            Assert.Equal(2, Model(s).BattleData.ArenaData.DailyVote);

            // The duel's reports: four fights, the first replayed as a report.
            s.Run("call ArenaTabBattle.ShowBattleReports ArenaDuelRow#0");
            s.WaitForText("text reports[2]: \"RivalOne vs Warrior\"");
            s.Run("call ArenaDuelReportUI.ShowReport 0");
            Assert.True(s.WaitForScreen("BattleReportUI"), s.Screen());
            s.WaitForText("text leftName: \"RivalOne\\n(100012)");
            Assert.Contains("text leftName: \"Warrior\\n(100011)", s.Screen());
            s.Run("key Escape");
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("ArenaDuelReportUI")), s.Screen());

            // The shop: two of the first prize (10 coins each), one of the second (20).
            s.Run("set ArenaUI.toggleShop true");
            s.WaitForText("text coins: \"75\"");
            int owned1 = Model(s).Inventory.Items[1], owned2 = Model(s).Inventory.Items[2];
            s.Run("call ArenaTabShop.Buy ArenaShopCell#0");
            Assert.True(s.WaitForScreen("BuyShopItemUI"), s.Screen());
            s.Run("call BuyShopItemUI.Increase");
            s.Run("call BuyShopItemUI.ConfirmBuy");
            s.WaitForText("text coins: \"55\"");
            Assert.Contains("text numPurchaseAvailable: \"Can buy: 3\"", s.Screen());
            Assert.Equal(owned1 + 2, Model(s).Inventory.Items[1]);
            s.Run("call GiftCodeRewardsUI.HideGiftRewards");
            s.Run("call ArenaTabShop.Buy ArenaShopCell#1");
            Assert.True(s.WaitForScreen("BuyShopItemUI"), s.Screen());
            s.Run("call BuyShopItemUI.ConfirmBuy");
            s.WaitForText("text coins: \"35\"");
            Assert.Equal(owned2 + 1, Model(s).Inventory.Items[2]);
            Assert.Equal(1, Model(s).BattleData.ArenaData.GetBoughtItemCount(2));
        }
    }

    [Fact]
    public void J56_TheArenaRefusesLowLevelsRepeatedVotesAndVotesBeyondTheCoins() {
        // Level 1: registration is not offered.
        using (var s = GameSession.AtHome()) {
            s.Run("call HomeUI.ShowArena");
            s.WaitForText("text registerStatus: \"" + TextData.getClientText(508) + "\"");
        }
        using (var s = As("champion")) {
            s.Run("call HomeUI.ShowArena");
            Assert.True(s.WaitForScreen("ArenaUI"), s.Screen());
            // Two of the fourth prize leave 20 of the 100 arena coins.
            s.Run("set ArenaUI.toggleShop true");
            s.WaitForText("text coins: \"100\"");
            s.Run("call ArenaTabShop.Buy ArenaShopCell#3");
            Assert.True(s.WaitForScreen("BuyShopItemUI"), s.Screen());
            s.Run("call BuyShopItemUI.Increase");
            s.Run("call BuyShopItemUI.ConfirmBuy");
            s.WaitForText("text coins: \"20\"");
            s.Run("call GiftCodeRewardsUI.HideGiftRewards");

            s.Run("set ArenaUI.toggleBattle true");
            s.WaitForText("text warriorName: \"Warrior\\n(100011)\"");
            s.Run("call ArenaTabBattle.VoteA ArenaDuelRow#0");
            Assert.True(s.WaitForScreen("ConfirmCashUI"), s.Screen());
            s.Run("call ConfirmCashUI.Confirm");
            Assert.True(s.WaitFor(() => Model(s).BattleData.ArenaData.DailyVote == 1 && !s.Has("ConfirmCashUI")), s.Screen());

            // The same warrior again: the vote is not offered.
            s.Run("call ArenaTabBattle.VoteA ArenaDuelRow#0");
            Assert.False(s.WaitForScreen("ConfirmCashUI", 1f));

            // The second vote costs 25 coins, more than are left: the server refuses it.
            s.Run("call ArenaTabBattle.VoteB ArenaDuelRow#0");
            Assert.True(s.WaitForScreen("ConfirmCashUI"), s.Screen());
            s.Run("call ConfirmCashUI.Confirm");
            Assert.True(s.WaitForScreen("serverErrorUI"), s.Screen());
            Assert.Contains("Not enough arena coins", s.Screen());
            Assert.Equal(1, Model(s).BattleData.ArenaData.DailyVote);
            Assert.Equal(20, Model(s).GameModel.ArenaCoin);
        }
    }

    // ---- J57 Co Loa registration ----

    [Fact]
    public void J57_TheGuildLeaderSetsACoLoaForceAndRegistersTheGuildOnce() {
        using (var s = As("lord")) {
            s.Run("call HomeUI.ShowActivity");
            Assert.True(s.WaitForScreen("ActivityUI"));
            s.Run("call ActivityUI.ColoaWar");
            s.WaitForText("text guildName: \"《Lac Viet》\"");
            var ui = UnityEngine.Object.FindObjectsOfType<ColoaWarRegisterUI>().Single();
            Assert.False(ui.objBtnPlay.activeSelf);
            Assert.True(ui.objNotifyForce.activeSelf);

            // The war force: one camp of the two.
            s.Run("call ColoaWarRegisterUI.SetupWarForces");
            Assert.True(s.WaitForScreen("SetupGuildWarUI"), s.Screen());
            SetUpFirstCamp(s);
            Assert.Contains("text numHeroes: \"1/2\"", s.Screen());
            s.Run("call SetupGuildWarUI.Confirm");
            Assert.True(s.WaitFor(() => !s.Has("SetupGuildWarUI")), s.Screen());
            Assert.Equal(1, DataHelper.NumDeployHeroes(Model(s).BattleData.CoLoaData.WarForce));

            // Registered: the guild is in the list and may enter the match that starts soon.
            s.Run("call ColoaWarRegisterUI.Register");
            Assert.True(s.WaitFor(() => Regex.Matches(s.Screen(), "text guildName: \"《Lac Viet》\"").Count == 2), s.Screen());
            Assert.True(s.WaitFor(() => ui.objBtnPlay.activeSelf), s.Screen());

            // A second registration is refused.
            s.Run("call ColoaWarRegisterUI.Register");
            Assert.True(s.WaitForScreen("serverErrorUI"), s.Screen());
            Assert.Contains("Your guild is already registered", s.Screen());
        }
    }

    // ---- J55 Thanh Dam war ----

    [Fact]
    public void J55_ThePlayerSetsAThanhDamForceFirstAndThenRegistersForAMatch() {
        using (var s = As("lord")) {
            s.Run("call HomeUI.ShowActivity");
            Assert.True(s.WaitForScreen("ActivityUI"));
            s.Run("call ActivityUI.ThanhDamWar");
            s.WaitForText("text numMembers: \"12\"");

            // No force yet: registering asks for it first.
            s.Run("call ThanhDamWarUI.ShowRegister");
            s.WaitForText(TextData.getClientText(163));
            s.Run("call MessageActionUI.OnAction 0");
            Assert.True(s.WaitForScreen("SetupGuildWarUI"), s.Screen());
            SetUpFirstCamp(s);
            s.Run("call SetupGuildWarUI.Confirm");
            Assert.True(s.WaitFor(() => !s.Has("SetupGuildWarUI")), s.Screen());
            Assert.Equal(1, DataHelper.NumDeployHeroes(Model(s).BattleData.TDCData.WarForce));

            // Half the force set: registering or finishing the force is offered; the second match is chosen.
            s.Run("call ThanhDamWarUI.ShowRegister");
            s.WaitForText(TextData.getClientText(164));
            s.Run("call MessageActionUI.OnAction 0");
            Assert.True(s.WaitForScreen("TDCRegisterRoomUI"), s.Screen());
            s.WaitForText("text numMembers: \"12\"");
            s.Run("call TDCRegisterRoomUI.SelectRoom 1");
            s.Run("call TDCRegisterRoomUI.Register");
            Assert.True(s.WaitFor(() => Model(s).BattleData.TDCData.RoomId == 2 && !s.Has("TDCRegisterRoomUI")), s.Screen());
            s.WaitForText("text numMembers: \"1\"");
        }
    }
}
