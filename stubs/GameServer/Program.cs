// Stand-in for the game server: the console program (dotnet run --project stubs/GameServer).
using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer {

    /// <summary>
    /// Options: --game-port N, --chat-port N, --http-port N, --state FILE. Without them the ports are
    /// those of the first server in src/Resources/CaldaRenSettings.json (27001, 27002, 27080 if it
    /// cannot be found). Runs until stopped (Ctrl+C).
    /// </summary>
    public static class Program {
        public static int Main(string[] args) {
            var host = new GameServerHost();
            ReadSettings(host);
            for (int i = 0; i + 1 < args.Length; i += 2) {
                switch (args[i]) {
                case "--game-port": host.GamePort = int.Parse(args[i + 1]); break;
                case "--chat-port": host.ChatPort = int.Parse(args[i + 1]); break;
                case "--http-port": host.HttpPort = int.Parse(args[i + 1]); break;
                case "--state": host.StatePath = args[i + 1]; break;
                default:
                    Console.Error.WriteLine("unknown option " + args[i]);
                    return 2;
                }
            }
            host.Start();
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.WaitOne();
            host.Stop();
            return 0;
        }

        /// <summary>Takes the ports from the settings asset the client reads, when it is found.</summary>
        static void ReadSettings(GameServerHost host) {
            string path = FindSettings(Directory.GetCurrentDirectory()) ?? FindSettings(AppContext.BaseDirectory);
            if (path == null) return;
            var root = JsonNode.Parse(File.ReadAllText(path));
            var configs = root["m_serverConfigs"] as JsonArray;
            if (configs == null || configs.Count == 0) return;
            var info = configs[0]["Info"];
            host.GamePort = (int)info["GamePort"];
            host.ChatPort = (int)info["ChatPort"];
            var news = new Uri((string)info["NewsURL"]);
            host.HttpPort = news.Port;
        }

        static string FindSettings(string dir) {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent) {
                string path = Path.Combine(d.FullName, "src", "Resources", "CaldaRenSettings.json");
                if (File.Exists(path)) return path;
            }
            return null;
        }
    }
}
