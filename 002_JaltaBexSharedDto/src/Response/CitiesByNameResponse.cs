/*
 * Response data with a list of City entries, the same shape as CitiesByCountryResponse.
 */
using System;
using System.Collections.Generic;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class CitiesByNameResponse : ResponseData
    {
        public List<City> Cities;
    }
}
