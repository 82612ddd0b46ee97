using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Jobs J54 (the guild war battle map) and J55 (the Thanh Dam map), played by warlord, whose guild
/// (team A, base at tile 66) is at war in room 2 against Van Lang, whose CoLoaLord holds tile 67, and
/// who is registered for Thanh Dam match 5 as its commander (war title 1).
/// </summary>
[Collection("Engine")]
public class WarMapJobsTests {
    /// <summary>A tap on the map at the centre of a tile (13 x 7, tile 45 in the middle): the map's own click handler.</summary>
    internal static void Tap(GameSession s, int tile) {
        GuildWarBattleUI ui = Object.FindObjectsOfType<GuildWarBattleUI>().Single();
        Vector3 local = new Vector3((tile % 13 - 6) * GuildWarBattleUI.CELL_SIZE, -(tile / 13 - 3) * GuildWarBattleUI.CELL_SIZE, 0f);
        ui.OnPointerClick(new PointerEventData(null) { position = RectTransformUtility.WorldToScreenPoint(GameUI.Instance.cameraUI, ui.mapRect.TransformPoint(local)) });
        s.Driver.Frames(3);
    }

    /// <summary>A step while the wait after the last one runs: the tap opens GuildWarSkipMoveUI, and the wait is paid in cash.</summary>
    internal static void SkipTo(GameSession s, int tile) {
        Tap(s, tile);
        s.Open("wait 0", "GuildWarSkipMoveUI");
        s.Play("call GuildWarSkipMoveUI.Confirm true");
    }

    /// <summary>The fight that a move onto a held tile plays, closed back to the map.</summary>
    static void CloseFight(GameSession s) {
        s.Open("wait 0", "BattleUI");
        s.Play("call BattleUI.Exit");
        s.WaitUntil(() => !s.Has("BattleUI"), "the fight closed");
    }

    [Fact]
    public void J54_TheMapMovesAttacksBeatsABossAndSpendsMeritInTheShop() {
        using (var s = new GameSession()) {
            s.LogIn("warlord", "warlord123");
            BattleModel battle = s.Driver.Flow.ClientModel.BattleData;
            s.Run("call HomeUI.ShowActivity");
            Assert.True(s.WaitForScreen("ActivityUI"));
            s.Run("call ActivityUI.GuildWar");
            Assert.True(s.WaitForScreen("GuildWarRoomUI"), s.Screen());
            s.Run("call GuildWarRoomUI.ActionRoom GuildWarRoomPlayingCell#0");
            Assert.True(s.WaitForScreen("GuildWarBattleUI"), s.Screen());
            s.WaitForText("text battlePoints: \"40/40\"");
            Assert.Contains("text AMembers: \"1\"", s.Screen());

            // The small boss of tile 40 and its rewards; then, the player picked, a tile two rows off is refused.
            Tap(s, 40);
            Assert.True(s.WaitForScreen("BattleTileBossUI"), s.Screen());
            Assert.Contains("BOSS (Lv. 1) (D2)", s.Screen());
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("BattleTileBossUI")), s.Screen());
            Tap(s, 66);
            Tap(s, 40);
            s.WaitForText(TextData.getClientText(141));
            s.Run("call MessageUI.Confirm");

            // A step up to the road, then the small castle of tile 54 is attacked and taken.
            Tap(s, 53);
            Assert.True(s.WaitFor(() => battle.LMC_Position == 53), s.Screen());
            s.WaitForText("text AMembers: \"0\"");
            SkipTo(s, 54);
            Assert.True(s.WaitFor(() => battle.LMC_Position == 54), s.Screen());
            CloseFight(s);
            s.WaitForText("text battlePoints: \"45/45\"");
            Assert.Contains("War rank 8 WarLord beat the Small castle (+5 merit)", s.Screen());

            // The boss is beaten from beside it: its personal reward, 3,000 gold.
            long gold = s.Driver.Flow.ClientModel.GameModel.Gold;
            SkipTo(s, 40);
            Assert.True(s.WaitForScreen("GiftCodeRewardsUI"), s.Screen());
            Assert.True(s.WaitFor(() => s.Driver.Flow.ClientModel.GameModel.Gold == gold + 3000), s.Screen());
            CloseFight(s);
            s.WaitForText("text battlePoints: \"65/65\"");
            Assert.Equal(54, battle.LMC_Position);

            s.Run("call GuildWarBattleUI.ShowLog");
            Assert.True(s.WaitForScreen("GuildWarLogsUI"), s.Screen());
            s.WaitForText("War rank 8 WarLord beat the Boss (+20 merit)");

