using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SocialJobsTests {
    /// <summary>
    /// "Class.field" of an active screen as the driver names a scene object, "Type#n" (what a tap on that
    /// control hands to its editor-wired method).
    /// </summary>
    static string Ref(string spec) {
        int dot = spec.LastIndexOf('.');
        string cls = spec.Substring(0, dot), field = spec.Substring(dot + 1);
        var owner = Active().SelectMany(g => g.GetComponents<Component>()).First(c => c.GetType().Name == cls);
        var value = (Component)owner.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        var same = Active().SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType() == value.GetType()).ToList();
        return value.GetType().Name + "#" + same.IndexOf(value);
    }

    static IEnumerable<GameObject> Active() {
        foreach (GameObject root in Engine.RootGameObjects) {
            foreach (GameObject go in Walk(root)) yield return go;
        }
    }

    static IEnumerable<GameObject> Walk(GameObject go) {
        if (!go.activeInHierarchy) yield break;
        yield return go;
        foreach (Transform child in go.transform) {
            foreach (GameObject g in Walk(child.gameObject)) yield return g;
        }
    }

    static string Expand(string line) {
        return Regex.Replace(line, @"@([A-Za-z_]+\.[A-Za-z_]+)", m => Ref(m.Groups[1].Value));
    }

    static void Dump(GameObject go, int depth, System.Text.StringBuilder log) {
        log.Append(new string(' ', depth * 2)).Append(go.name).Append(go.activeSelf ? "" : " (off)").Append(" [")
            .Append(string.Join(",", go.GetComponents<Component>().Select(c => c.GetType().Name))).Append("]\n");
        foreach (Transform child in go.transform) Dump(child.gameObject, depth + 1, log);
    }

    static readonly List<string> serverLog = new List<string>();

    [Fact]
    public void Scratch() {
        if (!File.Exists("/tmp/jobG/cmds.txt")) return;
        var lines = File.ReadAllLines("/tmp/jobG/cmds.txt");
        var session = new GameSession();
        session.Server.Log = l => { lock (serverLog) serverLog.Add(l); };
        var log = new System.Text.StringBuilder();
        try {
            session.LogIn(lines[0].Split(' ')[0], lines[0].Split(' ')[1]);
            foreach (string raw in lines.Skip(1)) {
                if (raw.Trim().Length == 0 || raw.StartsWith("#")) continue;
                string line = Expand(raw);
                log.Append("> ").Append(line).Append('\n');
                if (line.StartsWith("waitscreen ")) {
                    log.Append(session.WaitForScreen(line.Substring(11)) ? "ok\n" : "TIMEOUT\n");
                    continue;
                }
                if (line.StartsWith("dump ")) {
                    var root = Engine.AllGameObjects.First(g => g.name.StartsWith(line.Substring(5)) && g.transform.parent != null && g.activeInHierarchy);
                    Dump(root, 0, log);
                    continue;
                }
                if (line.StartsWith("say ")) {
                    var w = Player.Driver.Split(line);
                    session.Server.Chat.Say(w[1], w[2], w.Count > 3 ? w[3] : null);
                    continue;
                }
                if (line.StartsWith("notify ")) {
                    var w = Player.Driver.Split(line);
                    session.Server.Chat.Notify(w[1], int.Parse(w[2]), int.Parse(w[3]));
                    continue;
                }
                log.Append(session.Run(line));
            }
        } catch (Exception e) {
            log.Append("FAILED: ").Append(e).Append('\n');
        } finally {
            foreach (var e in Engine.Exceptions) log.Append("EXC: ").Append(e.GetType().Name + ": " + e.Message + "\n   " + string.Join("\n   ", e.StackTrace.Split('\n').Take(6))).Append('\n');
            lock (serverLog) foreach (var l in serverLog) log.Append("SRV: ").Append(l).Append('\n');
            File.WriteAllText("/tmp/jobG/out.txt", log.ToString());
            session.Dispose();
        }
    }
}
