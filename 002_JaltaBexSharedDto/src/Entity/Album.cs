/*
 * Serializable album with an id, its card collections and a reward-taken flag; the constructor
 * starts CardsCollection as an empty list.
 */
using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class Album
    {
        public Album()
        {
            CardsCollection = new List<CardCollection>();
        }

        public string Id;

        public List<CardCollection> CardsCollection;

        /// <summary>
        /// Взята ли награда.</summary>
        public bool IsRewardTaked;
        }
}
