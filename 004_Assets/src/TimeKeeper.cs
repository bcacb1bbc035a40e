/*
 * Exposes a GameTimer's scaled current DateTime through the time reader and controller interfaces;
 * GameTimer creates its own instance.
 */
using System;
using UnityEngine;

using JaltaBex.Shared.Bl;

public class TimeKeeper : ITimeController, ITimeReader
{

	private GameTimer _gameTimer;

	public TimeKeeper (GameTimer gameTimer)
	{
		_gameTimer = gameTimer;
	}

	public DateTime Time
	{
		get
		{
			return _gameTimer.currentDateTime;
		}
	}

	public void Set (DateTime time)
	{
		Debug.Log ("TimeKeeper.Set not implemented");
	}
}
