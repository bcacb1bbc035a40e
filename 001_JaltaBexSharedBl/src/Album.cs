/*
 * Wraps a saved album record together with its static definition and keeps the card counts in step
 * with the static layout. The constructor falls back to a record for the first static album when
 * none is given, fetches the static album by that id, then Init rebuilds the collection list from
 * the static data. AddCard raises collection and album events while those report collected with
 * rewards untaken. TakeAlbumReward hands the static reward to a Steward, flags it taken and
 * registers a command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Commands;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using CardCollection = JaltaBex.Shared.Dto.Entity.CardCollection;
using AmountObject = JaltaBex.Shared.Dto.Entity.AmountObject;

namespace JaltaBex.Shared.Bl
{
    public class Album : IEnumerable<CardCollection>
    {
        private readonly JaltaBex.Shared.Dto.Entity.Album _data;
        private readonly StaticData.Album _staticData;
        private readonly IStaticStorage _staticStorage;

        private readonly ICommandRegistrator _commandRegistrator;

        /// <summary>
        /// When static storage lists no albums, Id is null and the constructor's static lookup
        /// receives null.
        /// </summary>
        private JaltaBex.Shared.Dto.Entity.Album DefaultData()
        {
            return new JaltaBex.Shared.Dto.Entity.Album {Id = _staticStorage.StaticData.Albums.FirstOrDefault()?.Id};
        }

        public Album(IStaticStorage staticStorage, JaltaBex.Shared.Dto.Entity.Album data, ICommandRegistrator commandRegistrator)
        {
            if (staticStorage == null) throw new ArgumentNullException(nameof(staticStorage));

            _staticStorage = staticStorage;
            _commandRegistrator = commandRegistrator;

            // This must run before the static lookup, which reads _data.Id.
            _data = data ?? DefaultData();

            _staticData = staticStorage.Get<StaticData.Album>(_data.Id);

            Init();
        }

        public string Id => _data.Id;

        #region Information

        /// <summary>
        /// Each static collection reuses the saved collection with the same id or gets a new one.
        /// Its card list is replaced by one entry per static card id, keeping the saved amount or
        /// 0. Saved collections and cards missing from the static data are dropped. For example,
        /// static cards [a, b] with saved a=3 and c=1 become a=3, b=0.
        /// </summary>
        private void Init()
        {
            var collections = new List<CardCollection>();
            foreach (var staticDataCollection in _staticData.Collections)
            {
                var collection = _data.CardsCollection
                    .FirstOrDefault(x => x.Id == staticDataCollection.Id) ?? new CardCollection
                    {
                        Id = staticDataCollection.Id,
                        IsRewardTaked = false
                    };

                collection.Cards = staticDataCollection.Cards.Select(x => new AmountObject
                {
                    ObjectId = x,
                    Amount = collection.Cards.FirstOrDefault(y=>y.ObjectId==x)?.Amount ?? 0
                }).ToList();

                collections.Add(collection);
            }

            _data.CardsCollection = collections;
        }

        /// <summary>
        /// Linear search over the rebuilt list. An unknown id throws KeyNotFoundException rather
        /// than returning null.
        /// </summary>
        public CardCollection this[string collectionId]
        {
            get
            {
                var collection = _data.CardsCollection.FirstOrDefault(x => x.Id == collectionId);
                if (collection == null)
                {
                    throw new KeyNotFoundException($"Album {_data.Id} does'nt have collection {collectionId}");
                }

                return collection;
            }
        }

        #endregion

        public bool Contains(string cardId)
        {
            if (cardId == null) throw new ArgumentNullException(nameof(cardId));

            // Searches every collection, so a card id listed in several collections counts once
            // here.
            return _data.CardsCollection.SelectMany(x => x.Cards).Any(x => x.ObjectId == cardId);
        }

        public EventHandler<CollectionCollectedEventArgs> OnCollectionCollected;
        public EventHandler<AlbumCollectedEventArgs> OnAlbumCollected;

        public void AddCard(string cardId, int amount = 1)
        {
            if (amount < 1) throw new ArgumentException($"Amount should be greater than zero. {amount} passed", nameof(amount));
            if (!Contains(cardId)) throw new InvalidOperationException($"Album {_data.Id} does'nt contains Card with Id{cardId}");

            // The loop does not stop at the first match, so a card listed in several collections
            // gains the amount in each one. Each of those collections can raise its own event.
            foreach (var collection in _data.CardsCollection)
            {
                var card = collection.Cards.FirstOrDefault(x => x.ObjectId == cardId);
                if (card == null) continue;

                card.Amount += amount;
                // Fires on every add while the collection is collected and its reward is untaken,
                // not only when it first becomes collected.
                if (collection.IsCollected && !collection.IsRewardTaked)
                    OnCollectionCollected?.Invoke(this, new CollectionCollectedEventArgs
                    {
                        AlbumId = _data.Id,
                        CollectionId = collection.Id
                    });
            }
            // Checked only after every collection has been updated, so the album event follows any
            // collection events from the same call.
            if (_data.CardsCollection.All(x=>x.IsCollected) && !_data.IsRewardTaked)
                OnAlbumCollected?.Invoke(this, new AlbumCollectedEventArgs
                {
                    AlbumId = _data.Id
                });
        }

        public bool IsCollected => _data.CardsCollection.All(x => x.IsCollected);

        /// <summary>
        /// All checks run before the steward is changed. The taken flag is set only after
        /// TakeObjectPack returns, and the command is registered last.
        /// </summary>
        public void TakeAlbumReward(Steward steward)
        {
            if(steward==null) throw new ArgumentNullException(nameof(steward));

            if (!IsCollected)
                throw new InvalidOperationException($"Can't take reward for album {_staticData.Id} couz not all collections are collected");
            if (_data.IsRewardTaked)
                throw new InvalidOperationException(($"Can't take reward for album {_staticData.Id} couz already taked"));
            var reward = _staticData.Reward.ToDto();
            if (!steward.HasFreePlaceFor(reward))
                throw new InvalidOperationException("Can't take reward no free place");
            steward.TakeObjectPack(reward);

            _data.IsRewardTaked = true;

            _commandRegistrator.RegisterCommand(CommandNames.TakeAlbumRewardCommand, new AlbumTakeRewardArgs
            {
                AlbumId = _data.Id
            });
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Yields the live collection objects, so callers see later amount changes and can change
        /// them.
        /// </summary>
        public IEnumerator<CardCollection> GetEnumerator()
        {
            return _data.CardsCollection.GetEnumerator();
        }
    }
}
