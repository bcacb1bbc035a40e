/*
 * Wraps a Unity GameObject in a display-list style API with string-keyed pointer listeners, child
 * add and remove, local x and y, and disposal. Unity EventSystem callbacks for click, begin drag,
 * drag and end drag are turned into dispatchEvent calls with the POINT_* type strings, and a click
 * within 0.5 seconds of the previous one becomes a double click. Setting dragEnabled also sets
 * mouseEnabled, which adds or toggles a 2D collider, and registers an internal down handler. That
 * handler records the pointer's offset from the object, then swaps itself for move and up handlers
 * that make the object follow the pointer until release restores the idle set. dispose empties
 * every listener list, kills DOTween tweens on the component and its transform, and destroys the
 * GameObject.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Match3.Scripts.Utilities {
	public class DisplayObject : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IEndDragHandler, IDragHandler {
		/// <summary>
		/// Handlers receive the event type string, the object that dispatched it and Unity's
		/// pointer data.
		/// </summary>
		public delegate void pointerEvent(string type, DisplayObject target, PointerEventData data);

		public const string POINT_DOWN           = "PointDown";
		public const string POINT_UP             = "PointUp";
		public const string POINT_MOVE           = "PointMove";
		public const string POINT_CLICK          = "PointClick";
		public const string POINT_DOUBLE_CLICK   = "PointDoubleClick";

		/// <summary>
		/// Shared by every instance; each Awake overwrites it with Camera.main, and the drag
		/// handlers use it to convert screen positions to world positions.
		/// </summary>
		private static Camera _camera;

		public bool alert;

		private bool     _disposed;
		/// <summary>
		/// Time.time of the last single click; it is reset to 0 after a double click, so a third
		/// quick click counts as a single click again.
		/// </summary>
		private float    _lastClick;
		private bool     _mouseEnabled;
		private bool     _dragEnabled;
		private Dictionary<string, List<pointerEvent>> _handlerTypes = new Dictionary<string, List<pointerEvent>>();
		/// <summary>
		/// Offset from the object's position to the pointer at drag start; subtracting it during
		/// moves keeps the grab point under the pointer instead of snapping the object's origin to
		/// it.
		/// </summary>
		private Math3Bridge.Utilities.Point _pivot;
		private bool _visible;

		public DisplayObject() {
			_disposed = false;
		}
		public bool active {
			set {
				gameObject.SetActive(value);
			}
			get {
				return gameObject.activeSelf;
			}
		}
		/// <summary>
		/// The list for a type is created on first use, and a handler already in it is not added
		/// again, so it runs once per dispatch.
		/// </summary>
		public void addEventListener(string type, pointerEvent handler) {
			List<pointerEvent> list = null;
			if (_handlerTypes.ContainsKey(type)) {
				list = _handlerTypes[type];
			}
			if (list == null) {
				list = new List<pointerEvent>();
				_handlerTypes[type] = list;
			}
			if (!list.Contains(handler)) {
				list.Add(handler);
			}
		}
		public void removeEventListener(string type, pointerEvent handler) {
			List<pointerEvent> list = null;
			if (_handlerTypes.ContainsKey(type)) {
				list = _handlerTypes[type];
			}
			if (list != null) {
				list.Remove(handler);
			}
		}
		/// <summary>
		/// An unknown type returns silently; handlers run in the order they were added.
		/// </summary>
		public void dispatchEvent(string type, PointerEventData data) {
			if (!_handlerTypes.ContainsKey(type)) {
				return;
			}
			List<pointerEvent> list = _handlerTypes[type];
			if (list == null) {
				return;
			}
			// create array copy to avoid modify list
			list = list.GetRange(0, list.Count);
			foreach (pointerEvent func in list) {
				func(type, this, data);
			}
		}
		public virtual void Awake() {
			if (name == "GameObject") {
				name = "DisplayObject";
			}

			_camera = Camera.main;
		}
		/// <summary>
		/// Hides Component.transform; Unity's overloaded == makes this == null true once the
		/// component is destroyed, so access then throws instead of touching a dead object.
		/// </summary>
		public new Transform transform {
			get {
				if (this == null) {
					throw new Exception("Component has been destroyed.");
				}
				return gameObject.transform;
			}
		}
		/// <summary>
		/// Returns null when there is no parent or the component is destroyed.
		/// </summary>
		public GameObject parent {
			get {
				GameObject parent = null;
				try {
					if (this != null && gameObject != null && gameObject.transform != null && gameObject.transform.parent != null) {
						parent = transform.parent.gameObject;
					}
				} catch (Exception e) {
					throw e;
				}
				return parent;
			}
		}
		public bool mouseEnabled {
			set {
				_mouseEnabled = value;
				if (GetComponent<RectTransform>() != null) {
					updateCollider<Collider2D>();
				} else {
					updateCollider<Collider2D>();
				}

			}
			get {
				return _mouseEnabled;
			}
		}
		/// <summary>
		/// When enabling, a missing collider of the requested type is added as a 1×1 box (or 1×1×1
		/// for non-2D types), and an existing one is only enabled. When disabling, an existing
		/// collider is disabled and kept.
		/// </summary>
		private void updateCollider<ColliderType>() where ColliderType : Component {
			ColliderType collider = null;
			// The closure reads the captured collider variable, so it only acts after collider has
			// been assigned below.
			Action<bool> setEnabled = (bool enabled) => {
				if (collider is Collider2D) {
					(collider as Collider2D).enabled = enabled;
				} else if (collider is Collider) {
					(collider as Collider).enabled = enabled;
				}
			};
			if (_mouseEnabled) {
				collider = GetComponent<ColliderType>();
				if (collider == null) {
					if (typeof(ColliderType) == typeof(Collider2D)) {
						collider = gameObject.AddComponent<BoxCollider2D>() as ColliderType;
						(collider as BoxCollider2D).size = new Vector2(1, 1);
					} else {
						collider = gameObject.AddComponent<BoxCollider>() as ColliderType;
						(collider as BoxCollider).size = new Vector3(1, 1, 1);
					}
				} else {
					setEnabled(true);
				}
			} else {
				collider = gameObject.GetComponent<ColliderType>();
				if (collider != null) {
					setEnabled(false);
				}
			}
		}
		/// <summary>
		/// Because worldPositionStays is false, the child keeps its local position, rotation and
		/// scale and moves with this object.
		/// </summary>
		public void addChild(DisplayObject child) {
			try {
				child.transform.SetParent(transform, false);
			} catch (Exception e) {
				throw e;
			}
		}
		/// <summary>
		/// The child is disposed only if its parent is this GameObject; a child with no parent has
		/// a null parent, so the Equals call throws.
		/// </summary>
		public void removeChild(DisplayObject child) {
			if (this == null) {
				return;
			}
			if (child == null) {
				throw new Exception("Child has to be different from null.");
			}
			if (child.parent.Equals(gameObject)) {
				child.dispose();
			}
		}
		/// <summary>
		/// Example: clicks at 10.0 and 10.4 differ by 0.4, which fires a double click and resets
		/// _lastClick to 0; a click at 10.8 then fires a single click.
		/// </summary>
		public void OnPointerClick(PointerEventData data) {
			float sinceStartup = Time.time;
			if (sinceStartup - _lastClick <= 0.5f) {
				_lastClick = 0;
				dispatchEvent(POINT_DOUBLE_CLICK, data);
			} else {
				_lastClick = sinceStartup;
				dispatchEvent(POINT_CLICK, data);
			}
		}
		/// <summary>
		/// Down and up come from drag begin and end, not from press and release, so a tap that
		/// never passes the drag threshold fires neither.
		/// </summary>
		public void OnBeginDrag(PointerEventData data) {
			dispatchEvent(POINT_DOWN, data);
		}
		public void OnEndDrag(PointerEventData data) {
			dispatchEvent(POINT_UP, data);
		}
		public void OnDrag(PointerEventData data) {
			dispatchEvent(POINT_MOVE, data);
		}
		/// <summary>
		/// mouseEnabled follows this flag, so turning drag off also disables the collider.
		/// </summary>
		public bool dragEnabled {
			set {
				_dragEnabled = value;
				mouseEnabled = _dragEnabled;
				updateMouseHandlers();
			}
			get {
				return _dragEnabled;
			}
		}
		/// <summary>
		/// Example: pointer at world (3,2) and object at (1,1) give pivot (2,1); a later move to
		/// (5,4) places the object at (3,3). Removing itself keeps the pivot fixed for the rest of
		/// the drag.
		/// </summary>
		private void mouseDownHandler(string type, DisplayObject target, PointerEventData data) {
			Vector3 mousePosition = _camera.ScreenToWorldPoint(data.position);
			_pivot = new Math3Bridge.Utilities.Point(mousePosition.x, mousePosition.y).substract(this.transform.position);
			this.removeEventListener(POINT_DOWN, mouseDownHandler);
			this.addEventListener(POINT_MOVE, mouseMoveHandler);
			this.addEventListener(POINT_UP, mouseUpHandler);
		}
		/// <summary>
		/// Restores the idle state: only the down handler stays registered, and only while drag is
		/// enabled.
		/// </summary>
		private void updateMouseHandlers() {
			if (_dragEnabled) {
				this.addEventListener(POINT_DOWN, mouseDownHandler);
			} else {
				this.removeEventListener(POINT_DOWN, mouseDownHandler);
			}
			this.removeEventListener(POINT_MOVE, mouseMoveHandler);
			this.removeEventListener(POINT_UP, mouseUpHandler);
		}
		/// <summary>
		/// Sets the world position and keeps the current z.
		/// </summary>
		private void mouseMoveHandler(string type, DisplayObject target, PointerEventData data) {
			Vector3 mousePosition = _camera.ScreenToWorldPoint(data.position);
			transform.position = new Vector3(mousePosition.x - _pivot.x, mousePosition.y - _pivot.y, transform.position.z);
		}
		private void mouseUpHandler(string type, DisplayObject target, PointerEventData data) {
			updateMouseHandlers();
		}
		/// <summary>
		/// Returns null if the child has no DisplayObject; an index outside 0..numChildren-1 makes
		/// GetChild throw.
		/// </summary>
		public DisplayObject getChildAt(int index) {
			return transform.GetChild(index).gameObject.GetComponent<DisplayObject>();
		}
		public int numChildren {
			get {
				return transform.childCount;
			}
		}
		public float x {
			get {
				return transform.localPosition.x;
			}
			set {
				// The two-argument Vector3 sets z to 0, so writing x or y also resets local z to
				// 0.
				transform.localPosition = new Vector3(value, y);
			}
		}
		public float y {
			get {
				return transform.localPosition.y;
			}
			set {
				transform.localPosition = new Vector3(x, value);
			}
		}
		/// <summary>
		/// Changes only hideFlags, which affect the Editor hierarchy, not rendering or the active
		/// state; writing the current value returns early.
		/// </summary>
		public bool visible {
			get {            
				return _visible;
			}
			set {
				if (value == _visible) {
					return;
				}
				_visible = value;
				if (_visible) {
					hideFlags = HideFlags.HideInHierarchy;
				} else {
					hideFlags = HideFlags.None;
				}
			}
		}
		public void removeAllChildren() {
			// Each child is read at its own index, because Destroy is deferred and the children stay
			// in the list until the frame ends; the loop runs once per child counted at the start.
			for (int i = numChildren - 1; i >= 0; i--) {
				// Every child must carry a DisplayObject, otherwise getChildAt returns null and
				// this call throws.
				getChildAt(i).dispose();
			}
		}
		public bool disposed {
			get {
				return _disposed;
			}
		}
		/// <summary>
		/// The flag is set even when the object is already destroyed. Lists are emptied but their
		/// keys stay. Destroy is deferred to the end of the frame, so the tweens are killed first.
		/// </summary>
		public virtual void dispose() {
			_disposed = true;
			if (this == null) {
				return;
			}
			foreach (List<pointerEvent> list in _handlerTypes.Values) {
				while (list.Count > 0) {
					list.RemoveAt(0);
				}
			}
			this.DOKill();
			transform.DOKill();
			Destroy(gameObject);
		}
	}
}
