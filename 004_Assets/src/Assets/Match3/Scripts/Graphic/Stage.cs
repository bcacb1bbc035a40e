/*
 * Scene root that registers itself in Catalogue, reports readiness to Match3GameSingleton in Start
 * and withdraws it when destroyed. It polls the screen size each frame to raise a resize event,
 * and builds display objects and the level UI for other components.
 */
using Assets.Match3.Scripts.Graphic;
using Assets.Match3.Scripts.Managers;
using Assets.Match3.Scripts.Utilities;
using Assets.Match3.Scripts.Utilities.Tutorial;
using Math3Bridge;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Match3.Scripts
{
    /// <summary>
    /// Root of the match-3 scene: makes the board's display objects and the level UI, and tells
    /// Match3GameSingleton when the scene is up.
    /// </summary>
    public class Stage : DisplayObject
    {
        public DisplayLevelUI levelUIPrefab = null;
        public TutorialWindowMatch3 tutorialWindowPrefab = null;
        public DisplayObject popups = null;
        public Transform backContainer = null;
        public SpriteRenderer shadow = null;

        private UnityEvent _resize = new UnityEvent();
        private int _width;
        private int _height;

        public override void Awake()
        {
            base.Awake();
            // Set in Awake, which runs before the Start of the scene's objects, so their Start can
            // read Catalogue.stage.
            Catalogue.stage = this;
        }

        public void Start()
        {
            _width = Screen.width;
            _height = Screen.height;
            // Readiness is reported in Start, after the scene's Awake calls have filled Catalogue.
            Match3GameSingleton.setStageReady(true);
        }

        public void Update()
        {
            // The size is compared every frame; a change from 1920x1080 to 1080x1920 fires the
            // listeners once and stores the new size, so the next frame stays quiet.
            if (_width != Screen.width || _height != Screen.height)
            {
                _width = Screen.width;
                _height = Screen.height;
                _resize.Invoke();
            }
        }

        public void OnDestroy()
        {
            // Only the registered stage clears the entry and readiness, so destroying a second
            // Stage leaves the first one in place.
            if (Catalogue.stage == this)
            {
                Catalogue.stage = null;
                Match3GameSingleton.setStageReady(false);
            }
        }

        public T createDisplayObject<T>(DisplayObject parent = null) where T : DisplayObject
        {
            GameObject gameObject = new GameObject(typeof(T).Name);
            if (parent != null)
            {
                // With worldPositionStays false the new object keeps its local transform relative
                // to the parent.
                gameObject.transform.SetParent(parent.transform, false);
            }
            return gameObject.AddComponent<T>();
        }

        public DisplayLevelUI createUI(Level level)
        {
            DisplayLevelUI ui = Instantiate(levelUIPrefab);
            // init runs right after instantiation, before the caller receives the UI.
            ui.init(level);
            return ui;
        }

        public void addResizeListener(UnityAction listener)
        {
            _resize.AddListener(listener);
        }

        public void removeResizeListener(UnityAction listener)
        {
            _resize.RemoveListener(listener);
        }
    }
}
