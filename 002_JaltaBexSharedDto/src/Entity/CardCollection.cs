/*
 * Serializable card collection: an id, its cards with amounts and a reward-taken flag, plus a
 * completeness check and a lookup of one card by object id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class CardCollection
    {
        public CardCollection()
        {
            Cards = new List<AmountObject>();
        }

        public string Id;

        public List<AmountObject> Cards;

        /// <summary>
        /// Взята ли награда.</summary>
        public bool IsRewardTaked;
        
        /// <summary>
        /// True when every card has Amount above zero; an empty Cards list also counts as
        /// collected, because All returns true when there are no elements.
        /// </summary>
        public bool IsCollected => Cards.All(x => x.Amount > 0);

        public AmountObject this[string cardId]
        {
            get
            {
                // Linear search on ObjectId; if ids repeat, the first match wins.
                var card = Cards.FirstOrDefault(x => x.ObjectId == cardId);
                // A missing id throws KeyNotFoundException instead of returning null, so callers
                // that may miss must search Cards themselves.
                if (card == null)
                    throw new KeyNotFoundException($"There are no cards with id {cardId} in collection {Id}");
                return card;
            }
        }
    }
}
