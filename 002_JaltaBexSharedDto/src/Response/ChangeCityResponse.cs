/*
 * Response data carrying one CityName string beyond inherited Time and NodeName.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class ChangeCityResponse : ResponseData
    {
        public string CityName;
    }
}
