using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class Hill
    {
        /// <summary>
        /// LastHungryTime is kept for each hill.
        /// </summary>
        public string Id;

        /// <summary>
        ///     Слоты горки.
        /// </summary>
        public List<Slot> Slots;

        /// <summary>
        /// Время последнего доступа к данной горке
        /// </summary>
        public DateTime LastHungryTime;
    }
}
