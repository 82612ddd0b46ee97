using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Job J58 (the Co Loa battle), driven as the player does it: coloa, a deputy of the guild Van Lang, registers it and
/// enters the battle under way for the castle of Lac Viet, sends a warrior out of lane A's reserve, who walks the lane
/// beating its two defenders and hits the castle; the rank lists and the logs show it. In lane B a stronger defender
/// beats it, and it revives at once for the price shown.
/// </summary>
[Collection("Engine")]
public class CoLoaBattleJobsTests {
    static TDCModel Warrior(GameSession s) {
        return s.Driver.Flow.ClientModel.BattleData.CoLoaData;
    }

    /// <summary>From the Home screen: the Co Loa registration, the guild registered, and Play into the battle.</summary>
    static GameSession InBattle() {
        var s = new GameSession();
        s.LogIn("coloa", "coloa123");
        s.Run("call HomeUI.ShowActivity");
        Assert.True(s.WaitForScreen("ActivityUI"));
        s.Run("call ActivityUI.ColoaWar");
        s.WaitForText("text guildName: \"《Van Lang》\"");
        s.Open("call ColoaWarRegisterUI.ShowHelp", "UIController");
        s.Play("key Escape");
        s.WaitUntil(() => !s.Has("UIController"), "the help closes");
        s.Run("call ColoaWarRegisterUI.Register");
        var register = UnityEngine.Object.FindObjectsOfType<ColoaWarRegisterUI>().Single();
        Assert.True(s.WaitFor(() => register.objBtnPlay.activeSelf), s.Screen());
        s.Run("call ColoaWarRegisterUI.Play");
        Assert.True(s.WaitForScreen("CoLoaWarBattleUI"), s.Screen());
        s.WaitForText("text defHP: \"5,000\"");
        return s;
    }

    [Fact]
    public void J58_AWarriorSentOutBeatsTwoDefendersHitsTheCastleAndIsRanked() {
        using (var s = InBattle()) {
            Assert.Contains("text playerName: \"Ly Bi\"", s.Screen());

            // Out of lane A's reserve (a tap on the defenders' reserve does nothing): the ready list, then out.
            s.Run("call CoLoaWarBattleUI.Go 18");
            Assert.False(s.WaitForScreen("CoLoaWarPlayerReadyUI", 1f));
            s.Run("call CoLoaWarBattleUI.Go 0");
            Assert.True(s.WaitForScreen("CoLoaWarPlayerReadyUI"), s.Screen());
            s.WaitForText("text numOfPlayers: \"Players ready: 0\"");
            s.Run("call CoLoaWarPlayerReadyUI.Go");
            Assert.True(s.WaitFor(() => !s.Has("CoLoaWarPlayerReadyUI")), s.Screen());

            // Out of home, the force cannot be changed.
            s.Run("call CoLoaWarBattleUI.SetupForces");
            s.WaitForText(TextData.getClientText(138));
            s.Run("call MessageUI.Confirm");

            s.WaitForText("CoLoaLord attacked Ly Bi", 15f);
            s.Run("call CoLoaWarBattleUI.ShowLog");
            Assert.True(s.WaitForScreen("GuildWarLogsUI"), s.Screen());
            s.WaitForText("CoLoaLord attacked Ba Trieu");
            s.Open("call GuildWarLogsUI.ShowReport GuildWarLogRow#0", "BattleReportUI");
            Assert.Contains("CoLoaLord", s.Screen());
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("BattleReportUI")), s.Screen());
            s.Run("key Escape");

            s.Run("call CoLoaWarBattleUI.ShowRank");
            Assert.True(s.WaitForScreen("CoLoaWarRankUI"), s.Screen());
            s.WaitForText("text guildName: \"《Van Lang》\"\n  text glory: \"1\"\n  text numMembers: \"200\"");
            s.Run("set CoLoaWarRankUI.toggleTopMemberAtk true");
            s.WaitForText("text memberName: \"CoLoaLord\\n(100131)\"");
            s.Run("set CoLoaWarRankUI.toggleTopMemberDef true");
            s.WaitForText("text memberName: \"Ba Trieu\\n(200001)\"");
            s.Run("key Escape");

