/*
 * Wraps one alley's static definition and saved state, building its hills as a chain and keeping a
 * star progress total that follows every slot change. The constructor must run InitHills before
 * creating Progress, because RecalculateProgress reads Hills and writes into Progress.
 * Availability depends on the park and on the previous alley being completed. Taking the reward
 * pays out through the steward, marks the saved state and registers a command for the server side.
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

    public class Alley
    {
        public Alley(StaticData.Alley staticData, Dto.Entity.Alley data,
            Alley previus, Park park,
            StaticData.IStaticStorage staticStorage,
            ICommandRegistrator commandRegistrator, ITimeReader timeReader)
        {
            _staticData = staticData;
            _previusAlley = previus;
            _park = park;
            _staticStorage = staticStorage;
            _commandRegistrator = commandRegistrator;
            _timeReader = timeReader;

            _data = data;
            InitHills();

            Progress = new Progress();
            RecalculateProgress();
        }

        /// <summary>
        /// Sums over all slots of all hills: slots with 3 and 5 stars and 2 and 0 spent give Max 8
        /// and Current 2.
        /// </summary>
        private void RecalculateProgress()
        {
            var max = 0;
            var current = 0;
            foreach (var hill in Hills)
            {
                foreach (var slot in hill.Slots)
                {
                    max += slot.StarsCount;
                    current += slot.StarsSpended;
                }
            }
            Progress.Max = max;
            Progress.Current = current;
        }

        /// <summary>
        /// Walks hills in static order, links each to the one before it, and adds a fresh DTO hill
        /// to the saved data when none matches by id, so this mutates _data.
        /// </summary>
        private void InitHills()
        {
            Hill previus = null;
            var result = new List<Hill>();
            foreach (var staticDataHill in _staticData.Hills)
            {
                var dataHill = _data.Hills.FirstOrDefault(x => x.Id == staticDataHill.Id);
                if (dataHill == null)
                {
                    dataHill = ParkManager.CreateDtoHillFromStaticData(staticDataHill);
                    _data.Hills.Add(dataHill);
                }
                var hill = new Hill(staticDataHill, dataHill, previus,
                                    this, _staticStorage, _commandRegistrator, _timeReader);
                // Every slot reports changes here, so Progress is recomputed from all slots rather
                // than adjusted incrementally.
                hill.Slots.ToList().ForEach(x => x.OnChange += OnAnySlotChange);
                result.Add(hill);
                previus = hill;
            }

            Hills = result.AsReadOnly();
        }

        private void OnAnySlotChange(object sender, EventArgs eventArgs)
        {
            RecalculateProgress();
        }

        public ReadOnlyCollection<Hill> Hills { get; private set; }

		public bool IsCompleted
		{
			// An alley with no hills counts as completed, since All is true on an empty sequence.
			get { return Hills.All(x => x.IsCompleted); }
		}

        public bool IsRewardTaked
        {
            get { return _data.IsRewardTaked; }
        }

        public string BackgroundId
        {
            get { return _staticData.BackgroundId; }
        }

        public int BackgroundM3Id
        {
            get { return _staticData.BackgroundM3Id; }
        }

        public ObjectPack Reward
        {
            get { return _staticData?.Reward.ToDto(); }
        }

        public bool IsComingSoon
        {
            get { return _staticData.ComingSoon; }
        }

        /// <summary>
        /// Refuses a second payout and refuses before completion; the saved flag is set before the
        /// command is registered.
        /// </summary>
        public void TakeReward(Steward steward)
        {
            if (IsRewardTaked)
                throw new InvalidOperationException(
                    $"Can't take reward for completing alley - {_staticData.Id}. The reward is allready taked.");

            if (!IsCompleted)
                throw new InvalidOperationException(
                    $"Can't take reward for completing alley - {_staticData.Id}. Alley is not completed yet.");

            var pack = Reward;
            // An empty or missing pack skips the payout but still marks the reward as taken.
            if (!pack.IsNullOrEmpty()) steward.TakeObjectPack(Reward);
            _data.IsRewardTaked = true;

            _commandRegistrator.RegisterCommand(CommandNames.AlleyTakeReward,
                new AlleyTakeRewardArgs {AlleyId = Id, ParkId = _park.Id});
        }

        public Hill this[string hillId]
        {
            // Returns null when no hill has this id.
            get { return Hills.FirstOrDefault(x => x.Id == hillId); }
        }

        public Hill this[int hillIndex]
        {
            // Returns null rather than throwing for an index out of range.
            get { return Hills.ContainsIndex(hillIndex) ? Hills[hillIndex] : null; }
        }

	    public bool IsAvailable
	    {
            // The first alley has no previous one, so only the park decides its availability.
            get { return Park.IsAvailable && (_previusAlley == null || _previusAlley.IsCompleted); }
	    }

        public Hill CurrentHill
        {
            get
            {
                // The last hill in order that is available, or null when none is.
                return Hills.LastOrDefault(x => x.IsAvailable);
            }
        }

        public string Id
        {
            get { return _data.Id; }
        }

        public Park Park
        {
            get { return _park; }
        }


        private readonly StaticData.Alley _staticData;
        private readonly Dto.Entity.Alley _data;
        /// <summary>
        /// Public but readonly: the same Progress instance is kept and its Max and Current are
        /// rewritten in place.
        /// </summary>
        public readonly Progress Progress;
        private readonly Alley _previusAlley;
        private readonly Park _park;
        private readonly StaticData.IStaticStorage _staticStorage;
        private readonly ICommandRegistrator _commandRegistrator;
        private readonly ITimeReader _timeReader;
    }
}
