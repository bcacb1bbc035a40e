/*
 * Wraps a slot's mutable data record together with its static definition, and carries out the game
 * actions on it. A slot moves through stages by paying each next stage's price; a character slot
 * can become hungry and, when fed, gets a reward; that reward can then be collected. Each action
 * changes the data record and registers a command with the park, alley and hill ids plus the slot
 * number. Where an event exists for the action, it is raised afterwards. Availability comes from
 * the owning hill, while stages, prices and positions come from the static definition. Star totals
 * add up the Stars resource in stage prices.
 */
using System;
using System.Linq;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using JaltaBex.Shared.StaticData.Types;
using ObjectPack = JaltaBex.Shared.Dto.Entity.ObjectPack;

namespace JaltaBex.Shared.Bl
{
    public class Slot
    {
        /// <summary>
        /// OnChange fires only after ChangeStage succeeds. OnBecomeHungry fires only when
        /// MakeHungry switches the flag on, and OnFeed only when Feed clears it. CollectReward
        /// raises no event.
        /// </summary>
        public event EventHandler OnChange;
        public event EventHandler OnBecomeHungry;
        public event EventHandler OnFeed;

        /// <summary>
        /// _data holds the slot's changing state (stage index, option, hunger, reward), while
        /// _staticSlot supplies its fixed stages, type and position.
        /// </summary>
        private readonly JaltaBex.Shared.Dto.Entity.Slot _data;
        private readonly JaltaBex.Shared.StaticData.Slot _staticSlot;
        private readonly Hill _hill;
        private readonly ICommandRegistrator _commandRegistrator;
        private readonly IStaticStorage _staticStorage;

        public Slot(JaltaBex.Shared.Dto.Entity.Slot data, JaltaBex.Shared.StaticData.Slot staticSlot, Hill hill, IStaticStorage staticStorage, ICommandRegistrator commandRegistrator)
        {
            _data = data;
            _staticSlot = staticSlot;
            _hill = hill;
            _staticStorage = staticStorage;
            _commandRegistrator = commandRegistrator;
        }

        public int Number { get { return _data.Number; } }

        public int CurrentStageIndex { get { return _data.StageIndex; } }

        public string CurrentOption { get { return _data.Option; } }

        public float PosX { get { return _staticSlot.PosX; } }

        public float PosY { get { return _staticSlot.PosY; } }

        public float PosZ { get { return _staticSlot.PosZ; } }

        /// <summary>
        /// Returns the stage after the current one, or null when the current stage is the last. For
        /// example, with 3 stages and StageIndex 2, index 3 is not below 3, so the result is null.
        /// </summary>
        public SlotStage NextStage
        {
            get
            {
                var nextStage = CurrentStageIndex + 1;
                if (nextStage < _staticSlot.Stages.Count)
                {
                    return _staticSlot.Stages[nextStage];
                }

                return null;
            }
        }       

        public bool IsDecorSlot { get { return _staticSlot.Type == SlotType.Decor; } }

        public bool IsCharachterSlot { get { return _staticSlot.Type == SlotType.Character; } }

        public bool IsAvailable { get { return _hill.IsAvailable; } }

        public bool HasReward { get { return !_data.Reward.IsNullOrEmpty(); } }

        public ObjectPack Reward { get { return _data.Reward; } }

        /// <summary>
        /// The steward takes the pack before the reward is cleared. If TakeObjectPack throws, the
        /// reward stays on the slot and no command is registered. Once the reward is cleared, the
        /// registered command records the pickup.
        /// </summary>
        public void CollectReward(Steward steward)
        {            
            if (!HasReward)
            {
                return;
            }

            steward.TakeObjectPack(Reward);
            _data.Reward = null;
            _commandRegistrator.RegisterCommand(
                CommandNames.PickReward, 
                new HillSlotArgs
                {
                    AlleyId = _hill.Alley.Id,
                    HillId = _hill.Id,
                    ParkId = _hill.Alley.Park.Id,
                    Number = Number
                });
        }

        public bool IsHungry { get { return _data.IsHungry; } }

