using System;
using System.Collections.Generic;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Ratings
{
    /// <summary>
    ///     Рейтинги.
    /// </summary>
    [Serializable]
    public class RatingsData
    {
        /// <summary>
        /// Starts with empty collections rather than null, so readers can enumerate them without
        /// null checks.
        /// </summary>
        public RatingsData()
        {
            Personal = new PersonalRating[0];
            World = new WorldRating[0];
            // The key selects a list of city ratings.
            City = new Dictionary<string, List<TreeRating>>();
        }

        /// <summary>
        ///     Время начала расчетов.
        /// </summary>
        public DateTime StartTime;

        /// <summary>
        ///     Время окончания расчетов.
        /// </summary>
        public DateTime FinishTime;

        /// <summary>
        ///     Время сохранения.
        /// </summary>
        public DateTime CacheTime;

        /// <summary>
        ///     Продолжительность расчетов.
        /// </summary>
        public double CalculationDurationMs;

        /// <summary>
        ///     Данные личного рейтинга.
        /// </summary>
        public PersonalRating[] Personal;

        /// <summary>
        ///     Данные мирового рейтинга.
        /// </summary>
        public WorldRating[] World;

        /// <summary>
        ///     Данные рейтинга городов.
        /// </summary>
        public Dictionary<string, List<TreeRating>> City;
    }
}
