using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Commands;
using Start;
using UnityEngine;
using Xunit;

namespace JaltaBex.Tests
{
    /// <summary>
    /// Runs the program as the start does (stand-in engine, game server stand-in) up to the started city;
    /// a job's test goes on from there through the client's own code.
    /// </summary>
    public abstract class CityTestBase : ServerTestBase
    {
        /// <summary>The exceptions logged once the city has started.</summary>
        protected readonly List<string> Exceptions = new List<string>();

        protected CityTestBase()
        {
            Server.Start();
            BootToMainMenu();
            Boot.TapPlay();
            // Commands go to the server only once the client has checked the connection (it pings on sign-in).
            Assert.True(EngineLoop.RunUntil(() => Boot.CityStarted() && NetManager.instance.IsInternetAvailable, 3000));
            EngineLoop.Frame();
            Application.logMessageReceived += OnLog;
        }

        private void OnLog(string message, string stack, LogType type)
        {
            if (type == LogType.Exception) Exceptions.Add(message + "\n" + stack);
        }

        protected static JaltaBex.Shared.Bl.Player Player => GameManager.Instance.playerBl;

        /// <summary>A player's tap on a control: every click handler on it hears it, as Unity's event system delivers it.</summary>
        protected static void Tap(GameObject control) =>
            UnityEngine.EventSystems.ExecuteEvents.Execute(control, new UnityEngine.EventSystems.PointerEventData(null), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);

        protected static void Give(JaltaBex.Shared.StaticData.Types.StaticObjects resource, float amount) =>
            Player.Wallet.Add(new JaltaBex.Shared.Dto.Entity.AmountObject { ObjectId = resource.ToString(), Amount = amount });

        /// <summary>
        /// Sends the queued commands as the client does and returns the names the server has received. A force made
        /// while a batch is in flight (one goes by itself at ten commands) is ignored, so it is made again until one goes.
        /// </summary>
        protected CommandNames[] SendCommands()
        {
            var sent = false;
            Assert.True(EngineLoop.RunUntil(() => { if (!sent) GameManager.Instance.commandManager.BulkCommandForce(r => sent = true); return sent; }, 600));
            return Server.ReceivedCommands.Select(c => c.Name).ToArray();
        }

        /// <summary>
        /// Runs to half a second past a tick of the game clock (timers are drawn at ticks), so a timer started now
        /// shows the same seconds in every run, whichever frame the test starts on.
        /// </summary>
        protected static void ToMidTick()
        {
            var ticked = false;
            GameTimer.TimerListener tick = t => ticked = true;
            GameManager.Instance.gameTimer.OnPreTick += tick;
            Assert.True(EngineLoop.RunUntil(() => ticked, 60));
            GameManager.Instance.gameTimer.OnPreTick -= tick;
            EngineLoop.RunUntil(() => false, 15);
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }
    }
}
