/*
 * Models one square of a match-3 board: an optional CellActor, a stack of nested child items (Cell
 * is itself a CellItem, so its childItem is the top of that stack), and a set of flags cached from
 * their static subtypes. The flags drive the rules for hand swaps, falling, spawning, teleporting,
 * matching, cracking and bomb chains. Moves between cells are staged: autoUpdate writes into the
 * target's nextItem and nextActor and registers the target with gameLevel.addMoved, and updateNext
 * later commits them. Match tests swap a hypothetical item in through _testItem and reset it
 * afterwards. Most queries walk neighbours obtained from gameLevel.getCell, which yields null off
 * the board, and every state change ends in a DisplayCell redraw or transition.
 */
using Assets.Match3.Scripts;
using Assets.Match3.Scripts.Constants;
using Assets.Match3.Scripts.Graphic;
using Assets.Match3.Scripts.StaticData;
using Assets.Match3.Scripts.Utilities;
using DG.Tweening;
using Math3Bridge.DataManagers;
using Math3Bridge.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Match3.Scripts.Managers
{
    public class Cell : CellItem
    {
        /// <summary>
        /// Turns a distance into a flash delay: a cell 3 units from a bomb flashes after (3 - 1) /
        /// 8 = 0.25, and an adjacent cell flashes at once.
        /// </summary>
        private const float FLASH_SPEED = 8f;

        /// <summary>
        /// Destination in grid coordinates, used by transport cells in autoUpdate and by teleport
        /// entrances and exits; it is turned into indices with Convert.ToInt32, which rounds.
        /// </summary>
        public Point targetPos;

        private CellActor _actor;

        private DisplayCell _renderer;

        private CellItem _nextItem;
        /// <summary>
        /// Shared sentinel meaning "become empty". Assigned to nextItem it makes the next commit
        /// clear the child, which a plain null (nothing pending) could not express. Assigned to
        /// _testItem it makes childItem report null.
        /// </summary>
        private static CellItem NULL_ITEM = new CellItem(null, null, null);
        /// <summary>
        /// Actor counterpart of NULL_ITEM: a pending NULL_ACTOR makes updateNext remove the actor.
        /// </summary>
        private static CellActor NULL_ACTOR = new CellActor(null, null, null);

        private CellActor _nextActor;

        /// <summary>
        /// When set, overrides what childItem returns, so match checks can simulate a swap without
        /// moving anything.
        /// </summary>
        private CellItem _testItem;
        /// <summary>
        /// Reachability mark spread row by row by markAvailability; the setter keeps it false on
        /// none cells.
        /// </summary>
        private bool _available;

        /// <summary>
        /// Edge walls. checkFree blocks a move only when both facing edges are set, and
        /// checkAllMatches skips any side this cell has a border on.
        /// </summary>
        private bool _borderBottom;
        private bool _borderLeft;
        private bool _borderRight;
        private bool _borderTop;

        /// <summary>
        /// Position key from getName; it stays -1 until both coordinates are non-negative.
        /// </summary>
        private int _name = -1;

        /// <summary>
        /// One multi-cell collectable is referenced by every cell it covers; the anchor is the cell
        /// whose position equals the item's posX/posY.
        /// </summary>
        private CollectableItem _collectableItem;
        /// <summary>
        /// Stored flag that is saved in data.colReady; the collectablesReady getter may still
        /// report false for other reasons.
        /// </summary>
        private bool _collectablesReady;

        #region //======================= catche =========================

        /// <summary>
        /// Cached from the cell's own static object by updateBaseProperties.
        /// </summary>
        private bool _finisherReceiver;
        private bool _transport;
        private bool _background;

        /// <summary>
        /// Cached from the top child's subtypes by updateChildProperties; each is false when there
        /// is no child.
        /// </summary>
        private bool _randomAnimated;
        private bool _finisher;
        private bool _transportItem;
        private bool _isFixed;

        /// <summary>
        /// Cached from the actor's subtypes by updateActorProperties; each is false when there is
        /// no actor.
        /// </summary>
        private bool _wall;
        private bool _spawn;

        private bool _teleport;
        private bool _teleportIn;
        private bool _conductor;

        private bool _regenerate;
        private bool _container;
        private bool _emitter;
        private bool _collectable;
        private bool _collector;
        private bool _destroyer;
        private bool _refreshable;
        private bool _undestructable;
        private bool _cracked;
        private bool _explosive;

        private bool _none;
        private bool _untouchable;
        private bool _joinable;

        /// <summary>
        /// Derived from both child and actor flags in updateCommonProperties.
        /// </summary>
        private bool _expantionReady;

        private bool _transparent;

        #endregion

        /// <summary>
        /// The base receives a null parent because a cell is the root of its item stack.
        /// </summary>
        public Cell(Level level, CellData data) : base(level, null, data)
        {
            // Resets pending, test, renderer and actor state before any field is filled in.
            this.clear();

            this.available = false;
            // A null data falls back to a default CellData so that the reads below do not throw.
            if (data == null)
            {
                data = new CellData();
            }
            // posX is set before posY; the posY setter then computes _name once both coordinates
            // are known.
            this.posX = data.x;
            this.posY = data.y;
            _borderBottom = data.borderBottom;
            _borderLeft = data.borderLeft;
            _borderRight = data.borderRight;
            _borderTop = data.borderTop;

            _collectablesReady = data.colReady;

            targetPos = new Point(data.targetPos.x, data.targetPos.y);

            // The renderer has to exist before the actor is set, because updateActor calls
            // renderer.updateCell without a null check.
            _renderer = Catalogue.stage.createDisplayObject<DisplayCell>(this.gameLevel.renderer.cellsContainer);
            _renderer.cell = this;
            if (data.actor != null)
            {
                this.setNewActor(new CellActor(this.gameLevel, this, data.actor));
            }
            // Runs the instant item transition for whatever child the base constructor left in
            // place.
            this.setNewItem(childItem);

            this.renderer.updateCell();
        }

        /// <summary>
        /// A non-positive id is replaced by the level default. The base flags are recomputed
        /// afterwards because they depend on the cell's static object.
        /// </summary>
        public override int id
        {
            set
            {
                if (value <= 0)
                {
                    value = StaticSingleton.instance.defaultCellId;
                }
                base.id = value;
                this.updateBaseProperties();
            }
        }

        /// <summary>
        /// Refreshes the position key once posY is also valid; setting (3, 7) gives 307.
        /// </summary>
        public override int posX
        {
            get
            {
                return base.posX;
            }

            set
            {
                base.posX = value;
                if (this.posY >= 0)
                {
                    this._name = getName(this.posX, this.posY);
                }
            }
        }

        /// <summary>
        /// Mirror of the posX setter, so the key is right whichever coordinate is set last.
        /// </summary>
        public override int posY
        {
            get
            {
                return base.posY;
            }

            set
            {
                base.posY = value;
                if (this.posX >= 0)
                {
                    this._name = getName(this.posX, this.posY);
                }
            }
        }

        /// <summary>
        /// Offsets the cell's drawing away from the blast position; power is the bomb radius passed
        /// by detonate.
        /// </summary>
        public void shakeByBomb(Point position, float power)
        {
            renderer.setOffset(position, power);
        }

        #region // ================================= HANDS ====================================

        /// <summary>
        /// Pushes this transport cell's actor and item into the cell at targetPos. It returns false
        /// when the cell isn't a transport or the target is off the board. The change is only
        /// staged on the target and is committed later by updateNext.
        /// </summary>
        public bool autoUpdate()
        {
            if (!transport)
            {
                return false;
            }

            Cell targetC = gameLevel.getCell(Convert.ToInt32(targetPos.x), Convert.ToInt32(targetPos.y));
            if (targetC == null)
            {
                return false;
            }
            // Targets at most one step away in both axes skip the animated copy. From (2,2), (3,3)
            // is instant while (2,4) is not.
            bool instant = Math.Abs(posX - targetPos.x) < 2 && Math.Abs(posY - targetPos.y) < 2;

            if (actor != null)
            {
                if (!instant)
                {
                    // For long jumps the real icon is placed at the target and emerges there,
                    // while a copy sinks at the old spot and disposes itself when its transition
                    // completes.
                    DisplayObject actorCopyIcon = actor.getIconCopy();
                    actorCopyIcon.name = "CopyActorIcon";
                    UnityEvent actorCopyIconComplete = new UnityEvent();
                    actorCopyIconComplete.AddListener(
                                delegate () {
                                    actorCopyIcon.dispose();
                                }
                            );

                    Transition.place(actor.icon, targetC.posX * 1f, targetC.posY * 1f, null, null);
                    Transition.emerge(actor.icon);
                    Transition.drown(actorCopyIcon, actorCopyIconComplete, null);
                }
                
                // The nextActor setter throws if the target already has a different actor pending.
                targetC.nextActor = actor;
            }
            else
            {
                // A pending NULL_ACTOR clears the target's actor even when this cell has none, so
                // the contents really move rather than merge.
                targetC.nextActor = NULL_ACTOR;
            }
            if (childItem != null)
            {
                if (!instant)
                {
                    DisplayObject itemCopyIcon = childItem.getIconCopy();
                    itemCopyIcon.name = "CopyItemIcon";
                    UnityEvent itemCopyIconComplete = new UnityEvent();
                    itemCopyIconComplete.AddListener(
                                delegate () {
                                    itemCopyIcon.dispose();
                                }
                            );

                    Transition.place(childItem.icon, targetC.posX * 1f, targetC.posY * 1f, null, null);
                    Transition.emerge(childItem.icon);
                    Transition.drown(itemCopyIcon, itemCopyIconComplete, null);
                }

                targetC.nextItem = childItem;
            }
            else
            {
                // The item side works the same way: NULL_ITEM empties the target on commit.
                targetC.nextItem = NULL_ITEM;
            }

            // Registers the target so the level will commit its pending contents.
            gameLevel.addMoved(targetC);
            return true;
        }

        /// <summary>
        /// Sets the collectable on this cell as anchor and spreads it over its size.x by size.y
        /// footprint. All covered cells are checked before any of them is written.
        /// </summary>
        public CollectableItem collectableItem
        {
            get
            {
                return _collectableItem;
            }

            set
            {
                // Nothing happens when both values are null, or when they have the same id and
                // level.
                if (_collectableItem == null && value == null)
                {
                    return;
                }

                if (_collectableItem != null && value != null && _collectableItem.id == value.id && _collectableItem.level == value.level)
                {
                    return;
                }

                // The old anchored item is captured first so its footprint can be released if this
                // call clears it.
                CollectableItem native = nativeCollectableItem;

                // This cell accepts a new item only when it is ready and empty, so replacing one
                // collectable with another requires clearing it first; null is always accepted.
                if (!setForeignCollectableItem(value, false))
                {
                    return;
                }

                // On clearing, every other cell of the old footprint is released; offset (0,0) is
                // this cell, which was cleared just above.
                if (_collectableItem == null)
                {
                    if (native != null)
                    {
                        for (int i = 0; i < native.staticObject.size.x; i++)
                        {
                            for (int j = 0; j < native.staticObject.size.y; j++)
                            {
                                if (i == 0 && j == 0)
                                {
                                    continue;
                                }
                                Cell c = gameLevel.getCell(posX + i, posY + j);
                                if (c != null)
                                {
                                    c.setForeignCollectableItem(null, false);
                                }
                            }
                        }
                    }
                }

                // Dry run over the footprint: each covered cell must exist and accept the item,
                // and the loops stop at the first refusal. A 2x2 item anchored at (4,5) checks
                // (4,6), (5,5) and (5,6).
                bool success = true;
                if (_collectableItem != null)
                {
                    for (int i = 0; i < _collectableItem.staticObject.size.x; i++)
                    {
                        for (int j = 0; j < _collectableItem.staticObject.size.y; j++)
                        {
                            if (i == 0 && j == 0)
                            {
                                continue;
                            }
                            Cell cell = gameLevel.getCell(posX + i, posY + j);
                            if(cell != null)
                            {
                                success = cell.setForeignCollectableItem(_collectableItem, true);
                            }
                            else
                            {
                                success = false;
                            }
                            if (!success)
                            {
                                break;
                            }
                        }

                        if (!success)
                        {
                            break;
                        }
                    }
                }

                // Only after a full dry run are the covered cells written and the item anchored to
                // this position and cell.
                if (success)
                {
                    if (_collectableItem != null)
                    {
                        for (int i = 0; i < _collectableItem.staticObject.size.x; i++)
                        {
                            for (int j = 0; j < _collectableItem.staticObject.size.y; j++)
                            {
                                if (i == 0 && j == 0)
                                {
                                    continue;
                                }
                                Cell cell = gameLevel.getCell(posX + i, posY + j);
                                
                                cell.setForeignCollectableItem(_collectableItem, false);
                            }
                        }

                        _collectableItem.posX = posX;
                        _collectableItem.posY = posY;
                        _collectableItem.cell = this;
                    }

                    _renderer.updateCell();
                    _renderer.transitionCollectable();
                }
                else
                {
                    // When the dry run fails, only this cell had been written, so undoing that
                    // assignment restores the previous state.
                    setForeignCollectableItem(null, false);
                }
            }
        }

        /// <summary>
        /// Accepts null at any time; accepts a non-null item only when the cell is ready for
        /// collectables and currently holds none. With test set it reports the answer without
        /// writing.
        /// </summary>
        private bool setForeignCollectableItem(CollectableItem item, bool test)
        {
            bool success = false;
            if (item == null || (collectablesReady && _collectableItem == null))
            {
                if (!test)
                {
                    _collectableItem = item;
                }
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Returns the collectable only on its anchor cell; the other covered cells return null
        /// here.
        /// </summary>
        public CollectableItem nativeCollectableItem
        {
            get
            {
                if (_collectableItem != null)
                {
                    if (_collectableItem.posX == posX && _collectableItem.posY == posY)
                    {
                        return collectableItem;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Reads false on none and wall cells, and when an actor not of subtype 19 is present,
        /// whatever the stored flag says. The setter writes only the stored flag.
        /// </summary>
        public bool collectablesReady
        {
            get
            {
                if (none || wall || (actor != null && !actor.staticObject.isSubtype(19)))
                {
                    return false;
                }
                return _collectablesReady;
            }
            set
            {
                _collectablesReady = value;
            }
        }

        /// <summary>
        /// A cell matches through its top child; an empty cell never matches.
        /// </summary>
        public override bool matchGroup(GameItemData item, bool strong = false)
        {
            if (childItem != null)
            {
                return childItem.matchGroup(item, strong);
            }

            return false;
        }

        private void moveToCell(Cell cell, float speed)
        {
            renderer.moveToField(cell.posX, cell.posY, speed);
        }

        /// <summary>
        /// Animates the renderer back to this cell's own grid position.
        /// </summary>
        public void moveToField(float speed)
        {
            moveToCell(this, speed);
        }

        /// <summary>
        /// Swaps the top items of two cells for a hand move. It fails if either cell is none or the
        /// source can't be moved. The target also has to be movable, unless a finisher item is
        /// going into a finisher receiver.
        /// </summary>
        public bool move(Cell targetCell, bool force = false, bool all = false)
        {
            if (none || targetCell.none)
            {
                return false;
            }
            bool finisherReceiver = (this.finisher && targetCell.finisherReceiver);

            if (!this.handMovable(force, all))
            {
                return false;
            }

            if (!targetCell.handMovable(force) && !finisherReceiver)
            {
                return false;
            }

            CellItem toItem = targetCell.childItem;

            // The incoming item's cell link is pointed at this cell before the swap.
            if (toItem != null)
            {
                toItem.cell = this;
            } 
            
            CellItem fromItem = this.childItem;

            // Both assignments go through the childItem setter, which recomputes the cached flags
            // and runs an animated transition.
            targetCell.childItem = fromItem;

            this.childItem = toItem;

            return true;
        }

        /// <summary>
        /// One spreading step: an available or spawn cell marks the three cells in the row below
        /// (down-left, down, down-right) that can receive from it. Teleport entrances spread from
        /// their targetPos instead of their own position. The return value reports whether any cell
        /// became newly available.
        /// </summary>
        public bool markAvailability()
        {
            bool changed = false;
            if (available || spawn)
            {
                int x;
                int y;
                if (teleportIn == true)
                {
                    x = Convert.ToInt32(targetPos.x);
                    y = Convert.ToInt32(targetPos.y);
                }
                else
                {
                    x = posX;
                    y = posY;
                }

                markNextCell(x - 1, y + 1, ref changed);
                markNextCell(x, y + 1, ref changed);
                markNextCell(x + 1, y + 1, ref changed);
            }

            return changed;
        }

        /// <summary>
        /// Skips cells that are off the board or already marked. A cell is marked if it is an open
        /// teleport entrance or is free to receive from this cell with force set.
        /// </summary>
        public void markNextCell(int x, int y, ref bool result)
        {
            Cell nextCell = gameLevel.getCell(x, y);
            if (nextCell == null || nextCell.available)
            {
                return;
            }
            if (nextCell.availableTeleport || nextCell.checkFree(this, true))
            {
                // Comparing after the assignment matters because the available setter refuses none
                // cells, so a none cell never counts as a change.
                bool before = nextCell.available;
                nextCell.available = true;
                if (before != nextCell.available)
                {
                    result = true;
                }
            }
        }

        /// <summary>
        /// A teleport entrance is open only while its top item isn't fixed.
        /// </summary>
        public bool availableTeleport
        {
            get
            {
                return teleportIn && !isFixed;
            }
        }

        public bool available
        {
            get
            {
                return _available;
            }
            set
            {
                if(none)
                {
                    value = false;
                }
                _available = value;
            }
        }

        /// <summary>
        /// Swaps a spawned refreshable item for a new one from the level. refreshable is only true
        /// when a child exists, so childItem is not null inside the check.
        /// </summary>
        public void refreshItem(bool explode, Point offsetFrom, Point offsetTo)
        {
            if(refreshable && childItem.spawned) 
            {
                if(explode)
                {
                    // The optional MIX burst is drawn at the old item's icon position shifted by
                    // offsetTo.
                    Point center = Point.vectorToPoint(childItem.icon.transform.localPosition);

                    center.x += 1 * offsetTo.x;
                    center.y += 1 * offsetTo.y;

                    renderer.explode(EffectType.MIX, false, false, null, null, center);
                }
                CellItem newItem = gameLevel.getRefreshItem(this);
                newItem.spawned = true;
                newItem.appear(false, EffectType.MIX, offsetFrom);
            }
        }

        /// <summary>
        /// With an item: a normal swap (all false) requires subtype 28, and all=true accepts
        /// anything but subtype 29. Without an item: a forced collector is movable, and otherwise
        /// the cell must be neither a wall nor a collector.
        /// </summary>
        public bool handMovable(bool force, bool all = false)
        {
            if (childItem != null)
            {
                if(!all && childItem.staticObject.isSubtype(28))
                {
                    return true;
                }

                if (all && !childItem.staticObject.isSubtype(29))
                {
                    return true;
                }
            }
            else
            {
                if(force && this.collector)
                {
                    return true;
                }
                if(!this.wall && !this.collector)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Activates the top child first; an explosive cell then explodes, and any other cell runs
        /// a real match check.
        /// </summary>
        public void activate(bool force = false)
        {
            if(none)
            {
                return;
            }
            if (childItem != null)
            {
                childItem.activate();
            }
            if(explosive)
            {
                explode(ItemEffect.EXPLODE);
            }
            else
            {
                checkMatch(false, force);
            }
        }

        /// <summary>
        /// Applies damage to this cell. It returns true when a non-explosive item was hit by
        /// anything other than SUPERBOMBEXPLOSION. Explosive items return false and are detonated
        /// here instead.
        /// </summary>
        public bool destroy(int type, bool force = false, bool queue = false, Cell source = null)
        {
            bool result = false;
            bool simple = false;
            bool curse = false;
            CellItem item = null;
            CellItemData itemData = null;

            if (none)
            {
                return false;
            }

            if (childItem != null)
            {
                // The curse case needs a positive lightning value on both the item's static data
                // and the level; it sends the renderer toward the sun unless the level has already
                // succeeded.
                curse = childItem.staticObject.lightning > 0d && gameLevel.lightning > 0d;
                if (type != ItemEffect.SUPERBOMBEXPLOSION)
                {
                    result = true;
                }
                simple = (explosive);
                if(simple)
                {
                    // The bomb item and its data are captured before crack, because crack may
                    // remove or lower the child.
                    item = childItem;
                    itemData = childItem.data;
                    result = false;
                }
            }

            if(curse && !gameLevel.success)
            {
                renderer.moveToSun();
            }

            // The crack is queued for explosives, destroyers, or when the caller asks for it.
            crack(type, force, (queue || (simple) || destroyer), false, source);

            if (simple)
            {
                gameLevel.addBomb(itemData, this.position);
                detonate(item);
            }

            return result;
        }

        /// <summary>
        /// Destroys this cell and then weakly cracks cracked neighbours that share the destroyed
        /// item's group.
        /// </summary>
        public void explode(int type = ItemEffect.EXPLODE, bool force = false, bool queue = false, Cell source = null)
        {
            if (none)
            {
                return;
            }
            // Captured before destroy changes the child: containers and cracked cells don't pass
            // damage to their neighbours.
            bool container = this.container || this.cracked;
            CellItemData itemData = null;
            if (childItem != null)
            {
                itemData = childItem.data;
            }
            // Only the four orthogonal neighbours are affected, and only when destroy reported a
            // hit.
            if (destroy(type, force, queue, source) && !container)
            {
                crackCell(posX - 1, posY, itemData);
                crackCell(posX + 1, posY, itemData);
                crackCell(posX, posY - 1, itemData);
                crackCell(posX, posY + 1, itemData);
            }
        }

        /// <summary>
        /// The weak crack damages the neighbour's item but never its actor.
        /// </summary>
        private void crackCell(int x, int y, CellItemData item)
        {
            Cell c = gameLevel.getCell(x, y);
            if(c != null && c.cracked && c.matchGroup(item))
            {
                c.crack(ItemEffect.CRACK, false, false, true);
            }
        }

        /// <summary>
        /// Clears a disc around this cell. Explosive cells inside it are not destroyed but chained,
        /// so each bomb in a chain fires through its own activation.
        /// </summary>
        public void detonate(CellItem bomb)
        {
            List<Cell> bombs = new List<Cell>();

            List<CellItemData> activatorList;

            // The activator list carries the chain: the child's existing activators when it is
            // already activated, plus this bomb.
            if (childItem != null && childItem.activated)
            {
                activatorList = childItem.activator.ToList();
            }
            else
            {
                activatorList = new List<CellItemData>();
            }
            activatorList.Add(bomb.data);

            int rad = bomb.staticObject.radius;
            for (int i = -rad; i <= rad; i++)
            {
                for (int j = -rad; j <= rad; j++)
                {
                    Point p = new Point(i, j);
                    // A Euclidean disc with a 0.3 tolerance. For radius 2, offset (2,1) at length
                    // 2.24 is inside, while (2,2) at 2.83 is outside.
                    if(p.length <= rad + 0.3)
                    {
                        Cell c = gameLevel.getCell(posX + i, posY + j);
                        if (c != null && !c.Equals(this))
                        {
                            // The delay grows with distance: length 1 flashes at 0, length 2 at
                            // 0.125.
                            c.flash((p.length - 1) / FLASH_SPEED);
                            if (c.explosive)
                            {
                                bombs.Add(c);
                            }
                            else
                            {
                                c.destroy(ItemEffect.EXPLODE_BY_BOMB);
                            }
                        }
                    }
                }
            }

            // Every other cell that is not a wall, fixed or explosive shakes by the bomb radius.
            foreach(Cell c in gameLevel.cells)
            {
                if(c != null && !c.wall && !c.isFixed && !c.explosive)
                {
                    c.shakeByBomb(gridPosition, rad);
                }
            }

            if(bombs.Count > 0)
            {
                // Chained bombs get the accumulated activator list, so later bombs know what set
                // them off.
                foreach(Cell p in bombs)
                {
                    p.activateLater(activatorList);
                }
            }
        }

        /// <summary>
        /// cell is this cell, so this flashes the cell's own icon.
        /// </summary>
        public void flash(float delay)
        {
            if (!none && cell.icon != null)
            {
                Transition.flash(cell.icon.prefab, null, null, null, false, delay);
            }
        }

        /// <summary>
        /// A cell counts as activated only through its top child.
        /// </summary>
        public override bool activated
        {
            get
            {
                if (childItem != null && childItem.activated)
                {
                    return true;
                }
                return false;
            }
        }

        public override void activateLater(List<CellItemData> activator)
        {
            if(childItem != null)
            {
                childItem.activateLater(activator);
            }
        }

        /// <summary>
        /// Damages the top item and, when that fully clears the cell, also the actor. Coin rewards
        /// are paid when the item animation completes, not immediately.
        /// </summary>
        public void crack(int type, bool force = false, bool queue = false, bool weak = false, Cell source = null)
        {
            int coins = 0;
            UnityEvent crackComplete = new UnityEvent();
            // The listener captures the local coins variable, so the value assigned just below is
            // the one added later.
            crackComplete.AddListener(
                delegate ()
                {
                    if (coins != 0)
                    {
                        gameLevel.coins += coins;
                    }
                });

            if (childItem != null && gameLevel.success && childItem.staticObject.coins != 0)
            {
                coins = childItem.staticObject.coins;
            }

            // Undestructable cells ignore damage unless forced, and nothing at all is changed.
            if (!force && undestructable)
            {
                return;
            }
            // After the level has succeeded, ordinary explosions are shown with the OUT_LINE
            // effect.
            if (type == ItemEffect.EXPLODE && gameLevel.success)
            {
                type = ItemEffect.OUT_LINE;
            }

            bool prevContainer = false;
            bool complete = true;
            Point from = null;

            if (childItem != null)
            {
                prevContainer = container;
                if (source != null)
                {
                    from = new Point(source.posX, source.posY);
                }

                // The item is gone after this crack only if it is at level 1 with nothing nested
                // under it.
                complete = childItem.level == 1 && childItem.childItem == null;

                // A test run works out the effect to animate before the state changes, and the
                // second call then applies it.
                var decrease = decreaseItemLevel(true, type);
                renderer.animateChild(decrease, queue, crackComplete, null, from);
                decreaseItemLevel(false, -1);
            }
            // The actor is cracked only on a strong hit to a cell that wasn't a container and
            // whose item has gone. An empty cell always passes, so explosions reach actors on
            // empty cells.
            if (!weak && !prevContainer && complete)
            {
                crackActor(type);
            }
        }

        /// <summary>
        /// Same test-then-apply pattern. A result of -1 means there is no crackable actor, so no
        /// animation is played.
        /// </summary>
        public void crackActor(int type)
        {
            if (actor != null)
            {
                var decrease = this.decreaseActorLevel(true, type);
                if (decrease >= 0)
                {
                    renderer.animateActor(decrease, false, null, null);
                }
                decreaseActorLevel(false, -1);
            }
        }

        /// <summary>
        /// Reports the collectable as completed, disposes it, and clears it through the setter,
        /// which also releases the other covered cells.
        /// </summary>
        public void crackCollectable()
        {
            if (collectableItem != null)
            {
                renderer.animateCollectable(ItemEffect.CRACK, false, null, null);

                complete(collectableItem, false);

                collectableItem.dispose();
                collectableItem = null;
            }
        }

        /// <summary>
        /// Lowers the top item by one step and returns the effect type: CRACK while levels remain,
        /// COLLECT when the level accepts the completed item, otherwise the type passed in. In test
        /// mode nothing is changed.
        /// </summary>
        private int decreaseItemLevel(bool test, int type)
        {
            CellItem newIt = null;
            CellItem childIt;
            int res = type;
            if (childItem != null)
            {
                if(!test)
                {
                    // In the real run the cell is registered as moved so the level will process
                    // it.
                    gameLevel.addMoved(this);
                }
                if (childItem.level > 1)
                {
                    if(!test)
                    {
                        childItem.level--;
                    }
                    res = ItemEffect.CRACK;
                }
                else
                {
                    // A nested item is only picked up in the real run, so a test run always takes
                    // the branch below and just asks whether completion would count.
                    if(!test)
                    {
                        newIt = childItem.childItem;
                    }

                    if (newIt != null)
                    {
                        if(complete(childItem, test))
                        {
                            res = ItemEffect.COLLECT;
                        }

                        setNewItem(newIt);
                    }
                    else
                    {
                        // An emitter spawns amount copies of its target item at this position,
                        // each added to the field with a 0.5 delay.
                        if (!test && emitter) //EMITTER
                        {
                            CellItemData data = new CellItemData();
                            data.id = childItem.staticObject.target.id;
                            data.level = childItem.staticObject.target.level;
                            int am = childItem.staticObject.amount;
                            for (int i = 0; i < am; i++)
                            {
                                childIt = new CellItem(gameLevel, this, data);
                                Transition.place(childIt.icon, posX, posY, null, null);
                                gameLevel.addToField(childIt, false, true, 0.5f);
                                childIt.spawned = false;
                            }
                        }

                        if(complete(childItem, test))
                        {
                            res = ItemEffect.COLLECT;
                        }

                        if (!test)
                        {
                            // A regenerating item is restored to its full static level instead of
                            // being removed.
                            if (regenerate)
                            {
                                childItem.level = childItem.staticObject.level;
                            }
                            else
                            {
                                childItem = null;
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Forwards to the level's completion tracking, passing test through.
        /// </summary>
        bool complete(GameItem item, bool test)
        {
            return gameLevel.addCompleteItem(item, test);
        }

        /// <summary>
        /// Only actors of subtype 12 can be cracked; any other actor, or no actor, returns -1.
        /// Otherwise it returns CRACK while levels remain, or COLLECT when the removed actor counts
        /// as complete.
        /// </summary>
        private int decreaseActorLevel(bool test, int type)
        {
            int res = -1;
            if (actor != null && actor.staticObject.isSubtype(12))
            {
                res = type;
                if (actor.level > 1)
                {
                    if(!test)
                    {
                        actor.level--;
                    }
                    res = ItemEffect.CRACK;
                }
                else
                {
                    if (complete(actor, test))
                    {
                        res = ItemEffect.COLLECT;
                    }
                    
                    if (!test)
                    {
                        actor = null;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Commits the contents staged by autoUpdate or checkMatch. Sentinels become null, instant
        /// uses the setNew* path without animation, and the pending slots are cleared afterwards.
        /// </summary>
        public void updateNext(bool instant, bool replace = false)
        {
            if (nextActor != null)
            {
                CellActor newActor = nextActor == NULL_ACTOR ? null : nextActor;
                if (instant)
                {
                    setNewActor(newActor);
                }
                else
                {
                    this.actor = newActor;
                }
                nextActor = null;
            }
            if (nextItem != null)
            {
                CellItem newItem = nextItem == NULL_ITEM ? null : nextItem;
                if (instant)
                {
                    setNewItem(newItem);
                }
                else
                {
                    this.childItem = newItem;
                }
                nextItem = null;
                // When a staged explosive replaces an item during match processing, an appear
                // effect is played for it.
                if (replace && childItem != null && cell.explosive)
                {
                    var singleEffectType = EffectType.APPEAR.init(cell.childItem.data);
                    Transition.appear(childItem.icon.instance, null, null, false, singleEffectType);
                }
            }
        }

        #endregion

        #region // ================================= NEXTS ====================================

        /// <summary>
        /// Pending item for the next commit. NULL_ITEM always overwrites without taking a parent,
        /// because it is shared by all cells. Setting the same value again does nothing. A second
        /// different item, including one after a pending NULL_ITEM, throws.
        /// </summary>
        private CellItem nextItem
        {
            get
            {
                return _nextItem;
            }
            set
            {
                if (value == NULL_ITEM)
                {
                    _nextItem = value;
                    return;
                }
                if (_nextItem == value)
                {
                    return;
                }
                if (_nextItem != null && value != null)
                {
                    throw new Exception("Next item already exists.");
                }
                _nextItem = value;

                if (_nextItem != null)
                {
                    _nextItem.parentItem = this;
                }
            }
        }

        /// <summary>
        /// Same rules as nextItem, applied to the pending actor.
        /// </summary>
        private CellActor nextActor
        {
            get
            {
                return _nextActor;
            }
            set
            {
                if (value == NULL_ACTOR)
                {
                    _nextActor = value;
                    return;
                }
                if (_nextActor == value)
                {
                    return;
                }
                if (_nextActor != null && value != null)
                {
                    throw new Exception("Next actor already exists.");
                }
                _nextActor = value;

                if (_nextActor != null)
                {
                    _nextActor.parentItem = this;
                }
            }
        }

        #endregion

        #region // ================================= CATCHE ====================================
        
        /// <summary>
        /// Recomputed whenever id is set.
        /// </summary>
        private void updateBaseProperties()
        {
            this._finisherReceiver = staticObject.isSubtype(Subtype.FINISHER_RECEIVER);
            this._transport = staticObject.isSubtype(3);
            this._background = staticObject.isSubtype(6);
            this._none = staticObject.isSubtype(1);
        }

        /// <summary>
        /// Recomputed each time the child changes through updateChildItem.
        /// </summary>
        private void updateChildProperties()
        {
            this._randomAnimated = childItem != null && !childItem.staticObject.isSubtype(60);
            this._finisher = childItem != null && childItem.staticObject.isSubtype(41);
            this._transportItem = childItem != null && childItem.staticObject.isSubtype(42);
            this._isFixed = childItem != null && childItem.staticObject.isSubtype(29);

            this._regenerate = childItem != null && childItem.staticObject.isSubtype(36);
            this._container = childItem != null && childItem.staticObject.isSubtype(31);
            this._emitter = childItem != null && childItem.staticObject.isSubtype(24);
            this._collectable = childItem != null && childItem.staticObject.isSubtype(35);
            this._destroyer = childItem != null && childItem.staticObject.isSubtype(25);
            this._refreshable = childItem != null && childItem.staticObject.isSubtype(33);
            this._undestructable = childItem != null && childItem.staticObject.isSubtype(27);
            this._cracked = childItem != null && childItem.staticObject.isSubtype(22);
            this._explosive = childItem != null && childItem.staticObject.isSubtype(23);
            this._untouchable = childItem != null && childItem.staticObject.isSubtype(38);
            this._joinable = childItem != null && childItem.isSubtype(21);
            this._transparent = childItem != null && isSubtype(30);

            updateCommonProperties();
        }

        /// <summary>
        /// Recomputed each time the actor changes through updateActor.
        /// </summary>
        private void updateActorProperties()
        {
            this._wall = actor != null && actor.staticObject.isSubtype(15);
            this._spawn = actor != null && actor.staticObject.isSubtype(16);
            this._teleport = actor != null && actor.staticObject.isSubtype(13);
            this._teleportIn = actor != null && actor.staticObject.isSubtype(18);
            this._conductor = actor != null && actor.staticObject.isSubtype(13);
            this._collector = actor != null && actor.staticObject.isSubtype(14);

            updateCommonProperties();
        }

        /// <summary>
        /// True only with a child, no wall, and no opaque container. A transparent container with a
        /// child counts; an empty cell never does.
        /// </summary>
        private void updateCommonProperties()
        {
            this._expantionReady = !(childItem == null || this.wall || (container && !transparent));
        }

        public bool finisherReceiver
        {
            get
            {
                return _finisherReceiver;
            }
        }

        public bool transport
        {
            get
            {
                return _transport;
            }
        }

        public bool background
        {
            get
            {
                return _background;
            }
        }

        public bool randomAnimated
        {
            get
            {
                return _randomAnimated;
            }
        }

        public bool finisher
        {
            get
            {
                return _finisher;
            }
        }

        public bool transportItem
        {
            get
            {
                return _transportItem;
            }
        }

        public bool isFixed
        {
            get
            {
                return _isFixed;
            }
        }

        public bool wall
        {
            get
            {
                return _wall;
            }
        }

        public bool spawn
        {
            get
            {
                return _spawn;
            }
        }

        public bool teleport
        {
            get
            {
                return _teleport;
            }
        }

        public bool teleportIn
        {
            get
            {
                return _teleportIn;
            }
        }

        public bool conductor
        {
            get
            {
                return _conductor;
            }
        }

        public bool regenerate
        {
            get
            {
                return _regenerate;
            }
        }

        public bool container
        {
            get
            {
                return _container;
            }
        }

        public bool emitter
        {
            get
            {
                return _emitter;
            }
        }

        public bool collectable
        {
            get
            {
                return _collectable;
            }
        }

        public bool collector
        {
            get
            {
                return _collector;
            }
        }

        /// <summary>
        /// Requires a child of subtype 34 whose untransparentChild has a valueble group;
        /// testNextCell pairs such cells with destroyers.
        /// </summary>
        public bool destroeble
        {
            get
            {
                return childItem != null && childItem.isSubtype(34) && untransparentChild.staticObject.hasValuebleGroup;
            }
        }

        public bool destroyer
        {
            get
            {
                return _destroyer;
            }
        }

        public bool refreshable
        {
            get
            {
                return _refreshable;
            }
        }

        public bool undestructable
        {
            get
            {
                return _undestructable;
            }
        }

        public bool cracked
        {
            get
            {
                return _cracked;
            }
        }

        public bool explosive
        {
            get
            {
                return _explosive;
            }
        }

        public bool none
        {
            get
            {
                return _none;
            }
        }

        public bool untouchable
        {
            get
            {
                return _untouchable;
            }
        }

        public bool joinable
        {
            get
            {
                return _joinable;
            }
        }

        public bool expantionReady
        {
            get
            {
                return _expantionReady;
            }
        }

        public bool transparent
        {
            get
            {
                return _transparent;
            }
        }
        

        #endregion

        #region // ================================= MATCH CHECK ====================================

        /// <summary>
        /// Looks for a swap with a neighbour that would produce a match, trying right, bottom, top
        /// and left in that order and skipping bordered sides. An explosive cell counts as a match
        /// by itself. It returns null when this cell can't be swapped.
        /// </summary>
        public CheckMatchResult checkAllMatches(bool right = true, bool bottom = true, bool top = true, bool left = true)
        {
            CheckMatchResult res = null;
            if (!this.handMovable(false))
            {
                return null;
            }
            if (explosive)
            {
                res = new CheckMatchResult(this, null, null);
            }
            if(right && res == null && !this.borderRight)
            {
                res = testNextCell(gameLevel.getCell(this.posX + 1, this.posY));
            }
            if(bottom && res == null && !this.borderBottom)
            {
                res = testNextCell(gameLevel.getCell(this.posX, this.posY + 1));
            }
            if (top && res == null && !this.borderTop)
            {
                res = testNextCell(gameLevel.getCell(this.posX, this.posY - 1));
            }
            if (left && res == null && !this.borderLeft)
            {
                res = testNextCell(gameLevel.getCell(this.posX - 1, this.posY));
            }
            return res;
        }

        /// <summary>
        /// Simulates swapping items with the neighbour. A destroyer paired with a destroeble cell
        /// or another destroyer matches at once. Otherwise both cells are given each other's item
        /// as a test item, and checkMatch runs on this cell and then on the neighbour.
        /// </summary>
        CheckMatchResult testNextCell(Cell cell)
        {
            if (cell == null || !cell.handMovable(false))
            {
                return null;
            }
            if(destroyer)
            {
                if(cell.destroeble || cell.destroyer )
                {
                    return new CheckMatchResult(this, cell, new List<Cell>() { this });
                }
            }
            if (destroeble && cell.destroyer )
            {
                return new CheckMatchResult(cell, this, new List<Cell>() { cell });
            }

            CheckMatchResult res = null;
            // NULL_ITEM stands for an empty side, so an empty cell is simulated as empty instead
            // of falling back to its real child.
            CellItem childItemNoNull = childItem ?? NULL_ITEM;
            CellItem testItemNoNull = cell.childItem ?? NULL_ITEM;
            testItem = testItemNoNull;
            cell.testItem = childItemNoNull;

            List<Cell> listRes = checkMatch(true, true);
            if (listRes == null)
            {
                listRes = cell.checkMatch(true, true);
                if (listRes != null)
                {
                    res = new CheckMatchResult(this, cell, listRes);
                }
            }
            else
            {
                res = new CheckMatchResult(cell, this, listRes);
            }

            // Both overrides are cleared again, so childItem returns the real items after the
            // test.
            testItem = null;
            cell.testItem = null;
            return res;
        }

        /// <summary>
        /// Finds horizontal and vertical runs through this cell. Unless test is set it also
        /// explodes them and stages a bomb for runs of four or more cells. Collectables on a
        /// matching collector, and finishers on a receiver, are cracked here and don't count as
        /// matches.
        /// </summary>
        public List<Cell> checkMatch(bool test, bool force = false)
        {
            if (none)
            {
                return null;
            }

            if (this.collectable && this.collector && this.childItem.matchGroup(this.actor.data))
            {
                if (!test)
                {
                    crack(ItemEffect.CRACK, true);
                }
                return null;
            }

            if (this.finisher && finisherReceiver)
            {
                if (!test)
                {
                    crack(ItemEffect.CRACK, true);
                }
                return null;
            }

            // Cells still falling are skipped unless forced.
            if (!force && moving)
            {
                return null;
            }

            if (wall)
            {
                return null;
            }

            // Pending contents are committed before scanning, in test mode too, so the match sees
            // the settled item.
            updateNext(true, true);

            if(!joinable)
            {
                return null;
            }

            List<Cell> match = new List<Cell>();

            List<Cell> cellMatch = checkDirection(true, force);
            if (cellMatch != null)
            {
                match.AddRange(cellMatch);
            }
            cellMatch = checkDirection(false, force);
            if (cellMatch != null)
            {
                match.AddRange(cellMatch);
            }

            // Each direction contributes only when it has at least two other cells, so after
            // adding this cell a straight three gives 3. Two cells on each axis plus this one
            // gives 5.
            if (match.Count > 1)
            {
                match.Add(this);

                if (test)
                {
                    return match;
                }

                // Four or more cells make a bomb; each exploding cell then names this cell as its
                // source.
                bool bomb = match.Count > 3;

                foreach (Cell c in match)
                {
                    c.explode(ItemEffect.CREATE_BOMB, false, false, bomb ? this : null);
                    Point distance = new Point(c.posX - posX, c.posY - posY);
                    // With a bomb the flash spreads outward from this cell: 0.25 here, 0.125 at
                    // distance 1, 0 at distance 2.
                    c.flash(bomb ? (2 - distance.length)/FLASH_SPEED : 0f);
                    EffectType.MATCH_1.playSound();
                }

                // The bomb type is chosen by match size, capped at the last entry: a 4-cell match
                // uses explosive[3] if the list has at least four entries.
                int count = match.Count;
                if (count > StaticSingleton.instance.explosive.Count)
                {
                    count = StaticSingleton.instance.explosive.Count;
                }

                if (bomb)
                {
                    CellItemData itemData = new CellItemData(StaticSingleton.instance.explosive[count - 1]);
                    // The item from lastChild, unless it is the cell itself or of subtype 31, is
                    // detached from its parent.
                    CellItem item = lastChild;
                    if (item != this && !item.staticObject.isSubtype(31))
                    {
                        item.parentItem.childItem = null;
                    }
                    item = lastChild;
                    // If an item still remains, the bomb is nested inside it and that item is
                    // staged; otherwise the bomb itself becomes the pending item.
                    if (item != this)
                    {
                        item.childItem = new CellItem(gameLevel, this, itemData);
                        nextItem = item;
                    }
                    else
                    {
                        nextItem = new CellItem(gameLevel, this, itemData);
                    }
                    nextItem.appear(false, EffectType.APPEAR.init(nextItem.data));
                }

                return match;
            }

            return null;
        }

        /// <summary>
        /// Walks from this cell in the positive direction until the chain breaks, then restarts at
        /// this cell going the other way. The loop ends when the negative walk breaks. For B A
        /// [this] A A B on a row, the result is three cells.
        /// </summary>
        List<Cell> checkDirection(bool x, bool force)
        {
            int mx = 0;
            int my = 0;

            int dx = x ? 1 : 0;
            int dy = x ? 0 : 1;

            Cell c = this;

            List<Cell> res = new List<Cell>();

            while(c != null)
            {
                mx += dx;
                my += dy;
                c = getMatchCell(posX + mx, posY + my, force);
                if (c != null)
                {
                    res.Add(c);
                }
                else
                {
                    if (dx + dy > 0)
                    {
                        dx *= -1;
                        dy *= -1;
                        mx = 0;
                        my = 0;
                        c = this;
                    }
                }
            }

            if(res.Count < 2)
            {
                return null;
            }
            return res;
        }

        /// <summary>
        /// A neighbour extends the run when it exists, both cells hold items, it is joinable, and
        /// its item matches this cell's item group (the test item during a simulated swap). Moving
        /// neighbours count only when forced.
        /// </summary>
        Cell getMatchCell(int x, int y, bool force)
        {
            Cell c = gameLevel.getCell(x, y);
            if (c != null && childItem != null && c.childItem != null && c.joinable && c.childItem.matchGroup(childItem.data))
            {
                if (force || !c.moving)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// The item that would drop into this cell: its own item unless fixed, or for an empty cell
        /// whatever the cell above would yield, recursively. A top border, a wall or a none cell
        /// stops the search with null.
        /// </summary>
        public CellItem fallItem
        {
            get
            {
                CellItem res = null;
                if(wall || none)
                {
                    return null;
                }
                if (childItem == null)
                {
                    if(borderTop)
                    {
                        return null;
                    }

                    Cell c = gameLevel.getCell(posX, posY - 1);
                    if(c != null)
                    {
                        res = c.fallItem;
                    }
                }
                else
                {
                    if(!isFixed)
                    {
                        res = childItem;
                    }
                }

                return res;
            }
        }

        #endregion

        #region // ================================= MOVE ====================================

        /// <summary>
        /// True if this cell can pass its item into the cell below, or if any cell further down the
        /// column is moving. Walls, fixed items and the board's bottom edge stop the recursion with
        /// false.
        /// </summary>
        public bool moving
        {
            get
            {
                if (wall)
                {
                    return false;
                }

                if(isFixed)
                {
                    return false;
                }

                Cell nextCell = gameLevel.getCell(posX, posY + 1);
                if (nextCell == null)
                {
                    return false;
                }
                if(translateTo(nextCell, true))
                {
                    return true;
                }

                return nextCell.moving;
            }
        }

        #endregion

        #region // ================================= CAN ====================================

        /// <summary>
        /// Alternation state for spawn cells, toggled by translateTo.
        /// </summary>
        private bool _waitNextSpawn;

        /// <summary>
        /// Works only for an empty teleport cell with neither side activated. It pulls the item
        /// from the cell above targetPos, moves that item's renderer to targetPos, and adopts the
        /// item here. It returns whether this cell ends up with an item.
        /// </summary>
        public bool teleportTo(Cell cell, bool test = false)
        {

            if (activated || cell == null || cell.activated)
            {
                return false;
            }

            if (teleport && childItem == null)
            {
                Cell c;

                int x = Convert.ToInt32(targetPos.x);
                int y = Convert.ToInt32(targetPos.y);

                c = gameLevel.getCell(x, y);
                // The target exit must exist and must not hold a fixed item.
                if (c == null || c.isFixed)
                {
                    return false;
                }
                c = gameLevel.getCell(x, y - 1);
                if (!readyToTeleport(c, cell))
                {
                    c = null;
                }
                
                if (c != null)
                {
                    // With test set, success is reported before anything moves.
                    if(test)
                    {
                        return true;
                    }
                    c.renderer.moveTo(x, y);
                    this.setNewItem(c.childItem);
                }
            }
            else
            {
                return false;
            }

            if (childItem == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The source must exist and not be fixed, and the receiving cell must be free to accept
        /// from it.
        /// </summary>
        bool readyToTeleport(Cell fromCell, Cell toCell)
        {
            if (fromCell == null || toCell == null)
            {
                return false;
            }
            if (fromCell.isFixed)
            {
                return false;
            }
            if (toCell.checkFree(fromCell))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops this cell's item into the given cell. Spawn cells first create their item on every
        /// other non-test call; the toggle below returns true on the skipped calls. With test set
        /// nothing changes.
        /// </summary>
        public bool translateTo(Cell cell, bool test = false, bool force = false)
        {
            if (activated || cell == null || cell.activated)
            {
                return false;
            }

            if (!cell.checkFree(this, force))
            {
                return false;
            }

            if (spawn)
            {
                // A spawn cell always has an actor, since spawn is derived from it. Unless forced,
                // only spawners facing TOP produce items.
                if (!force && actor.staticObject.direction != Direction.TOP)
                {
                    return false;
                }
                else
                {
                    // This toggles on every call that is not a test, so a spawn cell produces an
                    // item only every other time.
                    bool waitNextSpawn = !_waitNextSpawn;
                    if (!test)
                    {
                        _waitNextSpawn = waitNextSpawn;
                    }
                    if (!waitNextSpawn)
                    {
                        return true;
                    }
                    if (!test)
                    {
                        // A null result from the level spawner means nothing to drop, so the move
                        // fails.
                        CellItem newItem = gameLevel.spawnItem(this, actor.data);
                        if (newItem == null)
                        {
                            return false;
                        }
                        newItem.spawned = true;
                        setNewItem(newItem);
                    }
                }
            }
            else
            {
                if(isFixed)
                {
                    return false;
                }
            }

            if (childItem == null)
            {
                return false;
            }

            if (!test)
            {
                // A forced drop onto an occupied cell reports the overwritten item as completed
                // first.
                if (cell.childItem != null)
                {
                    gameLevel.addCompleteItem(cell.childItem, false);
                }

                childItem.fallIcon();

                // The target's childItem setter recomputes its flags and animates the arrival.
                cell.childItem = this.childItem;
            }
            return true;
        }

        /// <summary>
        /// Tells whether this cell may receive from fromCell. A forced check passes whenever this
        /// cell is hand-movable. A collectable dropping straight down its column into a matching
        /// collector always passes. Otherwise the cell must be empty, not none and not a wall, with
        /// no pair of facing borders between the two cells.
        /// </summary>
        public bool checkFree(Cell fromCell, bool force = false)
        {
            if (fromCell == null)
            {
                return false;
            }
            if(force && this.handMovable(false))
            {
                return true;
            }

            if (fromCell.collectable && this.collector && fromCell.childItem.matchGroup(this.actor.data) && fromCell.posX == posX) 
            {
                return true;
            }

            if (full || !isContainer)
            {
                return false;
            }

            // Both facing edges must be set to block: a left neighbour with borderRight blocks
            // only if this cell has borderLeft.
            if (fromCell.posX == posX - 1 && fromCell.borderRight && borderLeft)
            {
                return false;
            }

            if (fromCell.posX == posX + 1 && fromCell.borderLeft && borderRight)
            {
                return false;
            }

            if (fromCell.posY == posY - 1 && fromCell.borderBottom && borderTop)
            {
                return false;
            }

            if (fromCell.posY == posY + 1 && fromCell.borderTop && borderBottom)
            {
                return false;
            }

            return true;
        }

        public bool isContainer
        {
            get
            {
                return !none && !wall;
            }
        }

        public bool full
        {
            get
            {
                return childItem != null;
            }
        }

        #endregion

        #region // ================================= SET ====================================

        /// <summary>
        /// Always snaps the renderer to the item, even when the item is unchanged.
        /// </summary>
        public void setNewItem(CellItem item)
        {
            if (childItem != item)
            {
                updateChildItem(item);
            }

            transitionItem(true);
        }

        /// <summary>
        /// During match tests the getter returns the test item, and NULL_ITEM makes it report null.
        /// Otherwise it returns the real child. The setter animates the change.
        /// </summary>
        public override CellItem childItem
        {
            get
            {
                if (_testItem == NULL_ITEM)
                {
                    return null;
                }
                if (_testItem != null)
                {
                    return _testItem;
                }
                return base.childItem;
            }

            set
            {
                if (childItem == value)
                {
                    return;
                }

                updateChildItem(value);

                transitionItem(false);
            }
        }

        void transitionItem(bool instant)
        {
            if (renderer != null)
            {
                renderer.transitionItem(instant);
            }
        }

        void transitionActor(bool instant)
        {
            if (renderer != null)
            {
                renderer.transitionActor(instant);
            }
        }

        /// <summary>
        /// The renderer may be null after clear, hence the check.
        /// </summary>
        void updateChildItem(CellItem value)
        {
            base.childItem = value;
            updateChildProperties();
            if (_renderer != null)
            {
                renderer.updateCell();
            }
        }

        /// <summary>
        /// A cell is its own cell, so cell.X inside this class refers to this instance.
        /// </summary>
        public override Cell cell
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Cells are always the root of an item stack; pending items and actors get this cell as
        /// their parent instead.
        /// </summary>
        public override CellItem parentItem
        {
            set
            {
                throw new Exception("Cell does no support parent.");
            }
        }

        public CellActor actor
        {
            get
            {
                return _actor;
            }
            set
            {
                updateActor(value);
                transitionActor(false);
            }
        }

        public void setNewActor(CellActor value)
        {
            updateActor(value);
            transitionActor(true);
        }

        /// <summary>
        /// Keeps one cell per actor: if the actor is still the actor of another cell, that cell is
        /// cleared first through its animated setter. The actor is then linked to this cell, the
        /// flags are recomputed and the cell is redrawn.
        /// </summary>
        void updateActor(CellActor value)
        {
            if(value != null && value.cell != null && value.cell != this && value.cell.actor == value)
            {
                value.cell.actor = null;
            }

            _actor = value;

            if (_actor != null)
            {
                _actor.cell = this;
            }

            updateActorProperties();
            renderer.updateCell();
        }

        #endregion

        public void bounce()
        {
            if (childItem != null)
            {
                childItem.bounce();
            }
        }

        public override void moveAside(Cell cell, bool wind)
        {
            if (childItem != null)
            {
                childItem.moveAside(cell, wind);
            }
        }

        /// <summary>
        /// Plays this cell's part in a join animation on a temporary icon copy of the top item. The
        /// main cell runs the horizontal or vertical join effect and the others just remove their
        /// copy. The copy is disposed and completeListenber invoked once the effect completes,
        /// while the item level is lowered immediately.
        /// </summary>
        public void join(bool main, bool horizontal, UnityEvent completeListenber = null, UnityEvent startListener = null)
        {
            // Declared before the listener so the closure disposes the icon assigned further down.
            DisplayObject sunIcon = null;
            UnityEvent evt = new UnityEvent();
            evt.AddListener(
                delegate ()
                {
                    sunIcon.dispose();
                    if (completeListenber != null)
                    {
                        completeListenber.Invoke();
                    }
                });
            
            sunIcon = cell.childItem.getRenderer(cell.renderer);
            
            Transition.place(sunIcon, cell.posX * 1f, cell.posY * 1f);
            if (main)
            {
                EffectType effect = horizontal ? EffectType.JOIN_HORIZONTAL : EffectType.JOIN_VERTICAL;
                effect = effect.init(cell.childItem.data);
                Transition.join(sunIcon, effect, evt, startListener, true);
            }
            else
            {
                Transition.remove(sunIcon, null, evt, startListener);
            }

            decreaseItemLevel(false, -1);
        }

        /// <summary>
        /// Write-only; the value is read back through childItem.
        /// </summary>
        public CellItem testItem
        {
            set
            {
                _testItem = value;
            }
        }

        public int name
        {
            get
            {
                return _name;
            }
        }

        public bool mask
        {
            set
            {
                renderer.mask = value;
            }
        }

        public void setBack(bool value, bool main)
        {
            renderer.setBack(value, main);
        }

        public DisplayCell renderer
        {
            get
            {
                return _renderer;
            }
        }

        public bool borderBottom
        {
            get
            {
                return _borderBottom;
            }
        }

        public bool borderLeft
        {
            get
            {
                return _borderLeft;
            }
        }

        public bool borderRight
        {
            get
            {
                return _borderRight;
            }
        }

        public bool borderTop
        {
            get
            {
                return _borderTop;
            }
        }

        /// <summary>
        /// Encodes a position as posX * 100 + posY, so (3, 7) gives 307. Keys only stay distinct
        /// while posY is within 0 to 99.
        /// </summary>
        public static int getName(int posX, int posY)
        {
            return posX * 100 + posY;
        }

        /// <summary>
        /// Builds a fresh snapshot for saving, with a copied target position, the actor's data if
        /// present, the current position and the stored collectable flag rather than the derived
        /// getter.
        /// </summary>
        public CellData data
        {
            get
            {
                CellData res = new CellData(base.data);
                res.targetPos = new Point(targetPos.x, targetPos.y);
                if (actor != null)
                {
                    res.actor = actor.data;
                }
                res.x = posX;
                res.y = posY;
                res.colReady = _collectablesReady;
                return res;
            }
        }

        /// <summary>
        /// Disposes the renderer and the actor and drops pending and test state; child items are
        /// not disposed here.
        /// </summary>
        void clear()
        {
            _testItem = null;
            _nextItem = null;
            _nextActor = null;
            if (_renderer != null)
            {
                _renderer.dispose();
                _renderer = null;
            }
            if (_actor != null)
            {
                _actor.dispose();
                _actor = null;
            }
        }

        /// <summary>
        /// Releases the cell's own resources before the base cleanup.
        /// </summary>
        public override void dispose()
        {
            clear();
            base.dispose();
        }
    }
}
