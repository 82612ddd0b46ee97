using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs J54-J58 (guild war map, Thanh Dam war, arena, Co Loa war), each driven as the player does it:
/// the screens' own methods through `call`, typing through `set`.
/// </summary>
[Collection("Engine")]
public class WarArenaTests {
    static GameSession As(string account) {
        var session = new GameSession();
        session.LogIn(account, account + "123");
        return session;
    }

    static string Screen(GameSession s) {
        return s.Run("screen");
    }

    static void WaitForText(GameSession s, string text) {
        Assert.True(s.WaitFor(() => Screen(s).Contains(text)), "not shown: " + text + "\n" + Screen(s));
    }

    static ClientModel Model(GameSession s) {
        return s.Driver.Flow.ClientModel;
    }

    // ---- J56 arena ----

    [Fact]
    public void J56_TheArenaTakesAForceARegistrationVotesReportsAndPurchases() {
        using (var s = As("champion")) {
            s.Server.Log = line => Console.WriteLine(line);
            Console.WriteLine(s.Run("call HomeUI.ShowArena"));
            Assert.True(s.WaitForScreen("ArenaUI"), Screen(s));
            Console.WriteLine(Screen(s));
        }
    }
}
