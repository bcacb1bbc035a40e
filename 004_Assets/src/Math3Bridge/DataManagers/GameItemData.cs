/*
 * Base data for a game item: an id and a level, with the item's static definition looked up lazily
 * by id from StaticSingleton and cached. Icons, the transparent flag and group matching all go
 * through that definition.
 */
using UnityEngine;
using Assets.Match3.Scripts.StaticData;
using Assets.Match3.Scripts.Utilities;
using Assets.Match3.Scripts.Constants;
using System;

namespace Math3Bridge.DataManagers
{
	public class GameItemData
	{
		public int id = -1;
		public int level = 1;

		private StaticObject _staticObject;

		public GameItemData ()
		{

		}

		/// <summary>
		/// Copies id and level only; the static object is looked up again on first use.
		/// </summary>
		public GameItemData (GameItemData data)
		{
			id = data.id;
			level = data.level;
		}

		public StaticObject staticObject
		{
			get
			{
				// Cached after the first lookup, so changing id later does not change the returned
				// object.
				if (_staticObject == null)
				{
					_staticObject = StaticSingleton.instance.getObject (id);
				}
				return _staticObject;
			}
		}

		public Sprite getIcon(DisplayObject parent)
		{
			return staticObject.getIcon (level, parent);
		}

		public GameObject getTargetIcon (GameObject parent)
		{
			return staticObject.getTargetIcon (parent);
		}

        public bool transparent
		{
			get
			{
				return staticObject.isSubtype(30);
			}
		}

		/// <summary>
		/// Rejection is checked first: a nonzero group g in the other item blocks the match if this
		/// item lists -g, e.g. this {2,-5} and other {5} give false. Otherwise, unless strong,
		/// group 0 on either side matches anything. After that, any shared group matches, with
		/// strong ignoring 0. A null group list on either side gives false.
		/// </summary>
		public bool matchItemGroup(GameItemData item, bool strong = false)
		{
            if (item.staticObject.groups == null || staticObject.groups == null)
            {
				return false;
			}
			foreach (int value in item.staticObject.groups)
			{
				if (value == 0)
				{
					continue;
				}
				if (staticObject.groups.Contains (-value)) //rejecting groups
				{
					return false;
				}
			}
			if ((!strong && staticObject.groups.Contains(0)) || (!strong && item.staticObject.groups.Contains(0)))
			{
				return true;
			}
			foreach (int value in item.staticObject.groups)
			{
				if (strong && value == 0)
				{
					continue;
				}
				if (staticObject.groups.Contains (value))
				{
					return true;
				}
			}
			return false;
		}
	}
}
