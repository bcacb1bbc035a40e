using System;
using System.IO;
using JaltaBex.Client;
using Start;
using UnityEngine;
using Xunit;

namespace JaltaBex.Tests
{
    /// <summary>A fresh engine (a new client process) with its own data folder, dropped again after the test.</summary>
    [Collection("Engine")]
    public abstract class EngineTestBase : IDisposable
    {
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "jaltabex-test-" + Guid.NewGuid().ToString("N"));

        protected EngineTestBase()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dataPath);
        }

        public virtual void Dispose()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            try { Directory.Delete(_dataPath, true); } catch (IOException) { }
        }
    }

    /// <summary>A fresh engine and a game server stand-in (not started yet) the client is pointed at.</summary>
    public abstract class ServerTestBase : EngineTestBase
    {
        protected readonly GameServer.GameServer Server = new GameServer.GameServer(0, GameServer.Program.DefaultLevels());

        /// <summary>The boot scene as the start makes it, run up to the main menu.</summary>
        protected void BootToMainMenu()
        {
            Boot.Configure(Server.EntryPointUrl);
            Boot.CreateBootObject();
            Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<SceneMainMenuController>() != null, 300));
        }

        public override void Dispose()
        {
            Server.Dispose();
            base.Dispose();
        }
    }
}
