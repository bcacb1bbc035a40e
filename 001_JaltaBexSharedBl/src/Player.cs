/*
 * Wraps the persisted player record and hands out the subsystems that act on it: match-three game,
 * wallet, steward, actions, boosters, shop, parks, garden and album. Each subsystem is built
 * lazily on first access from the same record, time reader, static storage and command
 * registrator, so all of them edit one shared state. Actualize brings that state up to the time
 * reader's current time. It dispatches completed actions in end-time steps, then actualizes the
 * match-three game, the gardener and the park manager. Nickname, city and country setters guard
 * their input, and renaming is charged.
 */
using System;
using System.Linq;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;

namespace JaltaBex.Shared.Bl
{
    public class Player
    {
        private readonly ITimeReader _timeReader;
        private readonly IStaticStorage _staticStorage;
        private readonly Dto.Entity.Player _player;
        private readonly ICommandRegistrator _commandRegistrator;
        private readonly Lazy<Match3> _match3;
        private readonly Lazy<Wallet> _wallet;
        private readonly Lazy<Steward> _steward;
        private readonly Lazy<ActionContainer> _actions;
        private readonly Lazy<BoosterKeeper> _boosterKeeper;
        private readonly Lazy<Bl.Shop> _shop;
        private readonly Lazy<ParkManager> _parkManager;
        private readonly Lazy<Gardener> _gardener;
        private readonly Lazy<Album> _album;

        internal Dto.Entity.Player Data
        {
            get { return _player; }
        }
        public string Id
        {
            get { return _player.Id; }
        }

        public string City
        {
            get { return _player.City; }
        }
        public string Nickname
        {
            get { return _player.Nickname; }
        }
        public Dto.Entity.AgumentReality AugmentedReality { get => _player.AgumentReality; }
        /// <summary>
        /// The first nickname is free. Once one is set, each change costs the static rename price,
        /// which is checked before spending, so a shortfall throws without charging.
        /// </summary>
        public void SetNickname(string newNickname)
        {
            if (IsNicknameSetted)
            {
                var price = _staticStorage.GetChangeNicknamePrice().ToDto();
                if (!Steward.EnoughtTo(price))
                    throw new InvalidOperationException("Not enought resources to change nickname");
                Steward.Spend(price);
            }

            _player.Nickname = newNickname;
            _player.IsNicknameSetted = true;
        }

        /// <summary>
        /// The city can be set only once; a second call throws.
        /// </summary>
        public void SetCity(string cityId)
        {
            if (IsCitySetted) throw new InvalidOperationException("Can't set city. City is allready setted.");
            _player.IsCitySetted = true;
            _player.City = cityId;
        }

        public bool IsNicknameSetted
        {
            get { return _player.IsNicknameSetted; }
        }
        public bool IsCitySetted { get { return _player.IsCitySetted; } }

        /// <summary>
        /// Builds a player with no command registrator; RegisterCommand then skips registration.
        /// </summary>
        public Player(ITimeReader timeReader, IStaticStorage staticStorage, Dto.Entity.Player player)
            : this(timeReader, staticStorage, player, null)
        {

        }
        public Player(ITimeReader timeReader, IStaticStorage staticStorage, Dto.Entity.Player player, ICommandRegistrator commandRegistrator)
        {
            if (player == null) throw new ArgumentNullException("player");
            _timeReader = timeReader;
            _staticStorage = staticStorage;
            _player = player;
            _commandRegistrator = commandRegistrator;
            // Factories run on first property access. BoosterKeeper's factory reads Actions, so
            // creating it also creates the action container.
            _match3 = new Lazy<Match3>(() => InitMach3Game(_player.Match3, _timeReader, _staticStorage));
            _wallet = new Lazy<Wallet>(() => new Wallet(_staticStorage, _player.Resources, this));
            _steward = new Lazy<Steward>(() => new Steward(this));
            _actions = new Lazy<ActionContainer>(() => new ActionContainer(_player.Actions));
            _boosterKeeper = new Lazy<BoosterKeeper>(() => new BoosterKeeper(_player.BoosterContainer, _timeReader, Actions, _staticStorage, _commandRegistrator));
            _shop = new Lazy<Bl.Shop>(() => new Shop(_staticStorage, this, commandRegistrator));
            _parkManager = new Lazy<ParkManager>(() => new ParkManager(_staticStorage, _timeReader, _player.Parks, _commandRegistrator));
            _gardener = new Lazy<Gardener>(() => new Gardener(_player, timeReader, this, _staticStorage, _commandRegistrator));
            _album = new Lazy<Album>(() => new Album(_staticStorage, _player.Album, _commandRegistrator));
        }
        public void Heartbeat()
        {
            Actualize();
        }
        /// <summary>
        /// Repeatedly takes the action Actions.Shortest returns and, while its end time is already
        /// past, actualizes at that end time. StateTime therefore steps through those times in
        /// order before the final step to now. The loop advances only because dispatching removes
        /// the completed action.
        /// </summary>
        public void Actualize()
        {
            DateTime time = _timeReader.Time;
            Dto.Entity.Action action = Actions.Shortest;
            while (action != null && action.EndTime() < time)
            {
                Actualize(action.EndTime());
                action = Actions.Shortest;
            }
            Actualize(time);
            // Each subsystem then catches up its own time-based state.
            Match3.Actualize();
            Gardener.Actualize();
            ParkManager.Actualize();
        }

