using System;
using System.IO;
using Xunit;

[Collection("Engine")]
public class QuestJobsTests {
    [Fact]
    public void ExploreJobF() {
        string path = "/tmp/jobF/cmds.txt";
        if (!File.Exists(path)) return;
        var log = new System.Text.StringBuilder();
        var serverLog = new System.Text.StringBuilder();
        using (var session = new GameSession()) {
            session.Server.Log = l => { lock (serverLog) serverLog.Append("SRV ").Append(l).Append('\n'); };
            foreach (string line in File.ReadAllLines(path)) {
                if (line.Trim().Length == 0) continue;
                log.Append("> ").Append(line).Append('\n');
                if (line.StartsWith("login ")) {
                    var w = line.Split(' ');
                    try { session.LogIn(w[1], w[2]); } catch (Exception e) { log.Append(e.Message).Append('\n'); }
                } else if (line.StartsWith("waitscreen ")) {
                    log.Append(session.WaitForScreen(line.Substring(11), 10f)).Append('\n');
                } else if (line.StartsWith("toggle ")) {
                    // toggle Class.field on|off with the full exception
                    var w = line.Split(' ');
                    var dot = w[1].LastIndexOf('.');
                    var type = typeof(GameFlow).Assembly.GetType(w[1].Substring(0, dot));
                    var obj = UnityEngine.Object.FindObjectsOfType(type)[0];
                    var tg = (UnityEngine.UI.Toggle)type.GetField(w[1].Substring(dot + 1)).GetValue(obj);
                    try { tg.isOn = w[2] == "on"; } catch (Exception e) { log.Append(e.ToString()).Append('\n'); }
                    session.Driver.Frames(3);
                } else {
                    log.Append(session.Run(line));
                }
            }
            var seen = new System.Collections.Generic.HashSet<string>();
            foreach (var e in UnityEngine.Engine.Exceptions) {
                string t = e.ToString();
                if (t.Contains("MapCastleUnit.Awake")) continue;
                var lines = t.Split('\n');
                string key = string.Join("\n", lines, 0, Math.Min(4, lines.Length));
                if (seen.Add(key)) log.Append("EXC: ").Append(string.Join("\n", lines, 0, Math.Min(14, lines.Length))).Append('\n');
            }
        }
        File.WriteAllText("/tmp/jobF/out.txt", log.ToString() + serverLog.ToString());
    }
}
