using System;
using System.Linq;
using Xunit;
using static GameSession;

/// <summary>
/// The event tabs of the events screen (J59), driven as a player against the server stand-in. The account "crier" holds
/// the data of running events: the first top-up enabled but not bought, smooth start on day 3 of 7, heroes gather with
/// its three claims used, newcomer support on its second day, two online boxes, two lucky-money rewards, the spring
/// fortune, the Tet offer's free tier and the monthly top-up to take, hot summer, fortune returns and mid-autumn with
/// their first tier reached, hero banners and the seal event with two tiers reached, November 2017 expired, December
/// 2017 with two of three gifts left and the enchant seal offer running. "bellman" holds the daily and tier events:
/// heroes gather on day 2, the attack wins reached, the weekend hero to take, the daily top-up, golden gear and 30/4
/// tiers, a free and a bought daily gem, and summer, Women's day, January, Lunar new year and March 2018 with a tier or
/// gifts left. "demo" has no event data.
/// </summary>
[Collection("Engine")]
public class EventTabsTests {
    static string Events(GameSession session) {
        string all = session.Run("screen");
        int at = all.IndexOf("screen EventRewardsUI\n", StringComparison.Ordinal);
        if (at < 0) return string.Empty;
        int end = all.IndexOf("\nscreen ", at + 1, StringComparison.Ordinal);
        return end < 0 ? all.Substring(at) : all.Substring(at, end - at);
    }

    static string Dialog(GameSession session, string dialog) {
        string all = session.Run("screen");
        int at = all.IndexOf("dialog " + dialog, StringComparison.Ordinal);
        return at < 0 ? string.Empty : all.Substring(at);
    }

    static string Text(int id) {
        return TextData.getClientText(id);
    }

    static GameSession OpenEvents(string account, string password) {
        var session = new GameSession();
        session.LogIn(account, password);
        session.Run("call HomeUI.ShowRewardEvents");
        Assert.True(session.WaitFor(() => Events(session).Contains("text eventName:"), 10f), session.Run("screen"));
        return session;
    }

    /// <summary>Taps the row of the event of this name in the event list.</summary>
    static string Select(GameSession session, string name) {
        var rows = UnityEngine.Object.FindObjectsOfType<EventRewardRow>();
        int row = Array.FindIndex(rows, r => r.GetComponentsInChildren<TMPro.TMP_Text>().Any(t => t.text == name));
        Assert.True(row >= 0, "no event row " + name);
        session.Run("call EventRewardsUI.SelectEventCell EventRewardRow#" + row);
        return Events(session);
    }

    /// <summary>Takes the selected event's reward and waits until the server's answer shows in the model.</summary>
    static void Take(GameSession session, Func<bool> taken) {
        session.Run("call EventRewardsUI.GetReward");
        Assert.True(session.WaitFor(taken, 10f), session.Run("screen"));
    }

    [Fact]
    public void J59_TopUpTabsWaitForThePurchaseAndGiveTheLuckyMoneyAndTheSpringFortune() {
        using (var session = OpenEvents("crier", "crier123")) {
            var activity = Model(session).Activity;
            // Not bought yet: the first top-up counts down to its end and offers no button.
            string tab = Select(session, "First top-up");
            Assert.Contains("text timer: \"23:59:", tab);
            Assert.DoesNotContain("text receiveStatus:", tab);
            Assert.False(UnityEngine.Object.FindObjectsOfType<EventTabPayment>()[0].btnReceive.activeSelf);

            long gold = Model(session).GameModel.Gold;
            tab = Select(session, "Tet lucky money");
            Assert.Contains("text purchasedStatus: \"" + Text(221) + "\"", tab);
            Assert.Contains("<i>0</i></color>/2", tab);
            Take(session, () => activity.EventLiXiTetData.NumOfGot == 1);
            Assert.Contains("<i>1</i></color>/2", Events(session));
            Assert.Equal(gold + 200, Model(session).GameModel.Gold);

            Select(session, "Spring fortune");
            Take(session, () => activity.EventLocXuanData.IsGot);
            Assert.Contains("text status: \"" + Text(207) + "\"", Events(session));
            Assert.Equal(gold + 400, Model(session).GameModel.Gold);
        }
    }

