using Assets.Match3.Scripts.StaticData;
using Assets.Match3.Scripts.Utilities;
using Math3Bridge.DataManagers;
using UnityEngine;
using UnityEngine.Events;
using static Math3Bridge.Utilities.Helper;

namespace Math3Bridge
{
	/// <summary>
	/// Entry point of the match-3 board for the host game: init loads the static data and bundles,
	/// onReady is called with the game once both the data and the match-3 scene (Stage) are up.
	/// </summary>
	public static class Match3GameSingleton
	{
		private static bool _staticEnabled;
		private static bool _stageReady;
		private static Match3Game _game;

		public static Match3InitHandler onReady;

		public static IItemsBridge itemsController { get; private set; }

		public static ILocaleBridge localeController { get; private set; }

		public static IMatch3Game game
		{
			get { return _game ?? (_game = new Match3Game()); }
		}

		public static void init(Match3Handler handler, MonoBehaviour helper, IItemsBridge items, ILocaleBridge locale)
		{
			itemsController = items;
			localeController = locale;

			UnityEvent complete = new UnityEvent();
			complete.AddListener(() => handler());
			StaticSingleton.instance.init(complete, helper);
		}

		/// <summary>
		/// Called by StaticSingleton once every bundle is loaded.
		/// </summary>
		public static void enableStatic()
		{
			_staticEnabled = true;
			GraphicCache.init();
			checkReady();
		}

		/// <summary>
		/// Called by the Stage of the match-3 scene when it starts; false when the scene goes.
		/// </summary>
		public static void setStageReady(bool value)
		{
			_stageReady = value;
			checkReady();
		}

		private static void checkReady()
		{
			if (_staticEnabled && _stageReady && onReady != null)
			{
				onReady(game);
			}
		}

		/// <summary>
		/// Number is zero-based; null past the last level.
		/// </summary>
		public static LevelData getLevelData(int number)
		{
			return StaticSingleton.instance.getLevelData(number);
		}
	}
}
