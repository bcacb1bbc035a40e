using System;
using System.IO;
using JaltaBex.Client;
using Start;
using UnityEngine;
using Xunit;

namespace JaltaBex.Tests
{
    /// <summary>
    /// Runs the program as the start does (stand-in engine, game server stand-in) up to the started city;
    /// a job's test goes on from there through the client's own code.
    /// </summary>
    [Collection("Engine")]
    public abstract class CityTestBase : IDisposable
    {
        protected readonly GameServer.GameServer Server = new GameServer.GameServer(0, GameServer.Program.DefaultLevels());
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "jaltabex-city-" + Guid.NewGuid().ToString("N"));

        protected CityTestBase()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dataPath);
            Server.Start();
            Boot.Configure(Server.EntryPointUrl);
            Boot.CreateBootObject();
            Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<SceneMainMenuController>() != null, 300));
            Boot.TapPlay();
            Assert.True(EngineLoop.RunUntil(Boot.CityStarted, 3000));
            EngineLoop.Frame();
        }

        protected static JaltaBex.Shared.Bl.Player Player => GameManager.Instance.playerBl;

        public virtual void Dispose()
        {
            Server.Dispose();
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            try { Directory.Delete(_dataPath, true); } catch (IOException) { }
        }
    }
}
