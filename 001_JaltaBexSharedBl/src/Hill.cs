using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaltaBex.Shared.StaticData;

namespace JaltaBex.Shared.Bl
{
    /// <summary>
    /// One hill of an alley: its slots in static data order. A hill opens once its alley is
    /// available and the hill before is completed; it is completed when no slot has a next stage.
    /// Built characters get hungry once per feeding cooldown.
    /// </summary>
    public class Hill
    {
        public event EventHandler OnAvailable;
        public event EventHandler OnComplete;

        private readonly Dto.Entity.Hill _data;
        private readonly Hill _previusHill;
        private readonly Alley _alley;
        private readonly IStaticStorage _staticStorage;
        private readonly ITimeReader _timeReader;
        private bool _wasAvailable;
        private bool _wasCompleted;

        public Hill(StaticData.Hill staticData, Dto.Entity.Hill data, Hill previus, Alley alley,
            IStaticStorage staticStorage, ICommandRegistrator commandRegistrator, ITimeReader timeReader)
        {
            _data = data;
            _previusHill = previus;
            _alley = alley;
            _staticStorage = staticStorage;
            _timeReader = timeReader;

            var slots = new List<Slot>();
            foreach (var staticSlot in staticData.Slots)
            {
                // Slots missing from the saved data are created and added to it.
                var dataSlot = _data.Slots.FirstOrDefault(x => x.Number == staticSlot.Number);
                if (dataSlot == null)
                {
                    dataSlot = ParkManager.CreateDtoSlotFromStaticData(staticSlot);
                    _data.Slots.Add(dataSlot);
                }
                var slot = new Slot(dataSlot, staticSlot, this, staticStorage, commandRegistrator);
                slot.OnChange += (sender, args) => CheckState();
                slots.Add(slot);
            }
            Slots = slots.AsReadOnly();

            _wasAvailable = IsAvailable;
            _wasCompleted = IsCompleted;
        }

        public string Id
        {
            get { return _data.Id; }
        }

        public ReadOnlyCollection<Slot> Slots { get; private set; }

        public Alley Alley
        {
            get { return _alley; }
        }

        public bool IsAvailable
        {
            get { return _alley.IsAvailable && (_previusHill == null || _previusHill.IsCompleted); }
        }

        public bool IsCompleted
        {
            get { return Slots.All(x => !x.HasNextStage); }
        }

        /// <summary>
        /// The first slot with a next stage; null when the hill is completed.
        /// </summary>
        public Slot CurrentSlot
        {
            get { return Slots.FirstOrDefault(x => x.HasNextStage); }
        }

        public bool IsAnybodyHangry
        {
            get { return Slots.Any(x => x.IsHungry); }
        }

        /// <summary>
        /// When the built characters get hungry next; DateTime.MaxValue when none can.
        /// </summary>
        public DateTime HungryTime
        {
            get
            {
                if (!Slots.Any(x => x.IsCharachterSlot && x.CurrentStageIndex > 0 && !x.IsHungry))
                    return DateTime.MaxValue;
                return _data.LastHungryTime.AddSeconds(_staticStorage.StaticData.CharacterFeeding.Cooldown);
            }
        }

        internal void Actualize()
        {
            var time = _timeReader.Time;
            var hungryTime = HungryTime;
            // The hunger clock stands at now while no character can get hungry, so a new
            // character gets a whole cooldown.
            if (hungryTime == DateTime.MaxValue)
            {
                _data.LastHungryTime = time;
            }
            else if (hungryTime <= time)
            {
                _data.LastHungryTime = time;
                foreach (var slot in Slots)
                {
                    slot.MakeHungry();
                }
            }
            CheckState();
        }

        /// <summary>
        /// Raises OnAvailable and OnComplete when the state has turned since the last check.
        /// </summary>
        private void CheckState()
        {
            var isAvailable = IsAvailable;
            var isCompleted = IsCompleted;
            if (isAvailable && !_wasAvailable) OnAvailable?.Invoke(this, EventArgs.Empty);
            if (isCompleted && !_wasCompleted) OnComplete?.Invoke(this, EventArgs.Empty);
            _wasAvailable = isAvailable;
            _wasCompleted = isCompleted;
        }
    }
}
