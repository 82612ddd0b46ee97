using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;

/// <summary>
/// What the job tests share: the server stand-in started in-process on free ports, the settings
/// that the client loads pointed at them, and the player booted to the login screen; LogIn takes it
/// on to the Home screen.
/// Each session starts from the server's own state file. Dispose stops the server.
/// </summary>
public sealed class GameSession : IDisposable {
    public readonly GameServerHost Server;
    public readonly Player.Driver Driver;

    public GameSession() {
        Server = new GameServerHost { GamePort = 0, ChatPort = 0, HttpPort = 0, Log = line => { } };
        Server.Start();
        Driver = new Player.Driver();
        Driver.BeforeScene = PointSettingsAtServer;
        Driver.Boot();
        if (!WaitFor(() => Driver.Screens().Contains("LoginUI") && !Driver.Screens().Contains("loadingUI"), 20f)) {
            throw new TimeoutException("the start did not reach the login screen: " + Driver.Run("screen"));
        }
    }

    /// <summary>A session logged in with the server state's account that has a role, at the Home screen.</summary>
    public static GameSession AtHome() {
        var session = new GameSession();
        session.LogIn("demo", "demo123");
        return session;
    }

    /// <summary>Signs in from the login screen and plays the role that the server loads, up to Home.</summary>
    public void LogIn(string account, string password) {
        Run("call LoginUI.SignIn");
        Run("set LoginUI.loginAcc " + account);
        Run("set LoginUI.loginPass " + password);
        Run("call LoginUI.Login");
        if (!WaitFor(() => Has("RoleLoadUI") || Has("HomeUI"), 20f)) {
            throw new TimeoutException("no role was loaded: " + Driver.Run("screen"));
        }
        if (Has("RoleLoadUI")) {
            Run("call RoleLoadUI.Play");
        }
        if (!WaitFor(() => Has("HomeUI") && !Has("RoleLoadUI") && !Has("loadingUI"), 20f)) {
            throw new TimeoutException("the Home screen did not open: " + Driver.Run("screen"));
        }
    }

    /// <summary>Changes the server state's role of that account (under the lock that the server's requests take), as a test seeds it before the log-in.</summary>
    public void ChangeRole(string account, Action<JsonObject> change) {
        lock (Server.World.Lock) {
            change(Server.World.FindUser(account).Role);
        }
    }

    /// <summary>The settings asset that the client loads (cached by Resources) gets this server's ports.</summary>
    void PointSettingsAtServer() {
        Resources.Load<CaldaRenSettings>("CaldaRenSettings");
        foreach (CaldaRenSettings.ConfigId id in CaldaRenSettings.ConfigServers) {
            CaldaRenSettings.ServerConfig info = CaldaRenSettings.GetConfigInfo(id);
            info.GamePort = (ushort)Server.GamePort;
            info.ChatPort = (ushort)Server.ChatPort;
            info.NewsURL = AtHttpPort(info.NewsURL);
            info.ChatFilterURL = AtHttpPort(info.ChatFilterURL);
            info.PurchaseInfoURL = AtHttpPort(info.PurchaseInfoURL);
            info.VerifyPurchaseURL = AtHttpPort(info.VerifyPurchaseURL);
        }
    }

    string AtHttpPort(string url) {
        return new UriBuilder(url) { Port = Server.HttpPort }.Uri.ToString();
    }

    public string Run(string command) {
        return Driver.Run(command);
    }

    public bool Has(string screen) {
        return Driver.Screens().Contains(screen);
    }

    public bool WaitFor(Func<bool> condition, float seconds = 10f) {
        return Driver.WaitFor(condition, seconds);
    }

    /// <summary>Runs the commands; fails on a command error.</summary>
    public void Play(params string[] commands) {
        foreach (string command in commands) {
            string output = Run(command);
            Xunit.Assert.False(output.StartsWith("error:"), command + " -> " + output);
        }
    }

    /// <summary>Runs the command and fails unless the screen then shows.</summary>
    public void Open(string command, string screen) {
        Play(command);
        Xunit.Assert.True(WaitForScreen(screen), command + "\n" + Run("screen"));
    }

    public string Screen() {
        return Run("screen");
    }

    /// <summary>Fails unless the screen shows the text in time.</summary>
    public void WaitForText(string text, float seconds = 10f) {
        Xunit.Assert.True(WaitFor(() => Screen().Contains(text), seconds), "not shown: " + text + "\n" + Screen());
    }

    /// <summary>Fails unless the condition comes true in 10 seconds, with what was waited for and the screen.</summary>
    public void WaitUntil(Func<bool> condition, string what) {
        Xunit.Assert.True(WaitFor(condition, 10f), what + "\n" + Run("screen"));
    }

    /// <summary>Waits for a screen to be shown; false when it does not come in time.</summary>
    public bool WaitForScreen(string screen, float seconds = 10f) {
        return WaitFor(() => Has(screen), seconds);
    }

    public static ClientModel Model(GameSession session) {
        return session.Driver.Flow.ClientModel;
    }

    /// <summary>The text lines of one screen or dialog (from its "screen X" line to the next screen or dialog).</summary>
    public static string ScreenOf(GameSession session, string screen) {
        string all = session.Run("screen");
        int at = all.IndexOf("screen " + screen + "\n", StringComparison.Ordinal);
        if (at < 0) at = all.IndexOf("dialog " + screen, StringComparison.Ordinal);
        if (at < 0) return string.Empty;
        int end = all.IndexOf("\nscreen ", at + 1, StringComparison.Ordinal);
        int endDialog = all.IndexOf("\ndialog ", at + 1, StringComparison.Ordinal);
        if (end < 0 || (endDialog >= 0 && endDialog < end)) end = endDialog;
        return end < 0 ? all.Substring(at) : all.Substring(at, end - at);
    }

    /// <summary>"Class#n" of the first active cell that matches, as `call` takes it (active objects in hierarchy order).</summary>
    public static string Cell<T>(Func<T, bool> match) where T : Component {
        List<T> all = Player.Driver.HierarchyOrder().SelectMany(g => g.GetComponents<T>()).ToList();
        int n = all.FindIndex(c => match(c));
        if (n < 0) throw new InvalidOperationException("no such " + typeof(T).Name);
        return typeof(T).Name + "#" + n;
    }

    public void Dispose() {
        Server.Stop();
    }
}
