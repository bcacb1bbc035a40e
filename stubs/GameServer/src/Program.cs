// Console entry of the game server stand-in (the game's server is not rebuilt): serves on
// 127.0.0.1 until stopped. Settings: --port N (or env JALTABEX_SERVER_PORT; default a free port),
// --levels DIR (or env JALTABEX_LEVELS; the match-3 level JSONs for the match3/levels bundle).
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static string Setting(string[] args, string name, string env)
        {
            var i = Array.IndexOf(args, name);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(env);
        }

        /// <summary>The level JSONs shipped with the client, found from the repository root.</summary>
        public static string DefaultLevels()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var levels = Path.Combine(dir.FullName, "004_Assets", "Resources", "Match3", "Levels");
                if (Directory.Exists(levels)) return levels;
            }
            return null;
        }

        /// <summary>A server stand-in from the --port and --levels settings.</summary>
        public static GameServer Create(string[] args)
        {
            var port = Setting(args, "--port", "JALTABEX_SERVER_PORT");
            return new GameServer(port == null ? 0 : int.Parse(port), Setting(args, "--levels", "JALTABEX_LEVELS") ?? DefaultLevels());
        }

        public static void Main(string[] args)
        {
            using (var server = Create(args))
            {
                server.Start();
                Console.WriteLine("game server stand-in: " + server.EntryPointUrl);
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
        }
    }
}
