/*
 * Drives the match-3 level HUD. init fills an anchor table from the pivot fields and rebuilds one
 * DisplayTarget per level target. It also sets which step, time, lightning and shovel widgets are
 * shown. The level then pushes values through write-only properties such as stepsLeft, timeLeft,
 * coins and success, and calls stepStarted, setLightning and the moveTo methods to animate items
 * flying to HUD pivots. A lazily created static tutorial window is shared by all instances; Update
 * maps hot keys onto it, and nextTutorialStep walks the tutorial steps for the current level step.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using Assets.Match3.Scripts.Utilities;
using Assets.Match3.Scripts.Constants;
using static Timers;
using Assets.Match3.Scripts.Managers;
using Math3Bridge;
using static Math3Bridge.Utilities.Helper;
using Math3Bridge.DataManagers;
using Math3Bridge.Utilities;
using Assets.Match3.Scripts.Utilities.Tutorial;
using Assets.Match3.Scripts.StaticData;
using System;

namespace Assets.Match3.Scripts.Graphic {

    public class DisplayLevelUI : MonoBehaviour {
        /// <summary>
        /// Keys into _anchors. ANCHOR_CELL has no pivot; getAnchorByPosition returns it when no
        /// pivot lies within one unit.
        /// </summary>
        public const String ANCHOR_COIN = "ANCHOR_COIN";
        public const String ANCHOR_STEPS = "ANCHOR_STEPS";
        public const String ANCHOR_LIGHTNING = "ANCHOR_LIGHTNING";
        public const String ANCHOR_SHOVEL = "ANCHOR_SHOVEL";
        public const String ANCHOR_SETTINGS = "ANCHOR_SETTINGS"; 
        public const String ANCHOR_CELL = "ANCHOR_CELL";



        public GameObject targetItemPrefab = null;

        public GameObject targetsContainer = null;
        public GameObject coinsContainer = null;
        public TextMeshProUGUI stepsField = null;
        public TextMeshProUGUI timeField = null;
        public TextMeshProUGUI levelField = null;
        public TextMeshProUGUI coinsField = null;
        public TextMeshProUGUI shovelField = null;
        public GameObject lightningContainer = null;
        public Image lightningBar = null;
        public GameObject stepsContainer = null;
        public GameObject timeContainer = null;
        public GameObject shovelCounter = null;
        public GameObject shovelContainer = null;
        public Transform topContainer = null;
        Transform backContainer = null;

        public DisplayObject coinPivot = null;
        public DisplayObject stepsPivot = null;
        public DisplayObject lightningPivot = null;
        public DisplayObject shovelPivot = null;
        public DisplayObject settingsPivot = null;

        public Image timeBar = null;

        /// <summary>
        /// Static, so one tutorial window is shared by every DisplayLevelUI instance. The
        /// tutorialWindow getter creates it on first use.
        /// </summary>
        private static TutorialWindowMatch3 _tutorialWindow = null;

        /// <summary>
        /// Filled by init from the five pivot fields. Dictionary.Add throws on a key that is
        /// already present, so init can run only once per instance.
        /// </summary>
        private Dictionary<String, DisplayObject> _anchors = new Dictionary<string, DisplayObject>();
        public SpriteRenderer shadow = null;

        private Level _level = null;

        private const int DEFAULT_STEP_NUMBER = -1;
        /// <summary>
        /// _tutorialStepNumber counts tutorial steps shown within one level step, and _levelStep
        /// records which _level.stepsNumber they belong to. Both go back to -1 on init, on each
        /// stepsLeft write and on dispose, so the next stepStarted starts again from tutorial step
        /// 0.
        /// </summary>
        private int _tutorialStepNumber = DEFAULT_STEP_NUMBER;
        private int _levelStep = DEFAULT_STEP_NUMBER;

        /// <summary>
        /// Fill values waiting for animateLightning, oldest first. setLightning has already capped
        /// each one at 1.
        /// </summary>
        private List<float> _lightningQueue = new List<float>();
        private bool _shovelInUse = false;

        public Transform infiniteSteps = null;

        private bool _editTutorial = false;
        private SceneBounds _bounds;
        private TutorialStepMatch3 _tutorialStep = null;

        /// <summary>
        /// Modifier state is kept from key down/up events, because GetKeyDown reports a press only
        /// in the frame it happens.
        /// </summary>
        private bool _ctrl = false;
        private bool _shift = false;
        private bool _alt = false;

        /// <summary>
        /// Stored by placeLightning so that Awake and Start can re-align it over lightningPivot.
        /// </summary>
        private GameObject _lightningRenderer = null;
        /// <summary>
        /// Limits Transition.targetReceive on coinPivot to once per 0.5 s timer window, even when
        /// many coins land together.
        /// </summary>
        private bool _animationInProgress = false;

        /// <summary>
        /// Expects Awake to have run first, because it passes _bounds to the tutorial window.
        /// </summary>
        public void init(Level level) {
            _anchors.Add(ANCHOR_COIN, coinPivot);
            _anchors.Add(ANCHOR_LIGHTNING, lightningPivot);
            _anchors.Add(ANCHOR_SETTINGS, settingsPivot);
            _anchors.Add(ANCHOR_SHOVEL, shovelPivot);
            _anchors.Add(ANCHOR_STEPS, stepsPivot);

            shadow = Catalogue.stage.shadow;

            _level = level;

            _tutorialStepNumber = DEFAULT_STEP_NUMBER;
            _levelStep = DEFAULT_STEP_NUMBER;
            levelNumber = level.number;
            // false shows the targets container and hides the coins container.
            success = false;

            _shovelInUse = false;

            // Removes target widgets left over from a previous level before one is added for each
            // current target.
            for (int i = targetsContainer.transform.childCount - 1; i >= 0; i--) {
                Destroy(targetsContainer.transform.GetChild(i).gameObject);
            }

            foreach (TargetItem target in _level.targets) {
                addTarget(target);
            }

            lightningContainer.SetActive(_level.lightning > 0);

            shovelContainer.SetActive(level.hasShovel);
            shovelCounter.SetActive(_level.lightning > 0);

            // The useTime setter reads _level, so _level has to be assigned before this point.
            coins = level.coins;
            useTime = level.useTime;

            updateShovel();

            // Re-inits the shared window with this instance's bounds, because an earlier instance
            // may have created it.
            tutorialWindow.init(_bounds);
        }

        /// <summary>
        /// Publishes this object's SceneBounds through Catalogue.bounds. It also aligns the
        /// lightning renderer if one was set before Awake.
        /// </summary>
        public void Awake() {
            _bounds = gameObject.GetComponent<SceneBounds>();
            Catalogue.bounds = _bounds;

            placeLightning();
        }

        public void Start() {
            // Moves topContainer down only when the offset is larger in magnitude than its current
            // y. For example, yOffsetUI 0.8 with local y -0.5 moves it to -0.8, while a local y of
            // -1 is left as it is.
            if (Math.Abs(_bounds.yOffsetUI) > Math.Abs(topContainer.localPosition.y)) {
                topContainer.localPosition = new Vector3(0, -_bounds.yOffsetUI, 0);
            }

            // Re-aligns the lightning renderer after the top container may have moved.
            placeLightning();
        }


        /// <summary>
        /// Empties backContainer, then puts a copy of the given background into it at z 6 with
        /// sprite masking turned off. Children that carry a DisplayObject go through dispose; all
        /// others are destroyed.
        /// </summary>
        public void setBackground(DisplayObject background) {
            backContainer = Catalogue.stage.backContainer;

            for (int i = backContainer.childCount - 1; i >= 0; i--) {
                GameObject gameObject = backContainer.GetChild(i).gameObject;

                DisplayObject displayObject = gameObject.GetComponent<DisplayObject>();

                if (displayObject != null) {
                    displayObject.dispose();
                }
                else {
                    Destroy(gameObject);
                }
            }

            background.gameObject.transform.SetParent(backContainer, false);

            // From here on, background refers to the new instance, so the position and mask
            // changes apply only to the copy.
            background = Instantiate(background, backContainer, false);

            Vector3 pos = background.transform.localPosition;
            pos.z = 6;

            background.transform.position = pos;


            background.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
        }

        public void Update() {
            // HOT KEYS
            if (Input.GetKeyDown(KeyCode.T) && !_editTutorial) {
                _editTutorial = true;
                editTutorial();
            }
            if (Input.GetKeyDown(KeyCode.R) && _editTutorial) {
                tutorialWindow.recording = !tutorialWindow.recording;
            }
            if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl)) {
                _ctrl = true;
            }
            if (Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl)) {
                _ctrl = false;
            }
            if (Input.GetKeyDown(KeyCode.LeftAlt) || Input.GetKeyDown(KeyCode.RightAlt)) {
                _alt = true;
            }
            if (Input.GetKeyUp(KeyCode.LeftAlt) || Input.GetKeyUp(KeyCode.RightAlt)) {
                _alt = false;
            }
            if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)) {
                _shift = true;
                tutorialWindow.shift = _shift;
            }
            if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift)) {
                _shift = false;
                tutorialWindow.shift = _shift;
            }
            // paste refrence
            if (Input.GetKeyUp(KeyCode.V) && _ctrl && _editTutorial && tutorialWindow.recording) {
                tutorialWindow.reference = GUIUtility.systemCopyBuffer;
            }
            // clear
            if (Input.GetKeyUp(KeyCode.Delete) && _editTutorial) {
                clearTutorial();
            }
            //highlight
            if (Input.GetKeyUp(KeyCode.Alpha1) || Input.GetKeyUp(KeyCode.Keypad1)) {
                tutorialWindow.highlightTarget(0);
            }
            if (Input.GetKeyUp(KeyCode.Alpha2) || Input.GetKeyUp(KeyCode.Keypad2)) {
                tutorialWindow.highlightTarget(1);
            }
            if (Input.GetKeyUp(KeyCode.Alpha3) || Input.GetKeyUp(KeyCode.Keypad3)) {
                tutorialWindow.highlightTarget(2);
            }
            if (Input.GetKeyUp(KeyCode.Alpha4) || Input.GetKeyUp(KeyCode.Keypad4)) {
                tutorialWindow.highlightTarget(3);
            }
            // mask
            if (Input.GetKeyUp(KeyCode.BackQuote)) {
                tutorialWindow.editMask();
            }
            if (Input.GetKeyUp(KeyCode.Plus) || Input.GetKeyUp(KeyCode.KeypadPlus)) {
                tutorialWindow.expandMask();
            }
            if (Input.GetKeyUp(KeyCode.Minus) || Input.GetKeyUp(KeyCode.KeypadMinus)) {
                tutorialWindow.contractMask();
            }
            // arrow rotation
            if (Input.GetKeyUp(KeyCode.RightArrow)) {
                // Shift turns the arrow in coarse 22.5-degree steps instead of 5. Right turns
                // negative, left turns positive.
                tutorialWindow.rotateArrow(_shift ? -22.5f : -5);
            }
            if (Input.GetKeyUp(KeyCode.LeftArrow)) {
                tutorialWindow.rotateArrow(_shift ? 22.5f : 5);
            }
        }

        /// <summary>
        /// Returns the named pivot's world position with z replaced. It returns null for a null
        /// name or for a name not in the table, ANCHOR_CELL included.
        /// </summary>
        public Vector3? getPositionByAnchor(String anchor, float z) {
            Vector3? pos = null;


            if (anchor == null) {
                return null;
            }

            if (_anchors.ContainsKey(anchor)) {
                Vector3 vector3 = _anchors[anchor].transform.position;
                vector3.z = z;
                pos = vector3;
            }



            return pos;
        }

        /// <summary>
        /// Picks the anchor whose pivot is nearest. If even the nearest is more than 1 unit away,
        /// the result is ANCHOR_CELL. For example, distances 0.4 and 2.5 give the first key, while
        /// 1.3 and 2.5 give ANCHOR_CELL. With an empty table, closestDist stays at float.MaxValue,
        /// which also gives ANCHOR_CELL.
        /// </summary>
        public String getAnchorByPosition(Vector2 position) {
            String result = null;
            float dist;
            float closestDist;

            Point point = Point.vectorToPoint(position);

            dist = float.MaxValue;
            closestDist = dist;

            foreach (KeyValuePair<String, DisplayObject> keyValuePair in _anchors) {
                dist = point.distance(keyValuePair.Value.transform.position);

                if (dist < closestDist) {
                    closestDist = dist;
                    result = keyValuePair.Key;
                }
            }

            if (closestDist>1) {
                result = ANCHOR_CELL;
            }

            return result;
        }

        /// <summary>
        /// A non-null argument replaces the stored renderer. A call without one only re-aligns the
        /// stored renderer's x and y to lightningPivot and keeps its own z.
        /// </summary>
        public void placeLightning(GameObject gameObject = null) {
            if (gameObject != null) {
                _lightningRenderer = gameObject;
            }

            if (_lightningRenderer == null) {
                return;
            }
             
            Vector3 pos = lightningPivot.transform.position;
            _lightningRenderer.transform.position = new Vector3(pos.x, pos.y, _lightningRenderer.transform.position.z);
        }

        #region T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-

        public TutorialWindowMatch3 tutorialWindow {
            get {
                if (_tutorialWindow == null) {
                    // On first access the window is created hidden at z -13 from the stage prefab.
                    _tutorialWindow = Instantiate(Catalogue.stage.tutorialWindowPrefab);
                    _tutorialWindow.gameObject.SetActive(false);
                    _tutorialWindow.transform.position = new Vector3(0, 0, -13);
                    _tutorialWindow.init(_bounds);
                }

                return _tutorialWindow;
            }
        }

        public bool tutorial {
            get {
                // Reads the field without creating the window. init has already created it through
                // tutorialWindow.
                return _tutorialWindow.inProgress;
            }
        }

        private void editTutorial() {
            Debug.Log("Edit tutorial.");

            // Starts a step only when none is showing, and requests it in edit mode.
            if (_tutorialStep == null) {
                nextTutorialStep(true);
            }
        }

        /// <summary>
        /// Advances to the next tutorial step for the current level step. If the lookup returns
        /// null, the counter is rolled back so the same index is tried again later, the window is
        /// cleared and _level.checkAddQueue runs. For example, starting from -1, the first call
        /// asks for step 0; if that step is missing, the counter goes back to -1.
        /// </summary>
        private void nextTutorialStep(bool edit) {
            _tutorialStepNumber++;
            _levelStep = _level.stepsNumber;

            TutorialStepMatch3 step = StaticSingleton.tutorial.getTutorial(_level.number, _levelStep, _tutorialStepNumber, edit);
            _tutorialStep = step;

            if (_tutorialStep != null) {
                _editTutorial = true;
                tutorialWindow.setTutorialStep(_level, step, edit, tutorialStepHandler);
            } else {
                _tutorialStepNumber--;
                _editTutorial = false;
                tutorialWindow.setTutorialStep(null, null, false, null);

                _level.checkAddQueue();
            }
        }

        private void tutorialStepHandler(TutorialStepMatch3 step) {
            // Ignores callbacks from a step that is no longer current, so a stale step cannot
            // advance the sequence.
            if (_tutorialStep == step) {
                nextTutorialStep(false);
            }
        }

        private void clearTutorial() {
            tutorialWindow.hide();
            _editTutorial = false;
            tutorialWindow.recording = false;

            // The entry is keyed by level number, current level step and tutorial step index, and
            // the change is saved straight away.
            StaticSingleton.tutorial.removeTutorial(_level.number, _level.stepsNumber, _tutorialStepNumber);
            StaticSingleton.saveTutorial();
        }

        #endregion T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-T-A-

        #region MOVE CRYSTALS

        /// <summary>
        /// The item's renderer is disposed by moveTo once it reaches stepsPivot.
        /// </summary>
        public void moveToSteps(GameItem item) {
            DisplayObject displayObject = item.getRenderer(Catalogue.stage);

            moveTo(item, displayObject,
                new Point(stepsPivot.transform.position.x, stepsPivot.transform.position.y), 
                EffectType.MOVE_TO_TARGET, null);
        }

        /// <summary>
        /// Flies a carrier object to coinPivot with the POP_COIN effect. On arrival the pivot plays
        /// its receive effect, limited by _animationInProgress.
        /// </summary>
        public void moveToCoins(GameItem item) {
            UnityAction actionComplete = delegate () {
                _animationInProgress = false;
            };

            OnTimerHandler animationCompleteHandler = delegate (object sender) {
                actionComplete.Invoke();
            };

            UnityAction action = delegate () {
                if (!_animationInProgress) {
                    Transition.targetReceive(coinPivot);
                    _animationInProgress = true;
                    Timers.addTimer(new SimpleTimer(0.5f, animationCompleteHandler), this);
                }
            };
            UnityEvent animateDisappear = new UnityEvent();
            animateDisappear.AddListener(action);

            // Carrier with no renderer of its own; moveTo disposes it on completion.
            DisplayObject displayObject = new GameObject().AddComponent<DisplayObject>();

            moveTo(item, displayObject,
                new Point(coinPivot.transform.position.x, coinPivot.transform.position.y), EffectType.POP_COIN.init(item.data), animateDisappear);
        }

        /// <summary>
        /// Hides the object and places it 15 units in front of the item's icon on z, then hands it
        /// to Transition. eStart makes it visible, and eDisappear runs completeHandler before
        /// disposing it.
        /// </summary>
        private void moveTo(GameItem item, DisplayObject displayObject, Point position, EffectType effect, UnityEvent completeHandler) {
            UnityAction actionComplete = delegate () {
                if (completeHandler != null) {
                    completeHandler.Invoke();
                }
                displayObject.dispose();
            };
            UnityAction actionVisible = delegate () {
                displayObject.gameObject.SetActive(true);
            };

            displayObject.gameObject.SetActive(false);
            displayObject.transform.position = new Vector3(item.icon.transform.position.x, item.icon.transform.position.y, item.icon.transform.position.z - 15);

            // Pop up
            UnityEvent eDisappear = new UnityEvent();
            eDisappear.AddListener(actionComplete);
            UnityEvent eStart = new UnityEvent();
            eStart.AddListener(actionVisible);

            Transition.moveToTarget(displayObject, position.x, position.y, effect.init(item.data), eDisappear, eStart);
        }

        #endregion MOVE CRYSTALS

        public Boolean useTime {
            set {
                // The infinity sign replaces the step number only in step mode when steps is 1000
                // or more. For example, 1000 shows the sign and 999 shows the number.
                Boolean _useInfinitySign = !value && _level.steps >= 1000;

                stepsField.gameObject.SetActive(!_useInfinitySign);
                infiniteSteps.gameObject.SetActive(_useInfinitySign);
                stepsContainer.gameObject.SetActive(!value);
                timeContainer.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// The counter is shown only when the count is positive.
        /// </summary>
        public void updateShovel() {
            int amount = shovelsAmount;

            if (amount > 0) {
                shovelCounter.SetActive(true);
                shovelField.text = amount.ToString();
            }
            else {
                shovelCounter.SetActive(false);
            }
        }

        /// <summary>
        /// Builds a throwaway GameItemData with id 500 and returns the items controller's count for
        /// it.
        /// </summary>
        public int shovelsAmount {
            get {
                GameItemData data = new GameItemData();
                data.id = 500;
                return Match3GameSingleton.itemsController.getItemsAmount(data);
            }
        }

        public void useShovel() {
            // While a tutorial step is showing, a press that would turn the shovel on is passed to
            // the tutorial window as a click.
            if (!_shovelInUse && _tutorialStep != null) {
                tutorialWindow.click();
                return;
            }

            Match3Handler updateHandler = delegate () {
                updateShovel();
            };

            // Toggles shovel mode. Turning it off clears the shadow, and turning it on with stock
            // darkens it. Turning it on with no stock keeps the mode off and asks the controller
            // to add 5 of item 500; the counter is refreshed through the callbacks.
            _shovelInUse = !_shovelInUse;
            _level.renderer.useShovel = _shovelInUse;

            if (!_shovelInUse) {
                show();
            }
            else if (shovelsAmount > 0) {
                hide();
            }
            else {
                Match3Handler handler = delegate () {
                    updateShovel();
                };

                TargetItemData data = new TargetItemData();
                data.id = 500;
                data.amount = 5;
                _shovelInUse = false;
                _level.renderer.useShovel = _shovelInUse;

                Match3GameSingleton.itemsController.addItem(data, handler, updateHandler);
            }

            // Mirrors the final state onto the level so the level and its renderer agree.
            _level.shovelInUse = _shovelInUse;

            Debug.Log("onShovel");
        }

        public void openSettings() {
            // While a tutorial step is showing, the press is passed to the tutorial window as a
            // click.
            if (_tutorialStep != null) {
                tutorialWindow.click();
                return;
            }

            Match3GameSingleton.game.openSettings();
        }

        public bool shovelInUse {
            get {
                return _shovelInUse;
            }
        }

        /// <summary>
        /// Writes the value to both fields and resets the tutorial counters so the next stepStarted
        /// fetches the tutorial for the new level step. It also hides any step still showing.
        /// </summary>
        public Int32 stepsLeft {
            set {
                stepsField.text = value.ToString();
                timeField.text = value.ToString();

                _tutorialStepNumber = DEFAULT_STEP_NUMBER;
                _levelStep = DEFAULT_STEP_NUMBER;

                if (_tutorialStep != null) {
                    tutorialWindow.hide();
                }
            }
        }


        public void stepStarted() {
            // Runs the tutorial at most once per level step. nextTutorialStep sets _levelStep to
            // _level.stepsNumber, so later calls in the same step do nothing until stepsLeft
            // resets it. Nothing runs after the level succeeds.
            if (!_level.success && _levelStep != _level.stepsNumber) {
                nextTutorialStep(false);
            }
        }

        public float timeLeft {
            set {
                // Negative values clamp to 0, and the value is shown divided by 1000 and rounded
                // up. For example, 1200 shows 2, 1000 shows 1 and -50 shows 0.
                if (value < 0) {
                    value = 0;
                }

                stepsField.text = Math.Ceiling(value / 1000).ToString();
                timeField.text = Math.Ceiling(value / 1000).ToString();
            }
        }

        public Int32 levelNumber {
            set {
                levelField.text = value.ToString();
            }
        }

        public Int32 coins {
            set {
                coinsField.text = value.ToString();
            }
        }

        public Boolean success {
            set {
                // true swaps the targets panel for the coins panel; either container may be
                // unassigned.
                if (coinsContainer != null) {
                    coinsContainer.SetActive(value);
                }

                if (targetsContainer != null) {
                    targetsContainer.SetActive(!value);
                }
            }
        }

        #region LIGHTNING

        /// <summary>
        /// Only immediate requests start the animation here; other values wait in the queue for a
        /// later animateLightning call.
        /// </summary>
        public void setLightning(float value, bool immediate) {
            if (value > 1) {
                value = 1;
            }

            _lightningQueue.Add(value);

            if (immediate) {
                animateLightning();
            }
        }

        /// <summary>
        /// Plays one queued value per call; an empty queue clears lightningReady. For example, a
        /// queue of [0.4, 1] first fills to 0.4 with ready false, then to 1 with ready true.
        /// </summary>
        public void animateLightning() {
            if (_lightningQueue.Count == 0) {
                _level.lightningReady = false;
                return;
            }

            float value = _lightningQueue[0];
            _lightningQueue.RemoveAt(0);

            // Completes any running fill tween first, so consecutive values don't blend.
            lightningBar.DOKill(true);
            lightningBar.DOFillAmount(value, 0.5f).OnStart(delegate () {
                _level.lightningReady = value >= 1;
            });
        }
        #endregion LIGHTNING

        private void addTarget(TargetItem target) {
            // Creates one target widget under targetsContainer and links it as the target's
            // renderer.
            DisplayTarget dispayTargetInstance = Instantiate(targetItemPrefab).GetComponent<DisplayTarget>();

            dispayTargetInstance.gameObject.name = "DisplayTarget";

            dispayTargetInstance.transform.SetParent(targetsContainer.transform, false);

            target.renderer = dispayTargetInstance;
        }

        /// <summary>
        /// Fades the shadow over 0.5 s to black at alpha 100/255, about 0.39. show kills that fade
        /// and clears the alpha at once.
        /// </summary>
        public void hide() {
            shadow.DOKill(false);
            shadow.DOColor(new Color(0, 0, 0, 100.0f / 255), 0.5f);
        }

        public void show() {
            shadow.DOKill(false);
            shadow.color = new Color(0, 0, 0, 0);
        }

        public void dispose() {
            _level = null;

            _tutorialStepNumber = DEFAULT_STEP_NUMBER;
            _levelStep = DEFAULT_STEP_NUMBER;

            // The this check relies on Unity's null comparison for objects that are already
            // destroyed.
            if (this != null && gameObject != null) {
                Destroy(gameObject);
            }
        }
    }
}
