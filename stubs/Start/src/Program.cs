// The start program (Unity's part, see Boot): runs the client's frame loop against the game
// server stand-in until stopped. Settings: --server URL (or env JALTABEX_ENTRY_URL) points at a
// running server's entry point; without it a server stand-in is started here (--port, --levels as
// for the server). --once exits once the city scene has started. Ctrl+C sends the app to the
// background (the client sends its queued commands) and exits on the answer or after 150 frames.
using System;
using System.Linq;
using JaltaBex.Client;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var entryUrl = global::GameServer.Program.Setting(args, "--server", "JALTABEX_ENTRY_URL");
            global::GameServer.GameServer server = null;
            if (entryUrl == null)
            {
                server = global::GameServer.Program.Create(args);
                server.Start();
                entryUrl = server.EntryPointUrl;
            }
            Console.WriteLine("game server: " + entryUrl);
            var stopped = false;
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stopped = true; };
            try
            {
                Application.logMessageReceived += (message, trace, type) => { if (type == LogType.Exception) Console.Error.WriteLine(trace); };
                Boot.Configure(entryUrl);
                Boot.CreateBootObject();
                var sync = GameManager.Instance.synchServerManager;
                sync.OnStateChange += (sender, data) => Console.WriteLine("sync: " + data.state + (data.progress < 1 ? " " + (int)(data.progress * 100) + "%" : ""));
                if (!EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<SceneMainMenuController>() != null, 3000))
                    return Fail("the main menu did not load");
                Console.WriteLine("main menu loaded; Play");
                Boot.TapPlay();
                if (!EngineLoop.RunUntil(() => Boot.CityStarted() || stopped, 100000) || stopped)
                    return Fail("the city did not start");
                Console.WriteLine("city started: " + Boot.PlayerState());
                if (args.Contains("--once")) return 0;
                while (!stopped)
                {
                    EngineLoop.Frame();
                    System.Threading.Thread.Sleep((int)(EngineLoop.FrameTime * 1000));
                }
                // Stopping is the player leaving the app: the client sends its queued commands and schedules its reminders.
                var queue = GameManager.Instance.localManager.localCommandManager;
                int Queued() => queue.GetCommandBulk()?.Count ?? 0;
                var queued = Queued();
                var received = server?.ReceivedCommands.Length ?? 0;
                Application.GoToBackground();
                EngineLoop.RunUntil(() => Queued() == 0, 150);
                Console.WriteLine("stopped: " + (queued - Queued()) + " of " + queued + " queued commands sent"
                                  + (server != null ? ", the server received " + (server.ReceivedCommands.Length - received) : ""));
                return 0;
            }
            finally
            {
                server?.Dispose();
            }
        }

        private static int Fail(string message)
        {
            Console.Error.WriteLine(message);
            return 1;
        }
    }
}
