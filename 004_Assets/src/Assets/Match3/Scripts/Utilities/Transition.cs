/*
 * Queues and runs tweened animations on display objects. Each public helper picks a duration,
 * delay, target, animator parameter, ease and effect, then calls transit. transit either runs a
 * HoldTween at once or holds it in the static _tweens queue. Held tweens made without queue join
 * the newest group and play together, while queue:true opens a new group. execute pops the first
 * group and runs it. It starts the next group only after every tween in that group with a positive
 * delay has reported back; a group with none chains straight on. The queue and running count are
 * static and shared by every caller until execute drains them.
 */
using System.Collections.Generic;

using UnityEngine.Events;
using UnityEngine;
using System;

using Math3Bridge.Utilities;

using DG.Tweening;

using Assets.Match3.Scripts.Managers;
using Assets.Match3.Scripts.Constants;

namespace Assets.Match3.Scripts.Utilities
{
	internal class Transition
	{
		static bool _inited = false;

		/// <summary>
		/// A positive delay counts in execute, so move and waterTeleport tweens hold back the next
		/// queued group until they report.
		/// </summary>
		const double MOVE_TIME = 0.2;
		const double MOVE_DELAY = 0.13;

		/// <summary>
		/// These speeds divide a distance to give a duration. For example, a distance of 4 gives 4
		/// / 8 = 0.5 for moveToTarget and 4 / 4 = 1 plus extras for moveToField.
		/// </summary>
		const double MOVE_TO_TARGET_SPEED = 8;
		const double MOVE_TO_FIELD_SPEED = 4;
		const double MOVE_TO_FIELD_DELAY = 0.5;

		const double MOVE_GLOBAL_TIME = 1.5;
		const double MOVE_GLOBAL_DELAY = 0.0;

		/// <summary>
		/// The delay is zero, so crack, explodeByBomb and targetReceive never hold back the next
		/// group in execute.
		/// </summary>
		const double EXPLODE_TIME = 1.0;
		const double EXPLODE_DELAY = 0.0;

		/// <summary>
		/// appear and emerge pass 0 as the delay, not APPEAR_DELAY, so only appearLong and drown
		/// wait on a group.
		/// </summary>
		const double APPEAR_TIME = 0.5;
		const double APPEAR_DELAY = 0.3;

		/// <summary>
		/// useShovel is queued in its own group, and its positive delay keeps the following group
		/// waiting.
		/// </summary>
		const double SHOVEL_TIME = 2.5;
		const double SHOVEL_DELAY = 0.8;

		const double ANIMATION_TIME = 1.0;
		const double ANIMATION_DELAY = 0.0;

		const double MIX_TIME = 1.2;
		const double MIX_DELAY = 0.0;

		const double COLLECT_LINE_TIME = 0.4;
		const double COLLECT_LINE_DELAY = 0.0;

		const double HINT_TIME = 1.0;
		const double HINT_DELAY = 0.0;

		/// <summary>
		/// join has the largest delay here, so a group holding a join tween waits longest before
		/// the next group starts.
		/// </summary>
		const double JOIN_TIME = 3.0;
		const double JOIN_DELAY = 2.0;

		const double POPUP_TIME = 2.5;
		const double POPUP_DELAY = 0.0;

		/// <summary>
		/// A FIFO of groups. Each inner list plays in parallel, and execute always takes index 0
		/// and appends new groups at the end.
		/// </summary>
		static List<List<HoldTween>> _tweens = new List<List<HoldTween>>();
		/// <summary>
		/// Counts groups that have started but still wait on delayed tweens. execute raises it by
		/// one per such group, and delayComplete lowers it.
		/// </summary>
		static int _running = 0;

		/// <summary>
		/// Builds a bare DisplayObject and queues two groups on it. The first only waits `time`,
		/// and the second destroys the object when it completes, so later queued groups start after
		/// roughly `time`.
		/// </summary>
		public static void delay(float time)
		{
			UnityEvent all = new UnityEvent();

			DisplayObject display = new GameObject().AddComponent<DisplayObject>();

			all.AddListener(delegate ()
			{
				if (display.gameObject != null)
					GameObject.Destroy(display.gameObject);
			});

			// queue is true, so this opens a new group. Its delay equals time, so it gates the
			// next group.
			Transition.transit(true, display, null, null, null, null, null, null, null, time, time, null, null, true, false, null);
			// Also queued, so it opens a second group after the wait. Its completion handler
			// removes the helper GameObject.
			Transition.transit(true, display, null, all, null, null, null, null, null, 0.01, 0.01, null, null, true, false, null);
		}

