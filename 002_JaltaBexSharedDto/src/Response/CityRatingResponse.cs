/*
 * Response data with an array of city ratings plus a separate MyCity entry.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class CityRatingResponse : ResponseData
    {
        public TreeRating[] CityRatings;
        public TreeRating MyCity;
    }
}
