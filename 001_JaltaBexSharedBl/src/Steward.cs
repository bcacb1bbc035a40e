/*
 * Moves goods between the player's subsystems. An object pack is split: resources go to the
 * wallet, boosters to the booster keeper and bonus packs to the match-three game. A price pack is
 * checked and paid from the wallet only, and only life packs are checked for room.
 */
using System;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Bl
{
    public class Steward
    {
        private readonly Player _player;

        public Steward(Player player)
        {
            _player = player;
        }

        /// <summary>
        /// Each booster unit gets its own UseBooster call with a fresh id from GetUniqueCount.
        /// Amount 3 for "b" with counter 7 gives b_8, b_9 and b_10.
        /// </summary>
        public void TakeObjectPack(ObjectPack objectPack)
        {
            if (objectPack.Resources != null) _player.Wallet.Add(objectPack.Resources);
            if (objectPack.Boosters != null)
            {
                foreach (AmountObject amountObject in objectPack.Boosters)
                {
                    for (int i = 0; i < amountObject.Amount; i++)
                    {
                        _player.BoosterKeeper.UseBooster(amountObject.ObjectId, _player.GetUniqueCount(amountObject.ObjectId));
                    }

                }
            }
            if (objectPack.Packs != null)
            {
                _player.Match3.AddBonusPacks(objectPack.Packs);
            }
        }

        /// <summary>
        /// Only the match-three life cap can reject a pack; resources and boosters are not checked
        /// here.
        /// </summary>
        public bool HasFreePlaceFor(ObjectPack objectPack)
        {
            if (!objectPack.Packs.IsNullOrEmpty() && !_player.Match3.CanTakeBonus(objectPack.Packs))
                return false;
            return true;
        }
        public void TakeObjectPack(StaticData.ObjectPack objectPack)
        {
            TakeObjectPack(objectPack.ToDto());
        }

        public bool EnoughtTo(PricePack pricePack)
        {
            if (pricePack.Resources != null && !_player.Wallet.EnoughtTo(pricePack.Resources)) return false;
            return true;
        }

        /// <summary>
        /// Checks before removing, so an unpayable price throws and leaves the wallet unchanged.
        /// </summary>
        public void Spend(PricePack pricePack)
        {
            if (!EnoughtTo(pricePack))
                throw new InvalidOperationException("Can't spend price pack. Does't have enough of items or resources.");
            if (pricePack.Resources != null) _player.Wallet.Remove(pricePack.Resources);

        }
    }
}
