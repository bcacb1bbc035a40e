using Assets.Match3.Scripts.Managers;
using Assets.Match3.Scripts.StaticData;
using Math3Bridge.DataManagers;
using UnityEngine.Events;
using static Math3Bridge.Utilities.Helper;

namespace Math3Bridge
{
	/// <summary>
	/// IMatch3Game over one Level at a time; every level callback is passed on with the level's data.
	/// </summary>
	public class Match3Game : IMatch3Game
	{
		private Level _level;
		private Match3GameHandler _complete, _stepsOver, _timeOut, _mix, _settings, _start;

		public void addListeners(Match3GameHandler complete, Match3GameHandler stepsOver, Match3GameHandler timeOut, Match3GameHandler mix, Match3GameHandler settings, Match3GameHandler start)
		{
			_complete = complete;
			_stepsOver = stepsOver;
			_timeOut = timeOut;
			_mix = mix;
			_settings = settings;
			_start = start;
		}

		public Level level
		{
			get { return _level; }
		}

		/// <summary>
		/// Number is zero-based; a level already running is disposed first.
		/// </summary>
		public void startLevel(int number, int coins = 0, int backId = -1)
		{
			dispose();
			_level = StaticSingleton.instance.getLevel(number);
			_level.start(coins, toEvent(_complete), toEvent(_timeOut), toEvent(_stepsOver), toEvent(_mix, mixHandler), toEvent(_start), backId);
		}

		private UnityEvent toEvent(Match3GameHandler handler, UnityAction after = null)
		{
			UnityEvent e = new UnityEvent();
			if (handler != null)
			{
				e.AddListener(() => handler(_level.data));
			}
			if (after != null)
			{
				e.AddListener(after);
			}
			return e;
		}

		// The host only shows its notice; the board reshuffles itself.
		private void mixHandler()
		{
			_level.mix();
		}

		public void addSteps(int amount)
		{
			_level.stepsLeft += amount;
		}

		public void addTime(int seconds)
		{
			_level.timeLeft += seconds * 1000;
		}

		public void addItem(GameItemData item)
		{
			_level.addToField(item);
		}

		public int coins
		{
			get { return _level.coins; }
		}

		public void exit()
		{
			dispose();
		}

		public void openSettings()
		{
			if (_settings != null)
			{
				_settings(_level.data);
			}
		}

		private void dispose()
		{
			if (_level != null)
			{
				_level.dispose();
				_level = null;
			}
		}
	}
}
