// Stand-in for the Unity player: the console program. Boots the first scene, runs frames continuously and reads one
// command a line from standard input (screen, call, set, key, wait, quit); ends on quit or at the end of the input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Player {
    public static class Program {
        public static int Main(string[] args) {
            string prefs = null;
            for (int i = 0; i < args.Length; i++) {
                if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
                else if (args[i] == "--resources" && i + 1 < args.Length) Resources.Root = args[++i];
                else {
                    Console.Error.WriteLine("usage: Player [--prefs <file>] [--resources <folder>]");
                    return 2;
                }
            }

            var lines = new BlockingCollection<string>();
            var reader = new Thread(() => {
                string line;
                while ((line = Console.In.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };

            var driver = new Driver();
            driver.Boot(prefs);
            reader.Start();

            while (!driver.QuitRequested) {
                if (lines.TryTake(out string command)) {
                    string output = driver.Run(command);
                    if (output.Length > 0) {
                        Console.Out.Write(output);
                        Console.Out.Flush();
                    }
                } else if (lines.IsCompleted) {
                    break;
                } else {
                    driver.Frame();
                }
            }
            driver.Quit();
            PlayerPrefs.Save();
            // The player's process ends on quit, whatever threads the game's code left waiting.
            Environment.Exit(0);
            return 0;
        }
    }
}
