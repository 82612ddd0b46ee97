using System;
using System.IO;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[Collection("Engine")]
public class EventTabsTests {
    readonly ITestOutputHelper output;
    public EventTabsTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Explore() {
        var saved = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try {
            using (var session = new GameSession()) {
                session.LogIn("herald", "herald123");
                session.Run("call HomeUI.ShowRewardEvents");
                session.WaitFor(() => session.Run("screen").Contains("eventName"), 10f);
                var ui = UnityEngine.Object.FindObjectsOfType<EventRewardsUI>()[0];
                var m = typeof(EventRewardsUI).GetMethod("SelectShowEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var ids = (System.Collections.Generic.List<int>)typeof(EventRewardsUI).GetField("eventIds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ui);
                saved.WriteLine("IDS " + string.Join(",", ids));
                for (int i = 0; i < ids.Count; i++) {
                    try { m.Invoke(ui, new object[] { i }); session.Driver.Frames(3); } catch (Exception e) { saved.WriteLine("EXC " + ids[i] + " " + e.InnerException); }
                    saved.WriteLine("TAB " + ids[i] + "\n" + session.Run("screen"));
                }
            }
        } finally {
            Console.SetOut(saved);
            File.WriteAllText("/tmp/jobF2/log.txt", log.ToString());
        }
    }
}
