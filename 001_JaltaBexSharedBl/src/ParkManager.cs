using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaltaBex.Shared.StaticData;

namespace JaltaBex.Shared.Bl
{
    /// <summary>
    /// Owns all the player's parks in static data order; parks, alleys, hills and slots missing
    /// from the saved data are created from static data, as Gardener does with gardens.
    /// </summary>
    public class ParkManager
    {
        public ParkManager(IStaticStorage staticStorage, ITimeReader timeReader, List<Dto.Entity.Park> parks,
            ICommandRegistrator commandRegistrator)
        {
            Park previus = null;
            var result = new List<Park>();
            foreach (var staticPark in staticStorage.StaticData.Parks)
            {
                var dataPark = parks.FirstOrDefault(x => x.Id == staticPark.Id);
                if (dataPark == null)
                {
                    dataPark = new Dto.Entity.Park {Id = staticPark.Id, Alleys = new List<Dto.Entity.Alley>()};
                    parks.Add(dataPark);
                }
                previus = new Park(staticPark, dataPark, previus, staticStorage, commandRegistrator, timeReader);
                result.Add(previus);
            }
            Parks = result.AsReadOnly();
        }

        public ReadOnlyCollection<Park> Parks { get; private set; }

        /// <summary>
        /// The last available park.
        /// </summary>
        public Park Current
        {
            get { return Parks.LastOrDefault(x => x.IsAvailable); }
        }

        public void Actualize()
        {
            foreach (var hill in Parks.SelectMany(x => x.Alleys).SelectMany(x => x.Hills))
            {
                hill.Actualize();
            }
        }

        public Alley GetAlleyById(string alleyId)
        {
            return Parks.SelectMany(x => x.Alleys).FirstOrDefault(x => x.Id == alleyId);
        }

        public Hill GetHillById(string hillId)
        {
            return Parks.SelectMany(x => x.Alleys).SelectMany(x => x.Hills).FirstOrDefault(x => x.Id == hillId);
        }

        public static Dto.Entity.Hill CreateDtoHillFromStaticData(StaticData.Hill staticHill)
        {
            return new Dto.Entity.Hill
            {
                Id = staticHill.Id,
                Slots = staticHill.Slots.Select(CreateDtoSlotFromStaticData).ToList()
            };
        }

        /// <summary>
        /// A new slot stands on stage 0 with the first option of that stage.
        /// </summary>
        internal static Dto.Entity.Slot CreateDtoSlotFromStaticData(StaticData.Slot staticSlot)
        {
            return new Dto.Entity.Slot
            {
                Number = staticSlot.Number,
                Option = staticSlot.Stages.First().Options.FirstOrDefault()
            };
        }
    }
}
