using System;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Информация о стране.
    /// </summary>
    [Serializable]
    public class Country
    {
        /// <summary>
        /// Код страны.
        /// </summary>
        public string Id;

        /// <summary>
        /// Краткое имя.
        /// </summary>
        public string Name;
    }
}