            // The shop: ginseng and swift march (items 65 and 66) for 10 and 20 merit.
            int owned = s.Driver.Flow.ClientModel.Inventory.GetItemCount(66);
            s.Run("call GuildWarBattleUI.ShowShop");
            s.WaitForText("text point: \"65\"");
            foreach (int row in new[] { 0, 1 }) {
                s.Run("call GuildWarShopUI.BuyShopItemLimit GuildWarShopItem#" + row);
                Assert.True(s.WaitForScreen("BuyShopItemUI"), s.Screen());
                s.Run("call BuyShopItemUI.ConfirmBuy");
                Assert.True(s.WaitFor(() => !s.Has("BuyShopItemUI")), s.Screen());
            }
            s.WaitForText("text point: \"35\"");
            Assert.Equal(1, battle.GuildWarResBoughtItems[1]);
            Assert.Equal(owned + 1, s.Driver.Flow.ClientModel.Inventory.GetItemCount(66));
        }
    }

    [Fact]
    public void J55_TheThanhDamMapTakesACastleAndItsShopFillsTheWarsOwnItems() {
        using (var s = new GameSession()) {
            s.LogIn("warlord", "warlord123");
            TDCModel tdc = s.Driver.Flow.ClientModel.BattleData.TDCData;
            s.Run("call HomeUI.ShowThanhDamWar");
            Assert.True(s.WaitForScreen("GuildWarBattleUI"), s.Screen());
            s.WaitForText("text battlePoints: \"30/30\"");
            Tap(s, 66);
            Tap(s, 67);
            Assert.True(s.WaitFor(() => tdc.Position == 67), s.Screen());
            SkipTo(s, 54);
            s.WaitForText("text battlePoints: \"35/35\"");
            Assert.Equal(54, tdc.Position);

            // The Thanh Dam shop keeps what it sells with the war's own items.
            s.Run("call GuildWarBattleUI.ShowShop");
            s.WaitForText("text point: \"35\"");
            s.Run("call GuildWarShopUI.BuyShopItemLimit GuildWarShopItem#0");
            Assert.True(s.WaitForScreen("BuyShopItemUI"), s.Screen());
            s.Run("call BuyShopItemUI.ConfirmBuy");
            s.WaitForText("text point: \"25\"");
            Assert.Equal(1, tdc.Items[65]);
        }
    }

    /// <summary>From a log-in of the account: the battle map of the first room at play in the guild war rooms.</summary>
    internal static void OpenWarMap(GameSession s, string account) {
        s.LogIn(account, account + "123");
        s.Open("call HomeUI.ShowActivity", "ActivityUI");
        s.Open("call ActivityUI.GuildWar", "GuildWarRoomUI");
        s.Open("call GuildWarRoomUI.ActionRoom GuildWarRoomPlayingCell#0", "GuildWarBattleUI");
    }

    internal static void OpenGuildWar(GameSession s) {
        OpenWarMap(s, "warlord");
        s.WaitForText("text battlePoints: \"40/40\"");
    }

    [Fact]
    public void J54_TheRankingListsEachGuildsMembersByTheirMeritInTheBattle() {
        using (var s = new GameSession()) {
            OpenGuildWar(s);
            s.Open("call GuildWarBattleUI.ShowHelp", "UIController");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("UIController"), "the help closes");
            s.Open("call GuildWarBattleUI.ShowRank", "GuildWarTopUI");
            s.WaitForText("text memberName: \"WarLord\"\n  text memberTitle: \"War rank 8\"\n  text memberPower: \"0\"\n  text memberPoint: \"40\"");
            // Van Lang: CoLoaLord, in the battle with no merit yet, and Thuc Phan, who is not in it.
            s.Run("set GuildWarTopUI.toggleEnemyGuild true");
            s.WaitForText("text memberName: \"Thuc Phan\"\n  text memberTitle: \"War rank 1\"\n  text memberPower: \"800\"\n  text memberPoint: \"0\"");
            Assert.Contains("text memberName: \"CoLoaLord\"", s.Screen());
            Assert.DoesNotContain("WarLord", s.Screen());
        }
    }

    [Fact]
    public void J54_TheSidesOwnFightIsReplayedButNotTheOtherSidesLog() {
        using (var s = new GameSession()) {
            OpenGuildWar(s);
            Tap(s, 66);
            Tap(s, 53);
            s.WaitUntil(() => s.Driver.Flow.ClientModel.BattleData.LMC_Position == 53, "the step to tile 53");
            SkipTo(s, 54);
            s.WaitForText("text battlePoints: \"45/45\"");
            s.Open("call GuildWarBattleUI.ShowLog", "GuildWarLogsUI");
            s.WaitForText("War rank 8 WarLord beat the Small castle (+5 merit)");
            s.Open("call GuildWarLogsUI.ShowReport GuildWarLogRow#0", "BattleReportUI");
            Assert.Contains("WarLord", s.Screen());
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("BattleReportUI")), s.Screen());
            // Van Lang's own fight (row 2, older) is theirs to replay.
            s.Open("call GuildWarLogsUI.ShowReport GuildWarLogRow#1", "serverErrorUI");
            Assert.Contains("Only your own side's fights can be replayed", s.Screen());
        }
    }

    [Fact]
    public void J54_WarItemsBoughtInTheShopAreUsedAndOneNotHeldIsRefused() {
        using (var s = new GameSession()) {
            OpenGuildWar(s);
            BattleModel battle = s.Driver.Flow.ClientModel.BattleData;
            s.Run("call GuildWarBattleUI.ShowShop");
            s.WaitForText("text point: \"40\"");
            foreach (int row in new[] { 0, 2 }) {
                s.Open("call GuildWarShopUI.BuyShopItemLimit GuildWarShopItem#" + row, "BuyShopItemUI");
                s.Run("call BuyShopItemUI.ConfirmBuy");
                Assert.True(s.WaitFor(() => !s.Has("BuyShopItemUI")), s.Screen());
            }
            s.WaitForText("text point: \"0\"");

            // Ginseng: strength 60 back to 100. Poison on CoLoaLord's tile 67 next to the base: its one force gone.
            s.Run("call GuildWarBattleUI.UseItem 65");
            s.WaitUntil(() => battle.LMC_Strength == 100, "full strength");
            s.Run("call GuildWarBattleUI.UseItem 67");
            Tap(s, 67);
            s.WaitUntil(() => s.Driver.Flow.ClientModel.Inventory.GetItemCount(67) == 0, "the poison used");
            Assert.True(battle.GuildWarDelayItems[67] > ClientModel.ServerNow, "the poison waits to be used again");
            Tap(s, 67);
            s.Open("wait 0", "BattleTileEnemyUI");
            s.WaitForText("text numMembers: \"" + string.Format(TextData.getClientText(195), 0) + "\"");
            s.Run("key Escape");

            s.Run("call GuildWarBattleUI.UseItem 68");
            s.WaitForText(TextData.getClientText(137));
        }
    }

    [Fact]
    public void J55_ACommanderMarksATileForAttackButNoTileOfABase() {
        using (var s = new GameSession()) {
            s.LogIn("warlord", "warlord123");
            s.Open("call HomeUI.ShowThanhDamWar", "GuildWarBattleUI");
            s.WaitForText("text battlePoints: \"30/30\"");
            // The road of tile 53, free (choice 3), marked for attack (choice 0): kept for the side.
            Tap(s, 53);
            s.Open("wait 0", "BattleTileEnemyUI");
            Assert.Equal(3, Object.FindObjectsOfType<BattleTileEnemyUI>().Single().filterMission.value);
            s.Run("set BattleTileEnemyUI.filterMission 0");
            s.Run("wait 1");
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("BattleTileEnemyUI")), s.Screen());
            Tap(s, 53);
            s.Open("wait 0", "BattleTileEnemyUI");
            Assert.Equal(0, Object.FindObjectsOfType<BattleTileEnemyUI>().Single().filterMission.value);
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("BattleTileEnemyUI")), s.Screen());

            // On the enemy base the choice is hidden; a mission sent for it all the same is refused.
            s.Open("call GuildWarBattleUI.ShowBase false", "BattleTileEnemyUI");
            s.Run("call BattleTileEnemyUI.OnMissionValueChanged 1");
            s.Open("wait 0", "serverErrorUI");
            Assert.Contains("No mission can be given on a base", s.Screen());
        }
    }

    [Fact]
    public void J55_TheForceIsSetAgainAtTheBaseButNotAwayFromIt() {
        using (var s = new GameSession()) {
            s.LogIn("warlord", "warlord123");
            TDCModel tdc = s.Driver.Flow.ClientModel.BattleData.TDCData;
            s.Open("call HomeUI.ShowThanhDamWar", "GuildWarBattleUI");
            s.WaitForText("text battlePoints: \"30/30\"");
            // At the base: the force with the war's hero is kept (the dialog closes on the answer only).
            s.Open("call GuildWarBattleUI.ShowSetupForces", "SetupFightingBaseUI");
            s.Run("call SetupFightingBaseUI.Confirm");
            Assert.True(s.WaitFor(() => !s.Has("SetupFightingBaseUI")), s.Screen());
            Assert.Equal(new[] { 1, 1, 2, 800 }, tdc.WarForce.GetTroop(0).Values.Take(4));
            // A step off the base, and the force can no more be set.
            Tap(s, 66);
            Tap(s, 67);
            s.WaitUntil(() => tdc.Position == 67, "the step to tile 67");
            s.Run("call GuildWarBattleUI.ShowSetupForces");
            s.WaitForText(TextData.getClientText(138));
        }
    }

    [Fact]
    public void J54_TileRowsColumnsMissionsAndTheRebornPriceFollowDataHelper() {
        for (int tile = 0; tile < 91; tile++) {
            Assert.Equal(tile, DataHelper.LMC_CellId(DataHelper.LMC_Row(tile), DataHelper.LMC_Col(tile)));
        }
        Assert.Equal((3, -6, -3, 6), (DataHelper.LMC_Row(0), DataHelper.LMC_Col(0), DataHelper.LMC_Row(90), DataHelper.LMC_Col(90)));
        for (int mission = 0; mission < 4; mission++) {
            Assert.Equal(mission, DataHelper.LMC_Mission(DataHelper.LMC_MissionIdx(mission)));
        }
        // 5 gems and one more for each 25 seconds begun.
        Assert.Equal(new[] { 5, 6, 7 }, new[] { 0, 25, 30 }.Select(DataHelper.LMC_CostRebornCash));
    }
}
