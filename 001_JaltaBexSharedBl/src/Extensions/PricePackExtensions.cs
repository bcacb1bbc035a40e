/*
 * Tests price packs for emptiness and converts static-data price packs to DTOs. A price pack holds
 * only resources, so both operations look at that single collection.
 */
using System.Linq;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Bl.Extensions
{
    public static class PricePackExtensions
    {
        public static bool IsNullOrEmpty(this PricePack pricePack)
        {
            if (pricePack == null)
                return true;

            // Resources with zero or negative Amount do not count, so such a pack is empty.
            if (!pricePack.Resources.Protect().Any(x => x.Amount > 0))
                return true;

            return false;
        }

        public static PricePack ToDto(this StaticData.PricePack pricePack)
        {
            // A null input gives a null DTO, not an empty pack.
            if (pricePack == null)
                return null;

            return new PricePack
            {
                Resources = pricePack.Resources.Protect().Select(x => x.ToDto()).ToArray()
            };
        }
    }
}
