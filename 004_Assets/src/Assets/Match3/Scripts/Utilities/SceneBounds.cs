/*
 * Describes the scene area through five marker GameObjects assigned in the Inspector and converts
 * between world positions and fractions of that area, with bottomLeft as the origin. Awake
 * measures how much of the screen's top lies outside Screen.safeArea, both in pixels and as a
 * fraction of screen height. The safe variants shrink the height by that fraction, so a relative y
 * of 1 lands at the lower edge of that top band.
 */
using Math3Bridge.Utilities;
using UnityEngine;

namespace Assets.Match3.Scripts.Utilities {
	public class SceneBounds : MonoBehaviour {
		[SerializeField]
		private GameObject _centerObject;
		[SerializeField]
		private GameObject _topLeftObject;
		[SerializeField]
		private GameObject _topRightObject;
		[SerializeField]
		private GameObject _bottomLeftObject;
		[SerializeField]
		private GameObject _bottomRightObject;

		private float _yOffset;
		private float _yRelativeOffset;

		public Vector3 center {
			get {
				return _centerObject.transform.position;
			}
		}

		public Vector3 topLeft {
			get {
				return _topLeftObject.transform.position;
			}
		}

		public Vector3 topRight {
			get {
				return _topRightObject.transform.position;
			}
		}

		public Vector3 bottomLeft {
			get {
				return _bottomLeftObject.transform.position;
			}
		}

		public Vector3 bottomRight {
			get {
				return _bottomRightObject.transform.position;
			}
		}

		/// <summary>
		/// Derived only from topRight and bottomLeft.
		/// </summary>
		public Vector3 size {
			get {
				return new Vector3(topRight.x - bottomLeft.x, topRight.y - bottomLeft.y, topRight.z - bottomLeft.z);
			}
		}

		public Vector3 safeSize {
			get {
				return new Vector3(
					topRight.x - bottomLeft.x, 
					(topRight.y - bottomLeft.y) * (1f-_yRelativeOffset), 
					topRight.z - bottomLeft.z
				);
			}
		}

		public Rect bounds {
			get {
				return new Rect(bottomLeft.x, bottomLeft.y, topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
			}
		}

		/// <summary>
		/// x and y are fractions of the area, and null leaves that coordinate as it is. test
		/// computes the position without moving the object, and z is never changed. Example:
		/// bottomLeft (-5,-10) and size (10,20) with y 0.5 give world y 0; with safe and a 0.05
		/// offset the height is 19 and y is -0.5.
		/// </summary>
		public Vector3 setRelativePos(GameObject gameObject, float? x = null, float? y = null, bool test = false, bool safe = false) {
			Vector3 position = gameObject.transform.position;
			Vector3 S = size;
			if (safe) {
				S.y *= 1f - _yRelativeOffset;
			}
			if(x != null) {
				position.x = (float)x * S.x + bottomLeft.x;
			}
			if(y != null) {
				position.y = (float)y * S.y + bottomLeft.y;
			}
			if (!test) {
				gameObject.transform.position = position;
			}
			return position;
		}
		public Point getRelativePos(Vector3 position, bool safe = false) {
			return getRelativePos(new Vector2(position.x, position.y), safe);
		}
		/// <summary>
		/// Inverse of setRelativePos: world y 0 in the example above maps back to 0.5. Markers that
		/// share an x or y make the matching size zero and the division infinite or NaN.
		/// </summary>
		public Point getRelativePos(Vector2 position, bool safe = false) {
			Vector3 S = size;
			if (safe) {
				S.y *= 1f - _yRelativeOffset;
			}

			return new Point(0, 0) {
				x = (position.x - bottomLeft.x) / S.x,
				y = (position.y - bottomLeft.y) / S.y
			};
		}

		/// <summary>
		/// The top inset expressed in world units; yOffsetUI gives it in screen pixels.
		/// </summary>
		public float yOffset {
			get {
				return (topRight.y - bottomLeft.y) * _yRelativeOffset;
			}
		}

		public float yOffsetUI {
			get {
				return _yOffset;
			}
		}

		public void Awake() {
			Rect safeArea = Screen.safeArea;
			Rect fullScreen = new Rect(0, 0, Screen.width, Screen.height);
			// safeArea.y is measured from the bottom, so this is the band above the safe area.
			// Example: a height of 2436 with safe y 102 and safe height 2202 gives 132 pixels,
			// about 0.054 of the screen.
			_yOffset = fullScreen.height - safeArea.height - safeArea.y;
			_yRelativeOffset = _yOffset/fullScreen.height;
			Debug.Log("safeArea:" + safeArea);
			Debug.Log("ScreenSize:" + fullScreen);
			Debug.Log("Y_Offset: " + _yOffset);
			Debug.Log("Y_Relative_Offset: " + _yRelativeOffset);
		}

	}
}
