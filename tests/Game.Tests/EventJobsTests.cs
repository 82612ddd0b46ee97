/*
 * Drives the client through the event-reward list, the Tet flower event and the cheat mail,
 * checking the screen text and the client model after each server reply. Each test builds its own
 * GameSession. Herald logs in. OpenEvents also opens the event list and waits for its names to
 * render. Row turns an event name into the indexed EventRewardRow argument that the session's call
 * commands take. Results are read from ScreenOf's text dump of one named screen and from Model's
 * game state. Every wait passes the whole screen dump as its failure message.
 */
using System;
using System.Linq;
using Xunit;
using static GameSession;

/// <summary>
/// Events (J59), the Tet 2018 flower event (J60) and the cheat mail (J70), driven as a player against the server
/// stand-in. The account "herald" holds event data: VIP reward not enabled, 3 days logged in, the weekly check-in
/// open, two online boxes, 30 flowers (item 88) and 120 collected (item 89) in the open Tet flower event.
/// </summary>
[Collection("Engine")]
public class EventJobsTests {
    /// <summary>
    /// Every call builds a new GameSession and logs it in, so no two tests share a session or its
    /// claimed rewards.
    /// </summary>
    static GameSession Herald() {
        var session = new GameSession();
        session.LogIn("herald", "herald123");
        return session;
    }

    /// <summary>The row of the event list that shows the event of this name.</summary>
    static string Row(string name) {
        // A row matches when any TMP_Text under it has exactly this text. The returned string
        // pairs the type name with the row's index in FindObjectsOfType's order, which is the form
        // the call commands take as an argument.
        var rows = UnityEngine.Object.FindObjectsOfType<EventRewardRow>();
        for (int i = 0; i < rows.Length; i++) {
            if (rows[i].GetComponentsInChildren<TMPro.TMP_Text>().Any(t => t.text == name)) return "EventRewardRow#" + i;
        }
        // An event missing from the list fails the test here instead of letting a call go to the
        // wrong row.
        throw new InvalidOperationException("no event row " + name);
    }

    static GameSession OpenEvents() {
        var session = Herald();
        session.Run("call HomeUI.ShowRewardEvents");
        // Waits up to 10 seconds for the first eventName text, so the list is filled from the
        // server before any test reads or selects a row.
        Assert.True(session.WaitFor(() => ScreenOf(session, "EventRewardsUI").Contains("text eventName:"), 10f), session.Run("screen"));
        return session;
    }

    [Fact]
    public void J59_EventsListTheOpenOnesAndClaimTheLoginAndWeeklyRewards() {
        using (var session = OpenEvents()) {
            // Only open events are expected by name; the closed VIP one is checked through its
            // status text below.
            string events = ScreenOf(session, "EventRewardsUI");
            Assert.Contains("text eventName: \"Login reward\"", events);
            Assert.Contains("text eventName: \"Weekly check-in\"", events);
            // The first event (VIP reward) is not open for this role: the tab says so in the code's own words.
            Assert.Contains("text receiveStatus: \"" + TextData.getClientText(230) + "\"", events);

            // GetReward claims the selected event, so selecting the row must come first; the login
            // event then shows its count of 3 days.
            session.Run("call EventRewardsUI.SelectEventCell " + Row("Login reward"));
            Assert.Contains("Days logged in: 3", ScreenOf(session, "EventRewardsUI"));
            // Gold is read once before both claims. Each reward adds 200, so it is gold + 200
            // after the login claim and gold + 400 after the weekly one.
            long gold = Model(session).GameModel.Gold;
            session.Run("call EventRewardsUI.GetReward");
            // Waiting on the model flag set from the server reply, not on the screen, ensures the
            // gold check runs after the reply has been applied.
            Assert.True(session.WaitFor(() => Model(session).Activity.EventLoginData.IsGotReward, 10f), session.Run("screen"));
            Assert.Equal(gold + 200, Model(session).GameModel.Gold);
            Assert.Contains("text receiveStatus: \"" + TextData.getClientText(TDConstKey.Received) + "\"", ScreenOf(session, "EventRewardsUI"));

            // The weekly check-in is claimed the same way, with its own flag in
            // EventDiemDanhTuanData.
            session.Run("call EventRewardsUI.SelectEventCell " + Row("Weekly check-in"));
            session.Run("call EventRewardsUI.GetReward");
            Assert.True(session.WaitFor(() => Model(session).Activity.EventDiemDanhTuanData.GotReward, 10f), session.Run("screen"));
            Assert.Equal(gold + 400, Model(session).GameModel.Gold);
        }
    }