    [Fact]
    public void J59_ProgressTabsGiveTheDaysRewardsAndAnOnlineBox() {
        using (var session = OpenEvents("crier", "crier123")) {
            var activity = Model(session).Activity;
            long gold = Model(session).GameModel.Gold;
            Assert.Contains("text daysCount: \"" + string.Format(Text(220), 3, 7) + "\"", Select(session, "Smooth start"));
            Take(session, () => activity.EventKhoiSuThuanLoiData.IsRewardTaken());
            Assert.Contains("text receiveStatus: \"" + Text(207) + "\"", Events(session));

            Assert.Contains("text currentBoxCount: \"" + string.Format(Text(224), 2) + "\"", Select(session, "Online reward"));
            Take(session, () => activity.EventOnlineData.CurRewardBoxes == 1);
            Assert.Contains("text currentBoxCount: \"" + string.Format(Text(224), 1) + "\"", Events(session));

            // Newcomer support: the second day's reward now, the third one only tomorrow.
            Select(session, "Newcomer support");
            Take(session, () => activity.EventHoTroTanThuData.TotalCount == 2);
            Assert.Contains("text receiveStatus: \"" + Text(234) + "\"", Events(session));
            Assert.Equal(gold + 400 + 300, Model(session).GameModel.Gold);

            // Heroes gather still runs, but its three claims are used: no button, and the tab does not say it has ended.
            Assert.Contains("text daysCount: \"" + string.Format(Text(206), 4) + "\"", Select(session, "Heroes gather"));
            Assert.False(UnityEngine.Object.FindObjectsOfType<EventTabAnhHao>()[0].btnReceive.activeSelf);
            Assert.DoesNotContain(Text(208), Events(session));
        }
    }

    [Fact]
    public void J59_TierTabsGiveTheReachedTiersInTurnAndAnExpiredEventSaysSo() {
        using (var session = OpenEvents("crier", "crier123")) {
            var activity = Model(session).Activity;
            long gold = Model(session).GameModel.Gold;
            Assert.Contains("text purchasedCash: \"500\"", Select(session, "Seal event"));
            var seal = activity.GetEvent<Event0209Data>(EventId.EVENT_SEAL);
            Take(session, () => seal.IsGot1);
            Take(session, () => seal.IsGot2);
            Assert.False(seal.IsGot3);
            Assert.Equal(gold + 200 + 300, Model(session).GameModel.Gold);
            // The third tier is not reached: the tab says so, and the server gives nothing more.
            Assert.Contains("text status: \"" + Text(447) + "\"", Events(session));
            session.Driver.Flow.NET_GetEventReward(EventId.EVENT_SEAL, response => { });
            Assert.True(session.WaitForScreen("serverErrorUI"), session.Run("screen"));
            Assert.Contains("This event has no reward for you now", Dialog(session, "serverErrorUI"));
            Assert.Equal(gold + 500, Model(session).GameModel.Gold);
        }
        using (var session = OpenEvents("crier", "crier123")) {
            var activity = Model(session).Activity;
            long gold = Model(session).GameModel.Gold;
            Select(session, "Hot summer");
            Take(session, () => activity.GetEvent<EventHotSummerData>(EventId.EVENT_HE_SOI_DONG).IsGot1);
            Assert.Contains("text takenStatus: \"" + Text(389) + "\"", Events(session));

            Assert.Contains("text numOfGifts: \"<color=green>2</color>/3\"", Select(session, "December 2017"));
            Take(session, () => activity.GetEvent<EventDec2017Model>(EventId.EVENT_DEC_2017).NumOfOpenedGifts == 2);
            Assert.Contains("text numOfGifts: \"<color=green>1</color>/3\"", Events(session));
            Assert.Equal(gold + 400, Model(session).GameModel.Gold);

            string tab = Select(session, "November 2017");
            Assert.Contains("text status: \"" + Text(229) + "\"", tab);
            Assert.False(UnityEngine.Object.FindObjectsOfType<EventTabNov2017>()[0].objGetReward.activeSelf);
        }
    }

