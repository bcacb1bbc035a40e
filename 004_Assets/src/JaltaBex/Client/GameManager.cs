/*
 * Process-wide hub that references the client's managers and wires them up in stages. InitInstance
 * replaces any previous instance. The constructor takes the shared network and locale singletons
 * and creates the timer and the donate bank. Callers then run InitLocal, SetStaticData and
 * InitDynamicData in that order: the command manager needs the local manager, and the player and
 * AR manager need the static storage. InitTimer hooks the player's Heartbeat to the timer's
 * pre-tick, and Clear disposes and drops the managers.
 */
using System;

using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.Bl;
using Player = JaltaBex.Shared.Bl.Player;

namespace JaltaBex.Client
{
	public class GameManager
	{
		private StaticStorage _staticStorage;

		private LocalManager _localManager;
		private Match3Controller _match3Controller;
		private NetManager _netManager;
		private CommandManager _commandManager;
		private LocaleManager _localeManager;

		private GameTimer _gameTimer;

        private SynchServerManager _synchServerManager;
        private SynchSocialManager _synchSocialManager;

        private Player _playerBl;
		private ParkLocationViewer _parkLocationViewer;
        private RatingStorage _ratingManager;
        private DonateBankManager _donateBankManager;
        private AugmentManager _augmentManager;

        private bool _inited = false;

        #region singleton
        /// <summary>
        /// Private, so instances come only from InitInstance.
        /// </summary>
        private GameManager ()
		{
			_netManager = NetManager.instance;

			_gameTimer = new GameTimer ();

            _donateBankManager = new DonateBankManager();
            _localeManager = LocaleManager.instance;
        }
        #endregion

        #region properties
        public StaticStorage staticStorage
        {
            get{ 
				return _staticStorage;
			}
		}

		public LocalManager localManager
		{
			get{ 
				return _localManager;
			}
		}

		public Match3Controller Match3Controller
		{
			get{ 
				return _match3Controller;
			}
			set{
				_match3Controller = value;
			}
		}


		public NetManager 
		netManager
		{
			get{ 
				return _netManager;
			}
		}

	    public CommandManager commandManager
	    {
	        get
	        {
	            return _commandManager;
	        }
	    }

		public LocaleManager 
		localeManager
		{
			get{ 
				return _localeManager;
			}
		}

		public GameTimer gameTimer
		{
			get
			{
				return _gameTimer;
			}
		}

        public SynchServerManager synchServerManager
        {
            get { return _synchServerManager; }
        }

        public SynchSocialManager synchSocialManager
        {
            get { return _synchSocialManager; }
        }


        public Player playerBl
        {
            get { return _playerBl; }
        }

        public ParkLocationViewer parkLocationViewer
        {
            get { return _parkLocationViewer; }
        }

        public RatingStorage ratingManager
        {
            get { return _ratingManager; }
        }

        public DonateBankManager donateBankManager
        {
            get { return _donateBankManager; }
        }
        
        public AugmentManager AugmentManager => _augmentManager;

	    public bool inited
		{
			get{ return _inited; }
			set{ _inited = value; }
		}

		private static GameManager _instance;

        public static GameManager Instance
		{
			get{ return _instance; }
		}

		public static void InitInstance()
		{
			// The old instance is cleared first, so its disposable managers are released before
			// the replacement is created.
			ClearInstance ();
			_instance = new GameManager ();
		}

		public static void ClearInstance()
		{
			if (_instance != null)
			{
				_instance.Clear ();
			}

			// Set to null even when nothing was cleared, so Instance reads null until the next
			// InitInstance.
			_instance = null;
		}
        #endregion

        public void InitLocal(string rootPath, string separator)
        {
            _localManager = LocalManager.instance;
            _localManager.Init(rootPath, separator);

            // Both sync managers are created here, so they stay null until InitLocal runs.
            _synchServerManager = new SynchServerManager(this, _netManager, _localManager);
            _synchSocialManager = new SynchSocialManager(this, _netManager, _localManager);

        }

		private void ClearTimer()
		{
			if (_gameTimer != null)
			{
				_gameTimer.OnPreTick -= TimerTickHandler;
			}
		}

		public void InitTimer(DateTime initDateTime, float timeSpeed)
		{
			// Removing the handler first keeps repeated InitTimer calls from subscribing it twice,
			// which would run Heartbeat twice per tick.
			ClearTimer ();

			_gameTimer.Init (initDateTime, timeSpeed);
			_gameTimer.OnPreTick += TimerTickHandler;
		}

		/// <summary>
		/// Until InitDynamicData creates the player, ticks pass without effect.
		/// </summary>
		private void TimerTickHandler(DateTime currentTime)
		{
			if (_playerBl != null)
			{
				_playerBl.Heartbeat ();
			}
		}

		public void SetStaticData(StaticStorage data)
		{
			_staticStorage = data;
		}

		public void InitDynamicData(Profile data)
		{
            // Requires InitLocal first, because _localManager is read here and would otherwise be
            // null.
            _commandManager = new CommandManager(_netManager, _localManager.localCommandManager);
            // The player reads game time through the timer's TimeKeeper and records commands
            // through the command manager's registrator.
            _playerBl = new Player(_gameTimer.timeKeeper, _staticStorage, data.Player, _commandManager.commandRegistrator);

            _ratingManager = new RatingStorage(_netManager);

            _augmentManager = new AugmentManager(_staticStorage, _netManager);
            _augmentManager.AugumentFreeTryTime = data.AugumentFreeTryTime;

            _parkLocationViewer = new ParkLocationViewer (_playerBl);

		    // Set last, after every dynamic manager exists.
		    _inited = true;
		}

		public void Clear()
		{
			// Marked uninitialized first, then each manager is released; disposable ones are
			// disposed before their reference is dropped.
			_inited = false;
            _augmentManager = null;
            if (_ratingManager != null)
		    {
		        _ratingManager.Clear();
		        _ratingManager = null;
		    }

            if (_parkLocationViewer != null)
            {
                _parkLocationViewer.Dispose ();
                _parkLocationViewer = null;
            }

			_playerBl = null;

		    if (_commandManager != null)
		    {
		        _commandManager.Dispose ();
		        _commandManager = null;
		    }

			_staticStorage = null;

            _synchServerManager = null;
            _synchSocialManager = null;

            _localManager = null;
            _localeManager = null;

            _donateBankManager = null;

			_gameTimer = null;

			ClearTimer ();

			_netManager = null;
		}
    }
}
