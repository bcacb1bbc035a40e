/*
 * Converts static-data object packs into DTO packs and works on those DTOs with an emptiness test
 * and a merge. A pack carries four collections: resources, boosters, packs and cards. Every method
 * here treats all four the same way, passing each through Protect before enumerating it.
 */
using System.Linq;
using JaltaBex.Shared.StaticData;

namespace JaltaBex.Shared.Bl.Extensions
{
    public static class ObjectPackExtensions
    {
        public static Dto.Entity.ObjectPack ToDto(this ObjectPack objectPack)
        {
            // A null source maps to a null DTO rather than an empty one, so callers must
            // null-check the result.
            if (objectPack == null)
                return null;

            return new Dto.Entity.ObjectPack
            {
                Boosters = objectPack.Boosters.Protect().Select(x => x.ToDto()).ToArray(),
                Packs = objectPack.Packs.Protect().Select(x => x.ToDto()).ToArray(),
                Resources = objectPack.Resources.Protect().Select(x => x.ToDto()).ToArray(),
                Cards = objectPack.Cards.Protect().Select(x => x.ToDto()).ToArray()
            };
        }

        public static bool IsNullOrEmpty(this Dto.Entity.ObjectPack objectPack)
        {
            if (objectPack == null)
                return true;

            // A pack counts as empty unless some item has a positive Amount. For example,
            // resources at 0 and cards at -1 still give true.
            if (!objectPack.Resources.Protect().Any(x => x.Amount > 0)
                && !objectPack.Boosters.Protect().Any(x => x.Amount > 0)
                && !objectPack.Packs.Protect().Any(x => x.Amount > 0)
                && !objectPack.Cards.Protect().Any(x => x.Amount > 0)
                )
                return true;

            return false;
        }

        public static Dto.Entity.ObjectPack Join(this Dto.Entity.ObjectPack objectPack,
            params Dto.Entity.ObjectPack[] objectPacks)
        {
            // When the target is non-null it is changed in place and returned, so the caller's
            // object receives the merged collections. A null target starts from a fresh
            // ObjectPack.Empty() instead.
            var pack = objectPack ?? Dto.Entity.ObjectPack.Empty();

            foreach (var currentPack in objectPacks.Protect())
            {
                // Null entries among the packs to merge are skipped rather than failing the merge.
                if (currentPack == null)
                    continue;

                // Each collection is merged separately and re-materialised to an array after every
                // source pack, so the four collections stay independent.
                pack.Resources = pack.Resources.Join(currentPack.Resources).ToArray();
                pack.Boosters = pack.Boosters.Join(currentPack.Boosters).ToArray();
                pack.Packs = pack.Packs.Join(currentPack.Packs).ToArray();
                pack.Cards = pack.Cards.Join(currentPack.Cards).ToArray();
            }

            return pack;
        }
    }
}
