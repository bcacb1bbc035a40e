/*
 * Scene component that fills a static type-to-sprite map on Awake and empties it on destroy, so
 * static callers can look up small resource icons.
 */
using UnityEngine;
using System.Collections.Generic;
using JaltaBex.Shared.StaticData;

namespace JaltaBex.Client
{
	public class IconCatalogue : MonoBehaviour {
		public Sprite coinIconSmall;
		public Sprite crystalIconSmall;
        public Sprite cpIconSmall;

		private static Dictionary<string, Sprite> _smallIcons = new Dictionary<string, Sprite>();

		void Awake()
		{
			// Cleared first because Dictionary.Add throws on a key left over from an earlier
			// instance.
			clear ();
			init ();
		}

		void init()
		{
			_smallIcons.Add (Shared.StaticData.Types.StaticObjects.Gold.ToString(), coinIconSmall); 
            _smallIcons.Add(Shared.StaticData.Types.StaticObjects.Cp.ToString(), cpIconSmall); 
		}

		void clear()
		{
			_smallIcons.Clear ();
		}

		public static Sprite getIconByResourceType(string type)
		{
			// An unregistered type throws KeyNotFoundException.
			return _smallIcons [type];
		}

		void OnDestroy(){
			clear ();
		}
	}
}