		public static void setSecondState(DisplayObject displayObject, bool state, bool queue = false)
		{
			Transition.transit(true, displayObject, null, null, null, null, null, null, null, 0, 0, null, new AParameter<bool>("SecondDefault", state), queue, false);
		}

		/// <summary>
		/// Grows a line's width and scrolls its texture while an effect tweens alongside it. Both
		/// tweens join the current group. number and amount stagger a set of lines, and posX/posY
		/// set the point the line's second vertex is reset to.
		/// </summary>
		public static void stratchLine(LineRenderer line, DisplayObject effect, double posX, double posY, UnityEvent startHandler = null, UnityEvent explodeHandler = null, UnityEvent completeHandler = null, int number = 0, int amount = 0, float distance = 0f)
		{
			DisplayObject lineObject = line.gameObject.GetComponent<DisplayObject>();
			ParticleSystem particles = effect.GetComponent<ParticleSystem>();
			effect.gameObject.SetActive(false);
			line.widthMultiplier = 0.0f;

			// Later lines finish sooner. For example, with amount 5 and number 2, the effect delay
			// is 3 * 0.1 + 1 = 1.3 and the time offset is 0.2.
			float delay = (float)(amount - number) * 0.1F + 1F;
			float time = (float)number * 0.1F;

			ProgressEvent updateLineProgress = new ProgressEvent();
			// Keeps the existing z of vertex 1 and replaces only x and y.
			Vector3 startPos = line.GetPosition(1);
			startPos.x = ((float)posX);
			startPos.y = ((float)posY);


			// Driven by the line tween's progress. At progress 0.5 with distance 20, the width
			// multiplier is 1.5 and the texture offset is -1.
			UnityAction<float> updateLine = delegate (float progress)
			{
				if (line.gameObject == null)
					return;

				line.widthMultiplier = progress * 3f;
				float offset = -(distance * 0.1f) * progress;
				line.material.mainTextureOffset = new Vector2(offset, 0f);
			};

			UnityAction destroyLine = delegate ()
			{
				lineObject.dispose();
			};

			UnityAction resetLine = delegate ()
			{
				line.SetPosition(1, new Vector3(startPos.x, startPos.y, startPos.z));
			};

			// Runs when the effect tween completes. It stops the particles and fires
			// explodeHandler, then waits a further 2 seconds on a named timer before disposing the
			// effect and firing completeHandler.
			UnityAction complete = delegate ()
			{
				if (particles.gameObject != null)
					particles.Stop();

				if (explodeHandler != null)
					explodeHandler.Invoke();

				Timers.addTimer(new SimpleTimer(2.0F, delegate (object sender)
				{
					effect.dispose();

					if (completeHandler != null)
						completeHandler.Invoke();

				}, null, null), "stratchLine");
			};


			UnityEvent endDestroyHandler = new UnityEvent();
			endDestroyHandler.AddListener(destroyLine);

			updateLineProgress.AddListener(updateLine);

			UnityEvent endHandler = new UnityEvent();
			endHandler.AddListener(resetLine);

			UnityEvent particleComplete = new UnityEvent();
			particleComplete.AddListener(complete);

			// endHandler goes in the start slot, so the vertex is reset when the line tween
			// starts. endDestroyHandler goes in the complete slot and disposes the line at the
			// end.
			Transition.transit(true, lineObject, endHandler, endDestroyHandler, null, null, null, null, null, 1.0, 1.0, null, null, false, false, null, Ease.OutQuad, time, updateLineProgress);
			// Uses the staggered delay computed above, and number * 0.1 becomes the time offset
			// for both tweens.
			Transition.transit(true, effect, null, particleComplete, null, null, null, null, null, delay, delay, null, null, false, false, null, Ease.OutQuad, time);
		}

		public static void shine(DisplayObject displayObject, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null, bool queue = false)
		{
		}

