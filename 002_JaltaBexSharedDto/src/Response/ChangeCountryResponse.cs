/*
 * Response data carrying one Country string beyond inherited Time and NodeName.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class ChangeCountryResponse : ResponseData
    {
        public string Country;
    }
}
