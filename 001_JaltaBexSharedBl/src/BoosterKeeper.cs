/*
 * Turns the saved booster and reward DTOs into runtime booster objects and keeps both lists in
 * step as boosters are used, removed and claimed. An active booster is shown only if the action
 * container holds an action whose guid equals the booster id, which ties booster lifetime to that
 * action. Using a booster either extends the running action for the same booster type or starts a
 * new action with its runtime booster. Removing one can turn it into a claimable reward, and
 * claiming pays it to the steward. The summed grow value is cached and republished through events
 * after each change.
 */
namespace JaltaBex.Shared.Bl
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Dto.Commands;
	using Dto.Entity;
	using Extensions;
	using StaticData;
	using StaticData.Types;
	using Action = Dto.Entity.Action;

	public class BoosterKeeper
	{
		public BoosterKeeper(BoosterContainer boosterContainer, ITimeReader timeReader, 
            ActionContainer actionContainer, IStaticStorage staticStorage, ICommandRegistrator commandRegistrator)
		{
			_boosterContainer = boosterContainer;
			_timeReader = timeReader;
			_actionContainer = actionContainer;
            _staticStorage = staticStorage;
		    _commandRegistrator = commandRegistrator;
			Init();
		}

		private readonly BoosterContainer _boosterContainer;
		private readonly ITimeReader _timeReader;
		private readonly ActionContainer _actionContainer;
		private readonly IStaticStorage _staticStorage;
		private readonly ICommandRegistrator _commandRegistrator;
		private List<Booster> _currentBoosters;

	    private static Booster CreateGrowBooster(Dto.Entity.Booster booster, Shared.StaticData.Booster staticBooster, Action action)
	    {
	        return new GrowBooster(booster.Id, booster.ObjectId, new BoosterValue(staticBooster), action);
	    }

	    private static Booster CreateMatch3LifeBooster (Dto.Entity.Booster booster, Action action)
	    {
	        return new Match3LifeBooster(booster.Id, booster.ObjectId, action);
	    }

	    private static Booster CreateRewardBooster(Dto.Entity.Booster booster, Shared.StaticData.Booster staticBooster)
	    {
	        return new RewardBooster(booster.Id, booster.ObjectId, staticBooster.Reward.ToDto());
	    }

        /// <summary>
        /// Subtypes are checked in order, so a booster that is both Grow and Match3Life becomes a
        /// grow booster; no subtypes gives ArgumentException, only unknown ones
        /// NotSupportedException.
        /// </summary>
        private Booster CreateBooster(Dto.Entity.Booster booster, Action action)
        {
            var staticBooster = _staticStorage.Get<Shared.StaticData.Booster>(booster.ObjectId);
            if(!staticBooster.Subtypes.Any())
                throw new ArgumentException(string.Format("Booster Id-{0} doesn't any subtypes", booster.ObjectId));

            if (staticBooster.IsSubtypeOf(StaticSubtypes.Grow))
                return CreateGrowBooster(booster, staticBooster, action);
            if (staticBooster.IsSubtypeOf(StaticSubtypes.Match3Life))
                return CreateMatch3LifeBooster(booster, action);
            
            throw new NotSupportedException(string.Format("Booster Id-{0} have subtypes [{1}]. No one not supported.",
                booster.ObjectId, string.Join(",", staticBooster.Subtypes.Select(x => x.ToString()).ToArray())));
        }

		private void Init()
		{
			_currentBoosters = new List<Booster>();
            if (_boosterContainer.Boosters != null)
            {
                foreach (var booster in _boosterContainer.Boosters)
                {
                    Action action;
                    // Boosters without a matching action are skipped and get no runtime object,
                    // though their DTO stays in the container.
                    if (!_actionContainer.TryGetAction(booster.Id, out action))
                        continue;
                    _currentBoosters.Add(CreateBooster(booster, action));
                }
            }

		    if (_boosterContainer.Rewards != null)
		    {
                foreach (var reward in _boosterContainer.Rewards)
		        {
		            _currentBoosters.Add(
		                CreateRewardBooster(reward,
		                                    _staticStorage.Get<Shared.StaticData.Booster>(reward.ObjectId)));
		        }
		    }
		}

	    /// <summary>
	    /// SingleOrDefault throws if more than one Match3Life booster is present.
	    /// </summary>
	    public bool HasUnlimitedMatch3LifeBooster
	    {
	        get { return (SingleOrDefault<Match3LifeBooster>() != null); }
	    }

        /// <summary>
        /// The guid must be non-empty and unused by any action, even when the booster then stacks
        /// onto an existing action.
        /// </summary>
        public void UseBooster (string boosterId, string guid)
        {
            if (String.IsNullOrEmpty(guid))
                throw new ArgumentNullException("guid");
            
            if (_actionContainer.Exists(guid))
				throw new InvalidOperationException(string.Format("Duplicate entry for action guid '{0}'", guid));
            Shared.StaticData.Booster staticBooster = _staticStorage.Get<Shared.StaticData.Booster>(boosterId);
            var time = _timeReader.Time;
            var action = _actionContainer.SelectBySourceObject(boosterId).FirstOrDefault();
            // Stacking: using a booster with a 3600-second duration twice yields one action of
            // 7200 seconds; the second guid is not stored anywhere.
            if (action != null)
            {
                action.Duration += staticBooster.Duration;
            }
            else
            {
                action = Action.Create(guid, ActionType.Boost, time, staticBooster.Duration, boosterId);
                _actionContainer.Add(action);
                var booster = new Dto.Entity.Booster() { Id = guid, ObjectId = boosterId };
                _boosterContainer.Boosters.Add(booster);
                
                _currentBoosters.Add(CreateBooster(booster, action));
            }
            // Assigning through the setter raises OnBoostersValueChange before OnBoostersChange.
            GrowValue = RecalculateGrowValue();
            OnBoostersChange(this);
        }

        /// <summary>
        /// Pays the pack, removes the reward from both the runtime and saved lists and registers a
        /// command; unlike use and remove, it raises no change events.
        /// </summary>
        public void ClaimReward(string guid, Steward steward)
        {
            var booster = Rewards.FirstOrDefault(x => x.Id == guid);

            if (booster == null)
                throw new InvalidOperationException(string.Format("Reward with guid '{0}' not found", guid));

            steward.TakeObjectPack(booster.Reward);
            booster.Claim();
            _currentBoosters.Remove(booster);
            var boosterToRemove = _boosterContainer.Rewards.FirstOrDefault(x => x.Id == guid);
            if(boosterToRemove != null)
                _boosterContainer.Rewards.Remove(boosterToRemove);
            _commandRegistrator.RegisterCommand(CommandNames.ClaimBooster, new ClaimBoosterRewardArgs{ Guid = guid });
        }

		/// <summary>
		/// Both the runtime booster and its saved DTO must exist, otherwise it throws before
		/// changing anything; the action in ActionContainer is not touched here.
		/// </summary>
		public void RemoveBooster(string guid)
		{
                var booster = _currentBoosters.FirstOrDefault(x => x.Id == guid);
                
                if(booster == null) 
					throw new InvalidOperationException(string.Format("Can't remove action booster. Don't exist with guid '{0}' ", guid));

                var boosterToRemove = _boosterContainer.Boosters.FirstOrDefault(x => x.Id == guid);
                
                if (boosterToRemove == null)
                    throw new InvalidOperationException(
                        string.Format("Can't remove booster. Don't exist with guid '{0}' ", guid));
                 _currentBoosters.Remove(booster);
                _boosterContainer.Boosters.Remove(boosterToRemove);
                var staticBooster = _staticStorage.Get<Shared.StaticData.Booster>(booster.BoosterId);
                var reward = staticBooster.Reward.ToDto();
                // A booster whose static data carries a reward reappears as a reward booster with
                // the same id, so ClaimReward can later find it by that guid.
                if (!reward.IsNullOrEmpty())
                {
                    var rewardBooster = new Dto.Entity.Booster() {Id = booster.Id, ObjectId = booster.BoosterId};
                    _currentBoosters.Add(CreateRewardBooster(rewardBooster, staticBooster));
                    _boosterContainer.Rewards.Add(rewardBooster);
                }
                GrowValue = RecalculateGrowValue();
               OnBoostersChange(this);
		}

        private BoosterValue _currentValue;
        /// <summary>
        /// First read computes the value lazily without raising the event; only assignments notify
        /// listeners.
        /// </summary>
        public BoosterValue GrowValue
        {
            get
            {
                if(_currentValue == null)
                    _currentValue = RecalculateGrowValue();
                return _currentValue;
            }
            set
            {
                _currentValue = value;
                OnBoostersValueChange(this, value);
            }
        }

        /// <summary>
        /// Filters by runtime type and sorts with the Booster type's default comparer, returning a
        /// snapshot that later changes do not affect.
        /// </summary>
        public ReadOnlyCollection<T> Select<T>() where T : Booster
        {
            return
                _currentBoosters.Where(x => x is T).Cast<T>().OrderBy(x => x).ToList().
                    AsReadOnly();
        }

        /// <summary>
        /// Throws when more than one booster of type T exists; returns null when there is none.
        /// </summary>
        public T SingleOrDefault<T>() where T : Booster
        {
            return (T) _currentBoosters.SingleOrDefault(x => x is T);
        }

        public ReadOnlyCollection<RewardBooster> Rewards
        {
            get { return Select<RewardBooster>(); }
        }

        /// <summary>
        /// Adds each grow booster's parts separately: boosters of (10, 0.1) and (5, 0.2) give (15,
        /// 0.3).
        /// </summary>
        private BoosterValue RecalculateGrowValue()
        {
            var result = new BoosterValue(0f, 0f);
            foreach (var booster in Select<GrowBooster>())
            {
                result.Absolute += booster.Value.Absolute;
                result.Relative += booster.Value.Relative;
            }
            return result;
        }

        #region Events

        /// <summary>
        /// Both events start with an empty handler, so raising them needs no null check.
        /// </summary>
        public event Action<BoosterKeeper, BoosterValue> OnBoostersValueChange = delegate { };
        public event Action<BoosterKeeper> OnBoostersChange = delegate { };

        #endregion
    }
}
