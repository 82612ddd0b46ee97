using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Jobs J54 (the guild war battle map) and J55 (the Thanh Dam map), played by warlord, whose guild
/// (team A, base at tile 66) is at war in room 2 and who is registered for Thanh Dam match 5.
/// </summary>
[Collection("Engine")]
public class WarMapJobsTests {
    /// <summary>A tap on the map at the centre of a tile (13 x 7, tile 45 in the middle): the map's own click handler.</summary>
    static void Tap(GameSession s, int tile) {
        GuildWarBattleUI ui = Object.FindObjectsOfType<GuildWarBattleUI>().Single();
        Vector3 local = new Vector3((tile % 13 - 6) * GuildWarBattleUI.CELL_SIZE, -(tile / 13 - 3) * GuildWarBattleUI.CELL_SIZE, 0f);
        ui.OnPointerClick(new PointerEventData(null) { position = RectTransformUtility.WorldToScreenPoint(GameUI.Instance.cameraUI, ui.mapRect.TransformPoint(local)) });
        s.Driver.Frames(3);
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
            Tap(s, 54);
            Assert.True(s.WaitFor(() => battle.LMC_Position == 54), s.Screen());
            s.WaitForText("text battlePoints: \"45/45\"");
            Assert.Contains("War rank 8 WarLord beat the Small castle (+5 merit)", s.Screen());

            // The boss is beaten from beside it: its personal reward, 3,000 gold.
            long gold = s.Driver.Flow.ClientModel.GameModel.Gold;
            Tap(s, 40);
            Assert.True(s.WaitForScreen("GiftCodeRewardsUI"), s.Screen());
            Assert.True(s.WaitFor(() => s.Driver.Flow.ClientModel.GameModel.Gold == gold + 3000), s.Screen());
            s.WaitForText("text battlePoints: \"65/65\"");
            Assert.Equal(54, battle.LMC_Position);

            s.Run("call GuildWarBattleUI.ShowLog");
            Assert.True(s.WaitForScreen("GuildWarLogsUI"), s.Screen());
            s.WaitForText("War rank 8 WarLord beat the Boss (+20 merit)");

            // The shop: supplies 1 and 2 for 10 and 20 merit.
            int owned = s.Driver.Flow.ClientModel.Inventory.Items[2];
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
            Assert.Equal(owned + 1, s.Driver.Flow.ClientModel.Inventory.Items[2]);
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
            Tap(s, 54);
            s.WaitForText("text battlePoints: \"35/35\"");
            Assert.Equal(54, tdc.Position);

            // The Thanh Dam shop keeps what it sells with the war's own items.
            s.Run("call GuildWarBattleUI.ShowShop");
            s.WaitForText("text point: \"35\"");
            s.Run("call GuildWarShopUI.BuyShopItemLimit GuildWarShopItem#0");
            Assert.True(s.WaitForScreen("BuyShopItemUI"), s.Screen());
            s.Run("call BuyShopItemUI.ConfirmBuy");
            s.WaitForText("text point: \"25\"");
            Assert.Equal(1, tdc.Items[1]);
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