        /// <summary>
        /// Completed actions are copied to an array first, so removing them inside the loop doesn't
        /// alter the sequence being enumerated. Each action is removed only after its dispatcher
        /// returns, so an action whose dispatcher throws stays in the container.
        /// </summary>
        public void DispatchActions(DateTime time)
        {
            var actions = Actions.SelectCompleted(time).ToArray();
            if (!actions.Any()) return;
            var factory = ActionContainer.DispatcherFactory;
            foreach (var action in actions)
            {
                var dispatcher = factory.Create(action.Type);
                dispatcher.Dispatch(this, action);
                Actions.Remove(action);
            }
        }

        /// <summary>
        /// StateTime is written after dispatching, so dispatchers still see the previous state
        /// time.
        /// </summary>
        private void Actualize(DateTime time)
        {
            DispatchActions(time);
            _player.StateTime = time;
        }

        /// <summary>
        /// Commands are dropped when no registrator was supplied, and null args become
        /// CommandArgs.Empty.
        /// </summary>
        protected void RegisterCommand(CommandNames commandName, CommandArgs args = null)
        {
            if (_commandRegistrator == null) return;
            if (args == null) args = CommandArgs.Empty;
            _commandRegistrator.RegisterCommand(commandName, args);
        }

        /// <summary>
        /// Increments the persisted counter before formatting, so successive calls give distinct
        /// ids: counter 4 with "x" gives "x_5" and leaves the counter at 5.
        /// </summary>
        internal string GetUniqueCount(string objectId)
        {
            return $"{objectId}_{++_player.UniqueCounter}";
        }

        public ActionContainer Actions
        {
            get { return _actions.Value; }
        }
        public BoosterKeeper BoosterKeeper
        {
            get { return _boosterKeeper.Value; }
        }
        public Match3 Match3
        {
            get { return _match3.Value; }
        }
        public Wallet Wallet
        {
            get { return _wallet.Value; }
        }
        public Steward Steward
        {
            get { return _steward.Value; }
        }

        /// <summary>
        /// Passes this player so the game can reach BoosterKeeper for the unlimited-life checks.
        /// </summary>
        private Bl.Match3 InitMach3Game(Dto.Entity.Match3 match3, ITimeReader timeReader, IStaticStorage staticStorage)
        {
            return new Bl.Match3(this, match3, timeReader, staticStorage, _commandRegistrator);
        }

        public Shop Shop
        {
            get { return _shop.Value; }
        }

        public ParkManager ParkManager
        {
            get { return _parkManager.Value; }
        }
        public Gardener Gardener
        {
            get { return _gardener.Value; }
        }

        public Album Album
        {
            get { return _album.Value; }
        }

        public string Country { get { return _player.Country; } }

        public void SetCountry(string country)
        {
            if (country == null) throw new ArgumentNullException(nameof(country));
            _player.Country = country;
        }
    }
}
