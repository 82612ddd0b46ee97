/*
 * Plays the start screen's pickers and the system menu's jobs end to end through a GameSession,
 * which holds the client and a server whose world the tests can read and change. Each test sends
 * text commands (call, set, key, screen, quit) and waits for named screens. It then checks the
 * client model, PlayerPrefs and the server's records. Every test builds its own session and
 * disposes it with using. The helpers cover the common steps: AtLogin tells when login is ready,
 * AtHome and GameSession.AtHome log in, OpenSystemMenu opens the menu, and SeeMessage reads a
 * popup and dismisses it.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>The start's pickers and start screen (J01-J03), the system menu's jobs (J61-J68), reconnect, update and exit (J69).</summary>
[Collection("Engine")]
public class SystemJobsTests {
    /// <summary>
    /// Both checks are needed, because LoginUI can already be listed while loadingUI still covers
    /// it.
    /// </summary>
    static bool AtLogin(GameSession session) {
        return session.Has("LoginUI") && !session.Has("loadingUI");
    }

    /// <summary>
    /// Logs the given account in on a new session. The caller owns the session and must dispose it,
    /// which the tests do with using.
    /// </summary>
    static GameSession AtHome(string account, string password) {
        var session = new GameSession();
        session.LogIn(account, password);
        return session;
    }

    /// <summary>
    /// Asserting here makes a test fail at the menu step itself when the menu does not open, rather
    /// than at some later and less clear check.
    /// </summary>
    static void OpenSystemMenu(GameSession session) {
        session.Run("call HomeUI.ShowSystem");
        Assert.True(session.WaitForScreen("SystemUI"));
    }

    /// <summary>Closes the message popup the screen shows after checking its text.</summary>
    static void SeeMessage(GameSession session, string screen, string message) {
        Assert.True(session.WaitForScreen(screen));
        Assert.Contains("text textMessage: \"" + message + "\"", session.Run("screen"));
        session.Run("call MessageUI.Confirm");
        // The wait keeps the next step from running while this popup is still listed, so a later
        // Has check for the same screen name sees the next popup and not this one.
        Assert.True(session.WaitFor(() => !session.Has(screen)));
    }

    [Fact]
    public void J01_J03_TheServerPickerListsTheConfiguredServersAndTheStartScreenShowsTheChoice() {
        using (var session = new GameSession()) {
            // Before any pick, the version line names the EN server.
            Assert.Contains("text versionNotify: \"1.0.0 - rev: 1 - Local server (EN)\"", session.Run("screen"));

            session.Run("call StartUI.ChangeServer");
            Assert.True(session.WaitForScreen("SelectServerUI"));
            // The picker fills its list after it opens, so the test waits for an entry's text
            // before reading the dump.
            Assert.True(session.WaitFor(() => session.Run("screen").Contains("Local server (VN)")));
            string picker = session.Run("screen");
            Assert.Contains("text serverName: \"Local server (VN)\"", picker);
            Assert.Contains("text serverName: \"Local server (EN)\"", picker);
            // Exactly two serverName lines means each configured server is listed once, with no
            // duplicates.
            Assert.Equal(2, picker.Split('\n').Count(l => l.Contains("text serverName")));

            // Escape on the picker asks whether to quit; No keeps the picker.
            session.Run("key Escape");
            Assert.True(session.WaitForScreen("MessageActionUI"));
            session.Run("call MessageActionUI.Cancel");
            Assert.True(session.WaitFor(() => !session.Has("MessageActionUI")));

            // SelectServerItem#0 is the first item, and the checks below show it is the VN server.
            // Picking it returns to login, rewrites the version line and saves the ConfigId's int
            // value under SelectedServer.
            session.Run("call SelectServerUI.SelectServer SelectServerItem#0");
            Assert.True(session.WaitFor(() => AtLogin(session) && !session.Has("SelectServerUI"), 20f));
            Assert.Contains("text versionNotify: \"1.0.0 - rev: 1 - Local server (VN)\"", session.Run("screen"));
            Assert.Equal((int)CaldaRenSettings.ConfigId.VN, PlayerPrefs.GetInt("SelectedServer"));
        }
    }

    [Fact]
    public void J02_ALanguageChangeReleasesTheScreensAndReadsThatLanguagesTables() {
        using (var session = new GameSession()) {
            // The English text is read before the change, so the same id's text can be compared
            // with it afterwards.
            string english = TextData.getClientText(149);
            // Single asserts there is exactly one login screen. Its reference is kept to prove
            // later that the screen was replaced.
            LoginUI before = Object.FindObjectsOfType<LoginUI>().Single();

            session.Run("call StartUI.ChangeLanguage");
            Assert.True(session.WaitForScreen("SelectLanguageUI"));
            // The list fills after the picker opens, so the test waits for an entry before reading
            // the dump.
            Assert.True(session.WaitFor(() => session.Run("screen").Contains("English")));
            Assert.Contains("text serverName: \"Tiếng Việt\"", session.Run("screen"));

            // LanguageItem#0 is the Vietnamese entry, as the saved SelectedLanguage value shows.
            session.Run("call SelectLanguageUI.SelectLanguage LanguageItem#0");
            Assert.True(session.WaitFor(() => AtLogin(session) && !session.Has("SelectLanguageUI"), 20f));
            Assert.Equal((int)CaldaRenSettings.UILanguage.VN, PlayerPrefs.GetInt("SelectedLanguage"));

            // The login screen is a new one, and the client's own message comes from the VN table.
            LoginUI after = Object.FindObjectsOfType<LoginUI>().Single();
            Assert.NotSame(before, after);
            Assert.NotEqual(english, TextData.getClientText(149));
            // Calling SignIn and then Login with no account typed shows the client's own message,
            // which must now come from the VN table.
            session.Run("call LoginUI.SignIn");
            session.Run("call LoginUI.Login");
            SeeMessage(session, "MessageUI", "Vui lòng nhập tài khoản.");
        }
    }

    [Fact]
    public void J61_TheSystemMenuLogsOutToTheLoginScreen() {
        // GameSession.AtHome starts at the home screen with a default account. The J69 tests show
        // that account is demo, playing DemoLord.
        using (var session = GameSession.AtHome()) {
            OpenSystemMenu(session);
            // Menu entry 0 is log out, as the waits below show.
            session.Run("call SystemUI.SelectMenu 0");
            Assert.True(session.WaitFor(() => AtLogin(session) && !session.Has("HomeUI") && !session.Has("SystemUI"), 20f));
            // Logging out both closes the game connection and clears the session value, so nothing
            // from the old login carries into the next one.
            Assert.False(GameFlow.Instance.NetClient.Connected);
            Assert.True(string.IsNullOrEmpty(GameFlow.Instance.NetSession.Value));

            // Another account logs in after it.
            session.LogIn("sysop", "sysop123");
            Assert.Contains("SysLord", session.Run("screen"));
        }
    }

    [Fact]
    public void J62_ChangePasswordOnAnAccountWithAnEmail() {
        using (var session = AtHome("sysop", "sysop123")) {
            OpenSystemMenu(session);
            // Menu entry 1 opens the password change for this account, which has an email.
            session.Run("call SystemUI.SelectMenu 1");
            Assert.True(session.WaitForScreen("ChangePasswordUI"));

            session.Run("set ChangePasswordUI.oldPass sysop123");
            session.Run("set ChangePasswordUI.newPass newpass");
            // newpast differs from newpass, so the mismatch is caught by the client. The popup is
            // MessageUI with a client text, not serverErrorUI.
            session.Run("set ChangePasswordUI.confirmPass newpast");
            session.Run("call ChangePasswordUI.Confirm");
            SeeMessage(session, "MessageUI", TextData.getClientText(68));

            // A wrong old password is the server's error.
            session.Run("set ChangePasswordUI.oldPass guess");
            // The confirmation is corrected here, so only the old password is wrong on this
            // attempt.
            session.Run("set ChangePasswordUI.confirmPass newpass");
            session.Run("call ChangePasswordUI.Confirm");
            // Server errors show as the server's text followed by the error code in parentheses.
            SeeMessage(session, "serverErrorUI", "Wrong password (" + ErrorMsg.WRONG_PASSWORD + ")");

            // With all three fields right, the change succeeds, the success message shows and the
            // dialog closes itself.
            session.Run("set ChangePasswordUI.oldPass sysop123");
            session.Run("call ChangePasswordUI.Confirm");
            SeeMessage(session, "MessageUI", TextData.getClientText(148));
            Assert.False(session.Has("ChangePasswordUI"));

            // The new password is the one that logs in now.
            session.Run("call SystemUI.SelectMenu 0");
            Assert.True(session.WaitFor(() => AtLogin(session) && !session.Has("HomeUI"), 20f));
            session.LogIn("sysop", "newpass");
            Assert.Contains("SysLord", session.Run("screen"));
        }
    }

    [Fact]
    public void J62_AnAccountWithoutAnEmailGetsTheMessageInstead() {
        // The default account has no email, so entry 1 shows a client message and never opens
        // ChangePasswordUI.
        using (var session = GameSession.AtHome()) {
            OpenSystemMenu(session);
            session.Run("call SystemUI.SelectMenu 1");
            SeeMessage(session, "MessageUI", TextData.getClientText(147));
            Assert.False(session.Has("ChangePasswordUI"));
        }
    }

    [Fact]
    public void J63_ResetAccountConfirmsTheCostAndStartsTheRoleAnew() {
        using (var session = AtHome("sysop", "sysop123")) {
            OpenSystemMenu(session);
            // Menu entry 3 opens the reset. Its cost field reads 50 for this account.
            session.Run("call SystemUI.SelectMenu 3");
            Assert.True(session.WaitForScreen("ResetAccountUI"));
            Assert.Contains("text costReset: \"50\"", session.Run("screen"));

            // The price is confirmed first; a confirmation text that is not the role's name is refused.
            session.Run("set ResetAccountUI.inputConfirm someone");
            session.Run("call ResetAccountUI.Confirm");
            Assert.True(session.WaitForScreen("ConfirmCash2UI"));
            Assert.Contains("50", session.Run("screen"));
            // The cash confirmation comes before the server checks the name, so the wrong name is
            // refused only after paying is confirmed.
            session.Run("call ConfirmCash2UI.Confirm");
            SeeMessage(session, "serverErrorUI", "Type your role name to confirm the reset (" + ErrorMsg.INVALID_REQUEST + ")");
            // The server's user still has its role, so the refused reset changed nothing.
            Assert.NotNull(session.Server.World.FindUser("sysop").Role);

            session.Run("set ResetAccountUI.inputConfirm SysLord");
            session.Run("call ResetAccountUI.Confirm");
            // The price dialog may or may not appear on this second try. The test waits up to 2
            // seconds and confirms it only if it shows.
            if (session.WaitForScreen("ConfirmCash2UI", 2f)) session.Run("call ConfirmCash2UI.Confirm");
            // A completed reset ends at the login screen.
            Assert.True(session.WaitFor(() => AtLogin(session) && !session.Has("HomeUI"), 20f));

            // The account has no role now: logging in leads to creating one.
            session.Run("call LoginUI.SignIn");
            session.Run("set LoginUI.loginAcc sysop");
            session.Run("set LoginUI.loginPass sysop123");
            session.Run("call LoginUI.Login");
            Assert.True(session.WaitForScreen("CreateRoleUI", 20f));
        }
    }

    [Fact]
    public void J63_AFreeResetShowsItsDialogAndStartsTheRoleAnew() {
        using (var session = new GameSession()) {
            // ChangeRole edits the stored role before login. Setting PROP_PRICES' _PRICES entry
            // "1" to 0 is what makes the reset free in this test.
            session.ChangeRole("sysop", role => role["PROP_PRICES"]["_PRICES"]["1"] = 0);
            session.LogIn("sysop", "sysop123");
            OpenSystemMenu(session);
            session.Run("call SystemUI.SelectMenu 3");
            // The screen dump is the assertion's message, so a failed wait reports what was on
            // screen.
            Assert.True(session.WaitForScreen("ResetAccountUI"), session.Run("screen"));
            var dialog = Object.FindObjectsOfType<ResetAccountUI>()[0];
            // A free reset shows objFree and hides the cost text.
            Assert.True(dialog.objFree.activeInHierarchy);
            Assert.False(dialog.costReset.gameObject.activeInHierarchy);

            session.Run("set ResetAccountUI.inputConfirm someone");
            // With no price there is no ConfirmCash2UI step: Confirm goes straight to the server,
            // whose refusal appears next.
            session.Run("call ResetAccountUI.Confirm");
            SeeMessage(session, "serverErrorUI", "Type your role name to confirm the reset (" + ErrorMsg.INVALID_REQUEST + ")");
            session.Run("set ResetAccountUI.inputConfirm SysLord");
            session.Run("call ResetAccountUI.Confirm");
            Assert.True(session.WaitFor(() => AtLogin(session) && !session.Has("HomeUI"), 20f));
            // A null role on the server proves the reset happened, not just the return to login.
            Assert.Null(session.Server.World.FindUser("sysop").Role);
        }
    }

    [Fact]
    public void J64_AGuestBindsAnEmailForTheRewardAndLogsInWithIt() {
        using (var session = new GameSession()) {
            // PlayNow makes a guest account and leads straight to role creation.
            session.Run("call LoginUI.PlayNow");
            Assert.True(session.WaitForScreen("CreateRoleUI", 20f));
            session.Run("set CreateRoleUI.inputRoleId Roamer");
            session.Run("call CreateRoleUI.Confirm");
            Assert.True(session.WaitFor(() => session.Has("HomeUI") && !session.Has("CreateRoleUI") && !session.Has("loadingUI"), 20f));
            GameModel game = GameFlow.Instance.ClientModel.GameModel;
            // Gold and food are read before binding, so the reward can be checked as a difference.
            long gold = game.Gold, food = game.Food;

            OpenSystemMenu(session);
            session.Run("call SystemUI.SelectMenu 4");
            Assert.True(session.WaitForScreen("RegisterAccountUI"));
            // reward[0][2] is the value the dialog must show as turnReward.
            int[][] reward = CommomGiftInfo.mapInfo[CommomGiftId.Register_email].Gift;
            Assert.Contains("text turnReward: \"" + reward[0][2] + "\"", session.Run("screen"));

            session.Run("set RegisterAccountUI.createAcc roamer");
            session.Run("set RegisterAccountUI.createPass pw");
            // pw and px differ, so the client refuses with its own message before sending any
            // request.
            session.Run("set RegisterAccountUI.createPass2 px");
            session.Run("call RegisterAccountUI.CreateAccount");
            SeeMessage(session, "MessageUI", TextData.getClientText(68));

            session.Run("set RegisterAccountUI.createPass2 pw");
            session.Run("call RegisterAccountUI.CreateAccount");
            Assert.True(session.WaitFor(() => !session.Has("RegisterAccountUI") && !session.Has("loadingUI")));
            // GameModel is fetched again rather than reusing the earlier reference, so the checks
            // read the model as it is after the bind.
            game = GameFlow.Instance.ClientModel.GameModel;
            Assert.True(game.HasEmail);
            // Both gold and food rise by 1000, e.g. 500 gold becomes 1500.
            Assert.Equal(gold + 1000, game.Gold);
            Assert.Equal(food + 1000, game.Food);

            // Bound: the account logs in with the e-mail and password, and password changes open.
            session.Run("call SystemUI.SelectMenu 0");
            Assert.True(session.WaitFor(() => AtLogin(session) && !session.Has("HomeUI"), 20f));
            session.LogIn("roamer", "pw");
            Assert.Contains("Roamer", session.Run("screen"));
            OpenSystemMenu(session);
            session.Run("call SystemUI.SelectMenu 1");
            Assert.True(session.WaitForScreen("ChangePasswordUI"));
        }
    }

    [Fact]
    public void J64_J65_BindFacebookForTheRewardAndShareOnIt() {
        using (var session = AtHome("sysop", "sysop123")) {
            long gold = GameFlow.Instance.ClientModel.GameModel.Gold;
            OpenSystemMenu(session);
            session.Run("call SystemUI.SelectMenu 5");
            Assert.True(session.WaitForScreen("RegisterFBUI"));
            // The dialog shows a reward of 1000, matching the gold gain checked below.
            Assert.Contains("text turnReward: \"1000\"", session.Run("screen"));
            session.Run("call RegisterFBUI.Confirm");
            Assert.True(session.WaitFor(() => !session.Has("RegisterFBUI") && !session.Has("loadingUI")));
            Assert.True(GameFlow.Instance.ClientModel.GameModel.HasFB);
            Assert.Equal(gold + 1000, GameFlow.Instance.ClientModel.GameModel.Gold);

            // Bound once: the reward is not given again.
            session.Run("call SystemUI.SelectMenu 5");
            Assert.True(session.WaitForScreen("RegisterFBUI"));
            session.Run("call RegisterFBUI.Confirm");
            // The second bind is refused by the server, and gold stays at gold + 1000.
            SeeMessage(session, "serverErrorUI", "The reward was already received (" + ErrorMsg.INVALID_REQUEST + ")");
            Assert.Equal(gold + 1000, GameFlow.Instance.ClientModel.GameModel.Gold);
            session.Run("call RegisterFBUI.Close");
            Assert.True(session.WaitFor(() => !session.Has("RegisterFBUI")));

            // FB.Posts is cleared, so Single counts only the share made here.
            FB.Posts.Clear();
            // Menu entry 2 is share. It reports with a client message.
            session.Run("call SystemUI.SelectMenu 2");
            SeeMessage(session, "MessageUI", TextData.getClientText(435));
            Assert.Single(FB.Posts);
            // Sharing leaves publish_actions among the current access token's permissions.
            Assert.Contains("publish_actions", AccessToken.CurrentAccessToken.Permissions);
        }
    }

    /// <summary>From the login screen: Facebook sign-in (the stand-in's local user), up to the role it loads or role creation.</summary>
    static void SignInWithFacebook(GameSession session) {
        session.Run("call LoginUI.LoginFB");
        // Either screen ends the sign-in: RoleLoadUI when the Facebook id leads to a role,
        // CreateRoleUI when it does not.
        Assert.True(session.WaitFor(() => (session.Has("RoleLoadUI") || session.Has("CreateRoleUI")) && !session.Has("loadingUI"), 20f), session.Run("screen"));
    }

    [Fact]
    public void J64_FacebookSignInPlaysTheRoleItWasBoundTo() {
        // Binding Facebook to sysop first is what makes the later Facebook sign-in land on
        // SysLord.
        using (var session = AtHome("sysop", "sysop123")) {
            OpenSystemMenu(session);
            session.Run("call SystemUI.SelectMenu 5");
            Assert.True(session.WaitForScreen("RegisterFBUI"));
            session.Run("call RegisterFBUI.Confirm");
            // The test waits on HasFB rather than on the dialog closing, since the bind is what
            // the later sign-in needs.
            Assert.True(session.WaitFor(() => GameFlow.Instance.ClientModel.GameModel.HasFB && !session.Has("loadingUI")));
            session.Run("call SystemUI.SelectMenu 0");
            Assert.True(session.WaitFor(() => AtLogin(session) && !session.Has("HomeUI"), 20f));

            SignInWithFacebook(session);
            Assert.Contains("text roleName: \"SysLord\"", session.Run("screen"));
        }
    }

    [Fact]
    public void J64_FacebookSignInWithAnUnboundIdOpensANewAccount() {
        using (var session = new GameSession()) {
            SignInWithFacebook(session);
            Assert.True(session.Has("CreateRoleUI"), session.Run("screen"));
            // The server's record for the signed-in user id holds FB.LocalUserId as its Facebook
            // id, so the sign-in created an account bound to it.
            Assert.Equal(FB.LocalUserId, session.Server.World.FindUserId(GameFlow.Instance.NetSession.UserId).Facebook);
        }
    }

    [Fact]
    public void J64_AnAccountWithAnEmailTakesTheRewardOnce() {
        using (var session = AtHome("sysop", "sysop123")) {
            long gold = GameFlow.Instance.ClientModel.GameModel.Gold;
            OpenSystemMenu(session);
            session.Run("call SystemUI.SelectMenu 4");
            Assert.True(session.WaitForScreen("RegisterAccountUI"));
            // sysop already has an email, so CreateAccount with no fields set still claims the
            // reward.
            session.Run("call RegisterAccountUI.CreateAccount");
            Assert.True(session.WaitFor(() => !session.Has("RegisterAccountUI") && !session.Has("loadingUI")));
            Assert.Equal(gold + 1000, GameFlow.Instance.ClientModel.GameModel.Gold);

            session.Run("call SystemUI.SelectMenu 4");
            Assert.True(session.WaitForScreen("RegisterAccountUI"));
            session.Run("call RegisterAccountUI.CreateAccount");
            SeeMessage(session, "serverErrorUI", "The reward was already received (" + ErrorMsg.INVALID_REQUEST + ")");
            Assert.Equal(gold + 1000, GameFlow.Instance.ClientModel.GameModel.Gold);
        }
    }

    [Fact]
    public void J66_RenameTheRoleWithARenameCard() {
        using (var session = AtHome("sysop", "sysop123")) {
            OpenSystemMenu(session);
            // ShowChangeName opens the rename dialog directly, instead of going through a menu
            // index.
            session.Run("call SystemUI.ShowChangeName");
            Assert.True(session.WaitForScreen("ChangeNameUI"));

            // A two-letter name is refused by the client itself, through MessageUI.
            session.Run("set ChangeNameUI.inputName ab");
            session.Run("call ChangeNameUI.Confirm");
            SeeMessage(session, "MessageUI", TextData.getClientText(129));

            session.Run("set ChangeNameUI.inputName DemoLord");
            session.Run("call ChangeNameUI.Confirm");
            // DemoLord is the default account's role name, so the server reports the name as
            // taken.
            SeeMessage(session, "serverErrorUI", "This name is already taken (" + ErrorMsg.USER_NAME_ALREADY_EXIST + ")");

            session.Run("set ChangeNameUI.inputName Overlord");
            session.Run("call ChangeNameUI.Confirm");
            Assert.True(session.WaitFor(() => !session.Has("ChangeNameUI") && !session.Has("loadingUI")));
            Assert.Equal("Overlord", GameFlow.Instance.ClientModel.IndexModel.RoleId);
            // The inventory count of item 23 drops to 0 with the rename.
            Assert.Equal(0, GameFlow.Instance.ClientModel.Inventory.GetItemCount(23));

            // The server's user now carries the new name, so the change is stored and not only
            // shown.
            Assert.Equal("Overlord", session.Server.World.FindUser("sysop").RoleName);

            // The card is used up: another rename is refused.
            session.Run("call SystemUI.ShowChangeName");
            Assert.True(session.WaitForScreen("ChangeNameUI"));
            session.Run("set ChangeNameUI.inputName Underlord");
            session.Run("call ChangeNameUI.Confirm");
            SeeMessage(session, "serverErrorUI", "You need a rename card (" + ErrorMsg.INVALID_REQUEST + ")");
        }
    }

    [Fact]
    public void J67_AGiftCodeGivesItsRewardsOnce() {
        using (var session = AtHome("sysop", "sysop123")) {
            GameModel game = GameFlow.Instance.ClientModel.GameModel;
            // Cash and gold are read before applying the code, so the rewards are checked as
            // differences.
            long cash = game.Cash, gold = game.Gold;
            OpenSystemMenu(session);

            session.Run("set SystemUI.inputGiftCode nocode");
            session.Run("call SystemUI.ApplyGiftCode");
            SeeMessage(session, "serverErrorUI", "This gift code does not exist (" + ErrorMsg.INVALID_REQUEST + ")");

            session.Run("set SystemUI.inputGiftCode welcome");
            session.Run("call SystemUI.ApplyGiftCode");
            Assert.True(session.WaitForScreen("GiftCodeRewardsUI"));
            string screen = session.Run("screen");
            // Amounts are shown with thousands separators, so 2000 gold reads 2,000.
            Assert.Contains("text amount: \"2,000\"", screen);
            Assert.Contains("text amount: \"100\"", screen);
            Assert.Contains("text textConfirm: \"" + TextData.getClientText(489) + "\"", screen);
            game = GameFlow.Instance.ClientModel.GameModel;
            Assert.Equal(cash + 100, game.Cash);
            Assert.Equal(gold + 2000, game.Gold);
            // The code field is emptied after a successful use.
            Assert.Contains("input inputGiftCode: \"\"", screen);

            // WELCOME in capitals is refused as already used, so codes match without regard to
            // case.
            session.Run("set SystemUI.inputGiftCode WELCOME");
            session.Run("call SystemUI.ApplyGiftCode");
            SeeMessage(session, "serverErrorUI", "This gift code was already used (" + ErrorMsg.INVALID_REQUEST + ")");
            Assert.Equal(cash + 100, GameFlow.Instance.ClientModel.GameModel.Cash);
        }
    }

    [Fact]
    public void J68_MusicAndSoundSwitchesAreKeptInThePrefs() {
        using (var session = GameSession.AtHome()) {
            OpenSystemMenu(session);
            // Music starts on in this session.
            Assert.Contains("toggle toggleMusic: on", session.Run("screen"));
            // A toggle takes effect at once: GameFlow's flags and PlayerPrefs change without
            // closing the menu, stored as 0 for off and 1 for on.
            session.Run("set SystemUI.toggleMusic off");
            session.Run("set SystemUI.toggleSfx off");
            Assert.False(GameFlow.Instance.MusicOn);
            Assert.False(GameFlow.Instance.SfxOn);
            Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
            Assert.Equal(0, PlayerPrefs.GetInt("SfxOn"));

            session.Run("set SystemUI.toggleMusic on");
            Assert.True(GameFlow.Instance.MusicOn);
            Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));

            // The menu shows the kept values when it opens again.
            session.Run("call SystemUI.Close");
            Assert.True(session.WaitFor(() => !session.Has("SystemUI")));
            OpenSystemMenu(session);
            string screen = session.Run("screen");
            Assert.Contains("toggle toggleMusic: on", screen);
            Assert.Contains("toggle toggleSfx: off", screen);
        }
    }

    [Fact]
    public void J69_TheServerClosingTheConnectionShowsTheErrorAndRetryReconnects() {
        using (var session = GameSession.AtHome()) {
            // CloseGameConnections drops the client from the server side, and the client must
            // notice this on its own.
            session.Server.CloseGameConnections();
            Assert.True(session.WaitForScreen("netErrorUI", 20f));
            Assert.Contains("text textTitle: \"" + TextData.getClientText(406) + "\"", session.Run("screen"));

            // Confirm on the network error is the retry. It reconnects and restores the home
            // screen without going through login.
            session.Run("call MessageUI.Confirm");
            Assert.True(session.WaitFor(() => !session.Has("netErrorUI") && !session.Has("loadingUI") && GameFlow.Instance.NetClient.Connected, 20f));
            Assert.True(session.Has("HomeUI"));
            Assert.Equal("DemoLord", GameFlow.Instance.ClientModel.IndexModel.RoleId);
            // The server's session for demo equals the client's current session value, so the
            // retried connection is tied to that account.
            Assert.True(session.Server.World.FindUser("demo").Session == GameFlow.Instance.NetSession.Value);
        }
    }

    [Fact]
    public void J69_QuitAfterALogInDestroysTheSceneSoTheGameDisconnects() {
        using (var session = GameSession.AtHome()) {
            // A ConcurrentQueue collects the server's log, since the test reads it while the
            // server writes to it.
            var log = new System.Collections.Concurrent.ConcurrentQueue<string>();
            session.Server.Log = log.Enqueue;
            // The clients are held before quitting, because quitting leaves no game objects to
            // reach them through.
            NetTCPClient game = GameFlow.Instance.NetClient;
            NetUDPClient chat = GameFlow.Instance.NetChatClient;
            session.Run("quit");
            Assert.True(session.Driver.QuitRequested);
            // quit leaves no game objects, and both the TCP game client and the UDP chat client
            // end disconnected.
            Assert.Empty(Engine.AllGameObjects);
            Assert.False(game.Connected);
            Assert.False(chat.Connected);
            // The server side sees the disconnect later, so the test spins for up to 5000 ms
            // waiting for its log line.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => log.Contains("game client disconnected: demo"), 5000));
        }
    }

    [Fact]
    public void J69_AnOutdatedClientIsToldToUpdateAndEscapeAsksToQuit() {
        using (var session = new GameSession()) {
            // A minimum version above the client's 1.0.0 makes the server refuse the login.
            session.Server.World.MinClientVersion = "9.0.0";
            session.Run("call LoginUI.SignIn");
            session.Run("set LoginUI.loginAcc demo");
            session.Run("set LoginUI.loginPass demo123");
            session.Run("call LoginUI.Login");
            Assert.True(session.WaitForScreen("netErrorUI", 20f));
            string screen = session.Run("screen");
            Assert.Contains("text textTitle: \"" + TextData.getClientText(487) + "\"", screen);
            Assert.Contains("text textMessage: \"" + TextData.getClientText(488) + "\"", screen);
            Assert.False(GameFlow.Instance.NetClient.Connected);

            // Update opens the store and leaves the login screen.
            session.Run("call MessageUI.Confirm");
            Assert.True(session.WaitFor(() => AtLogin(session) && !session.Has("netErrorUI")));
            Assert.Contains(CaldaRenSettings.StoreURL, Application.OpenedUrls);

            // Escape on the login screen asks whether to leave the game.
            session.Run("key Escape");
            Assert.True(session.WaitForScreen("exitGameUI"));
            Assert.Contains("text textMessage: \"" + TextData.getClientText(430) + "\"", session.Run("screen"));
            // Action 0 is the quit choice, and it sets Application.QuitRequested.
            session.Run("call MessageActionUI.OnAction 0");
            Assert.True(Application.QuitRequested);
        }
    }
}
