using System;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Информация о городе.
    /// </summary>
    [Serializable]
    public class City
    {
        /// <summary>
        /// Уникальный идентификатор.
        /// </summary>
        public string Id;

        /// <summary>
        /// Название города.
        /// </summary>
        public string Name;

        /// <summary>
        /// Код страны.
        /// </summary>
        public string CountryIso3;

        /// <summary>
        /// Провинция.
        /// </summary>
        public string Province;
    }
}
