/*
 * Advances a static list of timers from a MonoBehaviour's Update, so timers move only while a
 * Timers instance is updating. addTimer registers a BaseTimer along with a sender that is passed
 * back to its callbacks. Each frame, unless pauseAll was called, each timer updates, and those
 * reporting complete are removed. BaseTimer calls a progress callback every frame and a per-second
 * callback at most once a second, then the subclass's updateImp. SimpleTimer fires its end action
 * once its duration has passed, and EndlessTimer never completes and fires after every delay.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class Timers : MonoBehaviour {
	
	public delegate void OnTimerHandler(System.Object sender);
	public delegate void OnTimerProgressHandler(float progress, System.Object sender);

	public static int idCount = 13;
	public static List<BaseTimer> listTimers = new List<BaseTimer>();
	private static bool _isPause = false;

	private static Dictionary<string, float> _references = new Dictionary<string, float>();
	

	public static int addTimer(BaseTimer baseTimer, System.Object sender) {
		listTimers.Add(baseTimer);
		baseTimer.sender = sender;
		return baseTimer.id;
	}

	/// <summary>
	/// Walks backwards so removals don't shift unvisited entries; null entries are dropped too.
	/// </summary>
	public static void remove(int id) {
		int l = listTimers.Count;
		BaseTimer baseTimer;
		for (int i = l - 1; i >= 0; i--) {
			baseTimer = listTimers[i];
			if(baseTimer == null ||baseTimer.id == id) {
				listTimers.Remove(baseTimer);
			}
		}
	}

	public double sinceStartGame() {
		return Time.unscaledTime * 1000.0f;
	}

	public static void pauseAll() {
		_isPause = true;
	}

	public static void resumeAll() {
		_isPause = false;
	}

	/// <summary>
	/// Seconds to whole milliseconds: 1.2346 gives 1235.
	/// </summary>
	public static float convert(float value) {
		return (float)System.Math.Round(value * 1000f);
	}

	public static string convertToString(float value) {
		return convert(value).ToString();
	}

	public static float getTime(string reference, float stop = 1000, string name = "", float hash = 0) {
		return 0;
	}

	public static void resetTime(string reference, float hash = 0) {
	}

	/// <summary>
	/// A completed timer is removed and then updated once more in the same frame; that final update
	/// is where SimpleTimer fires its end action. Time.time keeps running while paused, so timers
	/// that expire during a pause fire on resume.
	/// </summary>
	public void Update() {
		if(_isPause) {
			return;
		}
		BaseTimer baseTimer;
		int l = listTimers.Count-1;
		for(int i = l; i >= 0; i--) {
			baseTimer = listTimers[i];
			if (baseTimer.complete) {
				listTimers.RemoveAt(i);
			}
			baseTimer.update();
		}
	}
}

public abstract class BaseTimer {
	public int id;
	public Timers.OnTimerProgressHandler updateAction;
	public Timers.OnTimerHandler secondAction;
	public float lastSecondsCount;   
	public abstract bool complete { get; }
	// custom sender object
	public System.Object sender;

	protected float startTime = 0;

	protected BaseTimer(Timers.OnTimerProgressHandler updateAction = null, Timers.OnTimerHandler secondAction = null) {
		this.updateAction = updateAction;
		this.secondAction = secondAction;
		id = Timers.idCount++;
	}

	/// <summary>
	/// startTime is taken at the first update, not at construction. lastSecondsCount starts at 0,
	/// so the per-second callback fires on the first update once Time.time reaches 1. updateAction
	/// receives progress() before updateImp runs, so it sees the previous frame's value.
	/// </summary>
	public bool update() {
		if (startTime == 0) {
			startTime = Time.time;
		}
		if (updateAction != null) {
			updateAction(progress(), sender);
		}
		if (secondAction != null && Time.time - lastSecondsCount >= 1) {
			lastSecondsCount = Time.time;
			secondAction(sender);
		}
		return updateImp();
	}

	protected abstract bool updateImp();

	protected virtual float progress() {
		return 0;
	}
}

public class SimpleTimer : BaseTimer {
	public  float             endDateTime;
	public Timers.OnTimerHandler endAction;
	protected float progressValue;
	protected float duration;

	/// <summary>
	/// The endDateTime argument is a duration in seconds; the field stores the absolute end time.
	/// Example: created at t=10 with 4 and first updated at t=11, it ends after 14, and progress at
	/// t=13 is 2/4 = 0.5.
	/// </summary>
	public SimpleTimer(float endDateTime, Timers.OnTimerHandler endAction = null, Timers.OnTimerHandler secondAction = null, Timers.OnTimerProgressHandler updateAction = null) : base(updateAction, secondAction) {
		duration = endDateTime;
		this.endDateTime = (Time.time + endDateTime);
		this.endAction = endAction;
	}

	public override bool complete {
		get {
			return Time.time > endDateTime;
		}
	}

	protected override bool updateImp() {
		if (complete) {
			progressValue = 1;
			if (endAction != null) {
				Timers.resetTime("updateImp");
				endAction(sender);
				// Passes sender's type name, or an empty name when sender is null.
				Timers.getTime("updateImp", stop: 10, name: sender != null ? sender.GetType().Name : "");
			}
			return true;
		} else {
			progressValue = (Time.time - startTime) / duration;
		}
		return false;
	}

	protected override float progress() {
		return progressValue;
	}
}

public class EndlessTimer : BaseTimer {
	
	public float endDateTime;
	public float delay;
	public Timers.OnTimerHandler endAction;

	/// <summary>
	/// The callback is stored as endAction. Each late frame advances the deadline by one delay, so
	/// after a stall the callback fires on consecutive frames until the deadline passes the current
	/// time. Only Timers.remove drops this timer from the list.
	/// </summary>
	public EndlessTimer(float delay, Timers.OnTimerHandler updateAction = null) : base() {
		this.delay = delay;
		endDateTime = (Time.time + delay);
		endAction = updateAction;
	}

	public override bool complete {
		get {
			return false;
		}
	}

	protected override bool updateImp() {
		if (Time.time > endDateTime) {
			endDateTime += delay;
			if (endAction != null) {
				endAction(sender);
			}
			return false;
		}
		return false;
	}
}
