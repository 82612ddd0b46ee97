/*
 * Plays the social screens through a GameSession: mail, news, chat, the blacklist, friends with
 * teacher and student, and the broadcast ticker. Most tests start from the home account 100001,
 * and a few log in as other accounts. The server is steered through s.Server, where Chat.Say and
 * Chat.Notify inject chat lines and notices. Each step polls the screen text or the client model
 * until the expected change shows, and server-side effects are read from the world's account JSON
 * through Account and Mails. Server refusals are checked by their error text and code on
 * serverErrorUI, and client-side refusals by the client text the code shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// Jobs J43-J48 (mail, news, chat, blacklist, friends and teacher/student, the broadcast ticker), each driven
/// from Home as the player does it: the screen's own methods through `call`, typing and tabs through `set`.
/// </summary>
[Collection("Engine")]
public class SocialJobsTests {
    // ---- J43 mail ----

    [Fact]
    public void J43_MailRewardsAreTakenAndDeletedAndAMessageIsAnswered() {
        using (var s = GameSession.AtHome()) {
            s.Run("call HomeUI.ShowMailBox");
            // The inbox fills only after the server answers, so the test waits for a mail title
            // before reading the count.
            Assert.True(s.WaitFor(() => s.Screen().Contains("Season reward")));
            string inbox = s.Screen();
            Assert.Contains("text totalMails: \"2/50\"", inbox);
            Assert.Contains("Maintenance notice", inbox);

            // A mail with rewards: read it, take them, delete it.
            s.Run("call MailTabInbox.ShowMail " + Cell<MailCell>(c => c.title.text == "Season reward"));
            Assert.True(s.WaitForScreen("MailInboxDetailUI"));
            string detail = s.Screen();
            Assert.Contains("text resourceName: \"Gold:\"", detail);
            Assert.Contains("text amount: \"5,000\"", detail);
            // Receive takes the rewards and closes the detail; the checks that follow read the
            // totals after the rewards.
            s.Run("call MailInboxDetailUI.Receive");
            Assert.True(s.WaitFor(() => !s.Has("MailInboxDetailUI")));
            ClientModel model = s.Driver.Flow.ClientModel;
            // GotAt above 0 on mail 1, checked below, marks its rewards as taken.
            Assert.Equal(55000, model.GameModel.Gold);
            Assert.Equal(52000, model.GameModel.Food);
            Assert.Equal(8, model.Inventory.Items[2]);
            Assert.True(model.MailInbox.Inbox[1].GotAt > 0);

            // Cell picks the row by its title, so the test does not depend on row order. Deleting
            // the taken mail leaves 1 of the 50 slots in use.
            s.Run("call MailTabInbox.SelectMail " + Cell<MailCell>(c => c.title.text == "Season reward"));
            s.Run("call MailBoxUI.DeleteSelectedMails");
            Assert.True(s.WaitFor(() => s.Screen().Contains("text totalMails: \"1/50\"")));
            Assert.DoesNotContain("Season reward", s.Screen());

            // The second mail: only read, it is no longer new.
            s.Run("call MailTabInbox.ShowMail " + Cell<MailCell>(c => c.title.text == "Maintenance notice"));
            Assert.True(s.WaitFor(() => s.Screen().Contains("The server restarts tonight.")));
            // Opening a mail is enough to clear its new flag.
            Assert.False(model.MailInbox.Inbox[2].IsNew);
            s.Run("call MailInboxDetailUI.Close");

            // A player's message answered from the message tab: the answer lands in the sender's mail.
            s.Run("set MailBoxUI.toggleMessage on");
            Assert.True(s.WaitFor(() => s.Screen().Contains("From: Master")));
            // The message tab's list is the second MailTabInbox, hence the #1.
            s.Run("call MailTabInbox#1.ShowMail " + Cell<MailCell>(c => c.title.text == "Lessons"));
            Assert.True(s.WaitFor(() => s.Screen().Contains("I can teach you.")));
            s.Run("call MailInboxDetailUI.Reply");
            Assert.True(s.WaitForScreen("MailSendMessageUI"));
            // Reply fills the receiver field with the sender's id and name.
            Assert.Contains("100004(Master)", s.Screen());
            s.Run("set MailSendMessageUI.inputContent \"Yes, please teach me\"");
            s.Run("call MailSendMessageUI.Send");
            Assert.True(s.WaitFor(() => !s.Has("MailSendMessageUI")));
            // The reply is checked on the server as the last entry of account 100004's message
            // inbox, with this account's name as the sender.
            JsonObject answer = Mails(s, "100004", "PROP_MSG").Last();
            Assert.Equal("Yes, please teach me", (string)answer["_DESCRIPTION"]);
            Assert.Equal("DemoLord", (string)answer["_SENDER_NAME"]);
        }
    }

    [Fact]
    public void J43_SendingChecksTheReceiverAndTheBody() {
        using (var s = GameSession.AtHome()) {
            // With the cheat flag off (a player's build), an empty body is the code's own message.
            s.Run("set CaldaRenSettings.CheatEnable off");
            s.Run("call HomeUI.ShowMailBox");
            Assert.True(s.WaitForScreen("MailBoxUI"));
            s.Run("call MailBoxUI.NewMessage");
            Assert.True(s.WaitForScreen("MailSendMessageUI"));

            // With both fields empty, the refusal is client text 153. With only a receiver set, it
            // is text 134.
            s.Run("call MailSendMessageUI.Send");
            Assert.True(s.WaitForScreen("MessageUI"));
            Assert.Contains(TextData.getClientText(153), s.Screen());
            s.Run("call MessageUI.Confirm");

            s.Run("set MailSendMessageUI.inputReceiver 100003");
            s.Run("call MailSendMessageUI.Send");
            Assert.True(s.WaitForScreen("MessageUI"));
            Assert.Contains(TextData.getClientText(134), s.Screen());
            s.Run("call MessageUI.Confirm");

            // A receiver that does not exist: the server refuses and its error shows.
            s.Run("set MailSendMessageUI.inputReceiver 999999");
            s.Run("set MailSendMessageUI.inputContent hello");
            s.Run("call MailSendMessageUI.Send");
            // The send dialog stays open under the server error, so the input can be corrected.
            Assert.True(s.WaitForScreen("serverErrorUI"));
            Assert.Contains("The receiver does not exist (77)", s.Screen());
            Assert.True(s.Has("MailSendMessageUI"));

            // To oneself: the message comes back into the message tab, its bad word masked.
            s.Run("call MessageUI.Confirm");
            s.Run("set MailSendMessageUI.inputReceiver 100001");
            s.Run("set MailSendMessageUI.inputTitle \"Note to self\"");
            // The masked word keeps its length: six letters become six asterisks.
            s.Run("set MailSendMessageUI.inputContent \"do not be stupid\"");
            s.Run("call MailSendMessageUI.Send");
            Assert.True(s.WaitFor(() => !s.Has("MailSendMessageUI")));
            // A message to oneself arrives in the client's own message inbox and is found by its
            // title.
            GiftPack note = s.Driver.Flow.ClientModel.MailMsg.Inbox.Dictionary.Values.Single(m => m.Title == "Note to self");
            Assert.Equal("do not be ******", note.Description);
            Assert.True(note.IsNew);
        }
    }

    // ---- J44 news ----

    [Fact]
    public void J44_NewsTabShowsTheServerNewsAndMarksThemRead() {
        using (var s = GameSession.AtHome()) {
            // Unread news raises the notice before the tab is opened.
            Assert.True(s.Driver.Flow.IsNotifyNews());
            s.Run("call HomeUI.ShowMailBox");
            Assert.True(s.WaitForScreen("MailBoxUI"));
            s.Run("set MailBoxUI.toggleNews on");
            Assert.True(s.WaitFor(() => s.Screen().Contains("Welcome to the local test server.")));
            // Each title's position in this text gives the display order.
            string news = s.Screen();
            // Newest first.
            Assert.True(news.IndexOf("text title: \"Maintenance\"") < news.IndexOf("text title: \"Welcome\""));
            Assert.Contains("No maintenance is planned.", news);
            Assert.DoesNotContain("Season reward", news);
            Assert.False(s.Driver.Flow.IsNotifyNews());
            // Opening the tab clears the notice and stores 2 under the read-news key, with two
            // news items shown.
            Assert.Equal(2, PlayerPrefs.GetInt(GameFlow.KEY_READ_NEWS));
        }
    }

    // ---- J45 chat ----

    [Fact]
    public void J45_ChatShowsHistoryAndWorldAndPrivateLinesWithBadWordsMasked() {
        using (var s = GameSession.AtHome()) {
            s.Run("call HomeUI.ShowChat");
            // The chat history from the server shows as soon as the chat opens.
            Assert.True(s.WaitFor(() => s.Screen().Contains("Lac Viet is recruiting.")));
            Assert.Contains("Anyone up for a fight?", s.Screen());

            s.Run("set ChatUI.inputChat \"hello you idiot\"");
            s.Run("call ChatUI.SubmitChat");
            // The sent line comes back under this player's name with the word masked, five letters
            // to five asterisks.
            Assert.True(s.WaitFor(() => s.Screen().Contains("DemoLord</color></link></b>: hello you *****")));

            // Chat.Say puts a world line from account 100003 on the server.
            s.Server.Chat.Say("100003", "Who wants to trade?");
            Assert.True(s.WaitFor(() => s.Screen().Contains("GuildLord</color></link></b>: Who wants to trade?")));

            // A private line from another player opens its channel; the answer goes back in it.
            s.Server.Chat.Say("100005", "Want lessons?", "100001");
            // Say's third argument addressed the line to 100001 alone, and the line adds a private
            // row named for its sender.
            Assert.True(s.WaitFor(() => s.Screen().Contains("text userName: \"Pupil\"")));
            s.Run("call ChatUI.SelectPrivateChat ChatPrivateRow#0");
            Assert.True(s.WaitFor(() => s.Screen().Contains("Pupil</color></link></b>: Want lessons?")));
            s.Run("set ChatUI.inputChat sure");
            s.Run("call ChatUI.SubmitChat");
            Assert.True(s.WaitFor(() => s.Screen().Contains("DemoLord</color></link></b>: sure")));
            // With the private channel selected, world lines are no longer shown.
            Assert.DoesNotContain("Who wants to trade?", s.Screen());
        }
    }

    [Fact]
    public void J45_GuildChatReachesTheGuildAndIsRefusedOutsideOne() {
        using (var s = new GameSession()) {
            s.LogIn("lord", "lord123");
            s.Run("call HomeUI.ShowChat");
            Assert.True(s.WaitForScreen("ChatUI"));
            // Common channel row 1 is guild chat, as the history checks confirm.
            s.Run("call ChatUI.SelectCommonChat ChatCommonChannelRow#1");
            s.Run("set ChatUI.inputChat \"Rally at dawn\"");
            s.Run("call ChatUI.SubmitChat");
            Assert.True(s.WaitFor(() => s.Screen().Contains("GuildLord</color></link></b>: Rally at dawn")));
            // Exactly one line lands in the client's guild history.
            Assert.Single(s.Driver.Flow.GuildChatHistory);
        }
        using (var s = GameSession.AtHome()) {
            s.Run("call HomeUI.ShowChat");
            Assert.True(s.WaitForScreen("ChatUI"));
            s.Run("call ChatUI.SelectCommonChat ChatCommonChannelRow#1");
            s.Run("set ChatUI.inputChat \"anyone here\"");
            s.Run("call ChatUI.SubmitChat");
            Assert.True(s.WaitForScreen("serverErrorUI"));
            // The home account is in no guild, so the server refuses with code 1 and nothing is
            // added to the history.
            Assert.Contains("You are not in a guild (1)", s.Screen());
            Assert.Empty(s.Driver.Flow.GuildChatHistory);
        }
    }

    // ---- J46 blacklist ----

    [Fact]
    public void J46_ABlacklistedPlayersLinesAreDroppedUntilHeIsRemoved() {
        using (var s = GameSession.AtHome()) {
            s.Run("call HomeUI.ShowChat");
            Assert.True(s.WaitForScreen("ChatUI"));
            s.Run("call ChatUI.ShowBlacklist");
            Assert.True(s.WaitFor(() => s.Screen().Contains("text currentCount: \"0/20\"")));

            // 100005 is blacklisted by id, and its row shows its name and id.
            s.Run("set BlacklistUI.inputNewUser 100005");
            s.Run("call BlacklistUI.AddBlacklist");
            Assert.True(s.WaitFor(() => s.Screen().Contains("<b><color=#BBB4A1FF>Pupil</color></b> (100005)")));
            Assert.Contains("text currentCount: \"1/20\"", s.Screen());

            Escape(s, "BlacklistUI");
            // The chat screen's own count follows the blacklist's count.
            Assert.Contains("text blacklistCount: \"1/20\"", s.Screen());
            s.Server.Chat.Say("100005", "Buy gold cheap");
            s.Server.Chat.Say("100003", "Guild meeting now!");
            // The blacklisted line is said first. Once the later line from 100003 shows, the
            // earlier one has had its chance to arrive, so its absence means it was dropped.
            Assert.True(s.WaitFor(() => s.Screen().Contains("Guild meeting now!")));
            Assert.DoesNotContain("Buy gold cheap", s.Screen());

            s.Run("call ChatUI.ShowBlacklist");
            Assert.True(s.WaitForScreen("BlacklistUI"));
            // Removing asks for confirmation, which action 0 accepts.
            s.Run("call BlacklistUI.RemoveBlacklist BlacklistRow#0");
            Assert.True(s.WaitForScreen("MessageActionUI"));
            s.Run("call MessageActionUI.OnAction 0");
            Assert.True(s.WaitFor(() => s.Screen().Contains("text currentCount: \"0/20\"")));
            Assert.DoesNotContain("(100005)", s.Screen());
            Escape(s, "BlacklistUI");
            s.Server.Chat.Say("100005", "Sorry about that");
            // After the removal, lines from 100005 show again.
            Assert.True(s.WaitFor(() => s.Screen().Contains("Sorry about that")));
        }
    }

    [Fact]
    public void J46_BlacklistRefusesOneselfAndUnknownPlayers() {
        using (var s = GameSession.AtHome()) {
            s.Run("call HomeUI.ShowChat");
            Assert.True(s.WaitForScreen("ChatUI"));
            s.Run("call ChatUI.ShowBlacklist");
            Assert.True(s.WaitForScreen("BlacklistUI"));

            // Blacklisting one's own id is refused by the client with its own text.
            s.Run("set BlacklistUI.inputNewUser 100001");
            s.Run("call BlacklistUI.AddBlacklist");
            Assert.True(s.WaitForScreen("MessageUI"));
            Assert.Contains(TextData.getClientText((int)TextID.MyBlacklistErrText), s.Screen());
            s.Run("call MessageUI.Confirm");

            s.Run("set BlacklistUI.inputNewUser 999999");
            s.Run("call BlacklistUI.AddBlacklist");
            Assert.True(s.WaitForScreen("serverErrorUI"));
            Assert.Contains("This player does not exist (98)", s.Screen());
            // Neither attempt added an entry.
            Assert.Equal(0, s.Driver.Flow.ClientModel.CommunicationData.Blacklist.Count);
        }
    }

    // ---- J47 friends, teacher and student ----

    /// <summary>The tab's help (a plain screen of that prefab) opens and Escape closes it.</summary>
    static void SeeHelp(GameSession s, string prefab) {
        // The name is matched only by its start, so a suffix after the prefab name still passes.
        s.Open("call FriendsUI.ShowHelp", "UIController");
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UIController>(), c => c.name.StartsWith(prefab));
        s.Play("key Escape");
        // Escape must close the help before the next tab is used.
        s.WaitUntil(() => !s.Has("UIController"), "the help closes");
    }

    [Fact]
    public void J47_RequestsAreAcceptedIntoFriendsAndTeacherAndAFriendIsRemoved() {
        using (var s = GameSession.AtHome()) {
            s.Run("call HomeUI.ShowFriends");
            // The teacher tab allows one member and starts empty.
            Assert.True(s.WaitFor(() => s.Screen().Contains("text numMembers: \"0/1\"")));

            s.Run("set FriendsUI.toggleRequest on");
            Assert.True(s.WaitFor(() => s.Screen().Contains("text numRequests: \"2/30\"")));
            // The teacher's invitation, then the friend request.
            s.Run("call FriendsUI.AcceptRequest " + Cell<FriendRequestRow>(r => r.friendName.text == "Master"));
            // The count drops by one for each accepted request.
            Assert.True(s.WaitFor(() => s.Screen().Contains("text numRequests: \"1/30\"")));
            s.Run("call FriendsUI.AcceptRequest " + Cell<FriendRequestRow>(r => r.friendName.text == "Pupil"));
            Assert.True(s.WaitFor(() => s.Screen().Contains("text numRequests: \"0/30\"")));

            s.Run("set FriendsUI.toggleMaster on");
            Assert.True(s.WaitFor(() => s.Screen().Contains("text numMembers: \"1/1\"")));
            Assert.Contains("text friendName: \"Master\"", s.Screen());
            // On the server, account 100004 now lists 100001 among its students.
            Assert.Contains("\"100001\"", Account(s, "100004")["PROP_COMMUNICATION"]["_STUDENTS"].ToJsonString());
            SeeHelp(s, "StudentHelpUI");

            s.Run("set FriendsUI.toggleFriend on");
            // Two friends: 100003 from before and 100005 from the accepted request.
            Assert.True(s.WaitFor(() => s.Screen().Contains("text numMembers: \"2/30\"")));
            Assert.Contains("text friendName: \"Pupil\"", s.Screen());
            SeeHelp(s, "FriendHelpUI");

            s.Run("call FriendsUI.DeleteFriend " + Cell<FriendRow>(r => r.friendName.text == "GuildLord"));
            Assert.True(s.WaitForScreen("MessageActionUI"));
            s.Run("call MessageActionUI.OnAction 0");
            Assert.True(s.WaitFor(() => s.Screen().Contains("text numMembers: \"1/30\"")));
            Assert.DoesNotContain("GuildLord", s.Screen());
            // Deletion reaches both sides, so 100003's friends no longer hold 100001. The ?. copes
            // with a missing friends object.
            Assert.Null(Account(s, "100003")["PROP_COMMUNICATION"]["_FRIENDS"]?["100001"]);
        }
    }

    [Fact]
    public void J47_InvitingChecksTheIdAndTheServerRefusesAFriendTwice() {
        using (var s = GameSession.AtHome()) {
            s.Run("call HomeUI.ShowFriends");
            Assert.True(s.WaitForScreen("FriendsUI"));
            s.Run("set FriendsUI.toggleFriend on");
            Assert.True(s.WaitFor(() => s.Screen().Contains("text friendName: \"GuildLord\"")));
            s.Run("call FriendsUI.AddFriend");
            Assert.True(s.WaitForScreen("AddNewChatPrivateUI"));

            // Inviting one's own id is refused by the client with text 104.
            s.Run("set AddNewChatPrivateUI.inputUserId 100001");
            s.Run("call AddNewChatPrivateUI.Confirm");
            Assert.True(s.WaitForScreen("MessageUI"));
            Assert.Contains(TextData.getClientText(104), s.Screen());
            s.Run("call MessageUI.Confirm");

            s.Run("set AddNewChatPrivateUI.inputUserId 100003");
            s.Run("call AddNewChatPrivateUI.Confirm");
            Assert.True(s.WaitForScreen("serverErrorUI"));
            // 100003 is already a friend, so the server refuses with code 192.
            Assert.Contains("You are already friends (192)", s.Screen());
            s.Run("call MessageUI.Confirm");

            s.Run("set AddNewChatPrivateUI.inputUserId 100004");
            s.Run("call AddNewChatPrivateUI.Confirm");
            Assert.True(s.WaitFor(() => !s.Has("AddNewChatPrivateUI")));
            // A valid invitation closes the dialog and lands as a request on account 100004 on the
            // server.
            Assert.NotNull(Account(s, "100004")["PROP_COMMUNICATION"]["_REQUESTS"]["100001"]);

            // The rules the rows and the teacher/student actions rest on (glory titles from the loaded table).
            Assert.Equal(1, DataHelper.GloryLevel(999));
            // 999 is just under the 1000 that reaches glory level 2, and 9000 reaches level 10.
            Assert.Equal(2, DataHelper.GloryLevel(1000));
            Assert.Equal(10, DataHelper.GloryLevel(9000));
            // 7 counts only as a student and 8 only as a teacher.
            Assert.True(DataHelper.IsStudent(7) && !DataHelper.IsTeacher(7));
            Assert.True(DataHelper.IsTeacher(8) && !DataHelper.IsStudent(8));
        }
    }

    [Fact]
    public void J47_ATeachersGiftGoesToTheStudentOnceADay() {
        using (var s = new GameSession()) {
            // This account is the teacher of 100005, whose row offers the gift.
            s.LogIn("master", "master123");
            s.Run("call HomeUI.ShowFriends");
            Assert.True(s.WaitFor(() => s.Screen().Contains("text friendName: \"Pupil\"")));
            Assert.Contains("text cashBenefit: \"0\"", s.Screen());

            s.Run("call FriendsUI.SendGift FriendRowCash#0");
            // Gift type 0 is 1,000 gold, confirmed through the question with action 0.
            s.Run("call FriendsUI.SendGiftType 0");
            Assert.True(s.WaitForScreen("MessageActionUI"));
            Assert.Contains("Send 1,000 Gold to Pupil?", s.Screen());
            s.Run("call MessageActionUI.OnAction 0");
            Assert.True(s.WaitFor(() => s.Screen().Contains("text cashBenefit: \"1,000\"")));
            // Both sides move by 1,000: from 50000 to 49000 here, and from 50000 to 51000 on the
            // student's account.
            Assert.Equal(49000, s.Driver.Flow.ClientModel.GameModel.Gold);
            Assert.Equal(51000, (long)Account(s, "100005")["PROP_GAME"]["PROP_GOLD"]);

            s.Run("call FriendsUI.SendGift FriendRowCash#0");
            // A second gift on the same day, of type 1, is refused with code 199. Food stays at
            // 50000, so nothing was taken.
            s.Run("call FriendsUI.SendGiftType 1");
            s.Run("call MessageActionUI.OnAction 0");
            Assert.True(s.WaitForScreen("serverErrorUI"));
            Assert.Contains("You already sent this student a gift today (199)", s.Screen());
            Assert.Equal(50000, s.Driver.Flow.ClientModel.GameModel.Food);
        }
    }

    // ---- J48 broadcast ticker ----

    [Fact]
    public void J48_TheTickerRunsTheServersNoticesAndThenHides() {
        using (var s = GameSession.AtHome()) {
            Assert.True(s.WaitFor(() => s.Screen().Contains("text messageRunner: \"Welcome to the local test server.\"")));
            // The ticker hides by itself once its notices have run; 20 seconds is the limit
            // allowed.
            Assert.True(s.WaitFor(() => !s.Has("BroadcastMessageUI"), 20f));

            // Notify pushes a new notice, which shows the ticker again.
            s.Server.Chat.Notify("Castle siege at 20:00", TopBarNotificationData.COLOR_RED, 2);
            Assert.True(s.WaitFor(() => s.Screen().Contains("text messageRunner: \"Castle siege at 20:00\"")));
            Assert.True(s.WaitFor(() => !s.Has("BroadcastMessageUI"), 20f));
        }
    }

    // ---- helpers ----

    /// <summary>Escape closes the dialog on top; it takes the key only once the request before it has fully settled.</summary>
    static void Escape(GameSession s, string dialog) {
        // Each poll presses Escape again and succeeds once the dialog is gone.
        Assert.True(s.WaitFor(() => {
            s.Run("key Escape");
            return !s.Has(dialog);
        }));
    }

    static JsonObject Account(GameSession s, string userId) {
        // Looks up the account in the server's world under the world's lock and returns its role
        // JSON.
        lock (s.Server.World.Lock) {
            return s.Server.World.FindUserId(userId).Role;
        }
    }

    static List<JsonObject> Mails(GameSession s, string userId, string part) {
        // Lists the entries of one of the account's mailboxes, such as PROP_MSG, in stored order.
        // Callers take Last as the newest.
        return Account(s, userId)[part]["_INBOX"].AsObject().Select(p => p.Value.AsObject()).ToList();
    }
}
