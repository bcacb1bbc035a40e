using System;
using System.Collections.Generic;
using Assets.Match3.Scripts.Utilities;
using Math3Bridge.DataManagers;
using Math3Bridge.Utilities;
using UnityEngine;

namespace Assets.Match3.Scripts.StaticData
{
    /// <summary>
    /// One item definition from the "Data/StaticData" JSON: its subtypes, match groups and the
    /// bundles that hold its graphics, one bundle per item level.
    /// </summary>
    public class StaticObject
    {
        private static readonly Point[] DIRECTIONS = { new Point(0, -1), new Point(1, 0), new Point(0, 1), new Point(-1, 0) };

        public int id;
        public int type;
        public List<int> subtypes = new List<int>();
        public List<int> groups;
        public int dropGroup;
        public int targetId = -1;
        public GameItemData target;
        /// <summary>
        /// Highest item level; items start at level 1.
        /// </summary>
        public int level = 1;
        /// <summary>
        /// Pool size; negative is preloaded, 0 is not pooled.
        /// </summary>
        public int cache;
        public List<string> asset;
        public Point size = new Point(1, 1);
        public int direction;
        public double lightning;
        public int amount;
        public int coins;
        public int radius = 1;

        public bool isSubtype(int subtype)
        {
            return subtypes.Contains(subtype);
        }

        /// <summary>
        /// True when the item belongs to a positive (real) match group.
        /// </summary>
        public bool hasValuebleGroup
        {
            get { return groups != null && groups.Exists(value => value > 0); }
        }

        /// <summary>
        /// The step that direction points to: top, right, bottom, left.
        /// </summary>
        public Point directionPoint
        {
            get { return DIRECTIONS[direction % DIRECTIONS.Length]; }
        }

        /// <summary>
        /// The bundle of the given level; levels past the list use its last bundle.
        /// </summary>
        public Asset getAsset(int level)
        {
            Asset result = new Asset();
            result.name = asset[Math.Min(level, asset.Count) - 1];
            result.resourceNames = ResourceUtill.getResourceNames(result.name);
            return result;
        }

        public GameObject getRenderer(int level, GameObject parent)
        {
            return GraphicCache.getRenderer(this, level, parent);
        }

        public GameObject getTargetIcon(GameObject parent)
        {
            return GraphicCache.getTargetIcon(this, parent);
        }

        public Sprite getIcon(int level, DisplayObject parent)
        {
            return GraphicCache.getIcon(this, level, parent == null ? null : parent.gameObject);
        }

        public AudioClip getSound(string name, int level)
        {
            return GraphicCache.getSound(this, level, name);
        }

        public DisplayObject getEffect(string name, int level)
        {
            return GraphicCache.getEffect(this, level, name, null);
        }
    }

    /// <summary>
    /// A bundle and the resource names in it.
    /// </summary>
    public class Asset
    {
        public string name;
        public List<string> resourceNames;
    }
}
