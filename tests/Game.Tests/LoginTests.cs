/*
 * Drives the login, sign-up, play-now and role-creation screens with GameSession commands, then
 * checks the screens, the client model and the server's world. Each test begins on the login
 * screen and fills the input fields with "set" commands. It then calls the screen's action and
 * waits for Home, a message dialog or a server error dialog. Errors that the server returns are
 * shown with their ErrorMsg code. Checks the client makes itself are shown with client text table
 * entries and send no login request. Dismissing the dialogs is checked to bring back a usable
 * login or role screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Log in, register, play now and create a role, against the server stand-in, up to Home.</summary>
[Collection("Engine")]
public class LoginTests {
    /// <summary>
    /// The login screen counts as usable only once the loading cover is gone, because the cover
    /// stays over the screen while a request is pending.
    /// </summary>
    static bool AtLogin(GameSession session) {
        return session.Has("LoginUI") && !session.Has("loadingUI");
    }

    [Fact]
    public void J04_LogInWithAnAccountReachesHomeWithTheRoleFromTheServer() {
        // AtHome gives a session that has already logged in and reached Home.
        using (var session = GameSession.AtHome()) {
            string screen = session.Run("screen");
            // The role's name and user id, and its resources as the server's state gives them.
            Assert.Contains("text playerName: \"DemoLord\\n(100001)\"", screen);
            // Amounts are shown with thousands separators, which is why the text differs from the
            // model's numbers.
            Assert.Contains("text cash: \"1,000\"", screen);
            Assert.Contains("text gold: \"50,000\"", screen);
            Assert.Contains("text food: \"50,000\"", screen);
            Assert.Contains("text turn: \"300\"", screen);
            // The model check confirms that the text comes from the role the server returned, and
            // not from a default.
            Assert.Equal("DemoLord", GameFlow.Instance.ClientModel.IndexModel.RoleId);
            Assert.Equal(1000, GameFlow.Instance.ClientModel.GameModel.Cash);
        }
    }

    [Fact]
    public void J04_AWrongPasswordShowsTheServersErrorAndTheLoginScreenComesBack() {
        using (var session = new GameSession()) {
            // SignIn switches the login screen to its sign-in fields, which must come before the
            // account and password are set.
            session.Run("call LoginUI.SignIn");
            session.Run("set LoginUI.loginAcc demo");
            session.Run("set LoginUI.loginPass wrong");
            session.Run("call LoginUI.Login");
            // Errors from the server open serverErrorUI, which the tests tell apart from
            // MessageUI, used for the client's own checks.
            Assert.True(session.WaitForScreen("serverErrorUI"));
            Assert.Contains("text textMessage: \"Wrong password (" + ErrorMsg.WRONG_PASSWORD + ")\"", session.Run("screen"));

            // Closing the error leaves the login screen usable, without the loading cover.
            session.Run("call MessageUI.Confirm");
            // After the error, the login screen must come back without the loading cover.
            Assert.True(session.WaitFor(() => AtLogin(session) && !session.Has("serverErrorUI")));
            // The empty session value shows that the failed login left no session behind.
            Assert.True(string.IsNullOrEmpty(GameFlow.Instance.NetSession.Value));

            // An account the server does not know is refused the same way.
            session.Run("call LoginUI.SignIn");
            session.Run("set LoginUI.loginAcc nobody");
            session.Run("set LoginUI.loginPass secret");
            session.Run("call LoginUI.Login");
            Assert.True(session.WaitForScreen("serverErrorUI"));
            Assert.Contains("Account does not exist (" + ErrorMsg.LOAD_ACCOUNT_FAIL + ")", session.Run("screen"));
        }
    }

    [Fact]
    public void J04_J05_EmptyOrMismatchedFieldsShowTheClientsOwnMessagesWithoutARequest() {
        using (var session = new GameSession()) {
            var requests = new System.Collections.Generic.List<string>();
            // Every request the server receives is logged; the list is locked both when a line is
            // added and when it is checked, so the two never overlap.
            session.Server.Log = line => { lock (requests) requests.Add(line); };

            session.Run("call LoginUI.SignIn");
            // The account name is left empty, so text 149 appears before any request is sent.
            session.Run("set LoginUI.loginPass secret");
            session.Run("call LoginUI.Login");
            Assert.True(session.WaitForScreen("MessageUI"));
            Assert.Contains("text textMessage: \"" + TextData.getClientText(149) + "\"", session.Run("screen"));
            session.Run("call MessageUI.Confirm");
            Assert.True(session.WaitFor(() => !session.Has("MessageUI")));

            session.Run("set LoginUI.loginAcc demo");
            // An empty password is set as two quotes, and it triggers text 150.
            session.Run("set LoginUI.loginPass \"\"");
            session.Run("call LoginUI.Login");
            Assert.True(session.WaitForScreen("MessageUI"));
            Assert.Contains("text textMessage: \"" + TextData.getClientText(150) + "\"", session.Run("screen"));
            session.Run("call MessageUI.Confirm");
            Assert.True(session.WaitFor(() => !session.Has("MessageUI")));

            session.Run("call LoginUI.SignUp");
            session.Run("set LoginUI.createAcc newbie");
            session.Run("set LoginUI.createPass one");
            // The two password fields differ, which the sign-up screen refuses with text 68.
            session.Run("set LoginUI.createPass2 two");
            session.Run("call LoginUI.CreateAccount");
            Assert.True(session.WaitForScreen("MessageUI"));
            Assert.Contains("text textMessage: \"" + TextData.getClientText(68) + "\"", session.Run("screen"));

            // None of the three cases above sent a login request.
            lock (requests) Assert.DoesNotContain(requests, l => l.Contains("LoginRequest"));
        }
    }

    [Fact]
    public void J04_J06_PlayNowAsAGuestCreatesARoleAndReachesHome() {
        using (var session = new GameSession()) {
            session.Run("call LoginUI.PlayNow");
            // Playing now takes the session through a guest login to role creation, which may take
            // up to 20 seconds.
            Assert.True(session.WaitForScreen("CreateRoleUI", 20f));
            string screen = session.Run("screen");
            // The screen shows the kingdom and leader fields; their values are not checked.
            Assert.Contains("text kingdomName: ", screen);
            Assert.Contains("text leaderName: ", screen);

            session.Run("set CreateRoleUI.inputRoleId Wanderer");
            session.Run("call CreateRoleUI.Confirm");
            // Confirming the role reaches Home, and the role screen closes.
            Assert.True(session.WaitFor(() => session.Has("HomeUI") && !session.Has("CreateRoleUI"), 20f));
            Assert.True(session.WaitFor(() => session.Run("screen").Contains("text playerName: \"Wanderer\\n(")));

            // The guest account is the device's: the server kept the role for it.
            var guest = session.Server.World.Accounts.Single(a => a.RoleName == "Wanderer");
            Assert.Null(guest.User);
            Assert.Equal(CaldaRenSettings.DeviceID, guest.Device);
            // The client's user id matches the id of the guest account the server created.
            Assert.Equal(guest.UserId, GameFlow.Instance.ClientModel.IndexModel.UserId);
        }
    }

    [Fact]
    public void J05_J06_RegisterANewAccountThenCreateARoleToHome() {
        using (var session = new GameSession()) {
            // An account name that exists already is refused by the server.
            session.Run("call LoginUI.SignUp");
            // The account name must match an existing server account, so the sign-up is refused.
            session.Run("set LoginUI.createAcc demo");
            session.Run("set LoginUI.createPass pw1");
            session.Run("set LoginUI.createPass2 pw1");
            session.Run("call LoginUI.CreateAccount");
            Assert.True(session.WaitForScreen("serverErrorUI"));
            Assert.Contains("Account already exists (" + ErrorMsg.ACCOUNT_ALREADY_EXIST + ")", session.Run("screen"));
            session.Run("call MessageUI.Confirm");
            Assert.True(session.WaitFor(() => AtLogin(session)));

            session.Run("call LoginUI.SignUp");
            session.Run("set LoginUI.createAcc newbie");
            session.Run("set LoginUI.createPass pw1");
            session.Run("set LoginUI.createPass2 pw1");
            session.Run("call LoginUI.CreateAccount");
            Assert.True(session.WaitForScreen("CreateRoleUI", 20f));
            // The new account is stored on the server with the password given at sign-up.
            Assert.Equal("pw1", session.Server.World.FindUser("newbie").Password);

            // A role name in use is refused by the server; the screen stays for another name.
            session.Run("set CreateRoleUI.inputRoleId DemoLord");
            session.Run("call CreateRoleUI.Confirm");
            Assert.True(session.WaitForScreen("serverErrorUI"));
            Assert.Contains("This name is already taken (" + ErrorMsg.USER_NAME_ALREADY_EXIST + ")", session.Run("screen"));
            session.Run("call MessageUI.Confirm");
            // After the error is dismissed, the role screen stays open for another name.
            Assert.True(session.WaitFor(() => !session.Has("serverErrorUI") && session.Has("CreateRoleUI")));

            // An empty name is the client's own check.
            session.Run("set CreateRoleUI.inputRoleId \"\"");
            session.Run("call CreateRoleUI.Confirm");
            Assert.True(session.WaitForScreen("MessageUI"));
            // An empty role name gives text 128, and no request is made.
            Assert.Contains("text textMessage: \"" + TextData.getClientText(128) + "\"", session.Run("screen"));
            session.Run("call MessageUI.Confirm");
            Assert.True(session.WaitFor(() => !session.Has("MessageUI")));

            session.Run("set CreateRoleUI.inputRoleId NewLord");
            session.Run("call CreateRoleUI.Confirm");
            Assert.True(session.WaitFor(() => session.Has("HomeUI") && !session.Has("CreateRoleUI"), 20f));
            Assert.True(session.WaitFor(() => session.Run("screen").Contains("text playerName: \"NewLord\\n(")));
            // The server records the new role name on the new account.
            Assert.Equal("NewLord", session.Server.World.FindUser("newbie").RoleName);
        }
    }

    [Fact]
    public void J07_ANewVersionOutIsOfferedOverTheRoleLoadedScreen() {
        using (var session = new GameSession()) {
            // The server world's release flag set here makes the login show the update offer over
            // the role-loaded screen.
            session.Server.World.NewVersionReleased = true;
            session.Run("call LoginUI.SignIn");
            session.Run("set LoginUI.loginAcc demo");
            session.Run("set LoginUI.loginPass demo123");
            session.Run("call LoginUI.Login");
            // Both screens have to be present together: the offer sits over the role-loaded screen
            // and does not replace it.
            Assert.True(session.WaitFor(() => session.Has("RoleLoadUI") && session.Has("MessageActionUI"), 20f), session.Run("screen"));
            Assert.Contains("text textMessage: \"" + TextData.getClientText(488) + "\"", session.Run("screen"));
            session.Run("call MessageActionUI.OnAction 0");
            // Action 0 of the offer opens the store link, which is recorded in
            // Application.OpenedUrls.
            Assert.Contains(CaldaRenSettings.StoreURL, UnityEngine.Application.OpenedUrls);
        }
    }

    [Fact]
    public void J07_TheRoleLoadedScreenShowsTheRoleAndSwitchesAccount() {
        using (var session = new GameSession()) {
            session.Run("call LoginUI.SignIn");
            session.Run("set LoginUI.loginAcc demo");
            session.Run("set LoginUI.loginPass demo123");
            session.Run("call LoginUI.Login");
            Assert.True(session.WaitForScreen("RoleLoadUI", 20f));
            // Before entering the game, the role-loaded screen shows the account's role name.
            Assert.Contains("text roleName: \"DemoLord\"", session.Run("screen"));

            // Back: logged out, the login screen again; another account plays its own role.
            session.Run("call RoleLoadUI.Back");
            Assert.True(session.WaitFor(() => AtLogin(session) && !session.Has("RoleLoadUI")));
            Assert.False(GameFlow.Instance.NetClient.Connected);
            // LogIn then plays a second account all the way to Home, and its own role and user id
            // are shown.
            session.LogIn("sysop", "sysop123");
            Assert.Contains("text playerName: \"SysLord\\n(100041)\"", session.Run("screen"));
        }
    }
}
