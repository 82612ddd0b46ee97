using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("Engine")]
public class HomeCastleTests {
    [Fact]
    public void Explore() {
        var session = new GameSession();
        string s = "";
        try {
            var lines = System.IO.File.ReadAllLines("/tmp/jobB/cmds.txt");
            if (lines[0].StartsWith("!login ")) session.LogIn(lines[0].Split(' ')[1], lines[0].Split(' ')[2]); else session.LogIn("demo", "demo123");
            s = session.Run("screen");
            foreach (string cmd in System.IO.File.ReadAllLines("/tmp/jobB/cmds.txt")) {
                if (cmd.StartsWith("#") || cmd.StartsWith("!login")) continue;
                if (cmd.StartsWith("!wait ")) { string scr = cmd.Substring(6); session.WaitFor(() => session.Has(scr), 10f); s += "> " + cmd + "\n"; continue; }
                s += "> " + cmd + "\n" + session.Run(cmd);
            }
        } catch (Exception e) { s += "EXC " + e;
            foreach (var h in UnityEngine.Object.FindObjectsOfType<UIController>()) s += "\nUIC " + h.GetType().Name + " " + h.gameObject.activeInHierarchy;
            foreach (var h in Engine.AllGameObjects.Where(g => g.GetComponent<HomeUI>() != null || g.GetComponent<LoadingUI>() != null)) { s += "\nGO " + h.name + " self=" + h.activeSelf + " inH=" + h.activeInHierarchy; for (var t = h.transform.parent; t != null; t = t.parent) s += " <- " + t.name + ":" + t.gameObject.activeSelf; }
        }
        finally {
            System.IO.File.WriteAllText("/tmp/jobB/home.txt", s + "\n----\n" + string.Join("\n----\n", Engine.Exceptions.Select(e => e.ToString())));
            session.Dispose();
        }
    }
}