            // At the castle: 500 of its 5,000 lost, the warrior home with 300 points.
            s.WaitForText("text defHP: \"4,500\"", 20f);
            s.WaitForText("text battlePoints: \"300/300\"");
            Assert.Equal(-1, Warrior(s).Position);
            Assert.True(s.WaitFor(() => !s.Screen().Contains("text playerName: \"CoLoaLord\"")), s.Screen());
        }
    }

    /// <summary>The driver's name of the warrior on the board with the user id (the n-th active one in hierarchy order).</summary>
    static string OnBoard(int userId) {
        var all = new List<CoLoaBattlePlayer>();
        foreach (GameObject root in Engine.RootGameObjects) Walk(root, all);
        return "CoLoaBattlePlayer#" + all.FindIndex(p => p.PlayerId == userId);
    }

    static void Walk(GameObject go, List<CoLoaBattlePlayer> all) {
        if (!go.activeInHierarchy) return;
        all.AddRange(go.GetComponents<CoLoaBattlePlayer>());
        foreach (Transform child in go.transform) Walk(child.gameObject, all);
    }

    [Fact]
    public void J58_TheShopSellsTheTwoCoLoaItemsForGemsAndWarItemsAreUsed() {
        using (var s = InBattle()) {
            TDCModel warrior = Warrior(s);
            long gems = s.Driver.Flow.ClientModel.GameModel.Cash;
            s.Open("call CoLoaWarBattleUI.ShowHelp", "UIController");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("UIController"), "the help closes");
            s.Run("call CoLoaWarBattleUI.ShowShop");
            s.WaitForText("text point: \"0\"");
            foreach (int row in new[] { 0, 1 }) {
                s.Open("call GuildWarShopUI.BuyShopItemCash GuildWarShopItem#" + row, "BuyShopItemUI");
                s.Run("call BuyShopItemUI.ConfirmBuy");
                Assert.True(s.WaitFor(() => !s.Has("BuyShopItemUI")), s.Screen());
            }
            s.WaitUntil(() => warrior.Items[87] == 1 && warrior.Items[86] == 1, "ginseng and war cheer bought");
            Assert.Equal(gems - 25 - 30, s.Driver.Flow.ClientModel.GameModel.Cash);
            s.Run("key Escape");

            // War cheer: 20 more strength. An arrow volley at Ba Trieu, a defender on the board.
            s.Run("call CoLoaWarBattleUI.UseItem 86");
            s.WaitUntil(() => warrior.Strong == 120, "strength 120");
            s.Run("call CoLoaWarBattleUI.UseItem 84");
            s.Run("call CoLoaWarBattleUI.CastItemOnPlayer " + OnBoard(200001));
            s.WaitUntil(() => warrior.Items[84] == 0, "the arrow volley used");
            // A guard, which coloa does not hold (the first press puts the volley, still picked, away).
            s.Run("call CoLoaWarBattleUI.UseItem 85");
            s.Run("call CoLoaWarBattleUI.UseItem 85");
            s.WaitForText(TextData.getClientText(137));
        }
    }

    [Fact]
    public void J58_ABeatenWarriorRevivesForGemsNotForGoldItLacks() {
        using (var s = InBattle()) {
            s.Run("call CoLoaWarBattleUI.Go 19");
            Assert.True(s.WaitForScreen("CoLoaWarPlayerReadyUI"), s.Screen());
            s.Run("call CoLoaWarPlayerReadyUI.Go");
            // Beaten by GuildLord, who is stronger: a lost fight (red) in the log, home and reviving.
            s.WaitForText("text logText: \"<color=#FE3106FF>");
            Assert.True(s.WaitFor(() => Warrior(s).Position == -1 && Warrior(s).LockTo > ClientModel.ServerNow), s.Screen());

            // Reviving: the price in gems goes by the seconds from the battle's start to the death.
            s.Run("call CoLoaWarBattleUI.Go 19");
            Assert.True(s.WaitForScreen("CoLoaWarPlayerReadyUI"), s.Screen());
            s.WaitForText("text timerReborn: \"Revive in");
            var price = Regex.Match(s.Screen(), "text timerRebornCost: \"(\\d+)\"");
            Assert.True(price.Success, s.Screen());
            s.Run("call CoLoaWarPlayerReadyUI.RebornGold");
            Assert.True(s.WaitForScreen("serverErrorUI"), s.Screen());
            Assert.Contains("Not enough gold", s.Screen());
            s.Run("call MessageUI.Confirm");
            long gems = s.Driver.Flow.ClientModel.GameModel.Cash;
            s.Run("call CoLoaWarPlayerReadyUI.RebornCash");
            Assert.True(s.WaitFor(() => !s.Has("CoLoaWarPlayerReadyUI")), s.Screen());
            Assert.True(s.WaitFor(() => Warrior(s).LockTo == 0 && Warrior(s).Position >= 19), s.Screen());
            Assert.Equal(gems - int.Parse(price.Groups[1].Value), s.Driver.Flow.ClientModel.GameModel.Cash);
        }
    }
}
