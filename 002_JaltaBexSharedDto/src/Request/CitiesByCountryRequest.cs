using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получения списка городов в указанной стране.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.CitiesByCountry)]
    public class CitiesByCountryRequest : RequestBase
    {
        /// <summary>
        /// Номер выбранного языка <see cref="Locale.Enums.Language"/>.
        /// </summary>
        public int Language;
        /// <summary>
        /// The ISO 3166-1 three-letter code of the country.
        /// </summary>
        public string CountryIso3;
    }

    /// <summary>
    /// Inherits Language and CountryIso3, so a name search can also be narrowed by country.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.CitiesByName)]
    public class CitiesByNameRequest : CitiesByCountryRequest
    {
        /// <summary>
        /// The name or part of a name to search for.
        /// </summary>
        public string CityName;
    }
}
