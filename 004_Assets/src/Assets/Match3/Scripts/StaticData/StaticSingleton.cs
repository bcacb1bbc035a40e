/*
 * Loads the match-3 static configuration from the Data/StaticData text as a lazily created
 * singleton, and through init loads every asset bundle that configuration refers to before marking
 * the game ready. init starts one load coroutine per bundle name: first the static assets list,
 * then each object's asset bundles, then the backgrounds. completeHandler counts the finished
 * loads. When the count reaches the number of names, it reads the level list and the tutorial from
 * the match3/levels bundle and calls setRready, which sets the static ready flag, registers the
 * popup helper cache and invokes the listener. Individual levels are then parsed on demand by
 * number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Match3.Scripts.Managers;
using Assets.Match3.Scripts.Utilities;
using Assets.Match3.Scripts.Utilities.Tutorial;
using Math3Bridge;
using Math3Bridge.DataManagers;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Match3.Scripts.StaticData
{
    class StaticSingleton
    {
        /// <summary>
        /// Folder, relative to the process working directory, where saveTutorial writes
        /// Match3Tutorial.json.
        /// </summary>
        const string TUTORIAL_PATH = "Assets/Match3/AssetBundles/Levels";
        const string TUTORIAL_EXTENTION = "json";
        /// <summary>
        /// Single shared instance, filled by Json.NET deserialization on the first read of
        /// instance.
        /// </summary>
        private static StaticSingleton _staticData;
        /// <summary>
        /// Starts as an empty object so levelsTotal and getLevelData have something to read before
        /// loading; completeHandler replaces it with the parsed Match3Levels data.
        /// </summary>
        private static LevelsData _levels = new LevelsData();

        /// <summary>
        /// These ids come from the static data JSON; -1 remains when a key is absent, because
        /// Json.NET leaves unlisted fields at their initial values.
        /// </summary>
        public int defaultCellId = -1;
        public int lightningId = -1;
        public int expanderId = -1;

        public int defaultBackId = -1;
        public List<string> backgrounds = new List<string>();

        /// <summary>
        /// Number of bundle loads finished so far, compared with _assetNames.Count to detect that
        /// every load requested by init has completed.
        /// </summary>
        private int _completeCounter;
        private UnityEvent _completeListener;

        public List<DropItemData> explosive;

        /// <summary>
        /// Static, so the ready state is shared by all instances, while _initStarted belongs to
        /// each instance.
        /// </summary>
        private static bool _ready = false;
        private bool _initStarted;
        /// <summary>
        /// Every bundle name init has asked to load; used both to skip duplicates and as the
        /// completion target.
        /// </summary>
        private List<string> _assetNames = new List<string>();
        private CellItemData _lightningData;
        private CellItemData _expanderData;
        private CellData _defaultCellData;

        /// <summary>
        /// Id lookup for getObject, filled by the objects setter.
        /// </summary>
        Dictionary<int, StaticObject> _index = new Dictionary<int, StaticObject>();
        private List<StaticObject> _objects;
        private static TutorialMatch3 _tutorial = null;

        public StaticSingleton()
        {}

        /// <summary>
        /// Built once on first access from the current lightningId; a later change to lightningId
        /// does not update the cached object.
        /// </summary>
        public CellItemData lighningItemData
        {
            get
            {
                if (_lightningData == null)
                {
                    _lightningData = new CellItemData();
                    _lightningData.id = lightningId;
                }
                return _lightningData;
            }
        }

        public CellItemData expanderItemData
        {
            get
            {
                if (_expanderData == null)
                {
                    _expanderData = new CellItemData();
                    _expanderData.id = expanderId;
                }
                return _expanderData;
            }
        }

        /// <summary>
        /// Built on first access with defaultCellId at position (0, 0), then reused.
        /// </summary>
        public CellData defaultCellData
        {
            get
            {
                if (_defaultCellData == null)
                {
                    _defaultCellData = new CellData();
                    _defaultCellData.id = defaultCellId;
                    _defaultCellData.x = 0;
                    _defaultCellData.y = 0;
                }
                return _defaultCellData;
            }
        }

        public List<StaticObject> objects
        {
            get { return _objects; }
            // Each assignment adds every item to _index by id, and a later item with the same id
            // replaces the earlier one; ids from a previously assigned list stay in the index.
            set
            {
                _objects = value;
                foreach (StaticObject item in _objects)
                {
                    _index[item.id] = item;
                }
            }
        }

        /// <summary>
        /// An id that was in no assigned objects list ends in the KeyNotFoundException thrown by
        /// the dictionary indexer.
        /// </summary>
        public StaticObject getObject(int id)
        {
            try
            {
                return _index[id];
            }catch(Exception e)
            {
                throw e;
            }
        }

        public static StaticSingleton instance
        {
            get
            {
                if (_staticData == null)
                {
                    // The first read parses the whole static data text; public fields and the
                    // objects property are filled from its keys.
                    _staticData = JsonConvert.DeserializeObject<StaticSingleton>(ResourceUtill.loadText("Data/StaticData"));
                }
                return _staticData;
            }
        }

        public int levelsTotal
        {
            get
            {
                return _levels.amount;
            }
        }

        /// <summary>
        /// Returns null when the level number is out of range; otherwise wraps the parsed LevelData
        /// in a new Level initialised from it.
        /// </summary>
        public Level getLevel( int number )
        {
            Level level;
            LevelData data = getLevelData(number);
            if (data == null)
            {
                return null;
            }

            level = new Level();
            level.init( data );
            return level;
        }

        /// <summary>
        /// number is zero-based; numbers at or past levelsTotal return null without touching any
        /// bundle.
        /// </summary>
        public LevelData getLevelData(int number)
        {
            if (_levels.amount <= number)
            {
                return null;
            }

            // Level resources are named from 1, so number 0 loads the text asset "1" from the
            // match3/levels bundle.
            TextAsset asset = ResourceUtill.getResource<TextAsset>("match3/levels", (number + 1).ToString());
            return JsonConvert.DeserializeObject<LevelData>(asset.text);
        }

        /// <summary>
        /// Can be called more than once: a non-null listener replaces the stored one, and later
        /// calls start no new loads but, if loading has already finished, run setRready again so
        /// the new listener is notified. objects must already hold a list, because the loop below
        /// iterates it.
        /// </summary>
        public void init( UnityEvent completeListener, MonoBehaviour helper )
        {
            if (completeListener != null)
            {
                _completeListener = completeListener;
            }

            if (_initStarted)
            {
                if (_ready)
                {
                    setRready();
                }
                return;
            }
            _initStarted = true;

            AssetLoadEvent loadEvent = new AssetLoadEvent();
            loadEvent.AddListener(completeHandler);

            // All static asset names are recorded before any of their loads is started.
            foreach (String asset in ResourceUtill.STATIC_ASSETS)
            {
                _assetNames.Add(asset);
            }

            foreach (String asset in ResourceUtill.STATIC_ASSETS)
            {
                helper.StartCoroutine(ResourceUtill.loadAsset(asset, loadEvent));
            }

            foreach (StaticObject item in _objects)
            {
                if (item.asset == null)
                {
                    continue;
                }

                // Object bundles already in the list are skipped, so each name gets one load and
                // one completion.
                foreach (String bundleName in item.asset)
                {
                    if (_assetNames.Contains(bundleName))
                    {
                        continue;
                    }

                    _assetNames.Add(bundleName);
                    helper.StartCoroutine(ResourceUtill.loadAsset(bundleName, loadEvent));
                }
            }

            // Background bundles are deduplicated against the same list.
            foreach (String bundleName in backgrounds)
            {
                if (_assetNames.Contains(bundleName))
                {
                    continue;
                }

                _assetNames.Add(bundleName);
                helper.StartCoroutine(ResourceUtill.loadAsset(bundleName, loadEvent));
            }

        }

        public static Boolean ready
        {
            get
            {
                return _ready;
            }
        }

        /// <summary>
        /// Sets the ready flag first, then registers the popup helper bundle with two instances per
        /// resource and calls Match3GameSingleton, and invokes the listener last.
        /// </summary>
        private void setRready()
        {
            _ready = true;
            GraphicCache.initHelperResource("match3/popups", 2);
            Match3GameSingleton.enableStatic();
            if (_completeListener != null)
            {
                _completeListener.Invoke();
            }
        }

        /// <summary>
        /// Called once per finished bundle load. Example: with 5 names in _assetNames, the fifth
        /// call parses Match3Levels and Match3Tutorial from the match3/levels bundle and marks the
        /// data ready; any further call no longer matches the count.
        /// </summary>
        private void completeHandler(string name, AssetBundle asset)
        {
            _completeCounter++;

            if (_completeCounter == _assetNames.Count)
            {
                TextAsset text = ResourceUtill.getResource<TextAsset>("match3/levels", "Match3Levels");
                _levels = JsonConvert.DeserializeObject<LevelsData>(text.text);

                text = ResourceUtill.getResource<TextAsset>("match3/levels", "Match3Tutorial");
                _tutorial = JsonConvert.DeserializeObject<TutorialMatch3>(text.text);
                setRready();
            }
        }
        
        /// <summary>
        /// Returns the tutorial parsed during loading, or creates and keeps an empty TutorialMatch3
        /// if none has been loaded.
        /// </summary>
        public static TutorialMatch3 tutorial
        {
            get
            {
                if (_tutorial == null)
                {
                    _tutorial = new TutorialMatch3();
                }
                return _tutorial;
            }
        }

        /// <summary>
        /// Serializes the current tutorial and rewrites Match3Tutorial.json, deleting the file and
        /// its Unity .meta companion first; a null tutorial is written as the JSON literal null.
        /// </summary>
        public static void saveTutorial()
        {
            string content;
            string path = TUTORIAL_PATH + "/Match3Tutorial.json";
            content = JsonConvert.SerializeObject(_tutorial);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            if (File.Exists(path + ".meta"))
            {
                File.Delete(path + ".meta");
            }

            // Close flushes the writer, so the content is on disk before the log line.
            StreamWriter writer = File.CreateText(path);
            writer.Write(content);
            writer.Close();
            Debug.Log("Tutorial has been saved.");
        }
    }
}
