using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Match3.Scripts.Managers;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Commands;
using Math3Bridge;
using Start;
using UnityEngine;
using Xunit;
using static JaltaBex.Tests.Match3.Match3BoardTests;

namespace JaltaBex.Tests.Match3
{
    /// <summary>
    /// The match-3 job from the city: start window, the board, swaps to wins and a loss reported to the Bl,
    /// up to the all-levels-completed window.
    /// </summary>
    public class Match3JobTests : CityTestBase
    {
        public Match3JobTests()
        {
            Assert.True(EngineLoop.RunUntil(() => Match3GameSingleton.onReady != null, 3000));
        }

        [Fact]
        public void Levels_won_by_swaps_and_lost_when_moves_run_out_reach_the_Bl_up_to_all_levels_completed()
        {
            var controller = GlobalsController.Instance.Match3Controller;
            var match3 = Player.Match3;
            int lives = match3.Lives;
            Assert.Equal(1, match3.Level);
            var registered = new List<CommandNames>();
            GameManager.Instance.commandManager.commandRegistrator.OnCommandRegister += (o, e) => registered.Add(e.Command.Name);

            // Level 1: R R G / G B R lines up three red, the goal; the win moves the level on.
            var level = Open(controller);
            Swap(level, 2, 1, 2, 2);
            Assert.True(EngineLoop.RunUntil(() => match3.Level == 2, 3000));
            Next<WindowWinMatch3Controller>(w => w.NextClick());

            // Level 2: two moves, a green goal; moves that leave the greens alone lose it. The pieces they bring are
            // random, so the generator is seeded for the same pieces in every run.
            level = Open(controller);
            UnityEngine.Random.InitState(2);
            Play(level, G);
            // The first accepted move starts the game in the Bl.
            Assert.True(EngineLoop.RunUntil(() => match3.InGame, 100));
            Play(level, G);
            var gold = Player.Wallet.Gold;
            // The first move pack of a game costs 1 gold.
            Next<WindowLoseMatch3Controller>(w => w.BuyMoves());
            Assert.Equal(match3.MovesPack.MoveCount, level.stepsLeft);
            Assert.Equal(gold - 1, Player.Wallet.Gold);
            while (level.stepsLeft > 0)
                Play(level, G);
            // Closing, not buying again, costs a life.
            Next<WindowLoseMatch3Controller>(w => ((BaseWindowController)w).Close());
            Assert.Equal(lives - 1, match3.Lives);
            Assert.False(match3.InGame);

            // Tried again, level 2 is won by the one green move; level 3 by one yellow line.
            Next<WindowRestartMatch3Controller>(w => w.TryAgainClick());
            Next<WindowStartMatch3Controller>(w => w.StartClick());
            Swap(((Match3Game)controller.Game).level, 3, 4, 4, 4);
            Next<WindowWinMatch3Controller>(w => w.NextClick());
            Swap(Open(controller), 2, 1, 2, 2);
            Next<WindowWinMatch3Controller>(w => w.NextClick());
            Assert.True(EngineLoop.RunUntil(Boot.CityStarted, 3000));
            controller.OpenStartMatch3Window(false);
            Assert.True(WindowsStorage.IsShowing<WindowMatch3AllLevelsCompletedController>());

            // Each start, win, bought moves and loss was registered with the Bl's commands.
            var s = CommandNames.Match3StartGame;
            Assert.Equal(new[] { s, CommandNames.Match3GameWin, s, CommandNames.Match3BuyMove, CommandNames.Match3GameLassed, s, CommandNames.Match3GameWin, s, CommandNames.Match3GameWin },
                registered.Where(n => n.ToString().StartsWith("Match3")));
        }

        /// <summary>
        /// From the city: the start window's Start, then the board of the Bl's level once the scene is ready.
        /// </summary>
        static Level Open(Match3Controller controller)
        {
            var old = (controller.Game as Match3Game)?.level;
            Assert.True(EngineLoop.RunUntil(Boot.CityStarted, 3000));
            controller.OpenStartMatch3Window(false);
            UnityEngine.Object.FindObjectOfType<WindowStartMatch3Controller>().StartClick();
            Assert.True(EngineLoop.RunUntil(() => controller.Game is Match3Game g && g.level != null && g.level != old, 3000));
            return ((Match3Game)controller.Game).level;
        }

        static void Next<T>(Action<T> click) where T : BaseWindowController
        {
            Assert.True(EngineLoop.RunUntil(WindowsStorage.IsShowing<T>, 3000), typeof(T).Name);
            click(UnityEngine.Object.FindObjectOfType<T>());
        }

        /// <summary>
        /// Swaps two pieces into a line as soon as the board takes a swap, moving no <paramref name="avoid"/>;
        /// nothing once the level is over.
        /// </summary>
        static void Play(Level level, int avoid)
        {
            bool done = false;
            Assert.True(EngineLoop.RunUntil(() => done = done || level.success || level.stepsLeft == 0 || TrySwap(level, avoid), 3000));
        }

        static bool TrySwap(Level level, int avoid)
        {
            var moves = from a in level.cells from b in level.cells
                where b.posX + b.posY == a.posX + a.posY + 1 && (b.posX == a.posX || b.posY == a.posY)
                let ia = Id(level, a.posX, a.posY) let ib = Id(level, b.posX, b.posY)
                where ia > 0 && ib > 0 && ia != ib && ia != avoid && ib != avoid
                let swapped = (Func<int, int, int>)((x, y) => level.getCell(x, y) == a ? ib : level.getCell(x, y) == b ? ia : level.getCell(x, y)?.childItem?.id ?? 0)
                let ma = Line(swapped, a.posX, a.posY) let mb = Line(swapped, b.posX, b.posY)
                where ma || mb
                select (a, b);
            var move = moves.FirstOrDefault();
            return move.a != null && level.swap(move.a, move.b);
        }

        static bool Line(Func<int, int, int> id, int x, int y)
        {
            int Run(int dx, int dy)
            {
                int n = 0;
                while (id(x + dx * (n + 1), y + dy * (n + 1)) == id(x, y)) n++;
                return n;
            }
            return Run(1, 0) + Run(-1, 0) >= 2 || Run(0, 1) + Run(0, -1) >= 2;
        }
    }
}
