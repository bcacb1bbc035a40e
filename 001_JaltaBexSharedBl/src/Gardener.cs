/*
 * Builds one Garden per static garden definition, in static order. Any garden missing from the
 * player's DTO is created and added there. The gardens are chained so each becomes available once
 * the one before it is completed. Plant adds availability, lock and price checks on top of
 * Garden.Plant and spends the price. Watering and TakeReward find slots by garden id and register
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq; 
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.StaticData;
using DtoGarden = JaltaBex.Shared.Dto.Entity.Garden;
using DtoGardenSlot = JaltaBex.Shared.Dto.Entity.GardenSlot;
using DtoObjectPack = JaltaBex.Shared.Dto.Entity.ObjectPack;
using DtoPlayer = JaltaBex.Shared.Dto.Entity.Player;
using Garden = JaltaBex.Shared.Bl.Garden;

namespace JaltaBex.Shared.Bl
{
    public class Gardener
    {
        private readonly DtoPlayer _dtoPlayer;
        private readonly ITimeReader _timeReader;
        private readonly Player _player;
        private readonly IStaticStorage _staticStorage;
        private readonly ICommandRegistrator _commandRegistrator;
         
        public Gardener(DtoPlayer dtoPlayer, ITimeReader timeReader, Player player, IStaticStorage staticStorage, ICommandRegistrator commandRegistrator)
        {
            _dtoPlayer = dtoPlayer;
            _timeReader = timeReader;
            _player = player;
            _staticStorage = staticStorage;
            _commandRegistrator = commandRegistrator;
            InitGardens(dtoPlayer);
        }

        public ReadOnlyCollection<Garden> Gardens { get; private set; }

        public void Actualize()
        {
            foreach (var garden in Gardens)
            {
                garden.Actualize();
            }
            
        }

        /// <summary>
        /// DTO gardens whose ids are not in the static data are not wrapped.
        /// </summary>
        private void InitGardens(DtoPlayer dtoPlayer)
        {
            Garden previesGarden = null;
            var gardens = new List<Garden>();
            foreach (var staticGarden in _staticStorage.StaticData.Gardens)
            {
                var garden = dtoPlayer.Gardens.FirstOrDefault(x => x.Id.Equals(staticGarden.Id));
                if (garden == null)
                {
                    garden = CreateDtoGardenFromStatic(staticGarden);
                    // Adding the new garden to the player's DTO list keeps it in the player's
                    // data.
                    dtoPlayer.Gardens.Add(garden);
                }

                var playerGarden = new Garden(garden, _staticStorage, previesGarden, _timeReader, _commandRegistrator);
                gardens.Add(playerGarden);

                previesGarden = playerGarden;
            }
            Gardens = gardens.AsReadOnly();
        }

        /// <summary>
        /// Slot numbers match their index, and only slot 0 is unlocked. For example, CountSlots 3
        /// gives numbers 0, 1, 2 with IsLock false, true, true. LastWateringTime is now, so the
        /// first watering falls due one period later.
        /// </summary>
        private Dto.Entity.Garden CreateDtoGardenFromStatic(StaticData.Garden staticGarden)
        {
            var slots = new List<DtoGardenSlot>();
            for (var i = 0; i < staticGarden.CountSlots; i++)
            {
                slots.Add(new DtoGardenSlot { IsLock = i != 0, Number = i, Phase = Dto.Entity.GardenSlotPhases.Empty });
            }
            return new Dto.Entity.Garden
                           {
                               Id = staticGarden.Id,
                               LastWateringTime = _timeReader.Time,
                               GardenSlots = slots
                           };
        }
        
        /// <summary>
        /// Passes straight through to the garden, with no availability or lock checks.
        /// </summary>
        public void Grow(Garden garden, int slotNumber, DtoObjectPack rewards = null, string plantId = null)
        {
            garden.Grow(slotNumber, rewards, plantId);
        }

        public void Watering(string gardenId, int slotNumber)
        {
            // Calls the slot directly instead of Garden.Watering, so OnWatering is not raised and
            // the command is registered here.
            this[gardenId][slotNumber].Watering(_staticStorage.StaticData.Gardener);
            _commandRegistrator.RegisterCommand(CommandNames.GardenWatering, new GardenWateringArgs{GardenId = gardenId, Number = slotNumber});
        }

        public void Plant(Garden garden, int slotNumber)
        {
            // All checks run before anything changes, and the price is spent only after
            // Garden.Plant succeeds. An empty price makes planting free.
            if (!garden.IsAvailable)
                throw new InvalidOperationException(string.Format("Can't plant on garden {0}. Not avaible yet!", garden.Id));
            if (garden[slotNumber].IsLock)
                throw new InvalidOperationException(string.Format("Can't plant on garden {0}:{1}. Slot is locked", garden.Id, slotNumber));
            var price = _staticStorage.StaticData.Gardener.GrowPrice.ToDto();
            if (!price.IsNullOrEmpty()&&!_player.Steward.EnoughtTo(price))
                throw new InvalidOperationException(string.Format("Can't plant for garden {0}. Not enough resources", garden.Id));
            garden.Plant(slotNumber);
            if(!price.IsNullOrEmpty())
            {
                _player.Steward.Spend(price);

            }
        }

        public Garden this[string gardenId]
        {
            get
            {
                // Matches by Id and throws when no garden has that id.
                var garden = Gardens.FirstOrDefault(garden1 => garden1.Id.Equals(gardenId));
                if (garden == null)
                    throw new Exception(string.Format("Garden {0} not found.", gardenId));
                return garden;
            }
        }

        /// <summary>
        /// The last garden, in static order, whose predecessor is completed. The first garden is
        /// always available, so this is null only when there are no gardens.
        /// </summary>
        public Garden CurrentGarden { get { return Gardens.LastOrDefault(x => x.IsAvailable); } }

        public void TakeReward(string gardenId, int slotNumber)
        {
            var slot = this[gardenId][slotNumber];
            if (!slot.HasReward)
                throw new InvalidOperationException(string.Format("Garden slot {0}:{1} does't has reward!", gardenId, slotNumber));
            // The reward is handed to the steward before it is cleared. The command uses the same
            // name as Garden.TakeAward but also carries the slot number.
            _player.Steward.TakeObjectPack(slot.Data.Reward);
            slot.Data.Reward = null;
            _commandRegistrator.RegisterCommand(CommandNames.GardenAward, new GardenAwardArgs { GardenId = gardenId, SlotNumber = slotNumber });
        }
    }
}
