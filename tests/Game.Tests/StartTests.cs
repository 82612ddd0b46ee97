using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The engine stand-in is static: tests that drive it run one at a time, apart from the others.</summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection {
}

[Collection("Engine")]
public class StartTests {
    static Player.Driver Boot() {
        var driver = new Player.Driver();
        driver.Boot();
        return driver;
    }

    static bool AtLogin(Player.Driver driver) {
        var screens = driver.Screens();
        return screens.Contains("LoginUI") && !screens.Contains("loadingUI");
    }

    [Fact]
    public void TheStartReachesTheLoginScreenThroughThePickers() {
        Player.Driver driver = Boot();

        // The server and language come from the phone's locale at the first start.
        Assert.True(driver.WaitFor(() => AtLogin(driver), 20f));
        Assert.Equal(new[] { "StartUI", "LoginUI" }, driver.Screens());

        // The start screen's change-server button shows the server picker.
        Assert.Equal(string.Empty, driver.Run("call StartUI.ChangeServer"));
        Assert.True(driver.WaitFor(() => driver.Screens().Contains("SelectServerUI"), 5f));
        Assert.Contains("screen SelectServerUI", driver.Run("screen"));

        // Picking a server: through patching (tables, network) to the login screen again.
        Assert.Equal(string.Empty, driver.Run("call GameFlow.SelectServer VN"));
        Assert.True(driver.WaitFor(() => AtLogin(driver), 20f));
        Assert.DoesNotContain("SelectServerUI", driver.Screens());
        Assert.Equal(CaldaRenSettings.ConfigId.VN, GameFlow.Instance.SelectedServer);
        Assert.Contains("Local server (VN)", driver.Run("screen"));

        // The change-language button shows the language picker; picking one goes round to the login screen.
        driver.Run("call StartUI.ChangeLanguage");
        Assert.True(driver.WaitFor(() => driver.Screens().Contains("SelectLanguageUI"), 5f));
        driver.Run("call GameFlow.SelectLanguage VN");
        Assert.True(driver.WaitFor(() => AtLogin(driver), 20f));
        Assert.DoesNotContain("SelectLanguageUI", driver.Screens());
        Assert.Equal((int)CaldaRenSettings.UILanguage.VN, GameFlow.Instance.SelectedLanguage);

        Assert.True(KingdomInfo.mapInfo.Count > 0);
        Assert.NotNull(GameFlow.Instance.NetClient);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LoggingInWithNoServerShowsTheNetworkErrorDialog() {
        Player.Driver driver = Boot();
        Assert.True(driver.WaitFor(() => AtLogin(driver), 20f));

        driver.Run("call LoginUI.SignIn");
        driver.Run("set LoginUI.loginAcc tester");
        driver.Run("set LoginUI.loginPass \"secret 1\"");
        string screen = driver.Run("screen");
        Assert.Contains("input loginAcc: \"tester\"", screen);
        Assert.Contains("input loginPass: \"secret 1\"", screen);

        Assert.Equal(string.Empty, driver.Run("call LoginUI.Login"));
        Assert.True(driver.WaitFor(() => driver.Screens().Contains("netErrorUI"), 35f));
        screen = driver.Run("screen");
        Assert.Contains("dialog netErrorUI (MessageUI)", screen);
        Assert.Contains("text textMessage: \"" + TextData.getClientText(165) + "\"", screen);
        Assert.Equal("netErrorUI", driver.Screens().Last());
        Assert.Empty(Engine.Exceptions);
    }
}
