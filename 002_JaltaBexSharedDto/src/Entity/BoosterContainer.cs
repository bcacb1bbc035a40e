using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Информация о полученных бустерах
    /// </summary>
    [Serializable]
    public class BoosterContainer
    {
        /// <summary>
        /// Both lists start empty so callers can add without null checks.
        /// </summary>
        public BoosterContainer()
        {
                Boosters = new List<Booster>();
            Rewards = new List<Booster>();
        }
        /// <summary>
        /// Бустеры, полученные в результате выполнения дейтсвия.
        /// </summary>
        public List<Booster> Boosters;

        /// <summary>
        /// Награды.
        /// </summary>
        public List<Booster> Rewards;
    }
}