    [Fact]
    public void J59_WithoutEventDataEveryTabOpensInItsOwnNotRunningState() {
        using (var session = OpenEvents("demo", "demo123")) {
            string list = Events(session);
            // Events whose data says nothing are hidden by the code; the others show what is missing.
            Assert.DoesNotContain("\"Hot summer\"", list);
            Assert.DoesNotContain("\"Seal event\"", list);
            Assert.Contains("text statusReward: \"" + Text(211) + "\"", Select(session, "Daily gems"));
            Assert.Contains("text status: \"" + Text(219) + "\"", Select(session, "Tet offer"));
            Assert.Contains("text status: \"" + Text(219) + "\"", Select(session, "April 30 offer"));
            Assert.Contains("text rewardStatus: \"" + Text(227) + "\"", Select(session, "Monthly top-up"));
            Assert.Contains("text status: \"" + Text(229) + "\"", Select(session, "January 2018"));
            Assert.Contains("text status: \"" + Text(229) + "\"", Select(session, "Promotion event"));
            foreach (string name in new[] { "Weekend hero", "Golden gear", "Tet lucky money", "Spring fortune", "Enchant seal", "Battle gift" }) {
                Select(session, name);
            }
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }
    }

    [Fact]
    public void J59_OfferTabsGiveTheTiersThePurchasesReached() {
        using (var session = OpenEvents("crier", "crier123")) {
            var activity = Model(session).Activity;
            long gold = Model(session).GameModel.Gold;
            Assert.Contains("text purchasedCash: \"" + string.Format(Text(209), 200) + "\"", Select(session, "Tet offer"));
            Take(session, () => activity.EventKMTetData.IsGot1);
            Assert.True(UnityEngine.Object.FindObjectsOfType<EventTabKMTet>()[0].gotFree.activeSelf);
            Assert.Contains("text status: \"" + Text(219) + "\"", Events(session));

            Assert.Contains("text remainDays: \"" + string.Format(Text(226), 12) + "\"", Select(session, "Monthly top-up"));
            Take(session, () => activity.EventQuaNapThangData.IsGot);
            Assert.Contains("text rewardStatus: \"" + Text(387) + "\"", Events(session));

            Select(session, "Fortune returns");
            Take(session, () => activity.GetEvent<EventTaiNgoData>(EventId.EVENT_TAI_NGO).IsGot1);

            Assert.Contains("text purchasedCash: \"2\"", Select(session, "Hero banners"));
            var banners = activity.GetEvent<EventLoanTheAHModel>(EventId.EVENT_LOAN_THE_ANH_HUNG);
            Take(session, () => banners.IsGot1);
            Take(session, () => banners.IsGot2);
            Assert.Contains("text status: \"" + Text(447) + "\"", Events(session));

            Select(session, "Mid-autumn");
            Take(session, () => activity.GetEvent<EventHotSummerData>(EventId.EVENT_TRUNG_THU).IsGot1);
            Assert.Contains("text takenStatus: \"" + Text(389) + "\"", Events(session));
            Assert.Equal(gold + 200 * 5 + 300, Model(session).GameModel.Gold);
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }
    }

    [Fact]
    public void J59_TheEnchantSealOfferSellsItsStoneWhileItRuns() {
        using (var session = OpenEvents("crier", "crier123")) {
            var model = Model(session);
            long cash = model.GameModel.Cash;
            int stones = model.Inventory.GetItemCount(58);
            ShopInfo stone = ShopInfo.mapInfo[58];
            Assert.Contains("text itemCash: \"" + stone.Cash + "\"", Select(session, "Enchant seal"));
            session.Run("call EventTabEnchantSeal.BuyPromotion");
            Assert.True(session.WaitForScreen("BuyShopItemUI"), session.Run("screen"));
            session.Run("call BuyShopItemUI.ConfirmBuy");
            Assert.True(session.WaitFor(() => model.Inventory.GetItemCount(58) == stones + stone.Reward[0][2], 10f), session.Run("screen"));
            Assert.Equal(cash - stone.Cash, model.GameModel.Cash);
        }
        // Without the event's data the offer has ended: the tab says so and offers no purchase.
        using (var session = OpenEvents("demo", "demo123")) {
            Assert.Contains("text status: \"" + Text(218) + "\"", Select(session, "Enchant seal"));
            Assert.False(UnityEngine.Object.FindObjectsOfType<EventTabEnchantSeal>()[0].objtBtnBuy.activeSelf);
        }
    }

