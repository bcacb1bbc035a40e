using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    ///     Смена страны.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ChangeCountry)]
    public class ChangeCountryRequest : RequestBase
    {
        /// <summary>
        /// Имя страны.
        /// </summary>
        public string Country;

    }    /// <summary>
    ///     Смена города.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ChangeCity)]
    public class ChangeCityRequest : RequestBase
    {
        /// <summary>
        /// Уникальный код города.
        /// </summary>
        public string CityId;

        /// <summary>
        /// Номер выбранного языка <see cref="Locale.Enums.Language"/>.
        /// </summary>
        public int Language;
    }
}
