/*
 * Rating rows: each row carries a place and points, and the subclasses add city, tree and nickname
 * fields; PersonalRating inherits TreeId and Nickname from TreeRating.
 */
using System;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Одна строка рейтинга.
    /// </summary>
    [Serializable]
    public class Rating
    {
        public int Place;

        public float Points;
    }

    [Serializable]
    public class WorldRating : Rating
    {
        public string City;
    }

    [Serializable]
    public class TreeRating : Rating
    {
        public string TreeId;

        public string Nickname;
    }

    [Serializable]
    public class PersonalRating : TreeRating
    {
        public string City;
    }
}