    [Fact]
    public void J59_AClosedEventsRewardIsRefusedByTheServer() {
        using (var session = OpenEvents()) {
            // The VIP tab offers no button; a request for it gets the server's refusal and changes nothing.
            session.Driver.Flow.NET_GetEventReward(EventId.EVENT_VIP_REWARD, response => { });
            // The empty callback leaves the error screen and the model as the only signs of the
            // outcome; IsGotReward staying false shows the refusal changed no state.
            Assert.True(session.WaitForScreen("serverErrorUI"), session.Run("screen"));
            Assert.Contains("This event has no reward for you now", ScreenOf(session, "serverErrorUI"));
            Assert.False(Model(session).Activity.EventVipData.IsGotReward);
        }
    }

    [Fact]
    public void J60_FlowersOpenAGiftAndTheTimelineGiftsInTurn() {
        using (var session = Herald()) {
            // 30/25 is the flowers held over the 25 that one gift costs; 120/50 is the collected
            // count over the next timeline goal.
            session.Run("call HomeUI.ShowEventTetFlower");
            Assert.True(session.WaitFor(() => ScreenOf(session, "Tet2018UI").Contains("text numFlowers:"), 10f), session.Run("screen"));
            string tet = ScreenOf(session, "Tet2018UI");
            Assert.Contains("text numFlowers: \"30/25\"", tet);
            Assert.Contains("text timeLineNeed: \"120/50\"", tet);
            long gold = Model(session).GameModel.Gold;

            session.Run("call Tet2018UI.OpenGift");
            // One gift costs 25 flowers: 30 - 25 leaves the 5/25 this waits for.
            Assert.True(session.WaitFor(() => ScreenOf(session, "Tet2018UI").Contains("text numFlowers: \"5/25\""), 10f), session.Run("screen"));
            // The gift is one of TFlowerRandomReward's rows: 3000, 5000 or 8000 gold.
            long gift = Model(session).GameModel.Gold - gold;
            // The gift is measured as the gold gained since the read above.
            Assert.Contains(gift, new long[] { 3000, 5000, 8000 });
            // The reward popup text is built with the same FormatNumber helper, so the expected
            // amount matches whatever formatting it applies.
            Assert.Contains("text amount: \"" + Utility.StringHelper.FormatNumber(gift) + "\"", session.Run("screen"));

            // Each timeline claim raises the goal by 50, from 50 to 100 to 150, while the
            // collected count stays at 120; the two claims pay 1000 and 2000 gold.
            session.Run("call Tet2018UI.OpenTimeLineGift");
            Assert.True(session.WaitFor(() => ScreenOf(session, "Tet2018UI").Contains("text timeLineNeed: \"120/100\""), 10f), session.Run("screen"));
            session.Run("call Tet2018UI.OpenTimeLineGift");
            Assert.True(session.WaitFor(() => ScreenOf(session, "Tet2018UI").Contains("text timeLineNeed: \"120/150\""), 10f), session.Run("screen"));
            // The claimed timeline ids are sorted before comparing, so their order in the stored
            // collection does not matter.
            Assert.Equal(new[] { 1, 2 }, Model(session).Activity.TetFlowerGotRewards.CopyValues.OrderBy(x => x).ToArray());
            // For example, a 5000 gift from a start of G ends at G + 5000 + 1000 + 2000 = G +
            // 8000.
            Assert.Equal(gold + gift + 1000 + 2000, Model(session).GameModel.Gold);
            // 5 flowers left: the open-gift button is gone, and the server refuses the gift too.
            Assert.False(UnityEngine.Object.FindObjectsOfType<Tet2018UI>()[0].objOpenGift.activeSelf);
            session.Run("call Tet2018UI.OpenGift");
            Assert.True(session.WaitForScreen("serverErrorUI"), session.Run("screen"));
            Assert.Contains("Collect 25 flowers first", ScreenOf(session, "serverErrorUI"));
        }
    }

    /// <summary>
    /// Opens the mailbox, then the compose screen, fills receiver, title and content, and sends. A
    /// null content leaves the content field untouched, which is how the tests send an empty body.
    /// The title is quoted so its space survives the set command; the receiver is passed bare.
    /// </summary>
    static void WriteMail(GameSession session, string receiver, string title, string content) {
        session.Run("call HomeUI.ShowMailBox");
        Assert.True(session.WaitForScreen("MailBoxUI"), session.Run("screen"));
        session.Run("call MailBoxUI.NewMessage");
        Assert.True(session.WaitForScreen("MailSendMessageUI"), session.Run("screen"));
        session.Run("set MailSendMessageUI.inputReceiver " + receiver);
        session.Run("set MailSendMessageUI.inputTitle \"" + title + "\"");
        if (content != null) session.Run("set MailSendMessageUI.inputContent \"" + content + "\"");
        session.Run("call MailSendMessageUI.Send");
    }

