/*
 * Keeps scaled game time and relays second ticks. Init sets the start DateTime, the speed and the
 * real-time anchor. An attached TickController's second ticks become pre, main and post events
 * that all carry one timestamp.
 */
using UnityEngine;
using System;

using JaltaBex.Shared.Bl;

public class GameTimer
{
	public delegate void TimerListener (DateTime currentTime);

	public event TimerListener OnPreTick = delegate {};
	public event TimerListener OnTick = delegate {};
	public event TimerListener OnPostTick = delegate {};

	private DateTime _initDateTime = DateTime.Now;
	private TickController _tickController = null;

	private float _initTimeSinceStartup;

	private float _timeSpeed = 1;
	private TimeKeeper _timeKeeper;

    public GameTimer()
	{
		_timeKeeper = new TimeKeeper (this);
	}

	public TickController TickController
	{
		get
		{
			return _tickController;
		}

		set
		{
			// The previous controller is detached first, so a replaced controller stops driving
			// this timer and the handler is not attached twice.
			if (_tickController != null)
			{
				_tickController.OnSecTick -= SecTickHandler;
			}

			_tickController = value;

			if (_tickController != null)
			{
				_tickController.OnSecTick += SecTickHandler;
			}
		}
	}

	public float timeSpeed
	{
		get{ return _timeSpeed; }
	}

	public float currentTime
	{
		get
		{
			// Scales the real time elapsed since Init, so the value is zero right after Init.
			return (Time.realtimeSinceStartup - _initTimeSinceStartup) * _timeSpeed;
		}
	}

	public DateTime currentDateTime
	{
		get
		{
			// Example: after Init at 12:00:00 with speed 2, 10 real seconds later currentTime is
			// 20 and this returns 12:00:20.
			return _initDateTime.AddSeconds (currentTime);
		}
	}

	public TimeKeeper timeKeeper
	{
		get{ return _timeKeeper; }
	}

	public void Init (DateTime initDateTime, float timeSpeed)
	{
		_initDateTime = initDateTime;
		_timeSpeed = timeSpeed;
		_initTimeSinceStartup = Time.realtimeSinceStartup;
	}

	private void SecTickHandler(float deltaTickSecs)
	{
		// The time is read once, so all three events get the identical value even if real time
		// moves between calls. The delta argument is not used.
		DateTime dt = currentDateTime;
		OnPreTick (dt);
		OnTick (dt);
		OnPostTick (dt);
	}
}
