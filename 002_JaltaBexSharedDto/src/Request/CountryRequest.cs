using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получения списка стран.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.Country)]
    public class CountryRequest : RequestBase
    {
        /// <summary>
        /// Номер выбранного языка <see cref="Locale.Enums.Language"/>.
        /// </summary>
        public int Language;
    }
}
