/*
 * Holds the settings for one move-and-scale animation of a DisplayObject and plays it when execute
 * is called. execute can first wait timeOffset seconds by running itself again from a timer. It
 * then builds the target position and scale from the object's current transform, keeping any axis
 * whose value is null, and either snaps there when time is zero or starts DOTween position and
 * scale tweens. Two separate signals come out: a timer of length time runs the complete handlers
 * and disposes any effect object, and a timer of length delay calls the delay listener.
 * runAnimation pushes an AParameter into every Animator in the object's hierarchy.
 */
using System;
using Assets.Match3.Scripts.Constants;
using DG.Tweening;
using Math3Bridge.Utilities;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Assets.Match3.Scripts.Utilities
{
	class HoldTween
	{

		public DisplayObject displayObject;
		/// <summary>
		/// A null coordinate or scale keeps the object's current value on that axis; y is negated
		/// before use.
		/// </summary>
		public double? x;
		public double? y;
		public double? z;
		public double? scaleX;
		public double? scaleY;
		/// <summary>
		/// Tween length in seconds; zero snaps to the target at once and fires completion
		/// synchronously.
		/// </summary>
		public double time;
		/// <summary>
		/// Seconds until delayCompleteListener runs, counted separately from time.
		/// </summary>
		public double delay;
		/// <summary>
		/// UnityEngine.Events.UnityEvent;
		/// </summary>
		public UnityEvent completeHandler;
		/// <summary>
		/// UnityEngine.Events.UnityEvent;
		/// </summary>
		public UnityEvent startHandler;
		/// <summary>
		/// DG.Tweening.EaseFunction||DG.Tweening.Ease;
		/// </summary>
		public object ease;
		public Point bezier;
		public AParameter parameter;
		public bool queue;
		public bool global;
		public EffectType effect;
		public float timeOffset;
		/// <summary>
		/// UnityEngine.Events.UnityEvent<float>;
		/// </summary>
		public UnityEvent<float> progressHandler;
		public bool doKill;

		/// <summary>
		/// Stores every argument as given, with no checks.
		/// </summary>
		public HoldTween (DisplayObject displayObject, double? x, double? y, double? z, double? scaleX, double? scaleY, double time, double delay, UnityEvent startHandler = null, UnityEvent completeHandler = null, object ease = null, Point bezier = null, AParameter parameter = null, bool queue = false, bool global = false, EffectType effect = null, float timeOffset = 0, UnityEvent<float> progressHandler = null, bool doKill = true)
		{
			this.displayObject = displayObject;
			this.x = x;
			this.y = y;
			this.scaleX = scaleX;
			this.scaleY = scaleY;
			this.time = time;
			this.delay = delay;
			this.completeHandler = completeHandler;
			this.startHandler = startHandler;
			this.ease = ease;
			this.bezier = bezier;
			this.parameter = parameter;
			this.queue = queue;
			this.global = global;
			this.z = z;
			this.effect = effect;
			this.timeOffset = timeOffset;
			this.progressHandler = progressHandler;
			this.doKill = doKill;
		}

		/// <summary>
		/// timeCompleteListener fires when the move ends, or at once for a zero time or a null
		/// displayObject; delayCompleteListener fires after delay. Neither waits for the other.
		/// </summary>
		public void execute (Action<HoldTween> timeCompleteListener, Action<HoldTween> delayCompleteListener)
		{
			// Captured by timerHandler and assigned further down, so the handler sees the effect
			// object even though it is created after the closure.
			DisplayObject effectObject = null;

			Timers.OnTimerHandler offsetTimerHandler = delegate(object sender) {
				// Cleared before re-entering, or the second call would schedule the offset timer
				// again and never play.
				timeOffset = 0;
				execute(timeCompleteListener, delayCompleteListener);
			};

			if (timeOffset > 0) {
				Timers.addTimer(new SimpleTimer(timeOffset, offsetTimerHandler, null, null), "executeHoldTween1");
				return;
			}

			Timers.OnTimerHandler timerHandler = delegate(object sender) {
				Timers.resetTime("timerHandler", 0f);

				// An effect object is made active if it was hidden, then disposed when the move
				// finishes.
				if (effectObject != null) {
					if (!effectObject.gameObject.activeSelf) {
						effectObject.gameObject.SetActive(true);
					}
					effectObject.dispose();
				}

				if (completeHandler != null) {
					completeHandler.Invoke();
				}
				if (timeCompleteListener != null) {
					timeCompleteListener(sender as HoldTween);
				}

				Timers.getTime("timerHandler", 5.0f, string.Empty, 0f);
			};

			Timers.OnTimerHandler delayTimerHandler = delegate(object sender) {
				float newDelay = UnityEngine.Random.Range(1f, 2f);
				Timers.resetTime("delayHandler", newDelay);
				if (delayCompleteListener != null)
				{
					delayCompleteListener(sender as HoldTween);
				}

				Timers.getTime("delayHandler", 5.0f, null, newDelay);
			};
			Timers.OnTimerProgressHandler progressTimeHandler = delegate(float progress, object sender) {
				if (progressHandler != null) {
					progressHandler.Invoke(progress);
				}
			};

			// The alert flag pauses the Unity editor before this tween plays.
			if (displayObject != null && displayObject.alert) {
				Debug.Break();
			}
			// With no object to animate, both handlers run immediately, so callers still get both
			// signals.
			if (displayObject == null) {
				timerHandler(this);
				delayTimerHandler(this);
				return;
			}

			displayObject.gameObject.SetActive(true);

			if (startHandler != null) {
				startHandler.Invoke();
			}

			Vector3 targetPosition;
			// global picks world or local space; starting from the current values is what lets
			// null axes stay put.
			if (global) {
				targetPosition = new Vector3(displayObject.transform.position.x, displayObject.transform.position.y, displayObject.transform.position.z);
			} else {
				targetPosition = new Vector3(displayObject.transform.localPosition.x, displayObject.transform.localPosition.y, displayObject.transform.localPosition.z);
			}
			// Scale is always local, whichever space the position uses.
			Vector3 targetScale = new Vector3(displayObject.transform.localScale.x, displayObject.transform.localScale.y, displayObject.transform.localScale.z);
			if (x != null) {
				targetPosition.x = (float)x.Value;
			}
			if (y != null) {
				// Example: y = 3 gives a target y of -3.
				targetPosition.y = -(float)y.Value;
			}
			if (z != null) {
				targetPosition.z = (float)z.Value;
			}
			if (scaleX != null) {
				targetScale.x = (float)scaleX.Value;
			}
			if (scaleY != null) {
				targetScale.y = (float)scaleY.Value;
			}

			if (parameter != null) {
				runAnimation(displayObject, parameter);
			}

			if (effect != null) {
				effectObject = effect.addEffect(displayObject);
				effect.playSound();
			}

			// The snap path sets the transform directly and calls timerHandler at once, so no
			// progress is reported.
			if (time == 0) {
				if (global) {
					displayObject.transform.position = targetPosition;
				} else {
					displayObject.transform.localPosition = targetPosition;
				}
				displayObject.transform.localScale = targetScale;

				timerHandler(this);
			} else {
				
				// Stops tweens already running on this transform so they do not fight the new
				// ones.
				if (doKill){
					displayObject.transform.DOKill();
				}

				Tweener tweener;
				if (global) {
					if (bezier != null) {
						// The bezier point becomes a middle waypoint of a CatmullRom path. In
						// global mode the path is in world space, built from position.
						Vector3[] bezierPath = new Vector3[] {
							displayObject.transform.position,
							new Vector3(bezier.x, bezier.y, targetPosition.z),
							targetPosition
						};
						tweener = displayObject.transform.DOPath(bezierPath, (float)time, PathType.CatmullRom, PathMode.Ignore, 2);
					} else {	
						tweener = displayObject.transform.DOMove(targetPosition, (float)time, false);
					}
				} else {
					// Local-space version of the path above, starting from localPosition.
					if (bezier != null) {
						Vector3[] bezierPath = new Vector3[] {
							displayObject.transform.localPosition,
							new Vector3(bezier.x, bezier.y, targetPosition.z),
							targetPosition
						};
						tweener = displayObject.transform.DOLocalPath(bezierPath, (float)time, PathType.CatmullRom, PathMode.Ignore, 2);
					} else {
						tweener = displayObject.transform.DOLocalMove(targetPosition, (float)time, false);
					}
				}
				// ease is either an EaseFunction or an Ease value, and both the position and scale
				// tweens get the same ease.
				var easeFunction = ease as EaseFunction;
				var isEaseFunction = ease is EaseFunction;
				if (isEaseFunction)
					tweener.SetEase(easeFunction);
				else
					tweener.SetEase((Ease)ease);

				// The position tween keeps running, and this scale tween runs beside it for the
				// same time.
				tweener = displayObject.transform.DOScale(targetScale, (float)time);
				if (isEaseFunction)
					tweener.SetEase(easeFunction);
				else
					tweener.SetEase((Ease)ease);

				// Completion and progress come from this timer of the same length, not from the
				// tween callbacks.
				Timers.addTimer(new SimpleTimer((float)time, timerHandler, null, progressTimeHandler), "executeHoldTween2");
			}

			// This runs after the time branch, so for a zero time the complete listener fires
			// before the delay listener.
			if (delay > 0)
			{
				Timers.addTimer(new SimpleTimer((float)delay, delayTimerHandler, null, null), this);
			} else {
				delayTimerHandler(this);
			}
		}

		/// <summary>
		/// Depth first: children are handled before the object's own Animator.
		/// </summary>
		void runAnimation (DisplayObject displayObject, AParameter parameter)
		{
			// An object inactive in the hierarchy is skipped together with all its children.
			if (!displayObject.gameObject.activeInHierarchy)
				return;

			for (var i = 0; i < displayObject.numChildren; i++) {
				var child = displayObject.transform.GetChild(i).gameObject.GetComponent<DisplayObject>();
				if (child != null) {
					runAnimation(child, parameter);
				}
			}
			
			Animator anim =  displayObject.GetComponent<Animator>();
			if (anim != null)
			{
				parameter.exec(anim);
			}
		}
	}

	/// <summary>
	/// Sets a typed Animator parameter instead of a trigger.
	/// </summary>
	class AParameter<T> : AParameter
	{
		public T value;

		public AParameter (string name, T value) : base (name)
		{
			this.value = value;
		}

		/// <summary>
		/// The setter is chosen by T; for example AParameter&lt;bool&gt;("x", true) calls SetBool.
		/// Any T other than int, bool or float sets nothing.
		/// </summary>
		public override void exec (Animator animation)
		{	
			if (typeof(T) == typeof(int)) {
				animation.SetInteger(name, (int)(object)value);
			} else if (typeof(T) == typeof(bool)) {
				animation.SetBool(name, (bool)(object)value);
			} else if (typeof(T) == typeof(float)) {
				animation.SetFloat(name, (float)(object)value);
			}
		}

	};

	class AParameter
	{
		public string name;

		public AParameter (string name)
		{
			this.name = name;
		}

		/// <summary>
		/// The untyped base fires the named trigger.
		/// </summary>
		public virtual void exec (Animator animation)
		{	
			animation.SetTrigger(name);
		}

	};

    /// <summary>
    /// A non-generic subtype of UnityEvent&lt;float&gt;, usable as a progressHandler.
    /// </summary>
    class ProgressEvent : UnityEvent<float> { }

}
