using System;
using System.IO;
using System.Reflection;
using Assets.Match3.Scripts.Utilities;
using JaltaBex.Client;
using Math3Bridge;
using Start;
using UnityEngine;
using Xunit;
using static JaltaBex.Tests.Match3.Match3BoardTests;

namespace JaltaBex.Tests.Match3
{
    /// <summary>
    /// The match-3 job from the city: start window, the board, swaps to a win reported to the Bl,
    /// then the next level lost by running out of moves.
    /// </summary>
    [Collection("Engine")]
    public class Match3JobTests : IDisposable
    {
        private readonly GameServer.GameServer _server = new GameServer.GameServer(0, GameServer.Program.DefaultLevels());
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "jaltabex-m3-" + Guid.NewGuid().ToString("N"));

        public Match3JobTests()
        {
            EngineLoop.Reset();
            Timers.listTimers.Clear();
            GraphicCache.clear();
            // The bridge is set up once per process (static flag); a fresh client needs it again.
            typeof(Match3Controller).GetField("_isInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _dataPath);
            _server.Start();
            Boot.Configure(_server.EntryPointUrl);
            Boot.CreateBootObject();
            Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<SceneMainMenuController>() != null, 300));
            Boot.TapPlay();
            Assert.True(EngineLoop.RunUntil(() => Boot.CityStarted() && Match3GameSingleton.onReady != null, 3000));
            LoadBundles(GlobalsController.Instance.Match3Controller);
        }

        public void Dispose()
        {
            _server.Dispose();
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            try { Directory.Delete(_dataPath, true); } catch (IOException) { }
        }

        [Fact]
        public void Level_lost_when_moves_run_out_costs_a_life_and_the_replay_won_by_swaps_reaches_the_Bl()
        {
            var controller = GlobalsController.Instance.Match3Controller;
            var match3 = GameManager.Instance.playerBl.Match3;
            int lives = match3.Lives;
            Assert.Equal(1, match3.Level);

            controller.OpenStartMatch3Window(false);
            UnityEngine.Object.FindObjectOfType<WindowStartMatch3Controller>().StartClick();
            Assert.True(EngineLoop.RunUntil(() => controller.Game is Match3Game g && g.level != null, 3000));

            // Level 2's board: two moves, a green goal; two red lines spend them.
            controller.Game.startLevel(1);
            var level = ((Match3Game)controller.Game).level;
            Swap(level, 2, 1, 2, 2);
            // The first accepted move starts the game in the Bl.
            Assert.True(EngineLoop.RunUntil(() => match3.InGame, 100));
            Swap(level, 2, 4, 2, 5);
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<WindowLoseMatch3Controller>, 3000));
            Assert.Equal(0, level.stepsLeft);
            // Closing (the window's Close override, as its button calls it) gives the game up.
            ((BaseWindowController)UnityEngine.Object.FindObjectOfType<WindowLoseMatch3Controller>()).Close();
            Assert.Equal(lives - 1, match3.Lives);
            Assert.False(match3.InGame);

            // Replay level 1: R R _ / _ _ R lines up three red, the goal; the win moves the level on.
            controller.InitLevel();
            level = ((Match3Game)controller.Game).level;
            Swap(level, 2, 1, 2, 2);
            Assert.True(EngineLoop.RunUntil(() => match3.Level == 2, 6000));
            Assert.False(match3.InGame);
            Assert.True(WindowsStorage.IsShowing<WindowWinMatch3Controller>());
        }
    }
}
