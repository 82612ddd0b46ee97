using System;
using System.IO;
using Xunit;

[Collection("Engine")]
public class BuildingJobsTests {
    [Fact]
    public void Explore() {
        string script = "/tmp/jobC/cmds.txt";
        if (!File.Exists(script)) return;
        var log = new System.Text.StringBuilder();
        GameSession session0 = new GameSession();
        try { session0.LogIn("demo", "demo123"); } catch (Exception e) {
            log.Append("LOGIN " + e.Message + "\n");
            foreach (var x in UnityEngine.Engine.Exceptions) log.Append("EXC: ").Append(x.ToString()).Append('\n');
        }
        int seen = UnityEngine.Engine.Exceptions.Count;
        using (var session = session0) {
            foreach (string line in File.ReadAllLines(script)) {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                log.Append("> ").Append(line).Append('\n');
                if (line.StartsWith("open ")) try {
                    string[] w = line.Split(' ');
                    CastleModel castle = GameFlow.Instance.ClientModel.UserCastles.OccupiedCastles[int.Parse(w[1])];
                    GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUI>(w[3], ui => ui.Show(castle, int.Parse(w[2]), GameFlow.Instance, () => { GameUI.Instance.ReleaseUI(ui, addStack: false); ui.Clean(); }));
                    session.Run("wait 0.5");
                    continue;
                } catch (Exception e) { log.Append("OPEN EXC " + e + "\n"); continue; }
                if (line == "frame") { session.Driver.Frame(); log.Append("frame t=" + UnityEngine.Time.time + "\n"); continue; }
                if (line.StartsWith("frames ")) { session.Driver.FramesAfterCommand = int.Parse(line.Substring(7)); continue; }
                if (line.StartsWith("dump ")) {
                    foreach (var go in UnityEngine.Engine.AllGameObjects)
                        foreach (var c in go.GetComponents<UnityEngine.Component>())
                            if (c.GetType().Name.Contains(line.Substring(5))) log.Append("  " + c.GetType().Name + " on " + go.name + " activeInHierarchy=" + go.activeInHierarchy + " self=" + go.activeSelf + " parent=" + (go.transform.parent == null ? "-" : go.transform.parent.name) + "\n");
                    continue;
                }
                if (line.StartsWith("waitfor ")) {
                    string s = line.Substring(8);
                    log.Append(session.WaitForScreen(s) ? "ok\n" : "TIMEOUT\n");
                    continue;
                }
                log.Append(session.Run(line));
                while (UnityEngine.Engine.Exceptions.Count > seen) log.Append("EXC: ").Append(UnityEngine.Engine.Exceptions[seen++].ToString()).Append('\n');
                File.WriteAllText("/tmp/jobC/out.txt", log.ToString());
            }
            foreach (var e in UnityEngine.Engine.Exceptions) log.Append("EXC: ").Append(e.ToString()).Append('\n');
        }
        File.WriteAllText("/tmp/jobC/out.txt", log.ToString());
    }
}
