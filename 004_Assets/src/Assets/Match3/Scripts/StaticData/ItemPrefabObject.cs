/*
 * A DisplayObject that also holds a sprite and a shader as serialized public fields.
 */
using Assets.Match3.Scripts.Utilities;
using UnityEngine;

namespace Assets.Match3.Scripts.StaticData {
	public class ItemPrefabObject : DisplayObject {
		public Sprite sprite;
		public Shader shader;
	}
}