    [Fact]
    public void J70_AMailTo911SendsTheCheatWhileTheCheatFlagIsOn() {
        using (var session = Herald()) {
            // Each request line the server logs is queued; a ConcurrentQueue lets the hook add
            // lines while the assertions enumerate them.
            var requests = new System.Collections.Concurrent.ConcurrentQueue<string>();
            session.Server.Log = line => requests.Enqueue(line);
            // The test expects the cheat flag already on; the next test turns it off.
            Assert.True(CaldaRenSettings.CheatEnable);
            long gold = Model(session).GameModel.Gold;
            // With cheats on, an empty body is allowed.
            WriteMail(session, "911", "gold 1000", null);
            // The title is read as the cheat, so gold rises by exactly 1000. The log must show a
            // CheatRequest and no SendMsgRequest.
            Assert.True(session.WaitFor(() => Model(session).GameModel.Gold == gold + 1000, 10f), session.Run("screen"));
            Assert.Contains(requests, l => l.Contains("(CheatRequest)"));
            Assert.DoesNotContain(requests, l => l.Contains("(SendMsgRequest)"));
        }
    }

    [Fact]
    public void J70_WithTheCheatFlagOffA911MailIsAnOrdinaryMail() {
        using (var session = Herald()) {
            var requests = new System.Collections.Concurrent.ConcurrentQueue<string>();
            session.Server.Log = line => requests.Enqueue(line);
            // With the flag off, 911 is treated as an ordinary receiver.
            CaldaRenSettings.CheatEnable = false;
            long gold = Model(session).GameModel.Gold;
            // An empty body is the client's own mistake now.
            WriteMail(session, "911", "gold 1000", null);
            // An empty body makes the client show MessageUI with client text 134 and send nothing.
            // After confirming it, a content is typed into the compose screen, which is still
            // open, and Send is called again.
            Assert.True(session.WaitFor(() => ScreenOf(session, "MessageUI").Contains(TextData.getClientText(134)), 10f), session.Run("screen"));
            session.Run("call MessageUI.Confirm");
            session.Run("set MailSendMessageUI.inputContent \"gold please\"");
            session.Run("call MailSendMessageUI.Send");
            // Only this second send reaches the server, as a SendMsgRequest with no CheatRequest,
            // and the gold is unchanged.
            Assert.True(session.WaitFor(() => requests.Any(l => l.Contains("(SendMsgRequest)")), 10f), session.Run("screen"));
            Assert.DoesNotContain(requests, l => l.Contains("(CheatRequest)"));
            Assert.Equal(gold, Model(session).GameModel.Gold);
        }
    }

    [Fact]
    public void J60_TheLastTimelineGiftTakesItsButtonAwayWithTheTimeline() {
        using (var session = new GameSession()) {
            // ChangeRole edits the stored role before login: 150 collected and timeline gifts 1
            // and 2 already claimed, so only the third gift, at 150/150, is left.
            session.ChangeRole("herald", role => {
                role["PROP_INVENTORY"]["_ITEMS"]["89"] = 150;
                role["PROP_ACTIVITY"]["_TET_FLOWER_GOT_REWARDS"] = new System.Text.Json.Nodes.JsonArray(1, 2);
            });
            session.LogIn("herald", "herald123");
            session.Run("call HomeUI.ShowEventTetFlower");
            session.WaitUntil(() => ScreenOf(session, "Tet2018UI").Contains("text timeLineNeed: \"150/150\""), "the last timeline gift");
            session.Run("call Tet2018UI.OpenTimeLineGift");
            // Three claimed ids means the last timeline gift has been taken.
            session.WaitUntil(() => Model(session).Activity.TetFlowerGotRewards.CopyValues.Count == 3, "the gift taken");
            var tet = UnityEngine.Object.FindObjectsOfType<Tet2018UI>()[0];
            // With every gift claimed, the timeline button is inactive in the hierarchy and the
            // timeline counter text is gone from the screen dump.
            Assert.False(tet.objOpenTimeLineGift.activeInHierarchy);
            Assert.DoesNotContain("timeLineNeed", ScreenOf(session, "Tet2018UI"));
        }
    }
}
