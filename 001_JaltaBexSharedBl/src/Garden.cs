/*
 * Wraps a DTO garden and its slots and moves each slot through the phases Empty, Planted and
 * Growed. Each GardenSlot is built with a link to the slot before it, which decides whether it is
 * locked. A garden is available only once the garden before it is completed. Actualize starts a
 * new watering cycle once LastWateringTime plus WateringPeriod seconds has passed. Plant,
 * Watering, Grow and TakeAward each record a command through ICommandRegistrator, and some also
 * raise events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.StaticData;
using DtoGarden = JaltaBex.Shared.Dto.Entity.Garden;
using DtoGardenSlot = JaltaBex.Shared.Dto.Entity.GardenSlot;
using DtoGardenSlotPhases = JaltaBex.Shared.Dto.Entity.GardenSlotPhases;
using DtoObjectPack = JaltaBex.Shared.Dto.Entity.ObjectPack; 

namespace JaltaBex.Shared.Bl
{
    public class Garden
    {
        public event EventHandler OnNeedsWateringPlant;
        public event EventHandler OnWatering;
        public event EventHandler OnPlanted;
        private readonly IStaticStorage _staticStorage;
        private readonly Garden _previesGarden;
        private readonly ITimeReader _timerReader;
        private readonly ICommandRegistrator _commandRegistrator;
        private readonly DtoGarden _data;

        public List<GardenSlot> Slots { get; private set; }

        /// <summary>
        /// The order of _data.GardenSlots sets the lock chain. The first slot has no previous slot,
        /// so it is never locked.
        /// </summary>
        private void InitSlots()
        {
            var slots = new List<GardenSlot>();
            GardenSlot previesSlot = null;
            foreach (var slotData in _data.GardenSlots)
            {
                var slot = new GardenSlot(slotData, previesSlot);
                slots.Add(slot);
                previesSlot = slot;
            }
            Slots = slots;
        }

        public long WateringPeriod
        {
            get { return _staticStorage.StaticData.Gardener.WateringPeriod; }
        }
        /// <summary>
        /// Empty slots are ignored even when their NeedWatering flag is set.
        /// </summary>
        public bool IsNeedsWatering
        {
            get { return _data.GardenSlots.Any(x => x.Phase != DtoGardenSlotPhases.Empty && x.NeedWatering); }
        }

        public bool IsNeedsGrowing
        {
            get { return _data.GardenSlots.Any(x => x.Phase==DtoGardenSlotPhases.Planted); }
        }

        public Garden(DtoGarden data, IStaticStorage staticStorage, Garden previes, ITimeReader timerReader,
            ICommandRegistrator commandRegistrator)
        {
            _data = data;
            _staticStorage = staticStorage;
            _previesGarden = previes;
            _timerReader = timerReader;
            _commandRegistrator = commandRegistrator;
            InitSlots();
        }

        private void MakeAllSlotsNeedingInWatering()
        {
            foreach (var slot in Slots)
            {
                slot.Data.NeedWatering = true;
            }
        }

        /// <summary>
        /// Returns MaxValue when every slot is empty. Otherwise, with LastWateringTime at 10:00 and
        /// a period of 3600, it returns 11:00.
        /// </summary>
        public DateTime WateringTime
        {
            get
            {
                var wateringTime = DateTime.MaxValue;
                if (_data.GardenSlots.Any(x => x.Phase != DtoGardenSlotPhases.Empty))
                    wateringTime = _data.LastWateringTime.AddSeconds(WateringPeriod);
                return wateringTime;
            }
        }

        /// <summary>
        /// Only one cycle is started per call, and it starts from the current time rather than the
        /// due time. With last watering at 10:00, a period of 3600 and now at 12:30, the new
        /// LastWateringTime is 12:30 and the event fires once. Empty slots are flagged as well.
        /// </summary>
        public void Actualize()
        {
            if (_data.LastWateringTime.AddSeconds(WateringPeriod) <= _timerReader.Time)
            {
                _data.LastWateringTime = _timerReader.Time;
                MakeAllSlotsNeedingInWatering();
                _data.LastWateringTime = _timerReader.Time;
                if (OnNeedsWateringPlant != null)
                    OnNeedsWateringPlant(this, EventArgs.Empty);
            }
        }
        public bool IsCompleted
        {
            // A garden with no slots counts as completed.
            get { return _data.GardenSlots.All(x => x.Phase == DtoGardenSlotPhases.Growed); }
        }

        public bool IsAvailable
        {
            // The first garden, which has no previous garden, is always available.
            get { return _previesGarden == null || _previesGarden.IsCompleted; }
        }

        public void Watering(int slotNumber)
        {
           
            // The slot throws if it does not need watering. If that happens, no command is
            // registered and no event is raised.
            this[slotNumber].Watering(_staticStorage.StaticData.Gardener);
            _commandRegistrator.RegisterCommand(CommandNames.GardenWatering, new GardenWateringArgs{GardenId = Id, Number = slotNumber});
            if (OnWatering != null)
                OnWatering(this, EventArgs.Empty);

        }

        /// <summary>
        /// Looks a slot up by its Number, not by its position in the list, and throws when no slot
        /// has that number.
        /// </summary>
        public GardenSlot this[int slotNumber]
        {
            get
            {
                var slot = Slots.FirstOrDefault(x => x.Number == slotNumber);
                if (slot == null)
                    throw new Exception(string.Format("Slot with number {0} not found in garden {1}", slotNumber, _data.Id));

                return slot;
            }
        }

        /// <summary>
        /// Only the phase is checked here. Lock state, availability and price are checked by
        /// Gardener.Plant. OnPlanted fires before the command is registered.
        /// </summary>
        public void Plant(int slotNumber)
        {
            var slot = this[slotNumber];
            if (slot.Phase != DtoGardenSlotPhases.Empty)
                throw new InvalidOperationException(string.Format("Can't plant in slot {0}. Current phase is {1}. Need to be Empty", slotNumber, slot.Phase));
            slot.Data.Phase = DtoGardenSlotPhases.Planted;
          
            if (OnPlanted != null)
                OnPlanted(this, EventArgs.Empty);
            _commandRegistrator.RegisterCommand(CommandNames.GardenPlant, new GardenPlantArgs{GardenId = Id, SlotNumber = slotNumber});
        }

        /// <summary>
        /// For each plant, one row is drawn from GrowRewardTable by weight. The amount is in an
        /// inclusive range because Next excludes its upper bound. For example, Amount 2 and
        /// MaxAmount 5 gives 2 to 5. All draws are joined into one pack.
        /// </summary>
        private DtoObjectPack GenerateRewards(int plantsCount)
        {
            var rewards = DtoObjectPack.Empty();
            for (var i = 0; i < plantsCount; i++)
            {
                var weights = _staticStorage.StaticData.Gardener.GrowRewardTable.Select(x => (int) x.Weight).ToArray();
                var index = RandomExtension.Rng.GetRandomOneOfLineByWeight(weights);
                
                var dropItem = _staticStorage.StaticData.Gardener.GrowRewardTable[index];
                var amount = dropItem.MaxAmount != null
                    ? RandomExtension.Rng.Next((int) dropItem.Amount, (int) dropItem.MaxAmount.Value + 1)
                    : dropItem.Amount;
                var reward = new Dto.Entity.AmountObject { ObjectId = dropItem.ObjectId, Amount = amount }.ToObjectPack(_staticStorage);
                rewards.Join(reward);
            }
            return rewards;
        }

        /// <summary>
        /// A plant and a reward are drawn at random only when the caller does not supply them. The
        /// reward replaces any reward already on the slot. The command records the final plant id
        /// and rewards.
        /// </summary>
        public void Grow(int slotNumber, DtoObjectPack rewards = null, string plantId = null)
        {
            var slot = this[slotNumber];
            if (slot.Phase != DtoGardenSlotPhases.Planted)
                throw new InvalidOperationException(string.Format("Can't grow in slot {0} in garden {1}. Current phase is {2}. Need to be {3}", slotNumber, _data.Id, slot.Phase, DtoGardenSlotPhases.Planted));
            if (plantId == null)
            {
                var weights = _staticStorage.StaticData.Plants.Select(x => x.Weight).ToArray();
                var index = RandomExtension.Rng.GetRandomOneOfLineByWeight(weights);
                var gardenPlant = _staticStorage.StaticData.Plants[index];
                slot.Data.PlotId = gardenPlant.Id;
            }
            else
            {
                slot.Data.PlotId = plantId;
            }
            slot.Data.Phase = DtoGardenSlotPhases.Growed;
            var rewardObject = rewards ?? GenerateRewards(1);
            slot.Data.Reward = rewardObject;
            _commandRegistrator.RegisterCommand(CommandNames.GardenGrow, new GardenGrowArgs { GardenId = Id,Rewards= rewardObject, SlotNumber = slotNumber, PlantId = slot.Data.PlotId });

        }

        public string Id
        {
            get { return _data.Id; }
        }

        /// <summary>
        /// Throws instead of returning false when any slot is not Growed. The method grants nothing
        /// itself; it only registers the command.
        /// </summary>
        public bool TakeAward()
        {
            if(Slots.All(x=>x.Phase == DtoGardenSlotPhases.Growed))
            {
                _commandRegistrator.RegisterCommand(CommandNames.GardenAward, new GardenAwardArgs { GardenId = Id});
                return true;
            }
        
            else
                throw new Exception(string.Format("Garden with id {0} has empty slots or plotlets",Id));
        }

        public GardenSlot CurrentSlot
        {
            get
            {
               // A slot is locked while the slot before it is Empty, so this returns the furthest
               // reachable slot. It is null only when there are no slots.
               return Slots.LastOrDefault(x => !x.IsLock);
            }
        }
    }
}
