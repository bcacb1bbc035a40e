/*
 * Keeps the rules of the match-three minigame on top of a persisted Dto.Entity.Match3 record. It
 * covers lives that regenerate over time, starting, losing and winning levels, buying moves during
 * a game, and a stock of bonus packs. Nothing ticks on its own: Actualize, called from Heartbeat
 * and at the start of StartGame, grants the regeneration intervals that have passed up to the time
 * reader's current time. A game runs from StartGame, which sets InGame, to WasteLive or Win, which
 * clear it, and BuyMoves needs InGame set. The game actions write into the shared record, register
 * a command and raise an event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using AmountObject = JaltaBex.Shared.Dto.Entity.AmountObject;
using ObjectPack = JaltaBex.Shared.Dto.Entity.ObjectPack;
using PricePack = JaltaBex.Shared.Dto.Entity.PricePack;
using Action = System.Action;

namespace JaltaBex.Shared.Bl
{
    public class Match3
    {
        private readonly Player _player;
        private readonly Dto.Entity.Match3 _data;
        private readonly ITimeReader _timeReader;
        private readonly IStaticStorage _staticStorage;
        private readonly ICommandRegistrator _commandRegistrator;
        private readonly StaticData.Match3 _staticMatch3Data;
        /// <summary>
        /// Index into the static move-pack price list. It is kept only in this object and not in
        /// the record, so it starts at 0 for each new instance, and StartGame resets it.
        /// </summary>
        private int _movesPackPriceCounter = 0;

        public event Action<Match3, int> OnLivesChange = (a, h) => { };
        public event Action<Match3> OnBonusChange = a => { };
        public event Action<OnStartGameEventArgs> OnStart = a => { };
        public event Action<GameEventArgs> OnEnd = a => { };
        public event Action OnUseShovel = () => { };
        public event Action OnBuyMoves = () => { };
        public event Action OnLevelChange = () => { };
        public Match3(Player player, Dto.Entity.Match3 data, ITimeReader timeReader, IStaticStorage staticStorage, ICommandRegistrator commandRegistrator)
        {
            _player = player;
            _data = data;
            _timeReader = timeReader;
            _staticStorage = staticStorage;
            _commandRegistrator = commandRegistrator;
            _staticMatch3Data = _staticStorage.StaticData.Match3;
            // A record with no running timer gets one scheduled from now, or keeps null when lives
            // are already full.
            if (!_data.TimeToNextLive.HasValue)
            {
                UpdateTimeToNextLive(_timeReader.Time);
            }

            InitBonuses();
        }
        /// <summary>
        /// Settles a game left open in the stored record (InGame still set) as a loss. One life is
        /// taken unless the unlimited-life booster is active, and the timer starts from the
        /// record's ActualTime. The count is written directly, so OnLivesChange is not raised.
        /// </summary>
        public void ReInit()
        {
            if (_data.InGame)
            {
                if (_data.Lives > 0 && !_player.BoosterKeeper.HasUnlimitedMatch3LifeBooster) _data.Lives--;
                _data.InGame = false;
                if (!_data.TimeToNextLive.HasValue)
                {
                    UpdateTimeToNextLive(_data.ActualTime);
                }
            }
        }

        /// <summary>
        /// Adds a zero-amount entry for each of the four built-in pack ids the record lacks;
        /// existing entries keep their amounts.
        /// </summary>
        private void InitBonuses()
        {
            if (_data.BonusPacks.All(x => x.ObjectId != "pack_dynamitBundle")) _data.BonusPacks.Add(new Dto.Entity.AmountObject { Amount = 0, ObjectId = "pack_dynamitBundle" });
            if (_data.BonusPacks.All(x => x.ObjectId != "pack_spider")) _data.BonusPacks.Add(new Dto.Entity.AmountObject { Amount = 0, ObjectId = "pack_spider" });
            if (_data.BonusPacks.All(x => x.ObjectId != "pack_bombAndSpider")) _data.BonusPacks.Add(new Dto.Entity.AmountObject { Amount = 0, ObjectId = "pack_bombAndSpider" });
            if (_data.BonusPacks.All(x => x.ObjectId != "pack_shovel")) _data.BonusPacks.Add(new Dto.Entity.AmountObject { Amount = 0, ObjectId = "pack_shovel" });
        }

        /// <summary>
        /// Reports whether granting these packs would push lives over the cap. With MaxLivesCount 5
        /// and 3 lives, packs holding 2 life give 5 and pass, while 3 give 6 and fail. Null or
        /// empty input passes.
        /// </summary>
        public bool CanTakeBonus(params AmountObject[] bonusPacks)
        {
            if (bonusPacks == null || !bonusPacks.Any()) return true;
            // Only entries whose ObjectId equals the pack_life id count; every other pack type
            // is accepted without limit.
            float lives = bonusPacks.Where(x => x.ObjectId == StaticObjects.pack_life.ToString()).Sum(x => x.Amount);

            if (lives + Lives > MaxLivesCount) return false;

            return true;
        }

        /// <summary>
        /// Adds one life through the Lives setter, which raises OnLivesChange. It throws at the cap
        /// and leaves the regeneration timer as it is.
        /// </summary>
        public void TakeLife()
        {
            if (IsFullLives)
                throw new Exception("Match 3 lives is full u can't add more lives");
            Lives++;
        }
        public bool IsFullLives
        {
            get { return Lives >= _staticMatch3Data.MaxLivesCount; }
        }

        /// <summary>
        /// Spend throws when the price can't be paid, so a failed purchase changes nothing. Filling
        /// lives clears the timer, since a full stock has nothing left to regenerate.
        /// </summary>
        public void SetFullLives(Steward steward)
        {
            steward.Spend(LivesPackPrice);
            Lives = _staticMatch3Data.MaxLivesCount;
            _data.TimeToNextLive = null;
            _commandRegistrator.RegisterCommand(CommandNames.Match3SetFullLives, CommandArgs.Empty);
        }
        public bool InGame
        {
            get { return _data.InGame; }
        }
        /// <summary>
        /// With the unlimited-life booster, the zero-lives check is skipped and the count stays as
        /// it is. A timer that is already running is kept, so a loss doesn't restart progress
        /// toward the next life.
        /// </summary>
        public void WasteLive()
        {
            if (!_data.InGame)
                throw new Exception("Game not started");
            if (!_player.BoosterKeeper.HasUnlimitedMatch3LifeBooster && Lives <= 0)
                throw new Exception($"Can't waste live. Live is allready { Lives}");
            if (!_player.BoosterKeeper.HasUnlimitedMatch3LifeBooster) Lives--;
            _data.InGame = false;
            if (!_data.TimeToNextLive.HasValue)
                UpdateTimeToNextLive(_timeReader.Time);

            _commandRegistrator.RegisterCommand(CommandNames.Match3GameLassed, CommandArgs.Empty);
        }
        /// <summary>
        /// The reward is read from the static level matching the current Level before Level is
        /// incremented, so it belongs to the level just played. The post-increment leaves that
        /// played level in _currentlevel for OnEnd.
        /// </summary>
        public void Win(Steward steward, AmountObject bonusReward)
        {
            if (!_data.InGame)
                throw new Exception("Game not started");
            _data.InGame = false;

            ObjectPack objectPack = RewardObjectPack;
            objectPack.AddResources(bonusReward);

            steward.TakeObjectPack(objectPack);

            int _currentlevel = Level++;
            _commandRegistrator.RegisterCommand(CommandNames.Match3GameWin, new Match3WinArgs { BonusReward = bonusReward });
            OnEnd(new GameEventArgs { EventTime = _timeReader.Time, Level = _currentlevel });
            OnLevelChange();
        }

        /// <summary>
        /// Each purchase in the same game is priced by MovesPackPriceCounter, which advances only
        /// after Spend succeeds.
        /// </summary>
        public void BuyMoves(Steward steward)
        {
            if (!_data.InGame)
                throw new Exception("Game not started");

            PricePack pricepack = MovesPackPrice.Price.ToDto();
            if (!steward.EnoughtTo(pricepack))
                throw new InvalidOperationException("Not enough resources or items for purchase this Movespack");

            steward.Spend(pricepack);
            _movesPackPriceCounter = MovesPackPriceCounter + 1;
            _commandRegistrator.RegisterCommand(CommandNames.Match3BuyMove, CommandArgs.Empty);
            OnBuyMoves();
        }

        public Match3Stats Stats
        {
            get
            {
                // Creates Stats on first read and stores it in the record, so later reads edit the
                // same object.
                _data.Stats = _data.Stats ?? new Match3Stats();
                return _data.Stats;
            }
        }

        public MovePack MovesPack
        {
            get { return _staticMatch3Data.MovesPack; }
        }
        /// <summary>
        /// A counter past the end of the list clamps to the last price. With three prices, counters
        /// 0, 1 and 2 give each price in turn, and 3 or more give the third.
        /// </summary>
        public MovePackPrice MovesPackPrice
        {
            get
            {
                MovePackPrice[] moveprices = _staticMatch3Data.MovesPack.MovePackPrices;

                if (MovesPackPriceCounter > moveprices.Length - 1)
                {
                    return moveprices.Last();
                }
                return moveprices[MovesPackPriceCounter];
            }
        }

        public PricePack LivesPackPrice
        {
            get { return _staticMatch3Data.LivesPackPrice.ToDto(); }
        }

        public ObjectPack RewardObjectPack
        {
            // First throws when no static level has the current Level, as happens after the
            // highest level is won.
            get { return ((_staticMatch3Data.Levels.First(x => x.Level == Level)) as StaticData.Match3Level).Reward.ToDto(); }

        }
        public bool IsAllLevelsComplete
        {
            // True once Level is one past the highest static level number; for example, Level 51
            // when static levels go up to 50.
            get { return Level == _staticMatch3Data.Levels.Max(x => x.Level) + 1; }
        }

        /// <summary>
        /// Schedules the next life one interval after onTime rather than after now, so Actualize
        /// can chain due times without drift. A full stock clears the timer instead.
        /// </summary>
        private void UpdateTimeToNextLive(DateTime onTime)
        {
            if (!IsFullLives)
            {
                _data.TimeToNextLive = onTime.AddSeconds(_staticMatch3Data.TimePerOneLiveRegeneration);
            }
            else
            {
                _data.TimeToNextLive = null;
            }

        }
        public DateTime? TimeToFullLives
        {
            get
            {
                // The time of the last missing life. With cap 5, 2 lives, an interval of 1800 s
                // and the next life at T, the result is T + 1800 × 2: lives reach 3 at T, 4 at
                // T+1800 and 5 at T+3600.
                return _data.TimeToNextLive?.AddSeconds(_staticMatch3Data.TimePerOneLiveRegeneration * (_staticMatch3Data.MaxLivesCount - Lives - 1));
            }
        }

        public DateTime? TimeToNextLive
        {
            get
            {
                return _data.TimeToNextLive;
            }
        }
        public void Heartbeat()
        {
            Actualize();
        }
        public void Actualize()
        {
            DateTime actualTime = _timeReader.Time;
            // A clock that has not moved past the last actualized time only refreshes ActualTime
            // and grants nothing.
            if (_data.ActualTime >= _timeReader.Time)
            {
                _data.ActualTime = actualTime;
            }
            else
            {
                // Example with a 600 s interval, 2 of 5 lives, the next life at 10:00 and now
                // 10:25: lives go to 3 (next 10:10), then 4 (next 10:20), then 5. At 5 the timer
                // becomes null and the loop ends.
                while (TimeToNextLive.HasValue && TimeToNextLive <= actualTime)
                {
                    Lives++;
                    UpdateTimeToNextLive(TimeToNextLive.Value);
                }
                _data.ActualTime = actualTime;
            }
        }
        public void StartGame(params string[] bonusPacks)
        {
            // Lives regenerated since the last update must count toward the check below.
            Actualize();
            if (Lives <= 0 && !_player.BoosterKeeper.HasUnlimitedMatch3LifeBooster)
                throw new Exception($"Can't start the new game. Lives count must be greater than 0. Actual Lives count { Lives}");
            if (IsAllLevelsComplete)
                throw new Exception("Can't start the new game. All levels completed");

            // Runs before InGame is set, so a missing bonus pack throws with the game not
            // marked as started and no pack consumed.
            PrepareBonusesForStartGame(bonusPacks);
            // Each game starts at the first move-pack price.
            _movesPackPriceCounter = 0;
            _data.InGame = true;
            _commandRegistrator.RegisterCommand(CommandNames.Match3StartGame, new Match3StartGameArgs { BonusPacks = bonusPacks });
            OnStart(new OnStartGameEventArgs { Bonuses = bonusPacks, EventTime = _timeReader.Time, Level = Level });
        }

        public int Level
        {
            get { return _data.Level; }
            private set
            {
                _data.Level = value;
            }
        }

        public int MaxLivesCount
        {
            get { return _staticMatch3Data.MaxLivesCount; }
        }

        public int GameLevel
        {
            get { return Level - 1; }
        }
        public int Lives
        {
            get { return _data.Lives; }
            private set
            {
                // Clamps the value into 0..MaxLivesCount (7 becomes 5 with a cap of 5).
                // OnLivesChange is raised only when the stored count actually changes.
                int lives = value;
                if (!(lives < _staticMatch3Data.MaxLivesCount))
                {
                    lives = _staticMatch3Data.MaxLivesCount;
                }
                if (lives < 0) lives = 0;
                if (lives == _data.Lives) return;
                _data.Lives = lives;
                OnLivesChange(this, _data.Lives);
            }
        }

        public Dto.Entity.Match3 Data
        {
            get { return _data; }
        }

        public bool IsNotificationEnabled()
        {
            return Lives > 3;
        }

        public List<AmountObject> BonusPacks
        {
            get { return _data.BonusPacks; }
        }
        public int MovesPackPriceCounter
        {
            get
            {
                return _movesPackPriceCounter;
            }
        }
        /// <summary>
        /// Every requested id is checked against its available amount before any unit is consumed,
        /// so a failure leaves every pack untouched. Duplicates count: asking for pack_spider twice
        /// with 1 in stock gives group count 2 against sum 1, so it throws.
        /// </summary>
        private void PrepareBonusesForStartGame(params string[] bonusPacks)
        {
            if (bonusPacks == null || !bonusPacks.Any()) return;
            if (bonusPacks.GroupBy(x => x).Any(g => BonusPacks.Where(x => x.ObjectId == g.Key && x.Amount >= 1).Sum(x => x.Amount) < g.Count()))
                throw new Exception("Bonus pack not found or not enought items");
            // Each request takes one unit from the first entry of that id that still holds at
            // least one.
            foreach (string bonusPack in bonusPacks)
            {
                var pack = BonusPacks.FirstOrDefault(x => x.ObjectId == bonusPack && x.Amount >= 1);
                if (pack == null) throw new Exception("Bonus pack not found or not enought items");
                pack.Amount--;
            }
        }

        /// <summary>
        /// Takes one shovel and throws when none is left; it does not check InGame.
        /// </summary>
        public void UseShovel()
        {
            var shovelPack = BonusPacks.FirstOrDefault(x => x.ObjectId == "pack_shovel" && x.Amount >= 1);
            if (shovelPack == null) throw new Exception("Bonus pack not found or not enought items");
            shovelPack.Amount--;
            _commandRegistrator.RegisterCommand(CommandNames.Match3UseShovel, CommandArgs.Empty);
            OnUseShovel();
        }
        /// <summary>
        /// Life packs never enter the list; they go through TakeLife, which throws at the cap, so
        /// CanTakeBonus (used by Steward.HasFreePlaceFor) is the check to run first.
        /// </summary>
        public void AddBonusPacks(params AmountObject[] bonusPacks)
        {
            if (bonusPacks == null || !bonusPacks.Any()) return;
            foreach (AmountObject bonusPack in bonusPacks)
            {
                if (bonusPack.ObjectId == StaticObjects.pack_life.ToString())
                {
                    TakeLife();
                    continue;
                }

                // Other packs are merged into the existing entry with the same id or appended as a
                // new object, so the caller's instance is never stored.
                AmountObject packbonus = BonusPacks.FirstOrDefault(x => x.ObjectId == bonusPack.ObjectId);
                if (packbonus != null)
                {
                    packbonus.Amount += bonusPack.Amount;
                }
                else
                {
                    BonusPacks.Add(new AmountObject { ObjectId = bonusPack.ObjectId, Amount = bonusPack.Amount });
                }
            }
            // Raised once after the loop. If TakeLife throws partway, packs earlier in the loop
            // are already applied and the event is not raised.
            OnBonusChange(this);
        }
    }
}
