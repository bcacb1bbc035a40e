using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JaltaBex.Client;
using Start;
using UnityEngine;
using Xunit;

namespace JaltaBex.Tests.Start
{
    [Collection("Engine")]
    public class StartTests : IDisposable
    {
        private readonly GameServer.GameServer _server = new GameServer.GameServer(0, GameServer.Program.DefaultLevels());
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "jaltabex-start-" + Guid.NewGuid().ToString("N"));
        private readonly List<SynchState> _states = new List<SynchState>();

        public StartTests()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dataPath);
            Boot.Configure(_server.EntryPointUrl);
            Boot.CreateBootObject();
            GameManager.Instance.synchServerManager.OnStateChange += (sender, data) => _states.Add(data.state);
            Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<SceneMainMenuController>() != null, 300));
        }

        public void Dispose()
        {
            _server.Dispose();
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            try { Directory.Delete(_dataPath, true); } catch (IOException) { }
        }

        [Fact]
        public void PlaySignsInToCompleteAndStartsTheCity()
        {
            _server.Start();
            Boot.TapPlay();

            Assert.True(EngineLoop.RunUntil(Boot.CityStarted, 3000));
            Assert.Equal(SynchState.COMPLETE, _states.Last());
            Assert.Contains(SynchState.GET_PROFILE, _states);
            Assert.Equal(_server.PlayerIds.Single(), GameManager.Instance.playerBl.Id);
            Assert.Equal(1000, GameManager.Instance.playerBl.Wallet.Gold);
        }

        [Fact]
        public void ServerDownShowsTheErrorWindowAndPlayingAgainSignsIn()
        {
            Boot.TapPlay();
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowErrorController>, 3000));
            Assert.DoesNotContain(SynchState.COMPLETE, _states);
            UnityEngine.Object.FindObjectOfType<WindowErrorController>().OnClickOk();

            _server.Start();
            GlobalsController.Instance.sceneChangerController.MainMenuToAlley();

            Assert.True(EngineLoop.RunUntil(Boot.CityStarted, 3000));
            Assert.Equal(SynchState.COMPLETE, _states.Last());
            // The first connection window was closed when the second opened, and that one after COMPLETE.
            EngineLoop.Frame();
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<WindowConnectionController>());
        }
    }
}
