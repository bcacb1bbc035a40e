using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// A reward or content pack, grouped by kind of object.
    /// </summary>
    [Serializable]
    public class ObjectPack
    {
        public AmountObject[] Resources;
        public AmountObject[] Packs;
        public AmountObject[] Boosters;
        public AmountObject[] Cards;

        public static ObjectPack Empty()
        {
            return new ObjectPack
            {
                Resources = new AmountObject[0],
                Packs = new AmountObject[0],
                Boosters = new AmountObject[0],
                Cards = new AmountObject[0]
            };
        }

        /// <summary>
        /// Adds the amounts to the resources with the same id; null entries are skipped.
        /// </summary>
        public void AddResources(params AmountObject[] resources)
        {
            var result = new List<AmountObject>(Resources ?? new AmountObject[0]);
            foreach (var resource in (resources ?? new AmountObject[0]).Where(x => x != null))
            {
                var same = result.FirstOrDefault(x => x.ObjectId == resource.ObjectId);
                if (same != null) same.Amount += resource.Amount;
                else result.Add(resource.Clone());
            }
            Resources = result.ToArray();
        }
    }
}