		/// <summary>
		/// The delay argument is passed as the time offset, while the tween's own delay stays
		/// ANIMATION_DELAY (0). This tween therefore never gates its group.
		/// </summary>
		public static void flash(DisplayObject displayObject, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null, bool queue = false, float delay = 0f)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, ANIMATION_TIME, ANIMATION_DELAY, null, new AParameter("Flash"), queue, false, effect, Ease.OutQuad, delay);
		}

		public static void popup(EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			// Always tweens the stage's popups object in global mode. It joins the current group
			// without holding it.
			Transition.transit(true, Catalogue.stage.popups, startHandler, completeHandler, null, null, null, null, null, POPUP_TIME, POPUP_DELAY, null, null, false, true, effect);
		}

		/// <summary>
		/// Runs immediately rather than being queued. It shakes the source item and flashes every
		/// other matched cell that has an icon.
		/// </summary>
		public static void hint(CheckMatchResult match)
		{
			if (match.from.childItem == null)
				return;

			// When match.matches exists, this is that same list, so match.to is appended to it.
			List<Cell> cells = match.matches != null ? match.matches : new List<Cell>();
			if (match.to != null)
				cells.Add(match.to);

			// Both effects are initialised from the source item's data, so the flashed cells use
			// the source item's effect data too.
			Transition.transit(false, match.from.childItem.icon.instance, null, null, null, null, null, null, null, HINT_TIME, HINT_DELAY, null, new AParameter("Shake"), false, false, EffectType.SHAKE.init(match.from.childItem.data, null));

			foreach (Cell cell in cells)
			{
				if (match.from != cell && cell.childItem != null && cell.childItem.icon != null)
					Transition.transit(false, cell.childItem.icon.instance, null, null, null, null, null, null, null, HINT_TIME, HINT_DELAY, null, new AParameter("Flash"), false, false, EffectType.FLASH.init(match.from.childItem.data, null));
			}
		}

		public static void join(DisplayObject displayObject, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null, bool queue = false)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, JOIN_TIME, JOIN_DELAY, null, new AParameter("Remove"), queue, false, effect);
		}

		public static void crack(DisplayObject displayObject, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, EXPLODE_TIME, EXPLODE_DELAY, null, new AParameter<bool>("Crack", true), false, false, effect);
		}

		public static void targetReceive(DisplayObject displayObject, EffectType effect = null, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(false, displayObject, startHandler, completeHandler, null, null, null, null, null, EXPLODE_TIME, EXPLODE_DELAY, null, new AParameter("TargetReceive"), false, false, effect);
		}

		public static void explodeByBomb(DisplayObject displayObject, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, EXPLODE_TIME, EXPLODE_DELAY, null, new AParameter<bool>("BombDestroy", true), false, false, effect);
		}

		/// <summary>
		/// posX and posY pass through unchanged, unlike the global helpers that negate y.
		/// </summary>
		public static void collectLine(DisplayObject displayObject, EffectType effect, double? posX, double? posY, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, posX, posY, null, null, null, COLLECT_LINE_TIME, COLLECT_LINE_DELAY, null, new AParameter<bool>("CollectLine", true), false, false, effect);
		}

		public static void explodeByDestroyer(DisplayObject displayObject, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null, bool queue = false)
		{
			// The 0.04 delay is positive, so each such tween holds its group until it reports.
			// destroyAll queues the identical tween.
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, 1.0, 0.04f, null, new AParameter<bool>("SunDestroy", true), queue, false, effect);
		}

		public static void destroyAll(DisplayObject displayObject, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null, bool queue = false)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, 1.0, 0.04f, null, new AParameter<bool>("SunDestroy", true), queue, false, effect);
		}

		public static void scaleToTarget(DisplayObject displayObject, double scaleX, double scaleY, double posY, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			// Only y is moved, and it is negated, as in the other global-mode helpers. Scale is
			// tweened together with it over 0.5.
			Transition.transit(true, displayObject, startHandler, completeHandler, null, -posY, null, scaleX, scaleY, 0.5, 0.0, null, null, false, true, null, Ease.OutQuad);
		}

		/// <summary>
		/// Flies to a world target along a curve, but holds still for the first second of the tween
		/// through the custom ease.
		/// </summary>
		public static void moveToTargetCollectable(DisplayObject displayObject, double posX, double posY, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Vector3 posA = displayObject.transform.position;
			Vector3 posB = new Vector3((float)posX, (float)posY, 0f);

			float distance = Vector2.Distance(posA, posB);

			// The control point starts at the midpoint. x is pulled 80% toward 0 and y 30% toward
			// 6.5, then each gets up to ±1.1 of random offset. For example, a midpoint of (1, 1)
			// gives about (0.2, 2.65) before the jitter.
			Vector3 bezier = (posA + posB) / 2f;
			Vector3 dir = new Vector3(0, 6.5f, 0);
			bezier.x = Mathf.Lerp(bezier.x, dir.x, 0.8f) + UnityEngine.Random.Range(-1.1f, 1.1f);
			bezier.y = Mathf.Lerp(bezier.y, dir.y, 0.3f) + UnityEngine.Random.Range(-1.1f, 1.1f);

			Point b = new Point(bezier.x, bezier.y);

			float delay = 1f;

			// Uses the DOTween custom-ease signature of elapsed time and duration. It returns 0
			// until `delay` has passed, then a cubic curve over the rest. With duration 1.8 at
			// time 1.4, the eased value is (0.4 / 0.8)³ = 0.125.
			EaseFunction ease = delegate (float time, float duration, float arg3, float arg4)
			{
				if (time < delay)
					return 0;

				time = (time - delay) / (duration - delay);

				float to = 1;
				float from = 0;

				float s = to - from;
				return s * time * time * time + from;
			};

			// The held second is added on top of the flight time, so the travel part still lasts
			// distance / 8.
			Transition.transit(true, displayObject, startHandler, completeHandler, posX, -posY, null, 0.75, 0.75, distance / MOVE_TO_TARGET_SPEED + delay, 0.0, b, new AParameter<bool>("MoveToTarget", true), false, true, effect, ease);
		}

		public static void moveToTarget(DisplayObject displayObject, double posX, double posY, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Vector3 posA = displayObject.transform.position;
			Vector3 posB = new Vector3((float)posX, (float)posY, 0f);

			float distance = Vector2.Distance(posA, posB);

			Vector3 bezier = (posA + posB) / 2f;
			Vector3 dir = new Vector3(0, 6.5f, 0);
			// The same curve as the collectable version, but x is pulled only 35% toward 0, and
			// there is no hold before moving.
			bezier.x = Mathf.Lerp(bezier.x, dir.x, 0.35f) + UnityEngine.Random.Range(-1.1f, 1.1f);
			bezier.y = Mathf.Lerp(bezier.y, dir.y, 0.3f) + UnityEngine.Random.Range(-1.1f, 1.1f);

			Point b = new Point(bezier.x, bezier.y);

			Transition.transit(true, displayObject, startHandler, completeHandler, posX, -posY, null, 0.75, 0.75, distance / MOVE_TO_TARGET_SPEED, 0.0, b, new AParameter<bool>("MoveToTarget", true), false, true, effect, Ease.InCubic);
		}

		public static void mix(DisplayObject displayObject, EffectType effect, Point position, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, position.x, -position.y, null, null, null, MIX_TIME, MIX_DELAY, null, new AParameter("Mix"), false, false, effect);
		}

		public static void mixAppear(DisplayObject displayObject, EffectType effect, Point position, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, position.x, -position.y, null, null, null, MIX_TIME, MIX_DELAY, null, new AParameter("MixAppear"), false, false, effect);
		}

		public static void remove(DisplayObject displayObject, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null, bool queue = false)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, ANIMATION_TIME, ANIMATION_DELAY, null, new AParameter("Remove"), queue, false, effect);
		}

		public static void createBomb(DisplayObject displayObject, EffectType effect, double? posX = null, double? posY = null, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, posX, posY, null, null, null, ANIMATION_TIME, ANIMATION_DELAY, null, new AParameter<bool>("MoveToBomb", true), false, false, effect);
		}

		public static void explode(DisplayObject displayObject, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, ANIMATION_TIME, ANIMATION_DELAY, null, new AParameter("Explode"), false, false, effect);
		}

		/// <summary>
		/// Picks a blow effect for rotations 0–3 only when wind is set. Any other rotation, or no
		/// wind, plays MoveAside without an effect.
		/// </summary>
		public static void moveAside(DisplayObject displayObject, bool wind, int rotation)
		{
			EffectType effect = null;
			if (wind)
				switch (rotation)
				{
					case 0: effect = EffectType.BLOW_0; break;
					case 1: effect = EffectType.BLOW_90; break;
					case 2: effect = EffectType.BLOW_180; break;
					case 3: effect = EffectType.BLOW_270; break;
				}

			Transition.transit(true, displayObject, null, null, null, null, null, null, null, 1.0, 0.0, null, new AParameter("MoveAside"), false, false, effect);
		}

		/// <summary>
		/// Runs at once with Fall set to false, as the counterpart of fall, which is queued with
		/// Fall true.
		/// </summary>
		public static void bounce(DisplayObject displayObject, EffectType effect)
		{
			Transition.transit(false, displayObject, null, null, null, null, null, null, null, 0.0, 0.0, null, new AParameter<bool>("Fall", false), false, false, effect);
		}

		public static void fall(DisplayObject displayObject, EffectType effect = null)
		{
			Transition.transit(true, displayObject, null, null, null, null, null, null, null, 0.0, 0.0, null, new AParameter<bool>("Fall", true), false, false, effect, Ease.Linear);
		}

		public static void waterTeleport(DisplayObject displayObject, double posX, double posY, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, posX, posY, null, null, null, MOVE_TIME, MOVE_DELAY, null, new AParameter("Remove"), false, false);
		}

		/// <summary>
		/// Runs immediately with zero time and delay instead of joining the queue.
		/// </summary>
		public static void place(DisplayObject displayObject, double posX, double posY, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(false, displayObject, startHandler, completeHandler, posX, posY, null, null, null, 0, 0, null);
		}

		public static void move(DisplayObject displayObject, double posX, double posY, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, posX, posY, null, null, null, MOVE_TIME, MOVE_DELAY, null);
		}

		public static void moveGlobal(DisplayObject displayObject, double posX, double posY, UnityEvent completeHandler = null, UnityEvent startHandler = null, EffectType effect = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, posX, -posY, null, null, null, MOVE_GLOBAL_TIME, MOVE_GLOBAL_DELAY, null, null, false, true, effect);
		}

		/// <summary>
		/// Also sets z to -9 along with the negated y in global mode.
		/// </summary>
		public static void moveToSun(DisplayObject displayObject, double posX, double posY, UnityEvent completeHandler = null, UnityEvent startHandler = null, EffectType effect = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, posX, -posY, -9, null, null, MOVE_GLOBAL_TIME, MOVE_GLOBAL_DELAY, null, new AParameter("MoveToSun"), false, true, effect);
		}

		public static void moveLocal(DisplayObject displayObject, double posX, double posY, float time, UnityEvent completeHandler = null, UnityEvent startHandler = null, EffectType effect = null)
		{
			// The delay is 10% longer than the duration. For example, time 0.5 gives a delay of
			// 0.55, which gates the group.
			Transition.transit(true, displayObject, startHandler, completeHandler, posX, -posY, null, null, null, time, time*1.1f, null, null, false, false, effect);
		}

		public static void moveToFieldAnimation(DisplayObject displayObject, bool value, UnityEvent startHandler = null)
		{
			Transition.transit(true, displayObject, startHandler, null, null, null, null, null, null, 0.0, 0.0, null, new AParameter<bool>("MoveToField", value));
		}

		/// <summary>
		/// Tweens along a curve to a field position after MOVE_TO_FIELD_DELAY. The caller's
		/// completeHandler is wrapped, so a null handler is fine.
		/// </summary>
		public static void moveToField(DisplayObject displayObject, double posX, double posY, EffectType effect, UnityEvent completeHandler = null, UnityEvent startHandler = null, float speed = 1f)
		{
			UnityAction animationCompleteHandler = delegate ()
			{
				if (completeHandler != null)
					completeHandler.Invoke();
			};

			UnityEvent animationEndHandler = new UnityEvent();
			animationEndHandler.AddListener(animationCompleteHandler);

			posX *= 1;
			posY *= 1;

			Point posA = new Point(displayObject.transform.localPosition.x, displayObject.transform.localPosition.y);
			// Takes half the vector from the start to the target, with the target's y negated. It
			// then offsets the midpoint sideways by half that vector turned a quarter. Start (0,
			// 0) to (4, 2) gives a half-vector of (2, -1) and a control point of (1.5, -2).
			Point posB = new Point(((float)posX - posA.x) / 2F, (-posA.y - (float)posY) / 2F);
			posB = new Point(posA.x + posB.x + posB.y / 2, posA.y + posB.y - posB.x / 2);

			// The straight-line length from the start to (posX, -posY). For the example above it
			// is √20 ≈ 4.47.
			float distance = posA.substract(new Point((float)posX, -(float)posY)).length;
			// speed multiplies the duration, so a larger value is slower. With distance 4.47 and
			// speed 1, the duration is 4.47 / 4 + 0.3 ≈ 1.42.
			Transition.transit(true, displayObject, startHandler, animationEndHandler, posX, posY, null, null, null, (distance / MOVE_TO_FIELD_SPEED) * speed + 0.3f, MOVE_TO_FIELD_DELAY, posB, new AParameter<bool>("MoveToField", true), false, false, effect, Ease.InQuad);
		}

		/// <summary>
		/// queue is true, so this starts a new group instead of playing with the tweens already
		/// held.
		/// </summary>
		public static void detonate(DisplayObject displayObject, UnityEvent completeHandler = null, UnityEvent startHandler = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, EXPLODE_TIME, EXPLODE_DELAY, null, new AParameter<bool>("Crack", true), true, false);
		}

		/// <summary>
		/// appear and emerge have zero delay and do not gate their group. drown waits APPEAR_TIME
		/// and appearLong waits APPEAR_DELAY, so those two do.
		/// </summary>
		public static void appear(DisplayObject displayObject, UnityEvent completeHandler = null, UnityEvent startHandler = null, bool queue = false, EffectType effect = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, APPEAR_TIME, 0, null, new AParameter("Appear"), queue, false, effect);
		}

		public static void emerge(DisplayObject displayObject, UnityEvent completeHandler = null, UnityEvent startHandler = null, bool queue = false, EffectType effect = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, APPEAR_TIME, 0, null, new AParameter("Emerge"), queue, false, effect);
		}

		public static void drown(DisplayObject displayObject, UnityEvent completeHandler = null, UnityEvent startHandler = null, bool queue = false, EffectType effect = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, APPEAR_TIME, APPEAR_TIME, null, new AParameter("Drown"), queue, false, effect);
		}

		public static void appearLong(DisplayObject displayObject, UnityEvent completeHandler = null, UnityEvent startHandler = null, bool queue = false, EffectType effect = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, APPEAR_TIME, APPEAR_DELAY, null, new AParameter("Appear"), queue, false, effect);
		}

		/// <summary>
		/// Queued in its own group, with a positive delay that the next group waits for.
		/// </summary>
		public static void useShovel(DisplayObject displayObject, UnityEvent completeHandler = null, UnityEvent startHandler = null, EffectType effect = null)
		{
			Transition.transit(true, displayObject, startHandler, completeHandler, null, null, null, null, null, SHOVEL_TIME, SHOVEL_DELAY, null, new AParameter<bool>("Crack", true), true, false, effect);
		}

		/// <summary>
		/// Opens a new group holding only an inactive placeholder that waits `delay` and then
		/// disposes itself. Groups queued afterwards start after that wait. A delay of 0 or less
		/// does not hold anything back.
		/// </summary>
		public static void addNewQueue(double delay)
		{
			DisplayObject displayObject = new GameObject().AddComponent<DisplayObject>();
			displayObject.gameObject.SetActive(false);

			UnityAction all = delegate ()
			{
				displayObject.dispose();
			};

			UnityEvent endHandler = new UnityEvent();
			endHandler.AddListener(all);

			Transition.transit(true, displayObject, null, endHandler, null, null, null, null, null, delay, delay, null, null, true, false, null);
		}

		/// <summary>
		/// The single entry point for every helper. A null ease becomes OutQuad, and ease may hold
		/// either an Ease value or a custom EaseFunction. hold decides between running now and
		/// queueing for execute.
		/// </summary>
		static void transit(bool hold, DisplayObject displayObject, UnityEvent startHandler = null, UnityEvent completeHandler = null, double? posX = null, double? posY = null, double? posZ = null, double? scaleX = null, double? scaleY = null, double time = 0, double delay = 0, Point bezier = null, AParameter parameter = null, bool queue = false, bool global = false, EffectType effect = null, object ease = null, float timeOffset = 0, UnityEvent<float> progressHandler = null, bool doKill = true)
		{
			if (!_inited)
			{
				_inited = true;
			}

			if (displayObject == null)
				return;

			// Debug.Break pauses the editor when a display object is flagged, to inspect its
			// transitions.
			if (displayObject.alert)
				Debug.Break();

			if (ease == null)
				ease = Ease.OutQuad;

			HoldTween tween = new HoldTween(displayObject, posX, posY, posZ, scaleX, scaleY, time, delay, startHandler, completeHandler, ease, bezier, parameter, queue, global, effect, timeOffset, progressHandler, doKill);

			// Unqueued tweens get no callbacks, so they never affect execute's counting.
			if (!hold)
				tween.execute(null, null);
			else
			{
				List<HoldTween> parallel;
				// queue:true, or an empty queue, opens a new group. Otherwise the tween joins the
				// most recently added group, even one added by an earlier queue:true call.
				if (tween.queue || _tweens.Count == 0)
				{
					parallel = new List<HoldTween>();
					_tweens.Add(parallel);
				}
				else
					parallel = _tweens[_tweens.Count - 1];

				parallel.Add(tween);
			}
		}

		/// <summary>
		/// True while at least one started group is still waiting on its delayed tweens.
		/// </summary>
		public static bool running
		{
			get
			{
				return _running > 0;
			}
		}

		/// <summary>
		/// Starts the oldest held group. It returns true when that group has delayed tweens to wait
		/// for, and false when the queue was empty or all remaining groups had none. It still runs
		/// if already running, after only logging.
		/// </summary>
		public static bool execute(UnityEvent completeHandler = null, UnityEvent finalHandler = null)
		{
			int delayCounter = 0;

			if (running)
				Debug.Log("Transition is already running.");

			// finalHandler fires each time a chain ends. completeHandler fires in addition only
			// when the last group had delayed tweens and ended through delayComplete.
			Action finish = delegate()
			{
				if (finalHandler != null)
					finalHandler.Invoke();
			};

			Action end = delegate()
			{
				finish();

				if (completeHandler != null)
					completeHandler.Invoke();
			};

			Action<HoldTween> complete = delegate (HoldTween tween)
			{
			};

			// Called back by each HoldTween of the group. Tweens with a zero or negative delay are
			// ignored, so only the counted tweens can release the group.
			Action<HoldTween> delayComplete = delegate (HoldTween tween)
			{
				Timers.resetTime("tweenDelayComplete", 0);

				if (tween.delay <= 0)
					return;

				delayCounter--;

				if (delayCounter > 0)
					return;

				// The last counted tween has reported, so this group is no longer waiting. The
				// chain then finishes or moves to the next group.
				--_running;

				if (_tweens.Count == 0)
					end();
				else
					execute(completeHandler, finalHandler);

				Timers.getTime("tweenDelayComplete");
			};

			// With nothing queued, only finalHandler runs, and the caller gets false.
			if (_tweens.Count == 0)
			{
				finish();
				return false;
			}

			// The group is removed before it runs, so groups queued from inside its handlers are
			// appended after the rest.
			List<HoldTween> transitions = _tweens[0];
			_tweens.RemoveAt(0);

			// Counts only tweens with a positive delay. If a group has none, nothing reports back
			// and the next group is started directly.
			foreach (HoldTween hTween in transitions)
			{
				if (hTween.delay > 0)
					++delayCounter;
			}

			// One increment per group, not per tween, matched by the single decrement in
			// delayComplete.
			if (delayCounter > 0)
				++_running;

			foreach (HoldTween hTween in transitions)
			{
				hTween.execute(complete, delayComplete);
			}

			// When groups remain queued after this one, the next group starts right away.
			if (delayCounter <= 0)
			{
				// Recursion walks through consecutive groups that have no delayed tweens in the
				// same call.
				if (_tweens.Count > 0)
					return execute(completeHandler, finalHandler);

				finish();
				return false;
			}
			else
				return true;
		}
	}
}
