using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// LastWateringTime applies to the whole garden, not to single slots.
    /// </summary>
    [Serializable]
    public class Garden
    {
        public string Id;
        
        /// <summary>
        /// Время последнего полива в саду.
        /// </summary>
        public DateTime LastWateringTime;

        public List<GardenSlot> GardenSlots;
    }
}
