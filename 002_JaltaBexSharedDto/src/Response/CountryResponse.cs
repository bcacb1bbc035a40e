/*
 * Response data with a list of Country entries, each an id and a name.
 */
using System;
using System.Collections.Generic;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class CountryResponse : ResponseData
    {
        public List<Country> Countries;
    }
}
