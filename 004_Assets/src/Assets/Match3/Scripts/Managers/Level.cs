/*
 * Runs one match-3 board: init builds cells, drop tables, targets and collectables from LevelData,
 * and start resets the budget (steps, or time in milliseconds) and deals the first items. Player
 * input enters through swap/continueSwap, activateCell and clickCell, and each of these ends by
 * starting an asynchronous cycle: updateField drops items, Transition animates them, stopFalling
 * activates pending cells, and checkMatch resolves matches and calls updateField again until
 * nothing moves. When a pass moves nothing, autoUpdateAll and postProcessing handle transports,
 * expanders, lightning, queued items, the post-win bonus phase and failure checks. Cells touched
 * in the current pass are gathered in the lazily created moved list, and checkMatch swaps that
 * list for a fresh one. Cells are reached through getCell, which looks up _index by the value of
 * Cell.getName. dispose sets _disposed so that pending callbacks return early.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto;

using Math3Bridge;
using Math3Bridge.DataManagers;
using Math3Bridge.Utilities;
using CellItemData = Math3Bridge.DataManagers.CellItemData;

using Assets.Match3.Scripts.DataManagers;
using Assets.Match3.Scripts.Constants;
using Assets.Match3.Scripts.StaticData;
using Assets.Match3.Scripts.Events;
using Assets.Match3.Scripts.Graphic;
using Assets.Match3.Scripts.Utilities;

namespace Assets.Match3.Scripts.Managers {
    /// <summary>
    /// Instance state belongs to one board, but _allBombs, declared at the bottom, is static and is
    /// shared by every Level.
    /// </summary>
    public class Level {
        /// <summary>
        /// Seconds. The success setter waits this long before it shows success in the UI, and
        /// postProcessing waits SUCCESS_DELAY - 0.7 = 1.3 s before the bonus phase.
        /// </summary>
        private const float SUCCESS_DELAY = 2f;
        /// <summary>
        /// Time limit in seconds, taken from LevelData. A value above zero switches the level to
        /// time mode, and start multiplies it by 1000 into timeLeft.
        /// </summary>
        public int time;

        private string _name;
        private int _backId;

        /// <summary>
        /// Overwritten by data.shovel in init, so the default only holds for a Level that was never
        /// initialised.
        /// </summary>
        private bool _hasShovel = true;

        /// <summary>
        /// The three counters are reset by nextStep at the start of each move and are reported to
        /// the effects helper as combo, bomb and target totals for that move.
        /// </summary>
        private int _matchesCounter;
        private int _bombsCounter;
        private int _targetsCounter;

        /// <summary>
        /// Maps Cell.name to its cell so getCell can find a cell without scanning _cells. addCell
        /// throws on a repeated name, so each position holds at most one cell.
        /// </summary>
        private Dictionary<int, Cell> _index;
        private List<Cell> _cells;
        private List<TargetItem> _targets;
        /// <summary>
        /// Spawn table used by selectItem. Each entry carries a weight and a max, and init replaces
        /// max with the summed cap of the entry's drop group.
        /// </summary>
        private List<DropItem> _drop;
        private List<CollectableItem> _collectables;

        /// <summary>
        /// Move budget for step mode. init overwrites it with data.steps, and stepsNumber reports
        /// how many of these moves are used.
        /// </summary>
        public int steps = 50;
        private int _coins;
        /// <summary>
        /// Coin value captured in start, so coinsEarned gives the coins gained during this run.
        /// </summary>
        private int _startCoins;

        private UnityEvent _completeHandler;
        private UnityEvent _mixHandler;
        private UnityEvent _timeFallHandler;
        private UnityEvent _stepsFallHandler;
        private UnityEvent _startHandler;

        private int _number = 1;

        /// <summary>
        /// Board size in cells. The setters clamp to at least 3, and clear puts both back to 10.
        /// </summary>
        private int _sizeX = 10;
        private int _sizeY = 10;

        /// <summary>
        /// _complete stops swaps, clicks and hints once the level has ended either way. _success
        /// means all targets are met. _successDelayed records that the one-time pause before the
        /// bonus phase has already run.
        /// </summary>
        private bool _complete;
        private bool _success;
        private bool _successDelayed;

        /// <summary>
        /// Id of the 0.1 s clock timer, or -1 when none was added. clear removes the timer when the
        /// id is not negative.
        /// </summary>
        private int _timerID = -1;
        /// <summary>
        /// Stays true until start has finished its first fill. While it is set, postProcessing only
        /// tells the UI that a move may begin.
        /// </summary>
        private bool _starting = true;

        /// <summary>
        /// Timestamp in milliseconds of the last clock tick that was applied, compared against
        /// Time.realtimeSinceStartup * 1000.
        /// </summary>
        private double _lastTime;
        private int _stepsLeft;
        /// <summary>
        /// Budget values frozen at the moment success becomes true. The setters stop updating them
        /// after that, and the data getter exports them.
        /// </summary>
        private int _successStepsLeft;
        private double _timeLeft;
        private double _successTimeLeft;
        private bool _useTime;

        /// <summary>
        /// Cells changed in the current pass. Always reach it through the moved property, which
        /// recreates the list after checkMatch or clear sets it to null.
        /// </summary>
        private List<Cell> _moved;

        private bool _disposed;

        /// <summary>
        /// lightning is the level's multiplier for lightning gain, taken from data. _lightning is
        /// the current meter, where each whole unit can be spent on one lightning item.
        /// </summary>
        public double lightning = 1;
        private double _lightning;
        private Cell _lightningCell;

        /// <summary>
        /// _autoUpdate and _itemsUpdate are raised by nextStep and cleared in turn by
        /// autoUpdateAll. _autoExpantion is set false for one turn after an expander item is
        /// collected.
        /// </summary>
        private bool _autoUpdate;
        private bool _autoExpantion = true;

        private DisplayGrid _renderer;
        private DisplayLevelUI _levelUI;

        private bool _pause;

        /// <summary>
        /// True while a bonus bomb from the success phase is being placed, so the next
        /// postProcessing reruns the cycle once more before it dispatches success.
        /// </summary>
        private bool _placingInProgress;

        /// <summary>
        /// Threshold in whole seconds below which the timer tick sound plays. It is set to -1 after
        /// the sound plays once.
        /// </summary>
        private int _intTime = 5;

        /// <summary>
        /// _started records whether the start handler has fired. _inProgress is true from
        /// updateField until postProcessing hands control back to the player, and timeTickHandler
        /// skips failure checks while it is set.
        /// </summary>
        private bool _started;
        private bool _inProgress;
        private bool _shovelInUse;

        private DisplayObject _background;

        /// <summary>
        /// Set after availability has been marked for the current field pass. updateField clears
        /// it, and getRefreshableCell marks availability again when it is false.
        /// </summary>
        private bool _marked;
        private bool _itemsUpdate;

        /// <summary>
        /// Ids of the repeating hint (5 s) and idle (3 s) timers, or -1 when absent.
        /// </summary>
        private int _hintTimer = -1, _idleTimer = -1;
        /// <summary>
        /// Largest possible match found by the last checkAllMatches call. showHint and
        /// showIdleEffect do nothing while it is null.
        /// </summary>
        private CheckMatchResult _bestMatch;

        /// <summary>
        /// Scratch state for angleSort. sortByAngle sets these fields before it calls Sort, because
        /// a Comparison delegate has no extra parameters.
        /// </summary>
        private Point _startPoint;
        private Point _centerPoint;
        private float _startAngle;

        /// <summary>
        /// True while the shovel animation runs. It makes shovelInUse report true and keeps
        /// checkSteps from ending a timed level mid-dig.
        /// </summary>
        private bool _shovelInProcess;

        /// <summary>
        /// clear builds the empty collections that every other member expects to exist.
        /// </summary>
        public Level() {
            clear();
            _disposed = false;
        }

        /// <summary>
        /// Builds the board from LevelData, replacing whatever was loaded before. The UI and
        /// renderer are created here, so init must run before start and before any setter that
        /// writes to _levelUI.
        /// </summary>
        public void init(LevelData data) {
            GraphicCache.initLevel(data);

            // Static and filled only on the first init of any Level. Null entries in the explosive
            // table are skipped, and getNewBomb draws bonus bombs from this list.
            if (_allBombs == null) {
                _allBombs = new List<DropItem>();
                for (int i = 0; i < StaticSingleton.instance.explosive.Count; i++) {
                    DropItemData item = StaticSingleton.instance.explosive[i];
                    if (item != null) {
                        _allBombs.Add(new DropItem(this, item));
                    }
                }
            }

            // Disposes the previous board's objects and timer and resets sizes, flags and _backId,
            // so every value below is written over a clean state.
            this.clear();
            _coins = coins;

            _backId = data.backId;

            this._hasShovel = data.shovel;

            // Through the clamping setters, so a LevelData width or height below 3 becomes 3.
            this.sizeX = data.x;
            this.sizeY = data.y;

            lightning = data.lightning;
            time = data.time;
            steps = data.steps;
            this.number = data.number;
            this.name = data.name;

            // Set directly here because the stepsLeft and timeLeft setters ignore writes for the
            // mode that is not active.
            this._useTime = this.time > 0;

            this._renderer = Catalogue.stage.createDisplayObject<DisplayGrid>(Catalogue.stage);
            this._renderer.level = this;

            // Sums max per drop group and then gives every item in a group that total. Example:
            // two items in group 2 with max 3 and 4 both end with max 7, so selectItem caps the
            // group's combined count on the board at 7.
            Dictionary<int, int> caps = new Dictionary<int, int>();
            foreach (DropItemData item in data.drop) {
                int group = item.staticObject.dropGroup;
                
                if (!caps.ContainsKey(group)) {
                    caps.Add(group, 0);
                }
                
                caps[group] += item.max;

                drop.Add(new DropItem(this, item));
            }

            for (int i = 0; i < drop.Count; i++) {
                drop[i].max = caps[drop[i].staticObject.dropGroup];
            }

            foreach (TargetItemData item in data.targets) {
                targets.Add(new TargetItem(this, item));
            }

            // Cells are sorted before insertion, so _cells, and every loop over it, follows the
            // order sortCells gives.
            data.sortCells();
            foreach (CellData item in data.cells) {
                addCell(new Cell(this, item));
            }

            foreach (CollectableData item in data.collectables) {
                // Collectables are created without a cell. updateCollectables, called from start,
                // assigns their positions.
                _collectables.Add(new CollectableItem(this, null, item));
            }

            _renderer.updateBackground();
            // initUI reads lightningCell, which creates the off-board lightning cell on first
            // access.
            initUI();
        }

        public bool hasShovel {
            get {
                return _hasShovel;
            }
        }

        /// <summary>
        /// Negative values clamp to 0, and every write is pushed to the level UI, so the setter
        /// needs initUI to have run.
        /// </summary>
        public int coins {
            get {
                return _coins;
            }
            set {
                if (value < 0) {
                    value = 0;
                }
                _coins = value;
                _levelUI.coins = coins;
            }
        }

        /// <summary>
        /// Can be negative if coins are spent during the level.
        /// </summary>
        public int coinsEarned {
            get {
                return _coins - _startCoins;
            }
        }

        private void initUI() {
            this._levelUI = Catalogue.stage.createUI(this);
            // lightningCell is created lazily by its getter, so this call also builds the
            // lightning item whose renderer the UI holds.
            this._levelUI.placeLightning(this.lightningCell.renderer.gameObject);
        }

        public DisplayLevelUI UI {
            get {
                return _levelUI;
            }
        }

        public DisplayGrid renderer {
            get {
                return _renderer;
            }
        }

        /// <summary>
        /// Instantiated on first use from the backgrounds entry at _backId. clear disposes it and
        /// sets _backId to -1, so _backId must be valid again before the next access.
        /// </summary>
        private DisplayObject background {
            get {
                if (_background == null) {
                    _background = GameObject.Instantiate(ResourceUtill.getResource<GameObject>(StaticSingleton.instance.backgrounds[_backId], "Background")).GetComponent<DisplayObject>();
                }
                return _background;
            }
        }

        private void updateUIBack() {
            _levelUI.setBackground(background);
        }

        /// <summary>
        /// Starts or restarts play on a board that init has built. The handlers are stored for
        /// later callbacks, and a non-negative backId replaces the level's own background.
        /// </summary>
        public void start(int coins, UnityEvent completeHandler, UnityEvent timeFallHandler, UnityEvent stepsFallHandler, UnityEvent mixHandler, UnityEvent startHandler, int backId = -1) {
            _completeHandler = completeHandler;
            _timeFallHandler = timeFallHandler;
            _stepsFallHandler = stepsFallHandler;
            _mixHandler = mixHandler;
            _startHandler = startHandler;

            if (backId >= 0) {
                _backId = backId;
            }

            // Collectables are placed while the board has no items yet, before fillLevel deals the
            // first items.
            updateCollectables(true);

            updateUIBack();

            // Target progress starts from zero on every start, so a restarted level does not keep
            // earlier counts.
            foreach (TargetItem targetItem in targets) {
                targetItem.complete = 0;
            }

            // Sets the UI through the coins setter, then records the baseline for coinsEarned.
            this.coins = coins;
            _startCoins = coins;
            _shovelInUse = false;
            _placingInProgress = false;
            _complete = false;
            success = false;
            // _useTime is assigned before the budget setters in both branches because each setter
            // returns early in the wrong mode. In time mode the stepsLeft write is ignored, and in
            // step mode the timeLeft write is ignored.
            if (time > 0) {
                _useTime = true;
                stepsLeft = 0;
                timeLeft = time * 1000;
                _lastTime = Time.realtimeSinceStartup * 1000;
                // Ticks every 0.1 s. timeTickHandler measures real elapsed time itself, so the
                // tick rate only affects how often the UI and failure checks run.
                _timerID = Timers.addTimer(new EndlessTimer(0.1f, timeTickHandler), this);
            } else {
                _useTime = false;
                timeLeft = 0;
                stepsLeft = this.steps;
            }

            // The clock stays paused until the first nextStep calls resume, which also fires
            // _startHandler once.
            _started = false;
            pause();
            // fillLevel places non-matching items into empty available cells, then updateField
            // runs the drop cycle for the fresh board.
            fillLevel();
            updateField();
            updateHintTimer();

            _starting = false;
        }

        /// <summary>
        /// Places collectables. Fixed ones, and every one when random is false, go to their stored
        /// posX/posY. Auto-positioned ones are placed by a randomized backtracking search over
        /// cells that are ready and still free. If the search fails, the method re-runs with random
        /// false so the auto items also use their stored positions.
        /// </summary>
        public void updateCollectables(bool random = true) {
            int size, cx, cy;
            Cell cell;
            int isFree;

            CalculationResult rez = null;
            int counter = 0;

            List<int> randomX = new List<int>();
            List<int> randomY = new List<int>();

            // randomX holds 0..sizeX-1 and randomY holds 0..sizeY-1, filled in one loop up to the
            // larger size and shuffled below.
            size = Math.Max(sizeX, sizeY);
            for (int i = 0; i < size; i++) {
                if (i < sizeX) {
                    randomX.Add(i);
                }
                if (i < sizeY) {
                    randomY.Add(i);
                }
            }

            // FUNCTIONS -------------------------------------------------------------------
            Func<int, int, Point, List<List<int>>, List<List<int>>> updateFreeCells = (posX, posY, size_, cells) => {
                // Marks an item's footprint as taken (0) in the given grid, with the grid indexed
                // [x][y].
                for (int x = posX; x < posX + size_.x; x++) {
                    for (int y = posY; y < posY + size_.y; y++) {
                        cells[x][y] = 0;
                    }
                }
                return cells;
            };

            // Deep copy, so each branch of the search can mark cells without changing the caller's
            // grid.
            Func<List<List<int>>, List<List<int>>> copyVectorInt = (vector) => {
                List<List<int>> rez_ = new List<List<int>>();
                foreach (List<int> item in vector) {
                    rez_.Add(item.ToList());
                }
                return rez_;
            };

            // A footprint fits only if it stays inside the board and every covered cell is free
            // (1). Example: a 2x2 item at x = 8 on a 10-wide board uses columns 8 and 9 and
            // passes, while at x = 9 it needs 11 > 10 and fails.
            Func<int, int, Point, List<List<int>>, bool> checkFit = (posX, posY, size_, cells) => {
                // Out of bounds
                if (posX + size_.x > sizeX || posY + size_.y > sizeY) {
                    return false;
                }

                // Check free cells
                for (int x = posX; x < posX + size_.x; x++) {
                    for (int y = posY; y < posY + size_.y; y++) {
                        if (cells[x][y] == 0) {
                            return false;
                        }
                    }
                }
                return true;
            };

            // Randomize
            randomX.Sort(randomize);
            // The comparator ignores both arguments and returns a random sign, so the sort leaves
            // the indices in a random order, and the search tries positions in that order.
            randomY.Sort(randomize);

            Func<List<CollectableItem>, List<List<int>>, CalculationResult> calculate = null;
            // Depth-first search. It takes the first remaining item, tries each shuffled (x, y)
            // where it fits, marks its footprint on a copy and recurses on the rest. Positions are
            // written into cr.items as the recursion unwinds after the last item is placed.
            // Returns null when nothing fits.
            calculate = (items, cells) => {
                counter++;
                // counter is shared by every recursive call through the closure, so at most 10000
                // calls are made in total before the whole search gives up with null.
                if (counter > 10000) {
                    return null;
                }

                // Crop array
                List<CollectableItem> copy = items.ToList();
                CollectableItem item = copy[0];
                copy.RemoveAt(0);
                Point size_ = item.staticObject.size;

                foreach (int x in randomX) {
                    foreach (int y in randomY) {
                        if (checkFit(x, y, size_, cells)) {
                            List<List<int>> copyCells = copyVectorInt(cells);
                            updateFreeCells(x, y, size_, copyCells);

                            CalculationResult cr;
                            if (copy.Count > 0) {
                                cr = calculate(copy, copyCells);
                            } else {
                                cr = new CalculationResult();
                                cr.freeCells = copyCells;
                            }
                            if (cr != null) {
                                cr.items[item] = new Point(x, y);
                                return cr;
                            }
                        }
                    }
                }
                return null;
            };
            // -------------------------------------------------------------------------- FUNCTIONS


            clearCollectables();

            List<List<int>> freeCells = new List<List<int>>();
            int sq = 0;

            // Сразу пропихиваем фиксированые коллекты
            // больше устанавливать не пытаемся
            List<CollectableItem> collectItems = new List<CollectableItem>();
            // sq starts as the total area of every collectable, fixed or not. The grid loop below
            // subtracts one for each ready cell.
            foreach (CollectableItem item in collectables) {
                sq += (int)item.staticObject.size.x * (int)item.staticObject.size.y;
                if (item.autoPosition && random) {
                    collectItems.Add(item);
                } else {
                    cell = getCell(item.posX, item.posY);
                    cell.collectableItem = item;
                }
            }

            // Sort by size
            collectItems.Sort(sortBySquare);

            // Collect grid
            for (int x = 0; x < sizeX; x++) {
                freeCells.Add(new List<int>());
                for (cy = 0; cy < sizeY; cy++) {
                    cell = getCell(x, cy);
                    if (cell == null) {
                        freeCells[x].Add(0);
                        continue;
                    }

                    bool notEmpty = cell.collectablesReady;
                    if (notEmpty) {
                        sq--;
                    }

                    if (notEmpty && cell.collectableItem == null) {
                        isFree = 1;
                    } else {
                        isFree = 0;
                    }

                    freeCells[x].Add(isFree);
                }
            }

            // The total collectable area exceeds the ready cells. sq does not depend on random, so
            // the retry with random false places the fixed positions and then reaches the throw.
            if (sq > 0) {
                clearCollectables();

                if (random == false) {
                    throw new Exception("Impossible to place collectables: there are not enough free cells.");
                }

                updateCollectables(false);

                return;
            }

            CalculationResult result = null;

            if (collectItems.Count > 0) {
                result = calculate(collectItems, freeCells);
            }

            // Each auto item goes to the cell recorded for it by the search. Result coordinates
            // are stored as Point and cast back to int.
            if (result != null) {
                foreach (CollectableItem item in collectItems) {
                    cell = getCell((int)result.items[item].x, (int)result.items[item].y);
                    cell.collectableItem = item;
                }
            } else if (collectItems.Count > 0) {
                clearCollectables(false);
                updateCollectables(false);
            }
        }

        /// <summary>
        /// all = true detaches every collectable. all = false detaches only auto-positioned ones.
        /// The link is cleared on both the cell and the item.
        /// </summary>
        private void clearCollectables(bool all = true) {
            foreach (Cell cell in _cells) {
                if (cell == null) {
                    continue;
                }

                CollectableItem item = cell.collectableItem;
                if (item == null) {
                    continue;
                }

                if (item.autoPosition || all) {
                    cell.collectableItem = null;
                    item.cell = null;
                }
            }
        }

        private int randomize(int a, int b) {
            return UnityEngine.Random.Range(0f, 1f) > 0.5 ? 1 : -1;
        }

        /// <summary>
        /// Comparison for List.Sort that orders by area descending, then by width descending, and
        /// returns 0 only for equal area and equal width.
        /// </summary>
        private int sortBySquare(CollectableItem item1, CollectableItem item2) {
            int a, b;
            Point p1 = item1.staticObject.size;
            Point p2 = item2.staticObject.size;
            a = (int)p1.x * (int)p1.y;
            b = (int)p2.x * (int)p2.y;
            if (a > b) {
                return -1;
            } else if (a < b) {
                return 1;
            } else {
                if (p1.x > p2.x) {
                    return -1;
                }
                else if (p1.x < p2.x) {
                    return 1;
                }
                else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Reads true while the shovel is selected or while its animation is still running. Writing
        /// it changes only the selection flag.
        /// </summary>
        public bool shovelInUse {
            get {
                return _shovelInUse || _shovelInProcess;
            }
            set {
                _shovelInUse = value;
            }
        }

        /// <summary>
        /// Availability is rebuilt from scratch, so cells that are no longer reachable lose the
        /// flag.
        /// </summary>
        private void markAvailability() {
            clearAvailability();
            updateAvailability();
        }

        private void clearAvailability() {
            foreach (Cell cell in _cells) {
                cell.available = false;
            }
        }

        /// <summary>
        /// Repeats full board scans until one pass changes nothing, so availability spreads as far
        /// as it can. Because of the short-circuit ||, cells later in a pass are skipped once a
        /// change is seen, and the next recursive pass reaches them.
        /// </summary>
        private void updateAvailability() {
            Cell cell;

            int y, x;

            bool another = false;

            for (y = 0; y < sizeY; y++) {
                for (x = 0; x < sizeX; x++) {
                    cell = getCell(x, y);
                    if (cell != null) {
                        another = another || cell.markAvailability();
                    }
                }
            }

            if (another) {
                updateAvailability();
            }

            _marked = true;
        }

        /// <summary>
        /// Gives every empty, available, non-wall cell a new item through getRefreshItem, which
        /// places it at once and avoids creating an immediate match. The spawned flag marks these
        /// starting items for getRefreshableCell.
        /// </summary>
        private void fillLevel() {
            markAvailability();
            foreach (Cell cell in _cells) {
                if (cell.wall ||
                    cell.available == false ||
                    cell.childItem != null) {
                    continue;
                }

                CellItem item = getRefreshItem(cell);
                if (item == null) {
                    continue;
                }

                item.spawned = true;
            }
        }

        /// <summary>
        /// Step budget for step mode. In time mode writes are ignored.
        /// </summary>
        public int stepsLeft {
            get {
                return _stepsLeft;
            }
            set {
                if (_useTime) {
                    return;
                }

                // Values clamp at 0. Raising the budget from 0 clears _complete, so extra steps
                // gained after running out let play continue. Example: stepsLeft 0 with _complete
                // true, then stepsLeft = 5 sets _complete false.
                if (value <= 0) {
                    value = 0;
                } else if (_stepsLeft <= 0) {
                    this._complete = false;
                }

                if (!success) {
                    _successStepsLeft = value;
                }
                _stepsLeft = value;
                _levelUI.stepsLeft = _stepsLeft;
            }
        }

        /// <summary>
        /// Moves used so far. Extra steps from STEPS items raise stepsLeft, so the result can go
        /// below zero.
        /// </summary>
        public int stepsNumber {
            get {
                return steps - stepsLeft;
            }
        }

        /// <summary>
        /// Remaining time in milliseconds for time mode. It follows the same clamping, reopening
        /// and success-snapshot rules as stepsLeft, and is ignored in step mode.
        /// </summary>
        public double timeLeft {
            get {
                return _timeLeft;
            }
            set {
                if (!_useTime) {
                    return;
                }
                if (value <= 0) {
                    value = 0;
                } else if (_timeLeft <= 0) {
                    this._complete = false;
                }

                if (!success) {
                    _successTimeLeft = value;
                }
                _timeLeft = value;
                _levelUI.timeLeft = (float)_timeLeft;
            }
        }

        /// <summary>
        /// While paused, timeTickHandler uses a zero difference, so no time is consumed.
        /// </summary>
        public void pause() {
            if (_pause)
                return;
            _pause = true;
        }

        public void resume() {
            if (!_pause)
                return;
            _pause = false;

            // The start handler fires only on the first resume after start, which is the player's
            // first move.
            if (!_started) {
                _started = true;
                if (_startHandler != null)
                    _startHandler.Invoke();
            }
        }

        /// <summary>
        /// Subtracts real elapsed milliseconds since _lastTime. While Transition is running it
        /// returns before _lastTime is updated, so the time of the animation is subtracted all at
        /// once on the first tick after it ends. The UI still shows the projected value during the
        /// animation.
        /// </summary>
        private void timeTickHandler(object sender) {
            double time = Time.realtimeSinceStartup * 1000, difference = 0;
            if (!_pause) {
                difference = time - _lastTime;
            }

            double timeLeft_ = this.timeLeft - difference;

            if (!_complete) {
                _levelUI.timeLeft = (float)timeLeft_;
            }

            if (Transition.running) {
                return;
            }

            _lastTime = time;

            if (_complete) {
                return;
            }

            this.timeLeft = timeLeft_;

            if (!_inProgress) {
                // The cast binds before the division, so this compares whole seconds. Example:
                // 5400 ms gives 5, which meets the default threshold of 5, so the tick sound plays
                // once and _intTime becomes -1, and it cannot fire again.
                if (_intTime >= (int)timeLeft / 1000) {
                    _intTime = -1;
                    EffectType.TIMER_TICK.playSound();
                    Debug.Log("timeTick " + _intTime + " " + (timeLeft / 1000));
                }
                checkSteps();
            }
        }

        /// <summary>
        /// Guarded by _complete, so the fail handler runs at most once even if several checks reach
        /// it.
        /// </summary>
        private void timeFail() {
            if (_complete) {
                return;
            }
            complete();
            if (_timeFallHandler != null) {
                _timeFallHandler.Invoke();
            }
        }

        private void stepsFail() {
            if (_complete) {
                return;
            }
            complete();
            if (_stepsFallHandler != null) {
                _stepsFallHandler.Invoke();
            }
        }

        /// <summary>
        /// One drop pass. Each empty cell pulls at most one item from above: first straight down,
        /// then through teleports, then straight and diagonal moves again. If anything moved, the
        /// pass ends in a Transition whose completion calls stopFalling. Otherwise the board is
        /// checked for available matches and either reshuffled or handed to autoUpdateAll.
        /// </summary>
        private void updateField() {
            int y, x;

            Cell fromCell = null;
            Cell toCell = null;

            Cell oldToCell;
            Cell oldFromtCell;

            bool stop = false;

            if (_disposed) {
                return;
            }

            _inProgress = true;

            // Every cell recomputes its next item before any movement is planned.
            setAllNextItems();

            _marked = false;

            // Both lists start as the same copy of _cells. A cell's slot is set to null once it
            // has received an item in this pass, so each cell is filled at most once, and an index
            // from one list names the same cell in the other.
            List<Cell> toStable = _cells.ToList();
            List<Cell> fromStable = _cells.ToList();

            Action <Cell> removeToIndex = (cell) => {
                int index = toStable.IndexOf(cell);
                if (index >= 0) {
                    toStable[index] = null;
                }
            };

            Action <Cell> removeFromIndex = (cell) => {
                int index = fromStable.IndexOf(cell);
                if (index >= 0) {
                    toStable[index] = null;
                }
            };

            // Moves an item through a teleport only while the cell above the teleport's target
            // position is still open in this pass. On success that cell and the destination are
            // closed for the rest of the pass.
            Action<Cell, Cell> teleportCells = (from, to) => {
                if (from == null || to == null) {
                    return;
                }

                Cell parentCell = getCell((int)from.targetPos.x, (int)from.targetPos.y - 1);

                if (!toStable.Contains(parentCell)) {
                    return;
                }

                stop = from.teleportTo(to, false);
                if (stop) {
                    addMoved(to);
                    removeToIndex(to);
                    removeFromIndex(parentCell);
                }
            };

            // stop is set when a move succeeds, so a cell filled earlier in the same x iteration
            // blocks the diagonal tries that follow.
            Action<Cell, Cell> moveCells = (from, to) => {
                if (stop || from == null || to == null) {
                    return;
                }

                if (!toStable.Contains(from)) {
                    return;
                }

                if (!fromStable.Contains(from)) {
                    return;
                }

                stop = from.translateTo(to, false, false);
                if (stop) {
                    addMoved(to);

                    if (from == fromCell) {
                        fromCell = null;
                    }

                    removeToIndex(to);
                    removeFromIndex(from);
                }
            };

            // Teleport pass, from the bottom row upward, for source cells flagged as teleports.
            Action step = () => {
                stop = false;
                int hight = sizeY - 1;
                for (y = hight; y >= 1; y--) {
                    for (x = 0; x < sizeX; x++) {
                        fromCell = getCell(x, y - 1);
                        if (fromCell == null || !fromCell.teleport) {
                            continue;
                        }
                        toCell = getCell(x, y);
                        teleportCells(fromCell, toCell);
                    }
                }
            };

            // Scans rows from the bottom (highest y) upward, since y - 1 is the cell above. With
            // first true only straight drops are tried. Otherwise, after the straight drop, the
            // item up-left (oldFromtCell) may fall into toCell, and the item above may fall
            // down-left into oldToCell, skipping targets that already have a falling item.
            Action<bool> steps = (first) => {
                for (y = sizeY - 1; y >= 0; y--) {
                    oldToCell = null;
                    oldFromtCell = null;
                    for (x = 0; x < sizeX; x++) {

                        stop = false;

                        toCell = getCell(x, y);
                        fromCell = getCell(x, y - 1);

                        moveCells(fromCell, toCell);

                        if (first) {
                            continue;
                        }

                        if (toCell != null && toCell.fallItem != null) {
                            toCell = null;
                        }

                        if (oldToCell != null && oldToCell.fallItem != null) {
                            oldToCell = null;
                        }

                        moveCells(oldFromtCell, toCell);
                        moveCells(fromCell, oldToCell);

                        oldToCell = toCell;
                        oldFromtCell = fromCell;
                    }
                }
            };

            // Straight drops come first so vertical falls take priority over teleport and diagonal
            // fills.
            steps(true);
            step();
            steps(false);
            
            UnityEvent moveComplete = new UnityEvent();
            moveComplete.AddListener(stopFalling);
            if (moved.Count > 0) {
                // Remove hint click timer
                removeHintTimer();
                Transition.execute(null, moveComplete);
                return;
            }

            // Nothing fell, no auto update is pending and no move can produce a match, so pending
            // lightning is settled and the board is offered for a reshuffle before postProcessing.
            if (!_autoUpdate && checkAllMatches() == null) {
                calcLightning();
                mixLevel();
                postProcessing();
                return;
            }

            calcLightning();
            autoUpdateAll();
        }

        private List<Vector2> getMoved(int x, int y) {
            if (moved == null) {
                return null;
            }
            return moved.Select(item => {
                return new Vector2(item.posX, item.posY);
            }).ToList();
        }

        /// <summary>
        /// Runs after a fall animation. At most one activated cell is triggered per call, and that
        /// cell is added to moved so checkMatch resolves it in the next round.
        /// </summary>
        private void stopFalling() {
            bool more = false;

            foreach (Cell cell in moved) {
                if (!cell.moving) {
                    cell.bounce();
                }
            }

            foreach (Cell cell in cells) {
                if (cell.activated) {
                    more = true;
                    cell.activate(false);
                    addMoved(cell);
                    break;
                }
            }

            // Должен стоять перед проверкой матчей, т.к. может добавить молнию в cells
            if (!more) {
                calcLightning();
            }

            checkMatch();
        }

        /// <summary>
        /// A change resets the bonus-phase delay flag and schedules the UI update SUCCESS_DELAY
        /// seconds later. Setting the same value again does nothing.
        /// </summary>
        public bool success {
            get {
                return _success;
            }
            set {
                if (this._success == value) {
                    return;
                }
                this._success = value;
                this._successDelayed = false;
                Timers.OnTimerHandler handler = (sender) => {
                    _levelUI.success = value;
                };
                Timers.addTimer(new SimpleTimer(SUCCESS_DELAY, handler), this);
            }
        }

        /// <summary>
        /// End-of-pass logic, run once nothing is left to fall. After a win it spends the remaining
        /// budget on bonus bombs and destroyer blasts and reruns updateField until both are used
        /// up, then reports success. Otherwise it turns full lightning charges into items or hands
        /// control back to the player and checks for failure.
        /// </summary>
        private void postProcessing() {
            CellItem item;
            bool explode = false;

			if (_starting) {
                _levelUI.stepStarted();
                return;
            }

            UnityEvent continueEvent = new UnityEvent();
            UnityEvent finalEvent = new UnityEvent();
            // finalEvent reruns updateField after the animations queued below, which drives the
            // bonus loop.
            finalEvent.AddListener(updateField);

            // Highlights a destroyer, then chains its own explosion and a field update after the
            // current animation finishes.
            Action<Cell> checkTwoDestroyers = (destroyer) => {
                UnityAction explodeDestroyer = () => {
                    destroyer.explode();
                    Transition.execute(null, finalEvent);
                };

                continueEvent.AddListener(explodeDestroyer);

                Transition.setSecondState(destroyer.childItem.icon.instance, true);
                Transition.execute(null, continueEvent);
            };

            // Items queued by addToField(GameItemData) are placed here, one per pass.
            checkAddQueue();

            if (this.success) {
                // The first pass after a win only waits 1.3 s and reruns, so the win is visible
                // before bonus effects start.
                if (!_successDelayed) {
                    _successDelayed = true;
                    Transition.delay(SUCCESS_DELAY - 0.7f);
                    Transition.execute(null, finalEvent);
                    return;
                }
                if (!_placingInProgress) {
                    Cell destroyer_ = null;
                    List<Cell> refreshable = new List<Cell>();
                    // Activates cells in order until one produces movement, so remaining bombs go
                    // off one per pass.
                    foreach (Cell cell in cells) {
                        cell.activate(true);
                        if (moved.Count > 0) {
                            break;
                        }
                    }

                    if (moved.Count == 0) {
                        // search destroyers
                        foreach (Cell cell in cells) {
                            if (cell.refreshable) {
                                refreshable.Add(cell);
                            }
                            if (cell.destroyer) {
                                destroyer_ = cell;
                            }
                        }

                        // if destroyer on the stage and destroyer's cell not has clicked
                        if (destroyer_ != null) {
                            Cell randomCell = refreshable[UnityEngine.Random.Range(0, refreshable.Count)];
                            if (randomCell != null) {
                                explode = true;
                                destroySame(randomCell.childItem.data, destroyer_, randomCell);
                                checkTwoDestroyers(destroyer_);
                            }
                        }
                    }
                }
                if (moved.Count != 0) {
                    if (!explode) {
                        Transition.execute(null, finalEvent);
                    }
                    return;
                }
                
                // && binds tighter than ||, so the level is done when the active budget, steps or
                // time, is exhausted.
                bool levelComplete = !_useTime && stepsLeft == 0 || _useTime && timeLeft == 0;
                
                if (levelComplete) {
                    // A bomb was just placed, so one more pass runs to set it off before success
                    // is reported.
                    if (_placingInProgress) {
                        _placingInProgress = false;
                        Transition.execute(null, finalEvent);
                    } else {
                        dispatchSuccess();
                    }
                    return;
                } 

                _placingInProgress = true;
                
                // Each bonus bomb costs 5000 ms in time mode or one step in step mode. Example: 3
                // steps left after a win gives three bombs over three passes, and then
                // dispatchSuccess.
                if (_useTime) {
                    timeLeft -= 5000;
                } else {
                    stepsLeft--;
                }

                // In time mode stepsLeft stays 0, so this branch always runs there. In step mode,
                // 1000 or more remaining steps are dropped to 0 instead of being converted one by
                // one.
                if (stepsLeft < 1000) {
                    item = getNewBomb();
                    item.cell.setNewItem(item);
                    item.cell.activateLater(null);
                    item.appear(true, EffectType.APPEAR.init(item.data));
                    Transition.execute(null, finalEvent);
                } else {
                    stepsLeft = 0;
                    finalEvent.Invoke();
                }
            } else {
                // Each whole unit of lightning becomes one item on the field, one per pass, until
                // the meter drops below 1.
                if (!_complete && currentLightning >= 1) {
                    addLightningToField();
                    Transition.execute(null, finalEvent);
                } else {
                    _inProgress = false;
                    _levelUI.stepStarted();
                }
                checkSteps();
                updateHintTimer();
            }
        }

        /// <summary>
        /// In-place Fisher–Yates shuffle. The integer overload of Random.Range excludes its
        /// maximum, so k lies in [0, n) before n is decremented and list[k] is swapped with the
        /// last unshuffled slot. Example with 3 items: k in {0,1,2} swaps with index 2, then k in
        /// {0,1} swaps with index 1.
        /// </summary>
        public void shuffle<T>(IList<T> list) {
            int n = list.Count;
            while (n > 1) {
                int k = UnityEngine.Random.Range(0, n--);
                T temp = list[k];
                list[k] = list[n];
                list[n] = temp;
            }
        }

        /// <summary>
        /// In time mode failure waits while the shovel is selected or animating.
        /// </summary>
        private void checkSteps() {
            if (!_useTime && stepsLeft <= 0) {
                stepsFail();
            } else if (_useTime && timeLeft <= 0 && !shovelInUse) {
                timeFail();
            }
        }

        public void setAllNextItems() {
            foreach (Cell cell in _cells) {
                cell.updateNext(true);
            }
        }

        /// <summary>
        /// Each call handles one phase of end-of-move updates and starts an animation that returns
        /// through stopFalling. The first phase lets cells update their items. A later call moves
        /// transports, pushes spawner items and grows an expander. With neither flag set it goes to
        /// postProcessing.
        /// </summary>
        public void autoUpdateAll() {
            CellItem item;

            if (!_autoUpdate && !_itemsUpdate) {
                postProcessing();
                return;
            }

            if (_itemsUpdate) {
                _itemsUpdate = false;
                foreach (Cell cell in _cells) {
                    if (!cell.autoUpdate()) {
                        continue;
                    }
                    addMoved(cell);
                }

                // Cells changed by autoUpdate recompute their next item without the full refresh
                // that setAllNextItems performs.
                foreach (Cell cell in moved) {
                    cell.updateNext(false);
                }
            } else {
                _autoUpdate = false;

                // Transports
                Cell tempCell;
                // Each transport item is moved one cell along its direction with a one-sided swap,
                // which skips the running-transition check and does not schedule continueSwap.
                for (int y = 0; y < sizeY; y++) {
                    for (int x = 0; x < sizeX; x++) {
                        tempCell = getCell(x, y);

                        if (tempCell == null) {
                            continue;
                        }

                        if (!tempCell.transportItem) {
                            continue;
                        }

                        Point p = tempCell.childItem.staticObject.directionPoint;
                        Cell switchTo = getCell(tempCell.posX + (int)p.x, tempCell.posY + (int)p.y);

                        if (swap(tempCell, switchTo, true)) {
                            addMoved(tempCell);
                            addMoved(switchTo);
                        }
                    }
                }

                List<Cell> autoCells = new List<Cell>();
                // Spawner actors that do not point up push an item into the neighbour in their
                // direction. The order is shuffled so no spawner always goes first.
                foreach (Cell cell in cells) {
                    if (cell.spawn && cell.actor.staticObject.direction != Direction.TOP) {
                        autoCells.Add(cell);
                    }
                }

                this.shuffle(autoCells);
                foreach (Cell cell in autoCells) {
                    Point p = cell.actor.staticObject.directionPoint;
                    Cell switchTo = getCell(cell.posX + (int)p.x, cell.posY + (int)p.y);

                    // Only refreshable targets take a spawned item.
                    if (!switchTo.refreshable) {
                        continue;
                    }

                    Catalogue.test = true;
                    if (cell.translateTo(switchTo, false, true)) {
                        addMoved(switchTo);
                        Catalogue.test = false;
                    }
                }
            
                List<Cell> expansionCells = new List<Cell>();
                // Skipped for one turn after an expander item is collected, because
                // addCompleteItem then clears _autoExpantion. The flag is restored here.
                if (_autoExpantion) {
                    foreach (Cell cell in cells) {
                        if (cell.isSubtype(Subtype.EXPANDER)) {
                            expansionCells.Add(cell);
                        }
                    }
                    this.shuffle(expansionCells);
                } else {
                    _autoExpantion = true;
                } 

                List<Cell> tempCells = new List<Cell>();
                Action<int, int> pushCell = (posX, posY) => {
                    tempCell = getCell(posX, posY);
                    if (tempCell == null || !tempCell.expantionReady) {
                        return;
                    }
                    tempCells.Add(tempCell);
                };
                
                Cell placeFrom = null;
                // Looks at the four neighbours of each shuffled expander. The first expander with
                // any ready neighbour picks one at random, so at most one cell is overtaken per
                // turn.
                foreach (Cell cell in expansionCells) {
                    pushCell(cell.posX - 1, cell.posY);
                    pushCell(cell.posX + 1, cell.posY);
                    pushCell(cell.posX, cell.posY + 1);
                    pushCell(cell.posX, cell.posY - 1);

                    if (tempCells.Count > 0) {
                        this.shuffle(tempCells);
                        placeFrom = tempCells[0];
                        break;
                    }
                }
                if (placeFrom != null) {
                    // The new expander item takes over the existing item as its child, so the old
                    // item is kept under the expander and is counted in allItems.
                    item = new CellItem(this, placeFrom, StaticSingleton.instance.expanderItemData);
                    Transition.place(item.icon, 1 * item.posX, 1 * item.posY);
                    item.appear(false);
                    item.childItem = placeFrom.childItem;
                    Transition.place(item.childItem.icon, 0, 0);
                    placeFrom.childItem = item;

                    // Residue targets recount the board after the new item appears.
                    updateTargetItem(item);
                }

            }

            UnityAction moveComplete = () => {
                stopFalling();
            };
            UnityEvent mC = new UnityEvent();
            mC.AddListener(moveComplete);
            
            EffectsHelper eh = Catalogue.effectsHelper;
			// Totals for this move are sent to the effects helper before the animation starts.
			eh.invokeBombExplosionEvent(_bombsCounter);
			eh.invokeMatchesTotalEvent(_matchesCounter);
			Transition.execute(null, mC);
        }

        /// <summary>
        /// Keeps moved free of duplicates, so each cell is checked once in checkMatch.
        /// </summary>
        public void addMoved(Cell cell) {
            if (!moved.Contains(cell)) {
                moved.Add(cell);
            }
        }

        /// <summary>
        /// A reshuffle is requested only if some cell is available or holds a spawned item and the
        /// level has a drop table. The handler decides whether mix is called.
        /// </summary>
        public void mixLevel() {

            bool needMix = false;
            markAvailability();
            foreach (Cell cell in _cells) {
                if (cell.available || cell.spawned) {
                    needMix = true;
                    break;
                }
            }

            if (!needMix || drop.Count == 0) {
                return;
            }

            if (_mixHandler != null) {
                _mixHandler.Invoke();
            }
        }

        /// <summary>
        /// Shifts every item one cell around the board centre. Cell y is scaled by the width/height
        /// ratio so non-square boards split into even quarter sectors. The angle is offset by π/4
        /// and turned into a sector value angle_ in [0, 4]. point is the incoming direction and
        /// newPoint the outgoing one. Example: angle_ 1.5 gives point (1, 0) and newPoint (-1, 0).
        /// </summary>
        public void mix() {
            Cell cell;
            Point center = new Point(sizeX / 2f, sizeY / 2f);
            Point point, newPoint;
            double angle, angle_;
            float fieldRatio = (float)sizeX/(float)sizeY;

            updateHintTimer();
            for (int y = sizeY - 1; y >= 0; y--) {
                for (int x = 0; x < sizeX; x++) {
                    cell = getCell(x, y);
                    if (cell != null) {
                        newPoint = cell.gridPosition.clone();
                        newPoint.y = (newPoint.y - center.y) * fieldRatio + center.y;
                        angle = center.getAngle(newPoint) + Math.PI / 4;

                        if (angle > Math.PI * 2) {
                            angle -= Math.PI * 2;
                        }

                        angle_ = angle / (Math.PI / 2);
                        // Rounding to three places lets cells on a diagonal land exactly on a
                        // boundary. At 1.000 the incoming rule picks y+1 and the outgoing rule
                        // picks x-1. A value of exactly 4 uses x-1 incoming and is reset to 0, so
                        // it takes y-1 outgoing.
                        angle_ = Math.Round(angle_, 3);
                        if (angle_ > 4) {
                            angle_ -= 4;
                        }

                        point = new Point(0, 0);
                        newPoint = new Point(0, 0);

                        if (angle_ <= 1) {
                            point.y++;
                        } else if (angle_ <= 2) {
                            point.x++;
                        } else if (angle_ <= 3) {
                            point.y--;
                        } else if (angle_ <= 4) {
                            point.x--;
                        }

                        if (angle_ == 4) {
                            angle_ = 0;
                        }

                        if (angle_ < 1) {
                            newPoint.y--;
                        } else if (angle_ < 2) {
                            newPoint.x--;
                        } else if (angle_ < 3) {
                            newPoint.y++;
                        } else if (angle_ < 4) {
                            newPoint.x++;
                        }
                        cell.refreshItem(true, point, newPoint);
                    }
                }
            }

            Catalogue.effectsHelper.invokeReshuffleEvent();
            Transition.execute(null, null);

            // If the shuffled board still has no possible match, mixLevel asks for another
            // reshuffle.
            if (checkAllMatches() == null) {
                // reDeal / reset field and matches
                mixLevel();
            }
        }

        /// <summary>
        /// Scans every cell from the bottom-right and keeps each cell's possible match. _bestMatch
        /// is the largest by Count, and on a tie the one found first is kept. Returns null, not an
        /// empty list, when nothing can match.
        /// </summary>
        private List<CheckMatchResult> checkAllMatches() {
            _bestMatch = null;
            List<CheckMatchResult> answers = new List<CheckMatchResult>();

            CheckMatchResult answer;
            Cell cell;
            for (int y = sizeY - 1; y >= 0; y--) {
                for (int x = sizeX - 1; x >= 0; x--) {
                    cell = getCell(x, y);
                    if (cell == null) {
                        continue;
                    }
                    answer = cell.checkAllMatches(true, true, false, false);
                    if (answer != null) {
                        answers.Add(answer);
                        if (_bestMatch == null || _bestMatch.Count < answer.Count) {
                            _bestMatch = answer;
                        }
                    }
                }
            }

            if (answers.Count == 0) {
                return null;
            }

            return answers;
        }

        /// <summary>
        /// The current moved list is taken as the batch to check, and _moved is reset so cells
        /// changed by these matches form the next batch.
        /// </summary>
        private void checkMatch() {
            if (_disposed) {
                return;
            }

            if (moved.Count == 0) {
                updateField();
                return;
            }

            List<Cell> matchedCells = new List<Cell>(moved);
            _moved = null;

            List<Cell> result;
            foreach (Cell cell in matchedCells) {
                result = cell.checkMatch(false, false);
                // Matches that happen after the level ended are not counted toward combo events.
                if (!_complete && result != null) {
                    _matchesCounter++;
					Catalogue.effectsHelper.invokeMatchesEvent(_matchesCounter, cell.position);
                }
            }

            // Collectables uncovered by these matches are released before the field update runs.
            checkCollectables();

            UnityEvent e = new UnityEvent();
            e.AddListener(updateField);

            // Further movement is coming, so hints stay off until the board settles.
            if (moved.Count > 0) {
                removeHintTimer();
            }

            Transition.execute(null, e);
        }

        /// <summary>
        /// A collectable is released when no cell under its footprint still has an actor. The
        /// covered destroyable cells are cracked, and the item is removed from the list. The loop
        /// runs backwards because items are removed during it.
        /// </summary>
        private void checkCollectables() {
            for (int i = collectables.Count - 1; i >= 0; i--) {
				CollectableItem item = collectables[i];
				Cell cell = item.cell;

                int x = cell.posX;
                int y = cell.posY;

                bool isFree = true;
                List<Cell> freeCells = new List<Cell>();
                for (int dx = 0; dx < item.staticObject.size.x; dx++) {
                    for (int dy = 0; dy < item.staticObject.size.y; dy++) {
                        cell = getCell(x + dx, y + dy);
                        if (cell.actor != null) {
                            isFree = false;
                            break;
                        }
                        freeCells.Add(cell);
                    }
                    if (!isFree) {
                        break;
                    }
                }

                if (isFree) {
                    foreach (Cell cell_ in freeCells) {
                        if (cell_.destroeble) {
                            cell_.crack(ItemEffect.CRACK, false, false, true);
                        }
                    }
                    collectables.Remove(item);
                    item.cell.crackCollectable();
                }
            }
        }

        /// <summary>
        /// Tries to swap neighbouring items. Walls on cell1's side toward cell2 block the move, as
        /// do the shovel, a finished level and a running transition unless oneSide is set. A player
        /// swap (oneSide false) queues continueSwap after the animation, and a one-sided move only
        /// repositions the items.
        /// </summary>
        public bool swap(Cell cell1, Cell cell2, bool oneSide = false) {

            if (cell1 == null || cell2 == null) {
                return false;
            }

            // cell1 is to the right of cell2, so a left border on cell1 blocks the swap. The next
            // three checks apply the same rule to the other three sides.
            if (cell1.posX == cell2.posX + 1 && cell1.borderLeft) {
                return false;
            }

            if (cell1.posX == cell2.posX - 1 && cell1.borderRight) {
                return false;
            }

            if (cell1.posY == cell2.posY + 1 && cell1.borderTop) {
                return false;
            }

            if (cell1.posY == cell2.posY - 1 && cell1.borderBottom) {
                return false;
            }

            if (_shovelInUse || _complete || (Transition.running && !oneSide)) {
                return false;
            }

            if (cell1.move(cell2, oneSide)) {
                cell1.moveAside(cell2, false);
                cell2.moveAside(cell1, !oneSide);
            } else {
                return false;
            }

            CellsSwapEvent cellsSwapEvent = new CellsSwapEvent(cell1, cell2);

            // Skipped if the level was disposed while the swap animation was running.
            UnityAction swapComplete = () => {
                if (_disposed) {
                    return;
                }
                continueSwap(cell1, cell2);
            };

            if (!oneSide) {
                cellsSwapEvent.AddListener(swapComplete);
                Transition.execute(null, cellsSwapEvent);
            }

            return true;
        }

        /// <summary>
        /// Resolves a finished player swap. Destroyer swaps blast every item of the other item's
        /// kind, or the whole board when two destroyers meet. Ordinary swaps consume a step only
        /// when a match or an explosive is involved. Otherwise the items are swapped back without
        /// cost.
        /// </summary>
        private void continueSwap(Cell cell1, Cell cell2) {
            CellItemData destroy = null;

            if (_disposed) {
                return;
            }

            UnityEvent destroyCompleteEvent = new UnityEvent();
            destroyCompleteEvent.AddListener(updateField);

            UnityEvent continueEvent = new UnityEvent();
            // A pair whose destroy data has the DESTROYER_DESTROYER subtype clears the whole
            // board. Otherwise destroySame targets the matching group and continueEvent runs
            // afterwards.
            UnityAction destoyComplete = () => {
                if (destroy.staticObject.isSubtype(Subtype.DESTROYER_DESTROYER)) {
                    destroyAll(cell1, cell2);
                    Transition.execute(null, destroyCompleteEvent);
                } else {
                    destroySame(destroy, cell1, cell2);
                    Transition.execute(null, continueEvent);
                }
            };

            Action<Cell> checkTwoDestroyers = (destroyer) => {
                UnityAction explodeDestroyer = () => {
                    destroyer.explode();
                    Transition.execute(null, destroyCompleteEvent);
                };

                continueEvent.AddListener(explodeDestroyer);

                Transition.setSecondState(destroyer.childItem.icon.instance, true);
                destoyComplete();
            };

            // Non-null only when one cell holds a destroyer and the other holds a destroyable item
            // or another destroyer. The result is the other cell's item data.
            destroy = checkDestroyer(cell1, cell2);

            if (destroy != null) {
                nextStep();
                if (cell2.destroyer) {
                    // Two destroyers: the cells are ordered so cell1 is the upper or left one,
                    // join animations play on both, and destroyAll or destroySame follows.
                    if (cell1.destroyer) {
                        if (cell1.posX > cell2.posX || cell1.posY > cell2.posY) {
                            Cell c = cell1;
                            cell1 = cell2;
                            cell2 = c;
                        }
                        cell2.join(false, false);
                        cell1.join(true, cell1.posX < cell2.posX);
                        destoyComplete();
                    } else {
                        checkTwoDestroyers(cell2);
                    }
                } else if (cell1.destroyer) {
                    checkTwoDestroyers(cell1);
                }
                return;
            }

            List<Cell> matchedCells1;
            List<Cell> matchedCells2;
            Cell activator = null;

            bool hasMatches;

            // Both cells are checked as the ones that moved. An explosive cell counts as a match
            // even without a line.
            matchedCells1 = cell1.checkMatch(true, true);
            matchedCells2 = cell2.checkMatch(true, true);

            hasMatches = matchedCells1 != null || cell1.explosive;
            hasMatches = hasMatches || matchedCells2 != null || cell2.explosive;

            matchedCells1 = matchedCells1 ?? new List<Cell>();
            matchedCells2 = matchedCells2 ?? new List<Cell>();

            // The cell with the larger match is the activator, and on a tie cell2 wins. More than
            // 3 matched cells raises the bomb-creation event at the activator's position.
            if (matchedCells1.Count > matchedCells2.Count) {
                activator = cell1;
            } else {
                matchedCells1 = matchedCells2;
                activator = cell2;
            }
            
            if (hasMatches) {
                if (matchedCells1.Count > 3) {
                    Catalogue.effectsHelper.invokeBombCreationEvent(matchedCells1.Count, activator.position);
                }

                nextStep();
                
                // When cell1 is explosive, cell2 is activated first.
                if (cell1.explosive) {
                    cell2.activate(true);
                    cell1.activate(true);
                } else {
                    cell1.activate(true);
                    cell2.activate(true);
                }
                Transition.execute(null, destroyCompleteEvent);
            } else {
                // No match: a one-sided move swaps the items back, and no step is used.
                cell2.move(cell1, true);
                cell1.moveAside(cell2, false);
                cell2.moveAside(cell1, false);
                Transition.execute(null, null);
            }
        }

        /// <summary>
        /// Collects every destroyable cell whose item matches the given data's group, orders them
        /// by angle around the midpoint of the swapped pair so the blasts sweep around, and fires a
        /// trail from the destroyer to each one.
        /// </summary>
        private void destroySame(CellItemData item, Cell cell1, Cell cell2) {
            List<Cell> neighborhood = new List<Cell>();
            foreach (Cell cell0 in _cells) {
                if (cell0 != null && item != null && cell0.childItem != null && cell0.destroeble && cell0.matchGroup(item, true)) {
                    neighborhood.Add(cell0);
                }
            }

            Point center = new Point((cell1.posX + cell2.posX) / 2f, (cell1.posY + cell2.posY) / 2f);
            neighborhood = sortByAngle(neighborhood, center);

            // counter and total, which is count - 1, give each trail its place in the sequence for
            // timing.
            Cell source = cell1.destroyer ? cell1 : cell2;
            int counter = 0;
            int total = neighborhood.Count - 1;
            foreach (Cell cell in neighborhood) {
                explodeCellByDestroyer(source, cell, counter, total);
                counter++;
            }
        }

        /// <summary>
        /// The target cell is added to moved at once, and the trail animation explodes it when the
        /// stretch finishes. Grid y grows downward, so it is negated for local positions, and z
        /// values of -3 and -3.1 keep the trail ends in front of the cells.
        /// </summary>
        private void explodeCellByDestroyer(Cell fromCell, Cell toCell, int number, int amount) {
            DisplayObject trail = null;
            DisplayObject trail2;

            UnityAction destroyCompleteAction = () => {
                trail.dispose();
                toCell.explode(ItemEffect.EXPLODE_BY_RADIO_COMMUNICATOR, false);
            };

            addMoved(toCell);

            UnityEvent destroyCompleteEvent = new UnityEvent();
            destroyCompleteEvent.AddListener(destroyCompleteAction);

            trail = Catalogue.effectsHelper.getEffect(EffectType.DESTROYER_EXPLOSION);
            trail = GameObject.Instantiate(trail.gameObject, renderer.cellsContainer.transform).GetComponent<DisplayObject>();
            trail.transform.localPosition = new Vector3(fromCell.posX * 1f, -fromCell.posY * 1f, -3);
			trail.transform.localScale = Vector3.one;

            trail2 = Catalogue.effectsHelper.getEffect(EffectType.DESTROYER_EXPLOSION_END);
            trail2 = GameObject.Instantiate(trail2.gameObject, renderer.cellsContainer.transform).GetComponent<DisplayObject>();
            trail2.transform.localPosition = new Vector3(toCell.posX * 1f, -toCell.posY * 1f, -3.1f);

            float distance = fromCell.gridPosition.distance(toCell.gridPosition);
            Transition.stratchLine(trail.gameObject.GetComponent<LineRenderer>(), trail2, (-fromCell.posX + toCell.posX) * 1f, (-toCell.posY + fromCell.posY) * 1f, null, destroyCompleteEvent, null, number, amount, distance);
        }

        /// <summary>
        /// Other destroyers on the board are cracked. Every remaining cell, including the pair,
        /// explodes in order of distance from the pair's midpoint.
        /// </summary>
        private void destroyAll(Cell cell1, Cell cell2) {
            float delay = -1;

            Catalogue.effectsHelper.invokeTwoSunsEvent(cell1.position.average(cell2.position));

            List<Cell> neighborhood = new List<Cell>();

            foreach (Cell cell in _cells) {
                if (cell.destroyer && cell != cell1 && cell != cell2) {
                    cell.crackActor(ItemEffect.EXPLODE_BY_RADIO_COMMUNICATOR);
                    continue;
                }
                neighborhood.Add(cell);
            }

            Point center = new Point((cell1.posX + cell2.posX) / 2f, (cell1.posY + cell2.posY) / 2f);
            neighborhood = sortByDistance(neighborhood, center);

            foreach (Cell cell in neighborhood) {
                float distance = center.distance(new Point(cell.posX, cell.posY));
                // The offset flag is true whenever the distance passes the running threshold,
                // which then rises by 0.5. Example: four cells at distance 0.5 give true, true,
                // true, false as the threshold moves -1, -0.5, 0, 0.5.
                bool offset = distance > delay;
                if (offset) {
                    delay += 0.5f;
                }
                cell.explode(ItemEffect.SUPERBOMBEXPLOSION, false, offset);
            }
        }

        /// <summary>
        /// The first cell's offset from the centre sets the reference angle. Sorts in place and
        /// returns the same list, so it needs at least one cell.
        /// </summary>
        private List<Cell> sortByAngle(List<Cell> cells, Point center) {
            _startPoint = center.substract(cells[0].gridPosition);
            _centerPoint = center;

            _startAngle = new Point(0f, 0f).getAngle(_startPoint);

            cells.Sort(angleSort);

            return cells;
        }

        /// <summary>
        /// Any angle above the reference is lowered by 2π, so all angles lie at or below the
        /// reference and sort ascending from there.
        /// </summary>
        private int angleSort(Cell cellOne, Cell cellTwo) {
            Point p1 = cellOne.gridPosition, p2 = cellTwo.gridPosition;

            float angle1 = _centerPoint.getAngle(p1);
            float angle2 = _centerPoint.getAngle(p2);

            if (angle1 > _startAngle) {
                angle1 -= (float)Math.PI * 2;
            }
            if (angle2 > _startAngle) {
                angle2 -= (float)Math.PI * 2;
            }

            if (angle1 > angle2) {
                return 1;
            } else if (angle1 < angle2) {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Sorts in place, nearest to center first, and returns the same list.
        /// </summary>
        private List<Cell> sortByDistance(List<Cell> cells, Point center) {
            cells.Sort((cellOne, cellTwo) => {
                Point p1 = cellOne.gridPosition, p2 = cellTwo.gridPosition;

                float dist1 = p1.distance(center);
                float dist2 = p2.distance(center);

                if (dist1 > dist2) {
                    return 1;
                } else if (dist1 < dist2) {
                    return -1;
                }

                return 0;
            });

            return cells;
        }

        private CellItemData checkDestroyer(Cell cell1, Cell cell2) {
            if (cell1.destroyer) {
                if (cell2.destroeble || cell2.destroyer) {
                    return cell2.childItem.data;
                }
            } else if (cell2.destroyer) {
                if (cell1.destroeble || cell1.destroyer) {
                    return cell1.childItem.data;
                }
            }

            return null;
        }

        /// <summary>
        /// Starts a player move: one step is used (ignored in time mode), the clock resumes, both
        /// auto-update phases are armed and the per-move counters reset.
        /// </summary>
        public void nextStep() {
            stepsLeft--;
            resume();
            _autoUpdate = true;
            _itemsUpdate = true;
            _matchesCounter = 0;
            _bombsCounter = 0;
            _targetsCounter = 0;
        }

        /// <summary>
        /// Replaces the hint and idle timers with fresh ones, so the player gets 5 s before a hint
        /// and 3 s between idle effects.
        /// </summary>
        private void updateHintTimer() {
            removeHintTimer();
            _hintTimer = Timers.addTimer(new EndlessTimer(5, showHint), this);
            _idleTimer = Timers.addTimer(new EndlessTimer(3, showIdleEffect), this);
        }

        /// <summary>
        /// Also stops the idle timer, so both effects stay off together while the board is busy.
        /// </summary>
        private void removeHintTimer() {
            removeIdleTimer();
            if (_hintTimer < 0) {
                return;
            }
            Timers.remove(_hintTimer);
            _hintTimer = -1;
        }

        private void removeIdleTimer() {
            if (_idleTimer < 0) {
                return;
            }
            Timers.remove(_idleTimer);
            _idleTimer = -1;
        }

        /// <summary>
        /// Repeats every 5 s but shows nothing once the level ended, during animations or when no
        /// match exists.
        /// </summary>
        private void showHint(object sender) {
            if (_disposed || _complete || _bestMatch == null || Transition.running) {
                return;
            }
            Transition.hint(_bestMatch);
        }

        /// <summary>
        /// The integer Random.Range gives 0–3. On 0 (one in four) no cell is picked, so shine runs
        /// a wave over the whole board. Otherwise one random animated cell shines, or the wave runs
        /// if there is none.
        /// </summary>
        private void showIdleEffect(object sender) {
            if (_disposed || _complete || _bestMatch == null || Transition.running) {
                return;
            }
            float result;
            Cell cell = null;
            result = UnityEngine.Random.Range(0, 4);
            if (result > 0) {
                List<Cell> rand = new List<Cell>();
                foreach (Cell cell_ in _cells) {
                    if (cell_ == null || !cell_.randomAnimated) {
                        continue;
                    }
                    rand.Add(cell_);
                }
                if (rand.Count > 0) {
                    result = (float)UnityEngine.Random.Range(0, rand.Count);
                    cell = rand[(int)result];
                }
            }
            shine(cell);
        }

        /// <summary>
        /// Ignored after the level ends or during animations. Without the shovel a click only plays
        /// the item's sound, and with the shovel selected or busy the click digs.
        /// </summary>
        public void clickCell(Cell cell) {
            if (_complete) {
                return;
            }
            if (Transition.running) {
                return;
            }
            if (!_shovelInUse && cell != null && cell.childItem != null) {
                EffectType.CLICK.init(cell.childItem.data).playSound();
            } else if (shovelInUse) {
                useShovel(cell);
            }
        }

        /// <summary>
        /// Toggles the shovel off in the UI first, then digs only container cells that are not
        /// untouchable. The temporary item data (id 500, level 1) provides the icon and is the item
        /// passed to useItem. When the animation ends the cell is cracked, the field updates and
        /// _shovelInProcess clears.
        /// </summary>
        private void useShovel(Cell cell) {
            UnityEvent completeEvent;
            DisplayObject shovelIcon = null;
            CellItemData item;
            CellItem icon;

            UnityAction callback = () => {
                cell.destroy(ItemEffect.CRACK, true);
                completeEvent = new UnityEvent();
                completeEvent.AddListener(updateField);
                Transition.execute(null, completeEvent);
                _shovelInProcess = false;
            };

            UnityAction onComplete = () => {
                if (shovelIcon != null) {
                    shovelIcon.dispose();
                }
            };

            _levelUI.useShovel();

            if (cell.untouchable) {
                return;
            }

            if (cell.isContainer) {
                _shovelInProcess = true;
                item = new CellItemData();
                item.id = 500;
                item.level = 1;

                icon = new CellItem(this, cell, item);
                shovelIcon = icon.getRenderer(cell.renderer);
                icon.dispose();

                Transition.place(shovelIcon, cell.posX * 1f, cell.posY * 1f);

                Match3GameSingleton.itemsController.useItem(item);

                _levelUI.updateShovel();
                addMoved(cell);

                completeEvent = new UnityEvent();
                completeEvent.AddListener(callback);

                UnityEvent onCompleteEvent = new UnityEvent();
                onCompleteEvent.AddListener(onComplete);

                Transition.useShovel(shovelIcon, onCompleteEvent, null, EffectType.CRACK.init(item));
                Transition.execute(null, completeEvent);
            }
        }

        /// <summary>
        /// Activates a tapped cell only if it matches in place or is explosive. The move consumes a
        /// step and runs the field update.
        /// </summary>
        public void activateCell(Cell cell) {
            if (Transition.running) {
                return;
            }

            if (cell == null) {
                return;
            }

            if (cell.checkMatch(true, false) == null && !cell.explosive) {
                return;
            }

            nextStep();
            cell.activate(false);

            UnityEvent e = new UnityEvent();
            e.AddListener(updateField);

            Transition.execute(null, e);
        }

        /// <summary>
        /// Tries random weighted picks up to items.Count times and keeps the first that makes no
        /// immediate match. Then it tries each item in list order, ignoring caps. Every attempt
        /// writes its item into the cell, so a rejected item is overwritten by the next. Throws
        /// when every option would match.
        /// </summary>
        private CellItem getItemFrom(List<DropItem> items, Cell cell, int subtype = -1, bool instant = false) {
            CellItem item;

            int attempt;
            int attemptsNumber;

            attemptsNumber = items.Count;
            if (attemptsNumber == 0) {
                return null;
            }

            for (attempt = 0; attempt < attemptsNumber; attempt++) {
                item = selectItem(items, cell, subtype, instant);
                if (checkItem(cell, item)) {
                    return item;
                }
            }

            foreach (DropItem item_ in items) {
                if (subtype >= 0 && !item_.staticObject.isSubtype(subtype)) {
                    continue;
                }
                CellItemData newData = new CellItemData();
                newData.id = item_.id;
                newData.level = item_.level;

                item = new CellItem(this, cell, newData);
                if (instant) {
                    cell.setNewItem(item);
                } else {
                    cell.childItem = item;
                }

                if (checkItem(cell, item)) {
                    return item;
                }
                checkItem(cell, item);
            }

            throw new Exception("Get new item error.");
        }

        /// <summary>
        /// testItem is set only for the check and cleared again, and the result is true when the
        /// item would not match.
        /// </summary>
        private bool checkItem(Cell cell, CellItem newItem) {
            cell.testItem = newItem;
            bool noMatch = cell.checkMatch(true, true) == null;
            cell.testItem = null;
            return noMatch;
        }


        /// <summary>
        /// Weighted random choice among items under their drop-group cap. Counts come from
        /// allItems, which includes stacked items. Target items are left out once the board already
        /// holds as many as the target still needs.
        /// </summary>
        private CellItem selectItem(List<DropItem> items, Cell cell, int subtype, bool instant = false) {
            CellItem item;
            DropItem drop = null;
            if (Catalogue.test) {
                Catalogue.test = false;
            }
            List<DropItem> availableItems;
            Dictionary<int, int> counters = allItems;
            availableItems = new List<DropItem>();

            TargetItem targetItem;

            int sum = 0;
            int group;
            int currentCounter;
            int id;
            int step;

            foreach (DropItem item_ in items) {

                drop = item_;
                if (subtype >= 0 && !item_.staticObject.isSubtype(subtype)) {
                    continue;
                }

                currentCounter = 0;
                group = item_.staticObject.dropGroup;

                if (counters.ContainsKey(group)) {
                    currentCounter = counters[group];
                }

                if (item_.max <= 0 || currentCounter < item_.max) {
                    if (item_.staticObject.isSubtype(Subtype.TARGET)) {
                        targetItem = getTarget(item_);
                        if (targetItem != null) {
                            if (targetItem.amount - targetItem.complete <= currentCounter) {
                                continue;
                            }
                        }
                    }
                    availableItems.Add(item_);
                    sum += item_.weight;
                } else {
                    drop = null;
                }
            }

            if (availableItems.Count == 0) {
                return null;
            }

            // The float Random.Range can return its maximum. Example: weights 3 and 1 give sum 4,
            // ids 0–2 pick the first item and 3 picks the second. An id equal to 4 matches no
            // bucket and leaves drop at the last item.
            id = (int)UnityEngine.Random.Range(0f, sum);
            step = 0;
            foreach (DropItem item_ in availableItems) {
                drop = item_;
                if (id >= step && id < step + item_.weight) {
                    break;
                }
                step += item_.weight;
            }

            CellItemData data = new CellItemData();
            data.id = drop.id;
            data.level = drop.level;
            item = new CellItem(this, cell, data);
            item.level = drop.level;

            // instant places the item with setNewItem. Otherwise it is assigned as childItem for
            // an animated arrival.
            if (instant) {
                cell.setNewItem(item);
            } else {
                cell.childItem = item;
            }

            return item;
        }

        /// <summary>
        /// Places a random explosive from the shared _allBombs list instantly on a refreshable
        /// cell. Returns null when no such cell exists.
        /// </summary>
        public CellItem getNewBomb() {
				Cell cell = getRefreshableCell();

			if (cell == null) {
				return null;
			}

            return getItemFrom(_allBombs, cell, -1, true);
        }

        /// <summary>
        /// Limits the drop table to items whose group the actor accepts before selecting.
        /// </summary>
        public CellItem spawnItem(Cell cell, CellActorData actorData) {
            List<DropItem> availableDrop = new List<DropItem>();

            foreach (DropItem item_ in drop) {
                if (actorData.matchItemGroup(item_.data, true)) {
                    availableDrop.Add(item_);
                }
            }

            return getItemFrom(availableDrop, cell);
        }

        public CellItem getRandomItem(Cell cell) {
            return getItemFrom(drop, cell, Subtype.DROP);
        }

        /// <summary>
        /// Same drop-subtype filter as getRandomItem, but the item is set into the cell instantly.
        /// </summary>
        public CellItem getRefreshItem(Cell cell) {
            return getItemFrom(drop, cell, Subtype.DROP, true);
        }

        public List<Cell> cells {
            get {
                return _cells;
            }
            // Adds each cell through addCell, so NONE cells are dropped and duplicate names throw.
            set {
                foreach (Cell cell in value) {
                    addCell(cell);
                }
            }
        }

        public double currentLightning {
            get {
                return _lightning;
            }
        }

        /// <summary>
        /// Throws on negative values. The UI is updated only once it exists.
        /// </summary>
        private void setLightning(double value, bool immediate = true) {
            if (value < 0) {
                throw new System.Exception("Incorrect lightning value");
            }
            this._lightning = value;
            if (_levelUI != null)
                _levelUI.setLightning((float)_lightning, immediate);
        }

        private List<CellItemData> _bombs;

        /// <summary>
        /// Records each exploded bomb. The list is turned into lightning by calcLightning, and the
        /// per-move counter drives combo events.
        /// </summary>
        public void addBomb(CellItemData bomb, Point position) {
            if (_bombs == null) {
                _bombs = new List<CellItemData>();
            }
            _bombs.Add(bomb);
            _bombsCounter++;

            if (!_complete) {
                Catalogue.effectsHelper.invokeBombsComboEvent(_bombsCounter, position);
            }
        }

        public void calcLightning() {
            if (_bombs == null) {
                return;
            }
            addLightning(_bombs);
            _bombs = null;
        }

        /// <summary>
        /// No lightning is gained after a win. Multiple bombs get a boost of count/10 + 1.2.
        /// Example: 3 bombs worth 0.2 each with multiplier 1 give boost 1.5, and the meter goes
        /// 0.3, 0.6, 0.9, rounded to two places after each bomb.
        /// </summary>
        public void addLightning(List<CellItemData> bombs) {
            if (success) {
                return;
            }

            float boost = bombs.Count == 1 ? 1 : bombs.Count / 10f + 1.2f;
            double lig = currentLightning;
            
            foreach (CellItemData cellItem in bombs) {
                if (cellItem.staticObject.lightning <= 0) {
                    continue;
                }

                lig += cellItem.staticObject.lightning * lightning * boost;

                lig = Math.Round(lig * 100) / 100;
                setLightning(lig, false);
            }
        }

        public void animateLightning() {
            if (_levelUI != null)
                _levelUI.animateLightning();
        }

        /// <summary>
        /// Moves the UI lightning icon toward or away from the field. It does nothing until the
        /// lightning cell and its item icon exist.
        /// </summary>
        public bool lightningReady {
            set {
                Debug.Log("lightningReady " + value + "  " + currentLightning);
                if (lightningCell == null || lightningCell.cell == null || lightningCell.cell.childItem == null || lightningCell.cell.childItem.icon == null) {
                    return;
                }
                lightningCell.cell.childItem.icon.moveToField(value);
            }
        }

        /// <summary>
        /// Spends one unit of meter and sends the current lightning item from the UI cell to a
        /// refreshable board cell at 0.7 speed, keeping its world position so it flies from the UI.
        /// The UI cell then gets a fresh lightning item, which animates only if another full charge
        /// remains.
        /// </summary>
        private void addLightningToField() {
            setLightning(currentLightning - 1);
            
            DisplayItem temp = this.lightningCell.childItem.icon;
            Vector3 pos = temp.transform.position;
            
            addToField(this.lightningCell, 0.7f, true);
            temp.transform.position = pos;
			
			
            CellItem newItem = new CellItem(this, lightningCell, StaticSingleton.instance.lighningItemData);
            lightningCell.setNewItem(newItem);
            
            UnityAction animLight = () => {
                this.animateLightning();
            };
            
            UnityEvent ev = new UnityEvent();
            ev.AddListener(animLight);
            
            // Check molnia interval
            if (currentLightning >= 1) {
                newItem.icon.moveToField(true, ev);
            }
        }

        /// <summary>
        /// Only TYPE_ITEM data is queued. It is placed at once when the board is idle, and
        /// otherwise postProcessing picks it up later.
        /// </summary>
        public void addToField(GameItemData itemData) {
            switch(itemData.staticObject.type) {
                case Subtype.TYPE_ITEM:
                    _addBuffer.Add(itemData);
                    if (moved.Count == 0 && !Transition.running) {
                        checkAddQueue();
                    }
                    break;
                default:
                    break;
            }
        }

        private List<GameItemData> _addBuffer = new List<GameItemData>();
        /// <summary>
        /// Places at most one queued item per call and none while the tutorial is active.
        /// </summary>
        public void checkAddQueue() {
            if (_addBuffer.Count > 0 && !_levelUI.tutorial) {
                addToFieldQueue(_addBuffer[0]);
            }
        }

        private void addToFieldQueue(GameItemData itemData) {
            Cell cell;
            CellItem item;
            CellItemData itemDataCopy;

            UnityEvent completeEvent = new UnityEvent();
            completeEvent.AddListener(updateField);

            itemDataCopy = new CellItemData(itemData);

            cell = getRefreshableCell();

            // The item leaves the queue only when a cell is found. Otherwise it stays for the next
            // checkAddQueue.
            if (cell != null)
                _addBuffer.Remove(itemData);
                else
                return;

            item = new CellItem(this, cell, itemDataCopy);
            item.spawned = false;

            addToField(item, true, false, 1, false);
            item.appear(true, EffectType.APPEAR.init(item.data));

            addMoved(cell);

            if (!Transition.running) {
                Transition.execute(null, completeEvent);
            }
        }

        /// <summary>
        /// Puts an item on a random refreshable cell (newCell) or on the item's own cell. With no
        /// cell the item is disposed. Whatever the cell held is counted as collected before it is
        /// replaced. instant places the item directly, and otherwise it animates in at speed,
        /// optionally keeping its current world position.
        /// </summary>
        public void addToField(CellItem item, bool instant = false, bool newCell = true, float speed = 1, bool savePos = false) {
            Cell cell;
            Vector3 temp = new Vector3();

            if (newCell) {
                cell = getRefreshableCell();
            } else {
                cell = item.cell;
            }

            if (cell == null) {
                item.dispose();
                return;
            }

            if (cell.none) {
                throw new Exception("Attempt to place item into NONE cell.");
            }

            cell.renderer.explode(EffectType.REMOVE);

            if (cell.childItem != null) {
                addCompleteItem(cell.childItem, false);
            }

            if (instant) {
                cell.setNewItem(item);
            } else {
                if (savePos) temp = item.icon.transform.position;
                cell.childItem = item;
                if (savePos) item.icon.transform.position = temp;
                cell.moveToField(speed);
            }

            addMoved(cell);
        }

        /// <summary>
        /// Moves the source cell's item onto the board. The spawned flag is cleared so the item is
        /// not treated as a freshly dealt piece.
        /// </summary>
        public void addToField(Cell source, float speed = 1, bool savePos = false) {
            if (source.none) {
                return;
            }

            source.childItem.spawned = false;
            addToField(source.childItem, false, true, speed, savePos);
        }

        /// <summary>
        /// Chooses a random container cell by priority. First come available cells that are empty
        /// or hold spawned items, then available ones with other refreshable items, then the same
        /// two groups among unavailable cells. Cells whose group matches item are excluded. Returns
        /// null when no container qualifies.
        /// </summary>
        private Cell getRefreshableCell(CellItem item = null) {

            Cell rez = null;
            List<Cell> c1 = new List<Cell>(), c2 = new List<Cell>(), c3 = new List<Cell>(), c4 = new List<Cell>();

            if (!_marked) {
                markAvailability();
            }

            foreach (Cell cell in _cells) {
                if (!cell.isContainer) {
                    continue;
                }

                if (item != null && cell.matchGroup(item.data, false)) {
                    continue;
                }

                if (cell.available && cell.refreshable && cell.childItem.spawned == true) {
                    c1.Add(cell);
                } else if (cell.available && cell.refreshable) {
                    c2.Add(cell);
                } else if (cell.available && cell.childItem == null) {
                    c1.Add(cell);
                } else if (!cell.available && cell.refreshable && cell.childItem.spawned == true) {
                    c3.Add(cell);
                } else if (!cell.available && cell.refreshable) {
                    c4.Add(cell);
                } else if (!cell.available && cell.childItem == null) {
                    c3.Add(cell);
                }
            }

            if (c1.Count != 0) {
                rez = getRandomCellFrom(c1);
            } else if (c2.Count != 0) {
                rez = getRandomCellFrom(c2);
            } else if (c3.Count != 0) {
                rez = getRandomCellFrom(c3);
            } else if (c4.Count != 0) {
                rez = getRandomCellFrom(c4);
            }

            return rez;
        }

        /// <summary>
        /// The integer Random.Range excludes the count, so the index is always in range for a
        /// non-empty list.
        /// </summary>
        private Cell getRandomCellFrom(List<Cell> cells) {
            float temp = UnityEngine.Random.Range(0, cells.Count);
            return cells[Convert.ToInt32(temp)];
        }

        /// <summary>
        /// Off-board cell, built on first access, that holds the lightning item shown in the UI. It
        /// is hidden when the level's lightning multiplier is 0 or less, and clear disposes it.
        /// </summary>
        public Cell lightningCell {
            get {
                if (_lightningCell == null) {
                    _lightningCell = new Cell(this, StaticSingleton.instance.defaultCellData);
                    _lightningCell.setNewItem(new CellItem(this, _lightningCell, StaticSingleton.instance.lighningItemData));
                    if (lightning <= 0) {
                        _lightningCell.renderer.gameObject.SetActive(false);
                    }
                }
                return _lightningCell;
            }
        }

        /// <summary>
        /// NONE cells are never stored, so getCell returns null for them just as for positions off
        /// the board.
        /// </summary>
        private void addCell(Cell cell) {
            if (cell.none) {
                return;
            }
            int index = cell.name;

            cell.posY = cell.posY;    

            if (_index.ContainsKey(index)) {
                throw new System.Exception("Cell Duplicate error.");
            }

            _cells.Add(cell);
            _index[index] = cell;
        }

        public int number {
            get {
                return _number;
            }
            set {
                _number = value;
            }
        }

        public string name {
            get {
                // With no name set, it defaults to "Level" plus the number and caches that value.
                return _name ?? (_name = "Level" + number);
            }
            set {
                _name = value;
            }
        }

        /// <summary>
        /// Returns null for coordinates outside 0..size-1 and for positions without a stored cell.
        /// </summary>
        public Cell getCell(int posX, int posY) {
            Cell rez = null;

            if (posX >= sizeX || posY >= sizeY) {
                return null;
            }

            if (posX < 0 || posY < 0) {
                return null;
            }

            int index = Cell.getName(posX, posY);
            if (_index.ContainsKey(index)) {
                rez = _index[index];
            }
            return rez;
        }

        public int sizeX {
            get {
                return _sizeX;
            }
            set {
                if (_sizeX == value) {
                    return;
                }
                if (value < 3) {
                    value = 3;
                }
                _sizeX = value;
            }
        }

        public int sizeY {
            get {
                return _sizeY;
            }
            set {
                if (_sizeY == value) {
                    return;
                }
                if (value < 3) {
                    value = 3;
                }
                _sizeY = value;
            }
        }

        /// <summary>
        /// Normal targets are met when complete reaches amount. Residue targets are met while
        /// complete does not exceed amount. When all are met the level completes as a success and
        /// the shovel is turned off. Returns true once the level is complete.
        /// </summary>
        public bool checkTargets() {
            if (_complete) {
                return true;
            }
            foreach (TargetItem item in _targets) {
                if (!item.residue) {
                    if (item.amount > item.complete) {
                        return false;
                    }
                } else {
                    if (item.amount < item.complete) {
                        return false;
                    }
                }
            }
            this.complete();
            this.success = true;
            if (_levelUI.shovelInUse) {
                _levelUI.useShovel();
            }
            return true;
        }

        /// <summary>
        /// Idempotent, so the end sound plays once.
        /// </summary>
        private void complete() {
            if (_complete) {
                return;
            }
            _complete = true;
            EffectType.END_LEVEL.playSound();
        }

        /// <summary>
        /// The complete handler fires 1 s later and only if one was given to start.
        /// </summary>
        private void dispatchSuccess() {
            Timers.OnTimerHandler h = sender => _completeHandler.Invoke();
            if (_completeHandler != null) {
                Timers.addTimer(new SimpleTimer(1, h), this);
            }
        }

        /// <summary>
        /// Residue targets take their progress from the current board count under the target's id.
        /// </summary>
        public void updateTargetItem(GameItem item) {
            TargetItem target = getTarget(item);
            if (target == null)
                return;

            if (target.residue) {
                Dictionary<int, int> counters = allItems;
                if (counters.ContainsKey(target.id)) {
                    target.complete = allItems[target.id];
                }
            }
        }

        /// <summary>
        /// Processes an item leaving the board. test = true skips the finisher check, target
        /// counting and budget increases. The return value is true while the item's target still
        /// needs more.
        /// </summary>
        public bool addCompleteItem(GameItem item, bool test) {
            TargetItem target;
            Dictionary<int, int> counters;

            bool needClear = false;

            if (!test) {
                // A finisher item reaching a finisher-receiver cell fails the level at once in its
                // current mode.
                if (item.cell.finisherReceiver && item.staticObject.isSubtype(Subtype.FINISHER_RECEIVER)) {
                    if (_useTime) {
                        timeFail();
                    } else {
                        stepsFail();
                    }
                    return true;
                }
            }

            target = getTarget(item);
            if (target != null) {
                if (target.complete < target.amount) {
                    needClear = true; // Нужно проходить стадию собирания в пылесос сразу после мача - инока таргеты считаются неправильно.
                }
                if (!test) {
                    target.renderer.move(item);
                    _targetsCounter++;

                    if (!target.residue) {
                        target.complete++;
                    } else {
                        counters = allItems;
                        // For residue targets the count comes from the board, minus one for the
                        // item now leaving.
                        target.complete = counters.ContainsKey(target.id) ? counters[target.id] - 1 : 0;
                    }

                    this.checkTargets();
                    Catalogue.effectsHelper.invokeCompleteTargetsEvent(_targetsCounter);

                }

            }

            if (item.staticObject.isSubtype(Subtype.STEPS) || item.staticObject.isSubtype(Subtype.TIME)) {
                _levelUI.moveToSteps(item);
            }

            if (item.staticObject.isSubtype(Subtype.COIND) && success) {
                _levelUI.moveToCoins(item);
            }

            // STEPS and TIME items add their amount to the budget. Each setter ignores the mode
            // that is not active.
            if (item.staticObject.isSubtype(Subtype.STEPS) && !test) {
                stepsLeft += item.staticObject.amount;
            }
            if (item.staticObject.isSubtype(Subtype.TIME) && !test) {
                timeLeft += item.staticObject.amount;
            }

            // Collecting an expander suppresses expansion for the next auto-update.
            if (item.staticObject.isSubtype(Subtype.EXPANDER)) {
                _autoExpantion = false;
            }
            
            return needClear;
        }

        /// <summary>
        /// A target matches on its own id or the item's targetId, and the levels must also be
        /// equal. The first match in the list wins.
        /// </summary>
        public TargetItem getTarget(GameItem item) {

            foreach (TargetItem target in targets) {
                if (target.id != item.id && target.id != item.staticObject.targetId) {
                    continue;
                }

                if (target.level == item.level) {
                    return target;
                }
            }
            return null;
        }

        public List<DropItem> drop {
            get {
                return _drop;
            }
        }

        public List<TargetItem> targets {
            get {
                return _targets;
            }
        }

        public List<CollectableItem> collectables {
            get {
                return _collectables;
            }
        }

        /// <summary>
        /// Counts every item on the board by drop group, including items stacked inside others.
        /// Example: a cell whose item (group 1) holds a child item (group 2) adds one to each
        /// group.
        /// </summary>
        private Dictionary<int, int> allItems {
            get {
                CellItem item;

                Dictionary<int, int> counters = new Dictionary<int, int>();
                int group;

                foreach (Cell cell in _cells) {
                    for (item = cell.childItem; item != null; item = item.childItem) {
                        group = item.staticObject.dropGroup;
                        if (!counters.ContainsKey(group)) {
                            counters[group] = 1;
                        } else {
                            counters[group]++;
                        }
                    }
                }

                return counters;
            }
        }

        /// <summary>
        /// With a cell, only that item shines. Without one, a diagonal wave runs where step n
        /// lights cells with x + y == n. The first shining cell in a step gets the callback that
        /// starts the next step. A step with no animated cells continues at once while n is below
        /// sizeX + sizeY.
        /// </summary>
        public void shine(Cell cell = null) {
            int counter = 0;

            UnityEvent completeHandler = new UnityEvent();
            UnityAction step = () => {
                counter++;
                int x, y;
                bool last = counter < sizeX + sizeY;
                for (y = 0; y <= sizeY; y++) {
                    x = counter - y;
                    if (x < 0 || x >= sizeX) {
                        continue;
                    }
                    cell = getCell(x, y);
                    if (cell != null && cell.randomAnimated) {
                        bool l = last;
                        last = false;
                        cell.childItem.shine(l ? completeHandler : null);
                    }
                }
                if (last) {
                    completeHandler.Invoke();
                }
            };

            completeHandler.AddListener(step);

            if (cell != null) {
                if (cell.childItem != null) {
                    cell.childItem.shine();
                }
            } else {
                // counter starts at -1 so the first step lights diagonal 0.
                counter = -1;
                completeHandler.Invoke();
            }
        }

        /// <summary>
        /// Created on demand because checkMatch and clear set _moved to null.
        /// </summary>
        private List<Cell> moved {
            get {
                return _moved ?? (_moved = new List<Cell>());
            }
        }

        public bool useTime {
            get {
                return _useTime;
            }
        }

        /// <summary>
        /// Builds a LevelData snapshot. Steps and time come from the values frozen when success was
        /// set, not from the current budget.
        /// </summary>
        public LevelData data {
            get {
                LevelData dataItem = new LevelData();

                foreach (TargetItem item in _targets) {
                    dataItem.targets.Add(item.data);
                }
                foreach (DropItem item in _drop) {
                    dataItem.drop.Add(item.data);
                }
                foreach (Cell item in _cells) {
                    dataItem.cells.Add(item.data);
                }

                dataItem.x = this.sizeX;
                dataItem.y = this.sizeY;
                dataItem.time = (int)Math.Floor(_successTimeLeft);
                dataItem.steps = _successStepsLeft;
                dataItem.lightning = this.lightning;
                dataItem.number = this.number;
                dataItem.name = this.name;

                return dataItem;
            }
        }

        /// <summary>
        /// Disposes the board's timer, lightning cell, targets, drop items, cells, collectables and
        /// background, then resets collections, flags, sizes and _backId. The renderer, UI and
        /// static _allBombs are not touched here.
        /// </summary>
        protected void clear() {
            _itemsUpdate = false;
            _autoUpdate = false;
            _complete = false;
            _autoExpantion = true;

            _moved = null;

            _lightning = 0;

            _stepsLeft = 0;
            _timeLeft = 0;

            if (_timerID >= 0) {
                Timers.remove(_timerID);
            }

            if (_lightningCell != null) {
                _lightningCell.dispose();
                _lightningCell = null;
            }

            if (_targets != null) {
                foreach (TargetItem item in _targets) {
                    if (item != null) {
                        item.dispose();
                    }
                }
            }

            if (_drop != null) {
                foreach (DropItem item in _drop) {
                    if (item != null) {
                        item.dispose();
                    }
                }
            }

            if (_cells != null) {
                foreach (Cell item in _cells) {
                    if (item != null) {
                        item.dispose();
                    }
                }
            }


            if (_collectables != null) {
                foreach (CollectableItem item in _collectables) {
                    if (item != null) {
                        item.dispose();
                    }
                }
            }

            _targets = new List<TargetItem>();
            _drop = new List<DropItem>();
            _index = new Dictionary<int, Cell>();
            _cells = new List<Cell>();
            _collectables = new List<CollectableItem>();

            _sizeX = _sizeY = 10;

            _backId = -1;

            if (_background != null) {
                _background.dispose();
                _background = null;
            }
        }

        /// <summary>
        /// _disposed is set first, so swap, match and field callbacks still queued in Transition
        /// return early instead of using the cleared board.
        /// </summary>
        public void dispose() {
            _disposed = true;

            clear();

            if (renderer != null) {
                renderer.dispose();
            }

            this._timeFallHandler = null;
            this._stepsFallHandler = null;
            this._completeHandler = null;

            _levelUI.dispose();
        }

        /// <summary>
        /// Shared by every Level and filled once by the first init. getNewBomb draws bonus bombs
        /// from it.
        /// </summary>
        private static List<DropItem> _allBombs = null;
    }
}
