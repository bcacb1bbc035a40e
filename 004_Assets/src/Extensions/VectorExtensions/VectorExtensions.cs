/*
 * Builds a Vector3 from a Vector2's x and y plus a given z.
 */
using UnityEngine;

namespace Extensions.VectorExtensions
{
	public static class VectorExtensions
	{
		public static Vector3 fromVector2(Vector2 v2, float z)
		{
			return new Vector3(v2.x, v2.y , z);
		}
	}
}
