/*
 * Renders one board cell of a match-3 grid as a Unity display object that stacks child containers
 * for the target, add-ons, cell icon, actor, item and collectable layers. Setting `cell` copies
 * the model's icons into those containers, rebuilds the border sprites and places every layer at
 * the cell's grid coordinates, in that order. Pointer input on the target container becomes
 * clicks, double clicks or a one-step swipe that asks the level to swap with a neighbour. The
 * animation methods take renderers from the cell's items and pass them to `Transition` with
 * UnityEvent callbacks that detach them and skip work once disposed. `setOffset` runs a two-leg
 * DOTween push on the item layer, with `_offsetTense` and `_offsetAscent` carrying its state
 * between calls and tween callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using Assets.Match3.Scripts;
using Assets.Match3.Scripts.Managers;
using Assets.Match3.Scripts.Constants;
using Assets.Match3.Scripts.Utilities;
using Math3Bridge.Utilities;
using Math3Bridge.DataManagers;

public class DisplayCell
    : DisplayObject
{
    private Cell _cell;
    private DisplayItem _cellIcon;
    private DisplayItem _actorIcon;
    private DisplayItem _itemIcon;
    private DisplayItem _collectableIcon;
    private DisplayItem _targetContainer;
    private DisplayItem _addonsContainer;
    private DisplayItem _iconContainer;
    private DisplayItem _actorContainer;
    private DisplayItem _collectableContainer;
    private DisplayItem _itemContainer;
    private DisplayObject _bordersContainer;
    /// <summary>
    /// Grid column and row of the shown cell; stays (-1,-1) until the `cell` setter runs
    /// `changePosition`.
    /// </summary>
    private Point _position;
    /// <summary>
    /// World-space position of the target container, refreshed by `transitionCell` only when the
    /// container actually moves.
    /// </summary>
    private Point _worldPosition;
    /// <summary>
    /// Screen position recorded at pointer down; `mouseMoveHandler` measures the drag against it.
    /// </summary>
    private Point _clickPoint;
    /// <summary>
    /// Local offset the item layer is being pushed to; null means no push is in progress.
    /// </summary>
    private Point _offsetTense;
    private GameObject _mask;
    private GameObject _back;
    /// <summary>
    /// True before and during the outward leg of a push, false during the return leg; `setOffset`
    /// reads it to decide how to merge a new push.
    /// </summary>
    private bool _offsetAscent = true;

    /// <summary>
    /// The (-1,-1) position marks a display that has not yet been bound to a cell.
    /// </summary>
    public DisplayCell() {
        _position = new Point(-1, -1);
        _worldPosition = new Point(0, 0);
    }

    public override void Awake()
    {
        base.Awake();
        name = "DisplayCell";

        _targetContainer = Catalogue.stage.createDisplayObject<DisplayItem>(this);
        _targetContainer.name = "targetContainer";
        // Only the target container is made mouse-enabled; it is the layer every pointer listener
        // below is attached to.
        _targetContainer.mouseEnabled = true;

        _addonsContainer = Catalogue.stage.createDisplayObject<DisplayItem>(this);
        _addonsContainer.name = "addonsContainer";
        
        _iconContainer = Catalogue.stage.createDisplayObject<DisplayItem>(this);
        _iconContainer.name = "iconContainer";

        _actorContainer = Catalogue.stage.createDisplayObject<DisplayItem>(this);
        _actorContainer.name = "actorContainer";

        _itemContainer = Catalogue.stage.createDisplayObject<DisplayItem>(this);
        _itemContainer.name = "itemContainer";

        _collectableContainer = Catalogue.stage.createDisplayObject<DisplayItem>(this);
        _collectableContainer.name = "collectableContainer";

        _targetContainer.addEventListener(POINT_DOUBLE_CLICK, doubleClickHandler);
        _targetContainer.addEventListener(POINT_CLICK, clickHandler);

        // Puts the gesture listeners in their idle state, listening for pointer down only.
        updateMouseHandlers();
    }

    /// <summary>
    /// Starts a drag gesture: swaps the down listener for move and up listeners, so no second press
    /// is taken until `updateMouseHandlers` restores the idle state.
    /// </summary>
    void mouseDownHandler(string type, DisplayObject target, PointerEventData data)
    {
        _clickPoint = new Point(data.position.x, data.position.y);
        _targetContainer.removeEventListener(POINT_DOWN, mouseDownHandler);
        _targetContainer.addEventListener(POINT_MOVE, mouseMoveHandler);
        _targetContainer.addEventListener(POINT_UP, mouseUpHandler);
    }

    void updateMouseHandlers()
    {
        _targetContainer.addEventListener(POINT_DOWN, mouseDownHandler);
        _targetContainer.removeEventListener(POINT_MOVE, mouseMoveHandler);
        _targetContainer.removeEventListener(POINT_UP, mouseUpHandler);
    }

    /// <summary>
    /// Write-only. True creates the mask from its prefab once under the add-ons container (or
    /// reparents the existing one); false destroys it. `dispose` turns it off.
    /// </summary>
    public bool mask {
        set {
            if (value)
            {
                if (_mask == null)
                {
                    _mask = GameObject.Instantiate(Catalogue.resourceHelper.cellMask, _addonsContainer.transform, false);
                    _mask.name = "CellMask";
                } else
                {
                    _mask.transform.SetParent(_addonsContainer.transform, false);
                }
            }
            else
            {
                if (_mask != null)
                {
                    GameObject.Destroy(_mask);
                    _mask = null;
                }
            }
        }
    }

    /// <summary>
    /// `main` chooses between the two back prefabs only when the back is first created; if one
    /// already exists it is just reparented and `main` is ignored. False destroys it.
    /// </summary>
    public void setBack(bool value, bool main) {
        if (value) {
            if (_back == null) {
                var prefab = main ? Catalogue.resourceHelper.cellBack1 : Catalogue.resourceHelper.cellBack2;
                _back = GameObject.Instantiate(prefab, _addonsContainer.transform, false);
                _back.name = "CellBack";
            } else {
                _back.transform.SetParent(_addonsContainer.transform, false);
            }
        } else if (_back != null) {
            GameObject.Destroy(_back);
            _back = null;
        }
    }

    /// <summary>
    /// Fires a swap once the pointer has moved more than 1 unit from the press point, and resets
    /// the listeners first so a gesture swaps at most once. Example: press (100,100), move to
    /// (103,101) gives direction (3,-1); max is 3, y drops to 0, x/3 = 1, so the target is the cell
    /// at posX+1.
    /// </summary>
    void mouseMoveHandler(string type, DisplayObject target, PointerEventData data)
    {
        Point direction;
        double distance;
        var position = new Point(data.position.x, data.position.y);
        distance = _clickPoint.distance(position);

        if (distance>1)
        {
            updateMouseHandlers();

            // Screen y grows upward while grid rows grow downward, so the y difference is taken
            // the other way round.
            direction = new Point(position.x-_clickPoint.x, _clickPoint.y-position.y);
            var max = Math.Max(Math.Abs(direction.x), Math.Abs(direction.y));
            direction.x = Math.Abs(direction.x) < max ? 0 : direction.x;
            direction.y = Math.Abs(direction.y) < max ? 0 : direction.y;

            direction.x = direction.x / max;
            direction.y = direction.y / max;
            // A diagonal tie such as (2,-2) keeps both components as (1,-1) after the division;
            // this step keeps the horizontal one.
            if (Math.Abs(direction.x) >=1)
            {
                direction.y = 0;
            } else
            {
                direction.x = 0;
            }

            var targetCell = cell.gameLevel.getCell(Convert.ToInt32(cell.posX + direction.x), Convert.ToInt32(cell.posY + direction.y));

            cell.gameLevel.swap(cell, targetCell);

        }
    }

    /// <summary>
    /// Pushes the item layer away from a grid point `affector` and lets it spring back. Worked
    /// example, power 2 at distance 1: reach 4.4, strain 1-1/4.4 ≈ 0.773, power becomes 1.5 then
    /// 1.5 × 0.386 ≈ 0.58, so the offset is the unit direction scaled to about 0.58.
    /// </summary>
    public void setOffset(Point affector, float power)
    {
        // Vector from the affector to this cell, so the push points away from the source.
        affector = cell.gridPosition.substract(affector);
        var maxLength = power * 2.2f;
        var length = affector.length;
        // Cells beyond the reach are untouched, and a zero length (the source cell itself) returns
        // before the division by length below.
        if (maxLength <= length || length==0) return;

        var display = _itemContainer.transform;

        var strain = 1 - (length/ maxLength);
        power = (power - 1) * 0.5f + 1;
        power *= strain * 0.5f;

        var scale = power / length;

        var offset = affector.multiply(scale);
        // During the return leg the new push adds to the current one. During the outward leg the
        // stretch not yet travelled (target minus current local position) is subtracted from the
        // new offset.
        if(_offsetTense!=null) {
            if(!_offsetAscent) {
                _offsetTense += offset;
            }else {
                _offsetTense = offset - (_offsetTense - new Point(display.localPosition.x, display.localPosition.y));
            }
        } else {
            _offsetTense = offset;
        }

        var tenseLength = _offsetTense.length;
        // Long offsets are rescaled to length 1.5, e.g. length 3 gives scale 0.5.
        if (tenseLength > 2)
        {
            var winchScale = 1.5f / tenseLength;
            _offsetTense *= winchScale;
        }

        _offsetAscent = true;

        // End of the return leg: clears the push state so the next call starts fresh.
        TweenCallback descendTweenComplete = () => {
            _offsetAscent = true;
            _offsetTense = null;
        };
        // End of the outward leg: marks the return leg and tweens the item layer back to the
        // origin over 0.2 s, keeping its z.
        TweenCallback ascendTweenComplete = () => {
            _offsetAscent = false;
            var descend = display.DOLocalMove(new Vector3(0, 0, display.localPosition.z), 0.2f);
            descend.OnComplete(descendTweenComplete);
        };

        // Stops any running push tween so the new outward leg replaces it; DOKill does not
        // complete the killed tweens by default, so their OnComplete callbacks do not run.
        display.DOKill();
        // Grid y maps to negative local y, hence the sign flip.
        var ascend = display.DOLocalMove(new Vector3(_offsetTense.x, -_offsetTense.y, display.localPosition.z), 0.2f);
        ascend.OnComplete(ascendTweenComplete);
    }

    /// <summary>
    /// Sets only the world z of the target container and leaves x and y as they are.
    /// </summary>
    public float expandTarget {
        set {
            var position = _targetContainer.transform.position;
            position.z = value;
            _targetContainer.transform.position = position;
        }
    }

    void mouseUpHandler(string type, DisplayObject target, PointerEventData data)
    {
        updateMouseHandlers();
    }

    public Cell cell {
        get {
            return _cell;
        }
        // A null cell throws; assigning the same cell is a no-op. Otherwise icons, borders and
        // positions are refreshed in that order, because positioning reads the icons attached by
        // `updateCell`.
        set {
            if (value == null) throw new Exception("Incalid cell.");

            if (_cell == value) return;

            _cell = value;

            updateCell();
            updateBorders();
            changePosition();
        }
    }

    /// <summary>
    /// Does nothing when the cell has no child item; `sourcePos` is forwarded only from here, for
    /// the effects that fly from another point.
    /// </summary>
    public void animateChild(int type, bool queue = false, UnityEvent startListener = null, UnityEvent completeListener = null, Point sourcePos = null)
    {
        if (cell.childItem != null)
        {
            var displayObject = cell.childItem.getRenderer(_itemContainer);
            displayObject.name = "OLD ItemIcon";
            animate(displayObject, _itemContainer, cell.childItem.data, type, queue, startListener, completeListener, sourcePos);
        }
    }

    public void animateActor(int type, bool queue = false, UnityEvent startListener = null, UnityEvent completeListener = null)
    {
        if (cell.actor != null)
        {
            var displayObject = cell.actor.getRenderer(_actorContainer);
            displayObject.name = "OLD ItemIcon";
            animate(displayObject, _actorContainer, cell.actor.data, type, queue, startListener, completeListener);
        }
    }

    public void animateCollectable(int type, bool queue = false, UnityEvent startListener = null, UnityEvent completeListener = null)
    {
        if (cell.collectableItem != null)
        {
            var displayObject = cell.collectableItem.getRenderer(_collectableContainer);
            displayObject.name = "OLD CollectableIcon";
            animate(displayObject, _collectableContainer, cell.collectableItem.data, type, queue, startListener, completeListener);
        }
    }

    /// <summary>
    /// Adds the renderer to `container`, places it on this cell, then picks a `Transition` effect
    /// by `type`. The wrapped callbacks return early after disposal; completion detaches the
    /// renderer and start activates its GameObject before calling the caller's listeners.
    /// </summary>
    public void animate(DisplayObject displayObject, DisplayObject container, GameItemData data, int type, bool queue = false, UnityEvent startListener = null, UnityEvent completeListener = null, Point sourcePos = null)
    {
        container.addChild(displayObject);
        float? px = null;
        float? py = null;

        Transition.place(displayObject, 1.0 * cell.posX, 1.0 * cell.posY);
        UnityAction complete = () =>
        {
            if (disposed) return;
            if (displayObject != null) container.removeChild(displayObject);
            if (completeListener != null) completeListener.Invoke();
        };
        UnityAction start = () =>
        {
            if (disposed) return;
            displayObject.gameObject.SetActive(true);
            if (startListener != null) startListener.Invoke();
        };
        UnityEvent complete1 = new UnityEvent();
        complete1.AddListener(complete);
        UnityEvent start1 = new UnityEvent();
        start1.AddListener(start);
        // `px`/`py` stay null without a source position; only COLLECT and CREATE_BOMB pass them
        // on.
        if (sourcePos != null)
        {
            px = sourcePos.x;
            py = sourcePos.y;
        }
        switch(type)
        {
            case ItemEffect.CRACK:
                Transition.crack(displayObject, EffectType.CRACK.init(data), complete1, start1);
                break;
            case ItemEffect.EXPLODE:
                Transition.explode(displayObject, EffectType.EXPLODE.init(data), complete1, start1);
                break;
            case ItemEffect.EXPLODE_BY_BOMB:
                Transition.explodeByBomb(displayObject, EffectType.BOMB_EXPLOSION.init(data), complete1, start1);
                break;
            case ItemEffect.COLLECT:
                Transition.collectLine(displayObject, EffectType.CRACK.init(data), px, py, complete1, start1);
                break;
            case ItemEffect.EXPLODE_BY_RADIO_COMMUNICATOR:
                Transition.explodeByDestroyer(displayObject, EffectType.DESTROYER_EXPLOSION.init(data), complete1, start1, queue);
                break;
            case ItemEffect.SUPERBOMBEXPLOSION:
                Transition.destroyAll(displayObject, EffectType.DESTROY_ALL.init(data), complete1, start1, queue);
                break;
            // IN_LINE plays the same crack effect as CRACK; COLLECT and CREATE_BOMB also use the
            // CRACK effect type.
            case ItemEffect.IN_LINE:
                Transition.crack(displayObject, EffectType.CRACK.init(data), complete1, start1);
                break;
            case ItemEffect.OUT_LINE:
                Transition.remove(displayObject, EffectType.REMOVE.init(data), complete1, start1);
                break;
            case ItemEffect.CREATE_BOMB:
                Transition.createBomb(displayObject, EffectType.CRACK.init(data), px, py, complete1, start1);
                break;
            // For an unknown type no transition runs, so neither callback fires and the renderer
            // stays in the container.
            default:
                UnityEngine.Debug.Log("Uncnown animation type");
                break;
        }
    }

    /// <summary>
    /// Acts only when the cell has a child item. A MIX effect (matched by name) calls
    /// `Transition.mix` with `position`; otherwise `queue` chooses detonation over plain removal.
    /// Unlike `animate`, the start callback does not activate the icon.
    /// </summary>
    public void explode(EffectType type, bool queue=false, bool success=false, UnityEvent completeListener = null, UnityEvent startListener = null, Point position = null)
    {
        if(cell.childItem != null) {
            var oldItemIcon = cell.childItem.getRenderer(_itemContainer);
            oldItemIcon.name = "OLD ItemIcon";
            Transition.place(oldItemIcon, 1.0 * cell.posX, 1.0 * cell.posY);
            UnityAction complete = () =>
            {
                if (disposed) return;
                if (oldItemIcon != null) _itemContainer.removeChild(oldItemIcon);
                if (completeListener != null) completeListener.Invoke();
            };
            UnityAction start = () =>
            {
                if (disposed) return;
                if (startListener != null) startListener.Invoke();
            };
            UnityEvent complete1 = new UnityEvent();
            complete1.AddListener(complete);
            UnityEvent start1 = new UnityEvent();
            start1.AddListener(start);
            if (type.name == EffectType.MIX.name)
            {
                Transition.mix(oldItemIcon, null, position, complete1, start1);
            }
            else
            {
                if (queue)
                {
                    Transition.detonate(oldItemIcon, complete1, start1);
                }
                else
                {
                    Transition.remove(oldItemIcon, null, complete1, start1);
                }
            }
        }
    }

    /// <summary>
    /// Places the actor renderer on this cell, moves it to grid (x, y) and detaches it from the
    /// actor container when the move ends.
    /// </summary>
    public void moveActorTo(int x, int y)
    {
        if(cell.actor != null)
        {
            var oldActorIcon = cell.actor.getRenderer(_actorContainer);
            Transition.place(oldActorIcon, 1.0 * cell.posX, 1.0 * cell.posY);

            UnityAction complete = () =>
            {
                _actorContainer.removeChild(oldActorIcon);
            };
            UnityEvent complete1 = new UnityEvent();
            complete1.AddListener(complete);
            Transition.move(oldActorIcon, 1.0 * x, 1.0 * y, complete1);
        }
    }

    /// <summary>
    /// Same as `moveActorTo`, for the child item renderer in the item container.
    /// </summary>
    public void moveTo(int x, int y)
    {
        if (cell.childItem != null)
        {
            var oldItemIcon = cell.childItem.getRenderer(_itemContainer);
            Transition.place(oldItemIcon, 1.0 * cell.posX, 1.0 * cell.posY);

            UnityAction complete = () =>
            {
                _itemContainer.removeChild(oldItemIcon);
            };
            UnityEvent complete1 = new UnityEvent();
            complete1.AddListener(complete);
            Transition.move(oldItemIcon, 1.0 * x, 1.0 * y, complete1);
        }
    }

    /// <summary>
    /// The icon is captured before any tween runs. On completion it is told `moveToField(false)`
    /// and the `Transition` queue is restarted if it has stopped. Nothing is started when the cell
    /// has no child item.
    /// </summary>
    public void moveToField(double x, double y, float speed=1)
    {
        var icon = cell.childItem != null ? cell.childItem.icon : null;
        UnityEvent complete;
        UnityAction action = () =>
        {
            if (icon!=null && icon.gameObject!=null) icon.moveToField(false);
            if (!Transition.running) Transition.execute();
        };
        complete = new UnityEvent();
        complete.AddListener(action);
        if (cell.childItem != null) Transition.moveToField(icon, x, y, EffectType.MOVE_TO_FIELD.init(cell.childItem.data), complete, null, speed);
    }

    /// <summary>
    /// Flies a hidden copy of the item icon from this cell to the world position of the level's
    /// lightning cell icon, then destroys the copy and calls `animateLightning`. Without a child
    /// item nothing is set up, so `gameLevel` stays null only on a path that never runs `action`.
    /// </summary>
    public void moveToSun()
    {
        DisplayObject iconCopy = null;
        Level gameLevel = null;
        UnityEvent complete;
        UnityAction action = () =>
        {
            if (iconCopy!=null && iconCopy.gameObject!=null) UnityEngine.Object.Destroy(iconCopy.gameObject);
            gameLevel.animateLightning();
        };
        if (cell.childItem != null) {
            iconCopy = cell.childItem.getIconCopy();
            iconCopy.gameObject.SetActive(false);
            Transition.place(iconCopy, cell.posX * 1.0, cell.posY * 1.0);
            complete = new UnityEvent();
            complete.AddListener(action);
            gameLevel = cell.gameLevel;
            var finalPos = gameLevel.lightningCell.icon.transform.position;
            Transition.moveToSun(iconCopy, finalPos.x, finalPos.y, complete, null, EffectType.MOVE_TO_SUN.init(cell.childItem.data));
        }
    }

    /// <summary>
    /// For each layer, compares the cached icon with the model's. When they differ it detaches the
    /// old icon only if it is still parented to this container, because it may already have moved
    /// to another cell's display, and then attaches the new one.
    /// </summary>
    public void updateCell()
    {
        if (_cellIcon != cell.icon)
        {
            if (_cellIcon != null && _cellIcon.parent == _iconContainer.gameObject) _iconContainer.removeChild(_cellIcon);
            _cellIcon = cell.icon;
            if (_cellIcon != null) _iconContainer.addChild(_cellIcon);
        }

        // A collectable larger than one block is offset by half its size minus 0.5, e.g. size
        // (2,2) gives (0.5,0.5). The size is read from `collectableItem` while presence is tested
        // on `nativeCollectableItem`.
        if (cell.nativeCollectableItem == null || _collectableIcon != cell.nativeCollectableItem.icon)
        {
            if (_collectableIcon != null && _collectableIcon.parent == _collectableContainer.gameObject) _collectableContainer.removeChild(_collectableIcon);
            if (cell.nativeCollectableItem != null)
            {
                Point collectableSize;
                collectableSize = cell.collectableItem.staticObject.size;
                collectableSize = new Point(collectableSize.x/2-0.5f, collectableSize.y/2 - 0.5f);

                _collectableIcon = cell.nativeCollectableItem.icon;
                _collectableContainer.addChild(_collectableIcon);
                Transition.place(_collectableContainer, collectableSize.x * 1.0, collectableSize.y * 1.0);
            }
            else
            {
                _collectableIcon = null;
            }
        }

        if (cell.childItem==null || _itemIcon != cell.childItem.icon)
        {
            try
            {
                // The item icon is detached only while its item still reports this cell, so an
                // icon already handed to a neighbour during a swap or fall is left alone.
                if (_itemIcon != null && _itemIcon.item!=null && _itemIcon.item.cell.Equals(cell) && _itemIcon.parent == _itemContainer.gameObject) _itemContainer.removeChild(_itemIcon);
            }
            catch(Exception err)
            {
                throw err;
            }
            if(cell.childItem!=null) {
                _itemIcon = cell.childItem.icon;
                if (_itemIcon != null) _itemContainer.addChild(_itemIcon);
            } else {
                _itemIcon = null;
            }
        }

        if (cell.actor == null || _actorIcon != cell.actor.icon)
        {
            if (_actorIcon != null && _actorIcon.parent == _actorContainer.gameObject) _actorContainer.removeChild(_actorIcon);
            if(cell.actor!=null) {
                _actorIcon = cell.actor.icon;
                if (_actorIcon != null) _actorContainer.addChild(_actorIcon);
            } else {
                _actorIcon = null;
            }
        }
    }

    /// <summary>
    /// Copies the grid coordinates, then snaps every layer to them without animation.
    /// </summary>
    void changePosition()
    {
        _position.x = cell.posX;
        _position.y = cell.posY;
        transitionCell();
        transitionCollectable();
        transitionItem(true);
        transitionActor(true);
    }

    /// <summary>
    /// Rebuilds the border sprites from scratch at the cell's grid position. Top and left edges are
    /// drawn only on the first row and first column; bottom and right edges are drawn on every
    /// cell, so each shared edge between neighbours is drawn once.
    /// </summary>
    void updateBorders()
    {
        if (_bordersContainer != null) GameObject.Destroy(_bordersContainer.gameObject);
        _bordersContainer = new GameObject("Borders").AddComponent<DisplayObject>();
        _bordersContainer.transform.SetParent(transform, false);
        _bordersContainer.transform.localPosition=new Vector3(1f*cell.posX, -1f*cell.posY, 0);
        _bordersContainer.name = "bordersContainer";
        // The top edge reuses the bottom-border prefab half a cell up, and the left edge reuses
        // the right-border prefab half a cell left.
        if (cell.posY == 0) checkBorder(cell.borderTop, 0f, -0.5f, Catalogue.resourceHelper.BorderBottom);
        if (cell.posX == 0) checkBorder(cell.borderLeft, -0.5f, 0, Catalogue.resourceHelper.BorderRight);
        checkBorder(cell.borderBottom, 0, 0.5f, Catalogue.resourceHelper.BorderBottom);
        checkBorder(cell.borderRight, 0.5f, 0, Catalogue.resourceHelper.BorderRight);
    }

    void checkBorder(bool value, float x, float y, GameObject renderer)
    {
        if (!value) return;

        renderer = GameObject.Instantiate(renderer, _bordersContainer.transform);

        // Y is negated to match the downward grid rows; z -0.4 keeps borders in front of the cell
        // plane.
        renderer.transform.localPosition = new Vector3(x, -y, -0.4f);
    }

    /// <summary>
    /// Re-places the target and add-ons containers and the cell icon only when their coordinates
    /// differ; display y is compared with -newY because rows run downward.
    /// </summary>
    public void transitionCell()
    {
        double newX;
        double newY;
        newX = position.x * 1.0;
        newY = position.y * 1.0;

        if(_targetContainer.x!=newX || _targetContainer.y!=-newY) {
            Transition.place(_targetContainer, newX, newY);
            _worldPosition.x = _targetContainer.transform.position.x;
            _worldPosition.y = _targetContainer.transform.position.y;
            Transition.place(_addonsContainer, newX, newY);
            // After placement the add-ons container keeps the target's world x and y but is pinned
            // to world z 2.
            _addonsContainer.transform.position = new Vector3(_targetContainer.transform.position.x, _targetContainer.transform.position.y, 2);
        }
        if (_cellIcon!=null) {
            if(_cellIcon.x!=newX || _cellIcon.y!=-newY) {
                Transition.place(_cellIcon, newX, newY);
            }
        }
    }

    public Point worldPosition {
        get {
            return _worldPosition;
        }
    }


    /// <summary>
    /// Always snaps the native collectable's icon to the cell position when there is one.
    /// </summary>
    public void transitionCollectable()
    {
        double newX;
        double newY;
        newX = position.x * 1.0;
        newY = position.y * 1.0;

        if (cell.nativeCollectableItem != null)
        {
            Transition.place(cell.nativeCollectableItem.icon, newX, newY);
        }
    }

    /// <summary>
    /// `instant` snaps the item icon only when it is off position; otherwise `Transition.move`
    /// animates it there.
    /// </summary>
    public void transitionItem(bool instant)
    {
        double newX;
        double newY;
        newX = position.x * 1.0;
        newY = position.y * 1.0;

        if (instant)
        {
            if (cell.childItem != null && cell.childItem.icon != null)
            {
                if(cell.childItem.icon.x!=newX || cell.childItem.icon.y!=-newY) {
                    Transition.place(cell.childItem.icon, newX, newY);
                }
            }
        }
        else
        {
            if (cell.childItem != null) Transition.move(cell.childItem.icon, newX, newY);
        }
    }

    /// <summary>
    /// Same as `transitionItem`, for the actor icon.
    /// </summary>
    public void transitionActor(bool instant)
    {
        double newX;
        double newY;
        newX = position.x * 1.0;
        newY = position.y * 1.0;

        if (instant)
        {
            if (cell.actor != null && cell.actor.icon != null)
            {
                if (cell.actor.icon.x != newX || cell.actor.icon.y != -newY)
                {
                    Transition.place(cell.actor.icon, newX, newY);
                }
            }
        }
        else
        {
            if (cell.actor != null) Transition.move(cell.actor.icon, newX, newY);
        }
    }

    /// <summary>
    /// Grid coordinates last copied from the cell, not world coordinates; see `worldPosition` for
    /// those.
    /// </summary>
    public Point position
    {
        get { return _position; }
    }

    /// <summary>
    /// A single click is forwarded to the level's `clickCell`; a double click goes to
    /// `activateCell`.
    /// </summary>
    void clickHandler(string type, DisplayObject target, PointerEventData data) {
        cell.gameLevel.clickCell(cell);
    }

    void doubleClickHandler(string type, DisplayObject target, PointerEventData data) {
        cell.gameLevel.activateCell(cell);
    }

    /// <summary>
    /// Calls the base dispose first, then destroys the mask and back, clears the push state,
    /// removes the click listeners and unbinds the cell. The animation callbacks then see
    /// `disposed` and do nothing.
    /// </summary>
    public override void dispose() {
        base.dispose();
        mask = false;
        setBack(false, false);
        _offsetAscent = true;
        _offsetTense = null;
        _targetContainer.removeEventListener(POINT_DOUBLE_CLICK, doubleClickHandler);
        _targetContainer.removeEventListener(POINT_CLICK, clickHandler);
        _cell = null;
    }
}
