using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class WorldRatingResponse : ResponseData
    {
        /// <summary>
        /// The requested range of places, with the player's own place given separately.
        /// </summary>
        public WorldRating[] WorldRatings;
        public WorldRating MyRating;
    }
}
