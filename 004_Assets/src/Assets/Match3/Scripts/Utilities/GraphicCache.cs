/*
 * Pools instantiated prefabs and shared assets for match-3 items, so they can be handed out and
 * returned without being instantiated each time. GraphicCache keeps one ItemCache per static
 * object id. Each ItemCache holds an ItemLevelCache per item level, and that maps resource names
 * to an ItemResourceCache holding the prefab or shared asset plus its idle instances. Idle
 * instances sit under an inactive container that survives scene loads. Taking an instance below
 * the pool's target queues a refill, which an endless timer works off one instance every 0.07
 * seconds; helper bundles get their own name-keyed ItemLevelCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Match3.Scripts.StaticData;
using Assets.Match3.Scripts.Utilities.Cache;
using Math3Bridge.DataManagers;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Match3.Scripts.Utilities
{
    public class GraphicCache
    {
        /// <summary>
        /// Seconds between refill steps; each step creates one instance for the first queued pool.
        /// </summary>
        const float QUEUE_INTERVAL = 0.07f;
        private static Dictionary<int, ItemCache> _cache = new Dictionary<int, ItemCache>();
        /// <summary>
        /// Pools waiting for one more instance; a pool is listed once per missing instance, so it
        /// can appear several times.
        /// </summary>
        private static List<ItemResourceCache> _creationQueue = new List<ItemResourceCache>();
        private static GraphicCache _instance;
        /// <summary>
        /// Helper bundle caches keyed by bundle name, built only once init has run.
        /// </summary>
        private static Dictionary<string, ItemLevelCache> _helperCache = new Dictionary<string, ItemLevelCache>();
        private static Boolean _inited = false;
        /// <summary>
        /// Requested helper bundles and their per-resource counts; clear keeps these, so the next
        /// init rebuilds the same helper caches.
        /// </summary>
        private static Dictionary<string, int> _helperCacheNames = new Dictionary<string, int>();
        private static Transform _cacheContainer;
        /// <summary>
        /// -1 means no refill timer is registered.
        /// </summary>
        private static int _timerID = -1;

        /// <summary>
        /// The root object is kept across scene loads, and its Cache child is inactive so pooled
        /// instances parented to it are hidden.
        /// </summary>
        private GraphicCache()
        {
            GameObject container = new GameObject( "Match3GraphicCache" );
            UnityEngine.Object.DontDestroyOnLoad(container);

            _cacheContainer = new GameObject("Cache").transform;
            _cacheContainer.gameObject.SetActive(false);
            _cacheContainer.SetParent(container.transform);
        }

        /// <summary>
        /// Destroys the cache container and the root above it; does nothing once the container is
        /// gone.
        /// </summary>
        private void dispose()
        {
            if (_cacheContainer == null || _cacheContainer.gameObject == null)
            {
                return;
            }
            GameObject container = _cacheContainer.parent.gameObject;
            GameObject.Destroy(_cacheContainer.gameObject);
            GameObject.Destroy(container);
        }

        /// <summary>
        /// Does nothing until clear resets _inited. Builds the helper caches registered so far,
        /// creates preloading pools for every static object with a negative cache value (its
        /// absolute value is the instance count), then starts the refill timer. Objects with cache
        /// 0 or more wait for initLevel or first use.
        /// </summary>
        public static void init()
        {
            if (_inited) return;
            _inited = true;
            _instance = new GraphicCache();
            
            foreach( KeyValuePair<string, int> item in _helperCacheNames )
            {
                initHelperResource(item.Key, item.Value);
            }

            // Reading StaticSingleton.instance here parses the static data if it has not been read
            // yet.
            foreach (StaticObject item in StaticData.StaticSingleton.instance.objects)
            {
                if (item.cache >= 0)
                {
                    continue;
                }
                add( item );
            }

            _timerID = Timers.addTimer(new EndlessTimer(QUEUE_INTERVAL, autoCreationHandler), "initGraphicCache");
        }

        internal static void addToQueue(ItemResourceCache resourceType)
        {
            _creationQueue.Add(resourceType);
        }

        /// <summary>
        /// Takes the oldest queued pool and lets it create one instance, which spreads refill work
        /// across timer ticks.
        /// </summary>
        private static void autoCreationHandler(object sender)
        {
            if (_creationQueue.Count > 0)
            {
                ItemResourceCache resource = _creationQueue[0];
                _creationQueue.RemoveAt(0);
                resource.addResource();
            }
        }

        /// <summary>
        /// Records the bundle and its count. Before init the cache is built later by init; after
        /// init it is built now. After init, registering a bundle that already has a cache throws,
        /// even with a new count.
        /// </summary>
        public static void initHelperResource( string bundleName, int amount)
        {
            if (!_helperCacheNames.ContainsKey(bundleName))
            {
                _helperCacheNames.Add(bundleName, amount);
            }else if (_helperCacheNames[bundleName] != amount )
            {
                _helperCacheNames[bundleName] = amount;
            }

            if (!_inited)
            {
                return;
            }

            if (_helperCache.ContainsKey(bundleName))
            {
                throw new Exception("The HelperResource \"" + bundleName + "\" already exists.");
            }

            _helperCache.Add(bundleName, new ItemLevelCache(bundleName, amount));
        }

        /// <summary>
        /// A bundle without a helper cache falls back to loading the prefab and instantiating a
        /// fresh copy under parent, with no pooling.
        /// </summary>
        public static GameObject getHelperResource(string bundleName, string resourceName, Transform parent)
        {
            GameObject cached;
            if (!_helperCache.ContainsKey(bundleName))
            {
                cached = ResourceUtill.getResource<GameObject>(bundleName, resourceName);
                cached = GameObject.Instantiate<GameObject>(cached, parent);
                return cached;
            }
            // Returns null when the bundle is cached but has no resource of that name.
            return _helperCache[bundleName].getResource<GameObject>(resourceName, parent);
        }

        /// <summary>
        /// Prepares preloading pools for every static object a level uses: cell items and their
        /// child chains, cell actors, drops and collectables. Objects with cache 0 are skipped, the
        /// dictionary collapses duplicates, and add ignores ids that already have a cache.
        /// </summary>
        public static void initLevel(LevelData level)
        {
            init();

            Dictionary<StaticObject, StaticObject> items = new Dictionary<StaticObject, StaticObject>();
            Action<StaticObject> check = (StaticObject item) =>
            {
                if (items.ContainsKey(item))
                {
                    return;
                }

                if (item.cache == 0)
                {
                    return;
                }

                items.Add(item, item);
            };

            foreach (CellData cellItem in level.cells)
            {
                CellItemData cell;
                // Walks from the cell through each child link, so every item stacked on one cell
                // is included.
                for (cell = cellItem; cell != null; cell=cell.child)
                {
                    check(cell.staticObject);
                }

                if (cellItem.actor != null)
                {
                    check( cellItem.actor.staticObject );
                }
            }

            foreach (DropItemData drop in level.drop)
            {
                check(drop.staticObject);
            }

            foreach (DataManagers.CollectableData collect in level.collectables)
            {
                check(collect.staticObject);
            }

            foreach (KeyValuePair<StaticObject, StaticObject> pair in items)
            {
                add(pair.Key);
            }
        }

        /// <summary>
        /// Returns null when the level has no resource of that name or the object lacks a
        /// DisplayObject component; an unknown level throws from ItemCache.
        /// </summary>
        public static DisplayObject getEffect(StaticObject staticObject, int level, string name, GameObject parent)
        {
            DisplayObject effect = null;
            GameObject itemObject = getResource<GameObject>(staticObject, level, name, parent);
            if (itemObject != null)
            {
                effect = itemObject.GetComponent<DisplayObject>();
            }
            return effect;
        }

        public static AudioClip getSound(StaticObject staticObject, int level, string name)
        {
            return getResource<AudioClip>(staticObject, level, name, null);
        }

        /// <summary>
        /// Target icons are taken from level 1.
        /// </summary>
        public static GameObject getTargetIcon(StaticObject staticObject, GameObject parent)
        {
            return getResource<GameObject>(staticObject, 1, "TargetIcon", parent);
        }

        public static GameObject getRenderer(StaticObject staticObject, int level, GameObject parent)
        {
            return getResource<GameObject>(staticObject, level, "GameObject", parent);
        }

        public static Sprite getIcon(StaticObject staticObject, int level, GameObject parent)
        {
            return getResource<Sprite>(staticObject, level, "Icon", parent);
        }
        
        /// <summary>
        /// Resolves the object's ItemCache, creating one without preloading on first use, then the
        /// level and the named resource. The type parameter named Type hides System.Type inside
        /// this method.
        /// </summary>
        public static Type getResource<Type>(StaticObject staticObject, int level, string resourceName, GameObject parent) where Type : UnityEngine.Object
        {
            return getItemCache(staticObject).getResource<Type>(level, resourceName, parent);
        }

        /// <summary>
        /// Returns an instance to its pool, which is found through the item's static object, the
        /// item level and the CacheIndex prefab name.
        /// </summary>
        public static void addResource( CacheIndex resource )
        {
            getItemCache(resource.item.staticObject).addResource(resource);
        }

        /// <summary>
        /// A missing ItemCache is created with createDefault false, so its pools create nothing up
        /// front, although ItemResourceCache still takes a refill target from the item's static
        /// object.
        /// </summary>
        private static ItemCache getItemCache(StaticObject staticObject)
        {
            int id = staticObject.id;
            ItemCache item;
            if (!GraphicCache._cache.ContainsKey(id))
            {
                item = new ItemCache(staticObject, false);
                GraphicCache._cache.Add(id, item);
            }
            else
            {
                item = GraphicCache._cache[id];
            }
            return item;
        }

        /// <summary>
        /// Adds a preloading ItemCache only when the id has no cache yet; an existing one is kept,
        /// including one created without preloading by getItemCache.
        /// </summary>
        private static void add(StaticObject staticObject)
        {
            int id = staticObject.id;
            if (GraphicCache._cache.ContainsKey(id))
            {
                return;
            }

            GraphicCache._cache.Add(id, new ItemCache(staticObject, true));
        }

        public static Transform cacheContainer
        {
            get { return _cacheContainer; }
        }

        public static GraphicCache instance
        {
            get
            {
                if (!_inited)
                {
                    init();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Stops the refill timer, clears every pool, replaces the collections and destroys the
        /// container objects. The helper registrations remain, and the next init or read of
        /// instance builds everything again.
        /// </summary>
        public static void clear()
        {
            _inited = false;
            if (_timerID >= 0)
            {
                Timers.remove(_timerID);
                _timerID = -1;
            }

            foreach (KeyValuePair<int, ItemCache> item in _cache)
            {
                item.Value.clear();
            }

            foreach (KeyValuePair<string, ItemLevelCache> item in _helperCache)
            {
                item.Value.clear();
            }

            _creationQueue = new List<ItemResourceCache>();
            _cache = new Dictionary<int, ItemCache>();
            _helperCache = new Dictionary<string, ItemLevelCache>();

            if (_instance != null)
            {
                _instance.dispose();
                _instance = null;
            }
        }
    }
}

namespace Assets.Match3.Scripts.Utilities.Cache
{
    /// <summary>
    /// Cache for one static object, holding one ItemLevelCache for each level from 1 up to the
    /// object's level.
    /// </summary>
    class ItemCache
    {
        private Int32 _amount;
        private Dictionary<int, ItemLevelCache> _cache = new Dictionary<int, ItemLevelCache>();
        private bool _temporary;
        private StaticObject _staticObject;

        public ItemCache(StaticObject staticObject, Boolean createDefault)
        {
            _temporary = temporary;
            // With createDefault the per-resource instance count is the absolute cache value, so
            // cache -3 gives 3; otherwise it is 0.
            _amount = createDefault ? Math.Abs(staticObject.cache) : 0;
            _staticObject = staticObject;
            _temporary = _amount >= 0;

            Int32 level = _staticObject.level;
            // Levels are keyed from 1 to level; a level of 0 or less creates none, and then every
            // getResource call on this cache throws.
            for (Int32 i = 1; i <= level; i++)
            {
                addLevel( i );
            }
        }

        /// <summary>
        /// Looks up the level cache and passes the named resource request on; an unknown level
        /// throws and an unknown name returns null.
        /// </summary>
        public Type getResource<Type>(int level, string name, GameObject parent) where Type : UnityEngine.Object
        {
            Type resource;
            Transform parentTransfrom = null;
            if (parent != null)
            {
                parentTransfrom = parent.transform;
            }

            if (_cache.ContainsKey(level))
            {
                resource = _cache[level].getResource<Type>(name, parentTransfrom);
            }
            else
            {
                throw new Exception("Cache error: unknown item level.");
            }
            return resource;
        }

        /// <summary>
        /// The level is read from the returned instance's item; a level with no cache makes the
        /// dictionary indexer throw.
        /// </summary>
        public void addResource(CacheIndex resource )
        {
            _cache[resource.item.level].addResource(resource);
        }

        private void addLevel( int level )
        {
            GameItemData item = new GameItemData () {
                id = _staticObject.id,
                level = level
            };

            // Each level's cache loads its resources from the asset the static object gives for
            // that level.
            _cache.Add(item.level, new ItemLevelCache(item, _staticObject.getAsset(level), _amount));
        }

        public bool temporary
        {
            get { return _temporary; }
        }

        /// <summary>
        /// Clears every level cache and then drops them all, so this ItemCache serves no level
        /// afterwards.
        /// </summary>
        public void clear ()
        {
            foreach (KeyValuePair<int, ItemLevelCache> levelCache in _cache)
            {
                levelCache.Value.clear();
            }
            _cache = new Dictionary<int, ItemLevelCache>();
        }
    }

    /// <summary>
    /// Maps resource names to their ItemResourceCache, either for one item level or for one helper
    /// bundle.
    /// </summary>
    class ItemLevelCache
    {
        private Dictionary<string, ItemResourceCache> _cache = new Dictionary<string, ItemResourceCache>();
        private int _amount;
        private StaticData.Asset _asset;

        /// <summary>
        /// Helper form: caches every resource in the bundle, preloading amount instances of each
        /// GameObject.
        /// </summary>
        public ItemLevelCache(string bundleName, int amount)
        {
            List<string> resourceNames = ResourceUtill.getResourceNames(bundleName);
            _amount = amount;
            foreach (string resourceName in resourceNames)
            {
                addResource(bundleName, resourceName);
            }
        }

        /// <summary>
        /// Item form: caches each resource the asset names, loaded from the bundle named by the
        /// asset.
        /// </summary>
        public ItemLevelCache(GameItemData item, StaticData.Asset asset, int amount )
        {
            _asset = asset;
            _amount = amount;
            foreach (string resourceName in asset.resourceNames)
            {
                addResource (item, resourceName);
            }
        }

        /// <summary>
        /// Files a returned instance under its CacheIndex prefab name. A name not seen before gets
        /// a new pool with no prefab and no preload, which can only hand out instances that are
        /// returned to it.
        /// </summary>
        public void addResource ( CacheIndex resource )
        {
            ItemResourceCache resourceCache;
            // Reads the first CacheIndex on the same game object, which supplies the prefab name.
            CacheIndex resourceIndex = resource.GetComponent<CacheIndex>();

            if (resourceIndex == null)
            {
                throw new Exception("Resource does not contain a CacheIndex.");
            }

            String prefabName = resourceIndex.prefabName;

            if (!_cache.ContainsKey(prefabName))
            {
                resourceCache = new ItemResourceCache(resource.item, null, 0);
                _cache.Add(prefabName, resourceCache);
            }
            else
            {
                resourceCache = _cache[prefabName];
            }

            resourceCache.addResource(resource);
        }

        public Type getResource<Type>(String name, Transform parent) where Type : UnityEngine.Object
        {
            if (!_cache.ContainsKey(name))
            {
                return null;
            }
            return _cache[name].getResource<Type>(parent);
        }

        private void addResource(GameItemData item, string resourceName)
        {
            addResource(ResourceUtill.getResource<UnityEngine.Object>(_asset.name, resourceName), item);
        }

        private void addResource( string bundleName, String resourceName )
        {
            addResource(ResourceUtill.getResource<UnityEngine.Object>(bundleName, resourceName));
        }

        /// <summary>
        /// A resource that loads as null is skipped, and a second resource with the same name
        /// throws. item is null for helper bundles, and in that case the pool target is the amount
        /// argument.
        /// </summary>
        private void addResource(UnityEngine.Object prefab, GameItemData item = null )
        {
            if (prefab != null)
            {
                String prefabName = prefab.name;
                ItemResourceCache itemCache = new ItemResourceCache(item, prefab, _amount);
                if (_cache.ContainsKey(prefabName))
                {
                    throw new Exception("The item had already been cached: " + prefabName);
                }
                _cache.Add(prefabName, itemCache);
            }
        }

        public void clear()
        {
            foreach (KeyValuePair<string, ItemResourceCache> itemCache in _cache)
            {
                itemCache.Value.clear();
            }
            _cache = new Dictionary<string, ItemResourceCache>();
        }
    }

    /// <summary>
    /// Pool for one resource. A GameObject prefab is instantiated into a list of idle CacheIndex
    /// instances; any other asset type, such as a sprite or clip, is kept as one shared object and
    /// returned directly.
    /// </summary>
    public class ItemResourceCache
    {
        private List<CacheIndex> _cache = new List<CacheIndex>();
        private GameObject _prefab;
        private UnityEngine.Object _instance;
        private int _amount;
        private GameItemData _item;
        private int _preordered;

        /// <summary>
        /// The refill target _amount is the absolute cache value of the item's static object when
        /// an item is given, otherwise the amount argument; the number created up front is the
        /// amount argument in both cases.
        /// </summary>
        public ItemResourceCache( GameItemData item, UnityEngine.Object prefab, int amount)
        {
            _item = item;

            if( item != null )
            {
                _amount = Math.Abs(_item.staticObject.cache);
            }
            else
            {
                _amount = amount;
            }

            if (prefab is GameObject)
            {
                _prefab = prefab as GameObject;
            }
            else
            {
                _instance = prefab;
            }
            
            // A shared asset needs no copies: amount becomes 1, and that single addResource call
            // adds nothing because getNewResource returns null.
            if ( _instance != null && amount > 0 )
            {
                amount = 1;
            }
            for (Int32 i = 0; i < amount; i++)
            {
                addResource();
            }
        }

        /// <summary>
        /// Rejects an instance that is already idle in this pool, resets its local position and
        /// scale, and parents it under the hidden container with local values kept, so the reset
        /// holds.
        /// </summary>
        public void addResource(CacheIndex resource)
        {
            if (_cache.Contains(resource))
            {
                throw new Exception("Cache error: Duplicated RESOURCE");
            }
            resetResource(resource);
            resource.transform.SetParent( GraphicCache.cacheContainer, false );
            _cache.Add(resource);
        }

        private void resetResource(CacheIndex resource)
        {
            resource.transform.localPosition = Vector3.zero;
            resource.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Takes the oldest idle instance, or instantiates one directly under parent when the pool
        /// is empty, then queues at most one refill. Example: with a target of 3 and 3 idle, one
        /// take leaves 2 idle + 0 preordered &lt; 3, so a refill is queued and _preordered becomes
        /// 1; a second take leaves 1 + 1 &lt; 3 and queues another.
        /// </summary>
        public Type getResource<Type>( Transform parent ) where Type : UnityEngine.Object
        {
            if( _instance != null )
            {
                return (_instance as Type);
            }

            Type cache;

            if ( _cache.Count > 0)
            {
                GameObject item = _cache[0].gameObject;
                // The cast is from GameObject, so a Type that GameObject is not assignable to
                // yields null.
                cache = item as Type;
                if(parent != null)
                {
                    item.transform.SetParent(parent, false);
                }
                _cache.RemoveAt(0);
            }
            else
            {
                cache = getNewResource(parent).gameObject as Type;
            }
            if ( _cache.Count + _preordered < _amount )
            {
                _preordered++;
                GraphicCache.addToQueue( this );
            }
            return cache;
        }

        /// <summary>
        /// Refill step run from the timer queue: creates one instance in the hidden container and
        /// settles one preorder.
        /// </summary>
        internal void addResource()
        {
            CacheIndex resource = getNewResource();
            if (resource != null)
            {
                if (_preordered > 0)
                {
                    _preordered--;
                }
                _cache.Add(resource);
            }
        }

        /// <summary>
        /// Instantiates the prefab under parent, or under the hidden container when none is given,
        /// and adds a CacheIndex carrying the prefab name and item so the instance can be returned
        /// to the right pool.
        /// </summary>
        private CacheIndex getNewResource(Transform parent = null)
        {
            if( _instance != null )
            {
                return null;
            }

            if (_prefab == null)
            {
                throw new Exception("Prefab doesn't exist.");
            }

            if( parent == null )
            {
                parent = GraphicCache.cacheContainer;
            }

            CacheIndex index;
            index = GameObject.Instantiate<GameObject>(_prefab, parent, false).AddComponent<CacheIndex>();
            index.prefabName = _prefab.name;
            index.item = _item;
            return index;
        }

        /// <summary>
        /// Passes each idle CacheIndex to Destroy and empties the list; instances that were handed
        /// out are not tracked here.
        /// </summary>
        public void clear()
        {
            foreach (CacheIndex item in _cache)
            {
                GameObject.Destroy(item);
            }
            _cache = new List<CacheIndex>();
        }
    }
}