    [Fact]
    public void J59_DailyTabsGiveTheirRewardsAndSayWhatIsStillMissing() {
        using (var session = OpenEvents("bellman", "bellman123")) {
            var activity = Model(session).Activity;
            long gold = Model(session).GameModel.Gold;
            Assert.Contains("text daysCount: \"" + string.Format(Text(206), 2) + "\"", Select(session, "Heroes gather"));
            Take(session, () => activity.EventAnhHungHoiTuData.IsRewardTaken());
            Assert.Contains("text receiveStatus: \"" + Text(207) + "\"", Events(session));

            // The attack wins are reached, the defence wins and the second attack tier are not: the tab says so.
            Assert.Contains("text atkGift: \"1,000\"", Select(session, "Battle gift"));
            Take(session, () => activity.EventQuaChienDauData.GotAttWin);
            Assert.Contains("text receiveStatus: \"" + Text(214) + "\"", Events(session));

            Select(session, "Weekend hero");
            Take(session, () => activity.EventFreeHeroWeekendData.IsGot);
            Assert.Contains("text statusReward: \"" + Text(TDConstKey.Received) + "\"", Events(session));

            Assert.Contains("text statusEvent: \"" + string.Format(Text(209), 150) + "\"", Select(session, "Daily top-up"));
            Take(session, () => activity.EventQuaNapNgayData.IsGot1);
            Assert.Contains("text statusReward: \"" + Text(217) + "\"", Events(session));

            // Daily gems: the free gem first, then the bought one.
            Select(session, "Daily gems");
            Take(session, () => activity.EventBaoNgocHangNgayData.FreeGot == 1);
            Take(session, () => activity.EventBaoNgocHangNgayData.PurchasGot == 2);
            Assert.Contains("text numPurchases: \"" + string.Format(Text(210), 0, 2) + "\"", Events(session));
            Assert.Contains("text statusReward: \"" + Text(211) + "\"", Events(session));
            Assert.Equal(gold + 200 * 3 + 1000 * 2 + 300, Model(session).GameModel.Gold);
        }
    }

    [Fact]
    public void J59_PurchaseTierTabsGiveTheTiersAndGifts() {
        using (var session = OpenEvents("bellman", "bellman123")) {
            var activity = Model(session).Activity;
            long gold = Model(session).GameModel.Gold;
            Assert.Contains("text statusEvent: \"2\"", Select(session, "Golden gear"));
            Take(session, () => activity.EventGoldenClothesData.IsGot1);
            Take(session, () => activity.EventGoldenClothesData.IsGot2);
            Assert.True(UnityEngine.Object.FindObjectsOfType<EventTabHeroSpecialEquip>()[0].objGot2.activeSelf);
            Assert.Contains("text statusReward: \"" + Text(217) + "\"", Events(session));

            // 30/4: the first and the fourth tier; with the last one taken the offer is done.
            Select(session, "April 30 offer");
            Take(session, () => activity.Event3004Data.IsGot1);
            Take(session, () => activity.Event3004Data.IsGot4);
            Assert.Contains("text status: \"" + Text(387) + "\"", Events(session));

            foreach (var e in new[] { (23, "Summer"), (32, "Women's day 2018") }) {
                Select(session, e.Item2);
                Take(session, () => activity.GetEvent<EventHotSummerData>(e.Item1).IsGot1);
            }
            foreach (var e in new[] { (28, "January 2018"), (29, "Lunar new year 2018"), (31, "March 2018") }) {
                Select(session, e.Item2);
                Take(session, () => !activity.GetEvent<EventDec2017Model>(e.Item1).CanGetReward());
            }
            Assert.Contains("text numOfGifts: \"0/3\"", Events(session));
            Assert.Contains("text status: \"" + Text(447) + "\"", Events(session));
            Assert.Equal(gold + 200 + 300 + 100 + 400 + 200 * 5, Model(session).GameModel.Gold);
            Assert.Empty(UnityEngine.Engine.Exceptions);
        }
    }
}
