/*
 * Sets up a fresh engine and checks the board's rules. Zip archives are written to disk as asset
 * bundles: the shipped level files, with generated boards replacing levels 2 and 3. Setup then
 * builds a stub bridge, timers and the match-3 prefabs, and waits for onReady to hand back the
 * game. Each test starts a level by a zero-based index, so startLevel(2) deals test board 3. It
 * swaps through Swap, which retries until the board accepts, then runs the engine until the
 * expected board, step count or mix count appears. The piece ids, Id and Swap are public and
 * static, so the job tests reuse them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Assets.Match3.Scripts;
using Assets.Match3.Scripts.Managers;
using Math3Bridge;
using Math3Bridge.DataManagers;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Math3Bridge.Utilities.Helper;

namespace JaltaBex.Tests.Match3
{
    /// <summary>
    /// The board's rules on shipped level 1 (004_Assets/Resources/Match3/Levels) and two test boards in the places
    /// of levels 2 and 3 (the shipped level list counts three), loaded from bundles the way the client loads them.
    /// </summary>
    [Collection("Engine")]
    public class Match3BoardTests
    {
        /// <summary>
        /// Piece ids for the generated boards. P is used only as the goal, with amount 99, and no
        /// shown row or drop holds it, so a test board's goal is not met here.
        /// </summary>
        public const int R = 101, G = 102, B = 103, Y = 104, P = 105;

        /// <summary>
        /// Stub bridge: it reports no items and refuses to use any. addItem ignores its callbacks,
        /// and a locale lookup returns the key unchanged.
        /// </summary>
        public class Bridge : MonoBehaviour, IItemsBridge, ILocaleBridge
        {
            public int getItemsAmount(GameItemData item) => 0;
            public bool useItem(GameItemData item) => false;
            public void addItem(GameItemData item, Match3Handler onComplete, Match3Handler onCancel) { }
            public string getLocale(string refference) => refference;
            public void addLanguageListener(UnityAction languageListener) { }
            public void removeLanguageListener(UnityAction languageListener) { }
        }

        /// <summary>
        /// A new test class instance is made for each test, so every test gets its own game from
        /// Setup.
        /// </summary>
        private readonly Match3Game _game;
        /// <summary>
        /// Counted by the fourth listener given to addListeners; the no-move test reads each call
        /// as one mix of the board.
        /// </summary>
        private int _mixes;

        public Match3BoardTests()
        {
            _game = Setup();
            // Only the mix callback is needed here; the other listeners stay null.
            _game.addListeners(null, null, null, d => _mixes++, null, null);
        }

        /// <summary>
        /// Fresh engine, bundles on disk, static data and bundles loaded, the match-3 scene up.
        /// </summary>
        public static Match3Game Setup()
        {
            // Clears the previous test's objects before the bundles are rewritten and the match-3
            // prefabs are instantiated.
            EngineLoop.Reset();
            WriteBundles();
            new GameObject("Timers").AddComponent<Timers>();
            var bridge = new GameObject("Bridge").AddComponent<Bridge>();
            // The one bridge fills all three bridge slots, and the first callback does nothing.
            Match3GameSingleton.init(() => { }, bridge, bridge, bridge);
            IMatch3Game ready = null;
            Match3GameSingleton.onReady = g => ready = g;
            UnityEngine.Object.Instantiate(Resources.Load<ResourceHelper>("Match3/ResourceHelper"));
            UnityEngine.Object.Instantiate(Resources.Load<EffectsHelper>("Match3/EffectsHelper"));
            UnityEngine.Object.Instantiate(Resources.Load<Stage>("Match3/Stage"));
            // Fails the setup if the stage has not reported the game ready within the limit.
            Assert.True(EngineLoop.RunUntil(() => ready != null, 100));
            return (Match3Game)ready;
        }

        static void WriteBundles()
        {
            // Each bundle is a plain zip archive under persistentDataPath/AssetBundles/<platform>,
            // one entry per asset, with the asset's text as the entry's contents.
            var dir = Path.Combine(Application.persistentDataPath, "AssetBundles", AssetBundles.Utility.GetPlatformName());
            // Shipped level JSON keyed by file name without extension, so the keys "2" and "3"
            // below replace those levels.
            var levels = Directory.GetFiles(Path.Combine(Resources.Root, "Match3", "Levels"))
                .ToDictionary(f => Path.GetFileNameWithoutExtension(f), File.ReadAllText);
            // 2: one row of two colours, often dealt with no move; 3: a swap that lines up four, one that clears the bottom row.
            levels["2"] = Level(2, 1, new[] { "R R B B" }, "RB", true);
            // Ten steps; the rows are the fixed pieces that the bomb and gravity tests rely on.
            levels["3"] = Level(3, 10, new[] { "R R B R", "G B R G", "Y Y G Y" }, "RGBY", false);
            // These bundles only need their named assets to exist, so every entry gets an empty
            // string.
            var bundles = new Dictionary<string, string[]>
            {
                { "match3/popups", new string[0] }, { "match3/items", new[] { "GameObject", "Icon", "TargetIcon" } },
                { "match3/backgrounds", new[] { "Background" } }
            };
            foreach (var b in bundles.Keys.Concat(new[] { "match3/levels" }))
            {
                var path = Path.Combine(dir, b);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // ZipFile.Open in Create mode throws if the file exists, so any earlier archive is
                // removed first; File.Delete does nothing when the file is absent.
                File.Delete(path);
                using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
                // Only the levels bundle carries real contents, the level JSON texts.
                var entries = b == "match3/levels" ? levels : bundles[b].ToDictionary(n => n, n => "");
                foreach (var e in entries)
                    using (var w = new StreamWriter(zip.CreateEntry(e.Key).Open())) w.Write(e.Value);
            }
        }

        /// <summary>
        /// Builds a level's JSON. Row y=0 is a row of cells with actor id 2, the spawners, and the
        /// given rows follow from y=1. For example, Level(2, 1, {"R R B B"}, "RB", true) gives x 4,
        /// y 2, steps 1, and drop [101, 103]. It has four spawner cells and four empty cells, so
        /// the pieces are dealt from the drop.
        /// </summary>
        static string Level(int number, int steps, string[] rows, string drop, bool spawned)
        {
            var ids = new Dictionary<char, int> { { 'R', R }, { 'G', G }, { 'B', B }, { 'Y', Y }, { 'P', P } };
            int w = rows[0].Split(' ').Length;
            var cells = Enumerable.Range(0, w).Select(x => $"{{\"id\":1,\"x\":{x},\"y\":0,\"actor\":{{\"id\":2}}}}").ToList();
            for (int y = 0; y < rows.Length; y++)
                for (int x = 0; x < w; x++)
                    cells.Add($"{{\"id\":1,\"x\":{x},\"y\":{y + 1}" + (spawned ? "}" : $",\"child\":{{\"id\":{ids[rows[y][x * 2]]}}}}}"));
            return $"{{\"number\":{number},\"x\":{w},\"y\":{rows.Length + 1},\"steps\":{steps},\"lightning\":0," +
                   $"\"targets\":[{{\"id\":{P},\"amount\":99}}],\"drop\":[{string.Join(",", drop.Select(c => $"{{\"id\":{ids[c]}}}"))}],\"cells\":[{string.Join(",", cells)}]}}";
        }

        /// <summary>
        /// 0 marks a cell with no piece.
        /// </summary>
        public static int Id(Level level, int x, int y) => level.getCell(x, y).childItem == null ? 0 : level.getCell(x, y).childItem.id;

        /// <summary>
        /// Waits until the board takes the swap (it refuses while pieces move).
        /// </summary>
        public static void Swap(Level level, int x1, int y1, int x2, int y2)
        {
            // Once swap has succeeded, done keeps the condition true so later evaluations do not
            // swap again.
            bool done = false;
            Assert.True(EngineLoop.RunUntil(() => done = done || level.swap(level.getCell(x1, y1), level.getCell(x2, y2)), 3000));
        }

        [Fact]
        public void Swap_without_match_swaps_back_and_costs_no_step()
        {
            // In shipped level 1, (0,1) holds R and (0,2) holds G, and swapping them forms no
            // line.
            _game.startLevel(0);
            var level = _game.level;
            Swap(level, 0, 1, 0, 2);
            // The condition is never true, so this just runs 150 steps to let the swap-back
            // finish.
            EngineLoop.RunUntil(() => false, 150);
            Assert.Equal((R, G), (Id(level, 0, 1), Id(level, 0, 2)));
            Assert.Equal(10, level.stepsLeft);
        }

        [Fact]
        public void Four_in_a_row_makes_a_bomb_where_the_swap_ends()
        {
            // Index 2 is test board 3. Swapping (2,1) B with (2,2) R turns row 1 into R R R R.
            _game.startLevel(2);
            var level = _game.level;
            Swap(level, 2, 1, 2, 2);
            Assert.True(EngineLoop.RunUntil(() => level.getCell(2, 1).explosive, 300));
            // The match costs one of the ten steps.
            Assert.Equal(9, level.stepsLeft);
        }

        [Fact]
        public void Gravity_drops_pieces_into_cleared_cells_and_refills_from_the_spawners()
        {
            // Swapping (2,3) G with (3,3) Y turns row 3 into Y Y Y G.
            _game.startLevel(2);
            var level = _game.level;
            Swap(level, 2, 3, 3, 3);
            // Row 3 lines up three yellow and clears; the piece above (0,2) falls into (0,3) and every cell is full again.
            Assert.True(EngineLoop.RunUntil(() => Id(level, 0, 3) == G && level.cells.All(c => c.posY == 0 || c.childItem != null), 600));
            // The whole clear-and-refill counts as one step, 10 to 9.
            Assert.Equal(9, level.stepsLeft);
        }

        [Fact]
        public void Board_dealt_with_no_move_is_mixed_until_a_move_exists()
        {
            // Board 2 is dealt at random from R and B, so it only sometimes has no move; the loop
            // re-deals up to 30 times until at least one mix has happened.
            for (int i = 0; i < 30 && _mixes == 0; i++)
            {
                _game.startLevel(1);
                // A few steps let a mix triggered by the deal finish before the row is read.
                EngineLoop.RunUntil(() => false, 5);
                var row = Enumerable.Range(0, 4).Select(x => Id(_game.level, x, 1)).ToArray();
                // After every deal, mixed or not, the single row must offer a move.
                Assert.True(HasMove(row), string.Join(",", row));
            }
            Assert.True(_mixes > 0);
        }

        /// <summary>
        /// Tries each neighbouring swap on a copy of the row and looks for three equal ids in a
        /// row. For example, R R B R with positions 2 and 3 swapped becomes R R R B, which is a
        /// move.
        /// </summary>
        static bool HasMove(int[] r) => Enumerable.Range(0, r.Length - 1).Any(i =>
        {
            var s = (int[])r.Clone();
            (s[i], s[i + 1]) = (s[i + 1], s[i]);
            return Enumerable.Range(0, s.Length - 2).Any(j => s[j] == s[j + 1] && s[j + 1] == s[j + 2]);
        });
    }
}
