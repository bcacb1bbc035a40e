/*
 * Response data with a list of City entries: id, name, country code and province.
 */
using System;
using System.Collections.Generic;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class CitiesByCountryResponse : ResponseData
    {
        public List<City> Cities;
    }
}
