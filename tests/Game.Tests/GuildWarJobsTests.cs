/*
 * Plays guild and war-mode jobs end to end through a live GameSession. Each test opens a screen,
 * sends the commands a player would, waits for the rendered screen text or a model value to
 * change, and then checks the model. The wait helpers (WaitForText, WaitForScreen, WaitFor) poll
 * until a condition holds, so each command's result is awaited before the next command or
 * assertion. Model and Cell are called unqualified through the static import of GameSession, and
 * MyGuild and RowOf add shortcuts for the guild model and for one member row's screen text. All
 * tests share the "Engine" collection, so xUnit runs them one after another rather than in
 * parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// Jobs J49-J58 (guild, guild war, Thanh Dam war, arena, Co Loa war), each driven from Home as the player
/// does it: the screen's own methods through `call`, typing through `set`. The guild jobs play the state's
/// guild leader (lord, president of the guild Lac Viet); guild list and creation play demo, who is in no guild
/// (J53's new guild: warchief).
/// </summary>
[Collection("Engine")]
public class GuildWarJobsTests {
    /// <summary>
    /// Logs in to the guild leader's account instead of using the AtHome setup. The caller owns the
    /// returned session and disposes it through using.
    /// </summary>
    static GameSession AsLord() {
        var session = new GameSession();
        session.LogIn("lord", "lord123");
        return session;
    }

    static GuildModel MyGuild(GameSession s) {
        // Used inside WaitFor predicates, so the guild model is fetched again on every poll.
        return s.Driver.Flow.GuildData;
    }

    // ---- J49 guild list, join, create ----

    [Fact]
    public void J49_TheGuildListIsJoinedAndLeftAndANewGuildIsFoundedForItsPrice() {
        using (var s = GameSession.AtHome()) {
            s.Run("call HomeUI.ShowGuild");
            s.WaitForText("《Van Lang》");
            Assert.Contains("《Lac Viet》", s.Screen());

            // A join request to the second guild, then taken back.
            s.Run("call GuildListUI.JoinGuild GuildRow#1");
            s.WaitForText("Waiting for approval");
            Assert.True(Model(s).CommunicationData.IsSentRequest(2));
            s.Run("call GuildListUI.JoinGuild GuildRow#1");
            Assert.True(s.WaitFor(() => !Model(s).CommunicationData.IsSentRequest(2)));
            Assert.DoesNotContain("Waiting for approval", s.Screen());

            // A new guild: the name is checked before anything is sent.
            s.Run("call GuildListUI.CreateNew");
            Assert.True(s.WaitForScreen("CreateGuildUI"));
            // The fee of 100 cash is read from the screen before paying, and it takes the starting
            // 1000 down to the 900 checked after creation.
            Assert.Contains("text cost: \"100\"", s.Screen());
            // A two-letter name is refused on the client with text 126, and that message must be
            // confirmed before the next attempt.
            s.Run("set CreateGuildUI.inputName ab");
            s.Run("call CreateGuildUI.Create");
            s.WaitForText(TextData.getClientText(126));
            s.Run("call MessageUI.Confirm");

            s.Run("set CreateGuildUI.inputName \"Hong Bang\"");
            s.Run("call CreateGuildUI.Create");
            s.WaitForText("《Hong Bang》");
            Assert.Contains("Leader: DemoLord", s.Screen());
            Assert.Equal(900, Model(s).GameModel.Cash);
            // A guild id of 3 shows that the player is now a member of the new guild; elsewhere in
            // these tests, 0 stands for no guild.
            Assert.Equal(3, Model(s).CommunicationData.GuildId);
        }
    }

    [Fact]
    public void J49_AGuildNameTakenOrTooShortIsRefused() {
        using (var s = GameSession.AtHome()) {
            s.Run("call HomeUI.ShowGuild");
            s.WaitForText("《Lac Viet》");
            s.Run("call GuildListUI.CreateNew");
            Assert.True(s.WaitForScreen("CreateGuildUI"));

            // An empty name draws client text 125, which is a different refusal from the too-short
            // case in the previous test.
            s.Run("set CreateGuildUI.inputName \"\"");
            s.Run("call CreateGuildUI.Create");
            s.WaitForText(TextData.getClientText(125));
            s.Run("call MessageUI.Confirm");

            // The server refuses a name another guild has; nothing is paid.
            s.Run("set CreateGuildUI.inputName \"Lac Viet\"");
            s.Run("call CreateGuildUI.Create");
            Assert.True(s.WaitForScreen("serverErrorUI"));
            Assert.Contains("This guild name is already taken", s.Screen());
            // The creation screen stays open after the server error, and the unchanged cash of
            // 1000 and guild id of 0 show that the refusal cost nothing.
            Assert.True(s.Has("CreateGuildUI"));
            Assert.Equal(1000, Model(s).GameModel.Cash);
            Assert.Equal(0, Model(s).CommunicationData.GuildId);
        }
    }

    // ---- J50 guild home ----

    [Fact]
    public void J50_TheLeaderPromotesApprovesAnnouncesReadsTheLogAndLeaves() {
        using (var s = AsLord()) {
            s.Run("call HomeUI.ShowGuild");
            s.WaitForText("Gather at the capital.");
            Assert.Contains("Leader: GuildLord", s.Screen());
            Assert.Contains("Members: 3/30", s.Screen());

            // Members: Ly Bi becomes a deputy.
            s.Run("call GuildUI.ShowMembers");
            s.WaitForText("Ly Bi");
            // EditMemberFunc opens the role choice for row index 2, and SetMemberFunc 2 picks the
            // role that the row then shows as Deputy. The checks wait for both the model and the
            // rendered row to update.
            s.Run("call GuildMemberListUI.EditMemberFunc GuildMemberRow#2");
            s.Run("call GuildMemberListUI.SetMemberFunc 2");
            Assert.True(s.WaitFor(() => MyGuild(s).GetFuncOfMember("200002") == 2));
            Assert.True(s.WaitFor(() => RowOf(s.Screen(), "Ly Bi").Contains("Deputy")));
            s.Run("key Escape");

            // Requests: one approved, one rejected.
            s.Run("call GuildUI.ViewJoinRequests");
            s.WaitForText("Mai Hac De");
            // Cell finds each request row by its name text instead of a fixed index, so approval
            // and rejection reach the intended requests whatever order the list shows. StartsWith
            // allows for anything rendered after the name.
            s.Run("call GuildApproveRequestsUI.ApproveRequest " + Cell<GuildRequestRow>(r => r.memberName.text.StartsWith("Mai Hac De")));
            Assert.True(s.WaitFor(() => MyGuild(s).GetMember("200003") != null));
            s.Run("call GuildApproveRequestsUI.RejectRequest " + Cell<GuildRequestRow>(r => r.memberName.text.StartsWith("Phung Hung")));
            // The counter showing 0 inside its colour markup is the signal that the rejection has
            // been processed, and only then is the member lookup checked.
            s.WaitForText("<color=#00ff00>0</color>/50");
            Assert.Null(MyGuild(s).GetMember("200004"));
            s.Run("key Escape");

            // The announcement: empty text is refused by the dialog itself.
            s.Run("call GuildUI.EditAnnouncement");
            Assert.True(s.WaitForScreen("GuildEditAnnouncementUI"));
            // Empty announcement text is stopped by the dialog itself, with client text 134,
            // before anything is sent.
            s.Run("set InputWSAWrapper.input \"\"");
            s.Run("call GuildEditAnnouncementUI.Send");
            s.WaitForText(TextData.getClientText(134));
            s.Run("call MessageUI.Confirm");
            s.Run("set InputWSAWrapper.input \"War at dawn\"");
            s.Run("call GuildEditAnnouncementUI.Send");
            s.WaitForText("text guildAnnouncement: \"War at dawn\"");
            // The member count rose from 3 to 4 because of the approval made earlier in this test.
            Assert.Contains("Members: 4/30", s.Screen());

            s.Run("call GuildUI.ShowLogs");
            s.WaitForText("Mai Hac De joined the guild");
            Assert.Contains("GuildLord founded the guild", s.Screen());
            s.Run("key Escape");

            // Leaving: the guild list comes back.
            s.Run("call GuildUI.ExitGuild");
            Assert.True(s.WaitForScreen("MessageActionUI"));
            // Action 0 confirms leaving. The guild list's "Join" label and a guild id of 0 show
            // that the membership is gone.
            s.Run("call MessageActionUI.OnAction 0");
            s.WaitForText("text joinStatus: \"Join\"");
            Assert.Equal(0, Model(s).CommunicationData.GuildId);
        }
    }

    // ---- J52 activity hub ----

    [Fact]
    public void J52_TheActivityHubOpensEachWarModeItsServerLevelAllows() {
        using (var s = AsLord()) {
            s.Run("call HomeUI.ShowActivity");
            Assert.True(s.WaitForScreen("ActivityUI"));

            s.Run("call ActivityUI.ThanhDamWar");
            s.WaitForText("text numMembers: \"12\"");
            Assert.Contains("text actionName: \"Register\"", s.Screen());
            // Each mode screen is closed with Escape, and its absence is awaited before the next
            // button, so each check reads only the screen just opened.
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("ThanhDamWarUI")));

            s.Run("call ActivityUI.ColoaWar");
            s.WaitForText("text guildName: \"《Lac Viet》\"");
            Assert.True(s.Has("ColoaWarRegisterUI"));
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("ColoaWarRegisterUI")));

            s.Run("call ActivityUI.Arena");
            Assert.True(s.WaitForScreen("ArenaUI"));
        }
    }

    [Fact]
    public void J52_AWarModeTheServerLocksShowsTheLockMessage() {
        // The demo account gets client text 158 for both guild war and the Thanh Dam war, and
        // neither of their screens opens.
        using (var s = GameSession.AtHome()) {
            s.Run("call HomeUI.ShowActivity");
            Assert.True(s.WaitForScreen("ActivityUI"));
            s.Run("call ActivityUI.GuildWar");
            s.WaitForText(TextData.getClientText(158));
            Assert.False(s.Has("GuildWarRoomUI"));
            s.Run("call MessageUI.Confirm");
            s.Run("call ActivityUI.ThanhDamWar");
            s.WaitForText(TextData.getClientText(158));
            Assert.False(s.Has("ThanhDamWarUI"));
        }
    }

    // ---- J53 guild war rooms ----

    [Fact]
    public void J53_TheLeaderAcceptsAnOpenRoomAndCannotOpenASecond() {
        using (var s = AsLord()) {
            // The guild's data is at hand once its screen has been opened.
            s.Run("call HomeUI.ShowGuild");
            s.WaitForText("Gather at the capital.");
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("GuildSceneUI")));

            s.Run("call HomeUI.ShowActivity");
            Assert.True(s.WaitForScreen("ActivityUI"));
            s.Run("call ActivityUI.GuildWar");
            s.WaitForText("text buttonText: \"Accept guild war\"");
            Assert.Contains("text guildName: \"Van Lang\"", s.Screen());

            // Cell 0 of the idle rooms holds the other guild's open room. Accepting it shows both
            // guilds on a request screen before Register is pressed.
            s.Run("call GuildWarRoomUI.ActionRoom GuildWarRoomIdleCell#0");
            Assert.True(s.WaitForScreen("AcceptGuildWarRequestUI"));
            // The guild power is shown with a thousands separator, so the check matches "2,200"
            // and not "2200".
            Assert.Contains("text myGuildPower: \"2,200\"", s.Screen());
            Assert.Contains("text enemyGuildName: \"Van Lang\"", s.Screen());
            s.Run("call AcceptGuildWarRequestUI.Register");
            s.WaitForText("text clientName: \"Lac Viet\"");
            Assert.Contains("text hostName: \"Van Lang\"", s.Screen());
            // A room id of 1 records that the guild now sits in the accepted room, which is why
            // the next Register is refused.
            Assert.Equal(1, Model(s).BattleData.LMC_RoomId);

            // A guild already in a room opens no other: the server refuses.
            s.Run("call GuildWarRoomUI.Register");
            Assert.True(s.WaitForScreen("RegisterGuildWarUI"));
            s.Run("call RegisterGuildWarUI.Register");
            Assert.True(s.WaitForScreen("serverErrorUI"));
            Assert.Contains("Your guild already has a room", s.Screen());
        }
    }

    [Fact]
    public void J53_ANewGuildOpensARoomAndItsLeaderKeepsAGuildWarForce() {
        using (var s = new GameSession()) {
            // This account starts with no guild, so the guild it founds also starts without a war
            // room.
            s.LogIn("warchief", "warchief123");
            s.Run("call HomeUI.ShowGuild");
            s.WaitForText("《Lac Viet》");
            s.Run("call GuildListUI.CreateNew");
            Assert.True(s.WaitForScreen("CreateGuildUI"));
            s.Run("set CreateGuildUI.inputName \"Au Lac\"");
            s.Run("call CreateGuildUI.Create");
            s.WaitForText("《Au Lac》");
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("GuildSceneUI")));

            // The guild has no room: it opens one, which the list shows with its cancel button.
            s.Run("call HomeUI.ShowActivity");
            Assert.True(s.WaitForScreen("ActivityUI"));
            s.Run("call ActivityUI.GuildWar");
            s.WaitForText("text guildName: \"Au Lac\"");
            s.Run("call GuildWarRoomUI.Register");
            Assert.True(s.WaitForScreen("RegisterGuildWarUI"));
            s.Run("call RegisterGuildWarUI.Register");
            // The room list now shows the cancel label for this guild's room, which is the sign
            // that the new room was created; the registration dialog has also closed.
            s.WaitForText("text buttonText: \"" + TextData.getClientText(TextID.GUILDWAR_ROOM_CANCEL) + "\"");
            Assert.False(s.Has("RegisterGuildWarUI"));

            // The force: camps 1 and 2 get the two heroes; camp 3 is locked.
            s.Run("call GuildWarRoomUI.ShowGuildWarForce");
            Assert.True(s.WaitForScreen("SetupGuildWarUI"));
            // FightingBase indexes count from zero, so #2 is camp 3. Its locked message must be
            // dismissed before the other camps can be set up.
            s.Run("call FightingMap.SetupBase FightingBase#2");
            s.WaitForText(TextData.getClientText(373));
            s.Run("call MessageActionUI.Cancel");
            // Each camp gets hero cell camp + 1 and the first soldier. Every sub-screen's closing
            // is awaited so that the next command goes to the screen underneath it.
            foreach (int camp in new[] { 0, 1 }) {
                s.Run("call FightingMap.SetupBase FightingBase#" + camp);
                Assert.True(s.WaitForScreen("SetupFightingBaseUI"));
                // Cell 0 of the hero picker is the "remove" slot; cell 1 the first hero, cell 2 the second.
                s.Run("call SetupFightingBaseUI.SelectHeroCell HeroSelectCell#" + (camp + 1));
                s.Run("call FightingBasePageUI.ShowSelectSoldier");
                Assert.True(s.WaitForScreen("FightingSelectSoldierUI"));
                s.Run("call FightingSelectSoldierUI.SelectSoldier FightingSelectSoldierCell#0");
                Assert.True(s.WaitFor(() => !s.Has("FightingSelectSoldierUI")));
                s.Run("call SetupFightingBaseUI.Confirm");
                Assert.True(s.WaitFor(() => !s.Has("SetupFightingBaseUI")));
            }
            s.WaitForText("text numHeroes: \"2/2\"");
            s.Run("call SetupGuildWarUI.Confirm");
            Assert.True(s.WaitFor(() => !s.Has("SetupGuildWarUI")));

            s.Run("call GuildWarRoomUI.ShowGuildWarForce");
            s.WaitForText("text numHeroes: \"2/2\"");
            // Reopening the force shows that it was kept. Troops 0 and 1 hold hero ids 1 and 2,
            // matching the hero cells picked in the loop.
            Assert.Equal(new[] { 1, 2 }, new[] { 0, 1 }.Select(i => Model(s).BattleData.GuildWarForce.GetTroop(i).HeroId));

            // The titles' help opens and closes.
            s.Run("key Escape");
            Assert.True(s.WaitFor(() => !s.Has("SetupGuildWarUI")));
            // Open pairs a command with the screen it must bring up. Escape then closes only the
            // help, and the title screen stays open.
            s.Open("call GuildWarRoomUI.ShowSetupTitle", "GuildWarAssignTitleUI");
            s.Open("call GuildWarAssignTitleUI.ShowHelp", "UIController");
            s.Play("key Escape");
            s.WaitUntil(() => !s.Has("UIController") && s.Has("GuildWarAssignTitleUI"), "the help closes");
        }
    }

    // ---- J55 Thanh Dam war ----

    [Fact]
    public void J55_RegisteringWithoutAWarForceAsksForTheForceFirst() {
        using (var s = AsLord()) {
            s.Run("call HomeUI.ShowActivity");
            Assert.True(s.WaitForScreen("ActivityUI"));
            s.Run("call ActivityUI.ThanhDamWar");
            Assert.True(s.WaitForScreen("ThanhDamWarUI"));
            s.Run("call ThanhDamWarUI.ShowRegister");
            // Without a Thanh Dam war force, registering shows client text 163, and the room
            // registration screen never opens.
            s.WaitForText(TextData.getClientText(163));
            Assert.False(s.Has("TDCRegisterRoomUI"));
        }
    }

    /// <summary>The screen lines of one list row: from the line naming it up to the next row's name.</summary>
    static string RowOf(string screen, string name) {
        // For example, with member rows X then Y, the span starts at X's memberName line and stops
        // just before Y's. For the last row it runs to the end of the screen.
        int start = screen.IndexOf("text memberName: \"" + name);
        // A missing name gives an empty string, so a caller's Contains check fails instead of
        // throwing.
        if (start < 0) return string.Empty;
        // Searching from start + 1 skips this row's own marker, so the next row's marker is found.
        int end = screen.IndexOf("text memberName:", start + 1);
        return end < 0 ? screen.Substring(start) : screen.Substring(start, end - start);
    }

    // ---- J51 donate, research, shop ----

    [Fact]
    public void J51_DonationsResearchAndTheGuildShopSpendWhatTheTablesSay() {
        using (var s = AsLord()) {
            s.Run("call HomeUI.ShowGuild");
            s.WaitForText("Gather at the capital.");

            // Donations: 10,000 gold for 10 points, then 10 gems for 20 (asked to confirm).
            s.Run("call GuildUI.ShowContribute");
            s.WaitForText("Guild points: 50");
            // Points go 50 → 60 → 80, and gold ends at 40,000 after the first donation. Cash goes
            // 1000 → 990 after the confirmed second donation, and today's points total 10 + 20 =
            // 30.
            s.Run("call GuildDonateUI.Donate LMDonateItem#0");
            s.WaitForText("Guild points: 60");
            Assert.Equal(40000, Model(s).GameModel.Gold);
            s.Run("call GuildDonateUI.Donate LMDonateItem#1");
            Assert.True(s.WaitForScreen("ConfirmCash2UI"));
            s.Run("call ConfirmCash2UI.Confirm");
            s.WaitForText("Guild points: 80");
            Assert.Contains("Today's points: 30", s.Screen());
            Assert.Equal(990, Model(s).GameModel.Cash);
            s.Run("key Escape");

            // Research: points go into research 2, then research 3 (a press and a release of each row's button).
            s.Run("call GuildUI.ShowResearch");
            s.WaitForText("Guild research 2");
            foreach (int row in new[] { 1, 2 }) {
                // Row r feeds research r + 1. The wait makes sure that research has gained
                // experience before the next row is used.
                s.Run("call FastUseExpItemsUI#" + row + ".UseStart null");
                s.Run("call FastUseExpItemsUI#" + row + ".UseEnd");
                Assert.True(s.WaitFor(() => MyGuild(s).GetResearchExp(row + 1) > 0));
            }
            // The amount spent is read back rather than fixed. Every point put into research
            // leaves the guild's points and adds the same number to its coins, which stood at 40
            // before research.
            int spent = MyGuild(s).GetResearchExp(2) + MyGuild(s).GetResearchExp(3);
            Assert.True(s.WaitFor(() => Model(s).CommunicationData.GuildPoints.Points == 80 - spent));
            Assert.Equal(40 + spent, Model(s).CommunicationData.GuildPoints.Coins);
            s.Run("key Escape");

            // The shop: two of the first supply (10 coins each), one of the second (20).
            int coins = Model(s).CommunicationData.GuildPoints.Coins;
            s.Run("call GuildUI.ShowGuildShop");
            s.WaitForText("text coins: \"" + coins + "\"");
            Assert.Contains("Can buy: 5", s.Screen());
            s.Run("call LMShopUI.ShowBuyItem ArenaShopCell#0");
            Assert.True(s.WaitForScreen("BuyShopItemUI"));
            // The quantity starts at 1, so one Increase buys 2 of the first supply at 10 coins
            // each. Together with 20 coins for one of the second supply, the coins fall by 40.
            s.Run("call BuyShopItemUI.Increase");
            s.Run("call BuyShopItemUI.ConfirmBuy");
            Assert.True(s.WaitFor(() => Model(s).CommunicationData.GetDailyBoughtLMItem(1) == 2));
            Assert.True(s.WaitFor(() => !s.Has("BuyShopItemUI")));
            s.Run("call LMShopUI.ShowBuyItem ArenaShopCell#1");
            Assert.True(s.WaitForScreen("BuyShopItemUI"));
            s.Run("call BuyShopItemUI.ConfirmBuy");
            Assert.True(s.WaitFor(() => Model(s).CommunicationData.GetDailyBoughtLMItem(2) == 1));
            Assert.Equal(coins - 40, Model(s).CommunicationData.GuildPoints.Coins);
            Assert.Equal(7, Model(s).Inventory.Items[1]);
            Assert.Equal(6, Model(s).Inventory.Items[2]);
            // The counter that showed 5 before buying now shows 3, two fewer after the two items
            // bought from the first supply.
            s.WaitForText("Can buy: 3");
        }
    }
}
