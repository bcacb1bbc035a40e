/*
 * Response data with an array of personal ratings and a separate MyRating entry.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class PersonalRatingResponse : ResponseData
    {
        public PersonalRating[] Ratings;
        public PersonalRating MyRating;
    }
}