        /// <summary>
        /// Only a character slot that is past stage 0 and not already hungry becomes hungry, so
        /// repeated calls raise OnBecomeHungry once.
        /// </summary>
        internal void MakeHungry()
        {
            if (!IsHungry && IsCharachterSlot && CurrentStageIndex > 0)
            {
                _data.IsHungry = true;
                if (OnBecomeHungry != null)
                {
                    OnBecomeHungry(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A non-character slot throws. A character slot that is not hungry is left unchanged, and
        /// no command or event follows.
        /// </summary>
        public void Feed()
        {
            if (!IsCharachterSlot)
            {
                throw new InvalidOperationException("Only character slots can feed up");
            }

            if (IsHungry)
            {
                _data.IsHungry = false;
                // This assigns the feeding reward from static data, replacing any reward that was
                // not collected.
                _data.Reward = _staticStorage.StaticData.CharacterFeeding.Reward.ToDto();
                _commandRegistrator.RegisterCommand(
                    CommandNames.FeedUpCharacter, 
                    new HillSlotArgs
                    {
                        AlleyId = _hill.Alley.Id,
                        HillId = _hill.Id,
                        ParkId = _hill.Alley.Park.Id,
                        Number = Number
                    });
                if (OnFeed != null)
                {
                    OnFeed(this, EventArgs.Empty);
                }
            }
        }

        public bool HasNextStage { get { return NextStage != null; }}

        /// <summary>
        /// Pays the next stage's price and moves the slot to it with the chosen option.
        /// </summary>
        public void ChangeStage(int optionIndex, Steward steward)
        {
            // The slot must have a next stage and the hill must be available; if either fails, the
            // method throws before anything is read, spent or changed.
            var nextStage = NextStage;
            if (nextStage == null)
                throw new InvalidOperationException(string.Format("Slot {0} of hill {1} has no next stage", Number, _hill.Id));
            if (!IsAvailable)
                throw new InvalidOperationException(string.Format("Hill {0} is not available yet", _hill.Id));
            // The option is read before paying, so a wrong index throws with nothing spent.
            var option = nextStage.Options[optionIndex];
            var price = nextStage.Price.ToDto();
            // An empty price skips Spend. Because paying comes before the stage moves, a throw
            // from Spend leaves the stage and option as they were.
            if (!price.IsNullOrEmpty()) steward.Spend(price);

            _data.StageIndex++;
            _data.Option = option;
            // The command carries the option index, not the option value stored in _data.Option.
            _commandRegistrator.RegisterCommand(
                CommandNames.ChangeSlotStage,
                new ChangeSlotStageArgs
                {
                    AlleyId = _hill.Alley.Id,
                    HillId = _hill.Id,
                    ParkId = _hill.Alley.Park.Id,
                    Number = Number,
                    OptionIndex = optionIndex
                });
            if (OnChange != null)
            {
                OnChange(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sums stars over every stage after stage 0. With 4 stages, index 3 is passed and stages
        /// 1, 2 and 3 are counted.
        /// </summary>
        internal int StarsCount { get { return GetSumStarsByStageIndex(_staticSlot.Stages.Count - 1); } }

        /// <summary>
        /// Stage 0's price is skipped and stages 1 to stageIndex are summed, with stageIndex capped
        /// at the last stage. A stage with no price, no resources or no Stars entry adds 0. For
        /// example, if stages 1, 2 and 3 cost 5, 10 and 20 stars, stageIndex 2 gives 15, and
        /// stageIndex 9 with 4 stages is capped to 3 and gives 35.
        /// </summary>
        private int GetSumStarsByStageIndex(int stageIndex)
        {
            if (stageIndex < 1)
            {
                return 0;
            }

            var lastStageIndex = stageIndex >= _staticSlot.Stages.Count ? _staticSlot.Stages.Count - 1 : stageIndex;
            return _staticSlot.Stages.Skip(1).Take(lastStageIndex).Sum(x => (int?)x.Price?.Resources?.FirstOrDefault(y => y.ObjectId == StaticObjects.Stars.ToString())?.Amount ?? 0);
        }

        /// <summary>
        /// The price of a stage is paid to reach it, so summing up to the current stage index gives
        /// the stars already paid for this slot.
        /// </summary>
        internal int StarsSpended { get { return GetSumStarsByStageIndex(_data.StageIndex);} }
    }
}
