/*
 * Covers sign-in from the main menu against the test server, with _states recording in order each
 * sync state the manager reports. One test signs in through to COMPLETE and checks the profile the
 * server created. The other starts with the server down, checks the error window, and then signs
 * in once the server is up.
 */
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using Start;
using UnityEngine;
using Xunit;

namespace JaltaBex.Tests.Start
{
    public class StartTests : ServerTestBase
    {
        private readonly List<SynchState> _states = new List<SynchState>();

        public StartTests()
        {
            BootToMainMenu();
            // Recording in order lets tests check both the last state and any state visited on the
            // way.
            GameManager.Instance.synchServerManager.OnStateChange += (sender, data) => _states.Add(data.state);
        }

        [Fact]
        public void PlaySignsInToCompleteAndStartsTheCity()
        {
            Server.Start();
            Boot.TapPlay();

            Assert.True(EngineLoop.RunUntil(Boot.CityStarted, 3000));
            Assert.Equal(SynchState.COMPLETE, _states.Last());
            Assert.Contains(SynchState.GET_PROFILE, _states);
            // The single player the server created is the one the client now uses, and a fresh
            // profile holds 1000 gold.
            Assert.Equal(Server.PlayerIds.Single(), GameManager.Instance.playerBl.Id);
            Assert.Equal(1000, GameManager.Instance.playerBl.Wallet.Gold);
        }

        [Fact]
        public void ServerDownShowsTheErrorWindowAndPlayingAgainSignsIn()
        {
            // The server has not been started, so sign-in cannot reach COMPLETE.
            Boot.TapPlay();
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowErrorController>, 3000));
            Assert.DoesNotContain(SynchState.COMPLETE, _states);
            UnityEngine.Object.FindObjectOfType<WindowErrorController>().OnClickOk();

            Server.Start();
            // Entering the alley again after OK retries sign-in against the running server.
            GlobalsController.Instance.sceneChangerController.MainMenuToAlley();

            Assert.True(EngineLoop.RunUntil(Boot.CityStarted, 3000));
            Assert.Equal(SynchState.COMPLETE, _states.Last());
            // The first connection window was closed when the second opened, and that one after COMPLETE.
            EngineLoop.Frame();
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<WindowConnectionController>());
        }
    }
}
