using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JaltaBex.Shared.Bl
{
    /// <summary>
    /// One park: its alleys in static data order. A park opens once the one before is completed.
    /// </summary>
    public class Park
    {
        private readonly Dto.Entity.Park _data;
        private readonly Park _previusPark;

        public Park(StaticData.Park staticData, Dto.Entity.Park data, Park previus,
            StaticData.IStaticStorage staticStorage, ICommandRegistrator commandRegistrator, ITimeReader timeReader)
        {
            _data = data;
            _previusPark = previus;

            Alley previusAlley = null;
            var alleys = new List<Alley>();
            foreach (var staticAlley in staticData.Alleys)
            {
                // Alleys missing from the saved data are created and added to it.
                var dataAlley = _data.Alleys.FirstOrDefault(x => x.Id == staticAlley.Id);
                if (dataAlley == null)
                {
                    dataAlley = new Dto.Entity.Alley {Id = staticAlley.Id, Hills = new List<Dto.Entity.Hill>()};
                    _data.Alleys.Add(dataAlley);
                }
                previusAlley = new Alley(staticAlley, dataAlley, previusAlley, this, staticStorage, commandRegistrator, timeReader);
                alleys.Add(previusAlley);
            }
            Alleys = alleys.AsReadOnly();
        }

        public string Id
        {
            get { return _data.Id; }
        }

        public ReadOnlyCollection<Alley> Alleys { get; private set; }

        public bool IsAvailable
        {
            get { return _previusPark == null || _previusPark.IsCompleted; }
        }

        public bool IsCompleted
        {
            get { return Alleys.All(x => x.IsCompleted); }
        }

        /// <summary>
        /// The last available alley; null when the park is not available.
        /// </summary>
        public Alley CurrentAlley
        {
            get { return Alleys.LastOrDefault(x => x.IsAvailable); }
        }
    }
}
