/*
 * Boots the client, waits for the login screen and attempts a login while no server is listening,
 * all through text commands on the driver. Boot starts the engine and AtLogin decides when login
 * is ready. The test then fills the form and expects the network error dialog as the top screen,
 * with no engine exceptions.
 */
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

    /// <summary>
    /// LoginUI alone is not enough, because it can be listed while loadingUI is still present, so
    /// both conditions are checked.
    /// </summary>
    static bool AtLogin(Player.Driver driver) {
        var screens = driver.Screens();
        return screens.Contains("LoginUI") && !screens.Contains("loadingUI");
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

        // An empty reply is what the test expects from a call that ran. The 35-second wait that
        // follows gives the failed connection attempt time to surface.
        Assert.Equal(string.Empty, driver.Run("call LoginUI.Login"));
        Assert.True(driver.WaitFor(() => driver.Screens().Contains("netErrorUI"), 35f));
        screen = driver.Run("screen");
        Assert.Contains("dialog netErrorUI (MessageUI)", screen);
        Assert.Contains("text textMessage: \"" + TextData.getClientText(165) + "\"", screen);
        Assert.Equal("netErrorUI", driver.Screens().Last());
        Assert.Empty(Engine.Exceptions);
    }
}
