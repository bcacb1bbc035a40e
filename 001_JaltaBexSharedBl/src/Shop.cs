using System;
using System.Linq;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.StaticData;

namespace JaltaBex.Shared.Bl
{
    /// <summary>
    /// Sells the static shop packs for the player's resources.
    /// </summary>
    public class Shop
    {
        private readonly IStaticStorage _staticStorage;
        private readonly Player _player;
        private readonly ICommandRegistrator _commandRegistrator;

        public Shop(IStaticStorage staticStorage, Player player, ICommandRegistrator commandRegistrator)
        {
            _staticStorage = staticStorage;
            _player = player;
            _commandRegistrator = commandRegistrator;
        }

        public void Buy(string shopPackId)
        {
            var shopPack = _staticStorage.Get<ShopPack>(shopPackId);
            var product = shopPack.Purchase.Product.ToDto().ToObjectPack(_staticStorage);
            // Both checks run before anything is spent.
            if (!_player.Steward.HasFreePlaceFor(product))
                throw new InvalidOperationException(string.Format("Can't buy {0}. No free place.", shopPackId));
            _player.Steward.Spend(shopPack.Purchase.Cost.ToDto());
            _player.Steward.TakeObjectPack(product);
            _commandRegistrator.RegisterCommand(CommandNames.ShopBuy, new ShopBuyArgs {ShopPackId = shopPackId});
        }

        /// <summary>
        /// The shop pack that sells the given match-3 pack, or null.
        /// </summary>
        public ShopPack GetMatch3PackById(string packId)
        {
            return _staticStorage.StaticData.ShopPacks.FirstOrDefault(x => x.Purchase.Product.ObjectId == packId);
        }
    }
}
