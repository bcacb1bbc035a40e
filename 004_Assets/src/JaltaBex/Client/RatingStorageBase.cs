/*
 * Keeps rating items keyed by place and turns DTO batches into item objects, raising OnRatingAdded
 * with the items that were new.
 */
using System.Collections.Generic;
using System.Linq;

namespace JaltaBex.Client
{
    public class RatingStorageBase<TRatingItem> where TRatingItem : RatingItemManagerBase
    {
        private Dictionary<int, TRatingItem> _ratingByPlace = new Dictionary<int, TRatingItem>();

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check; it fires after
        /// every Add, even when the list is empty.
        /// </summary>
        public event System.Action<RatingStorageBase<TRatingItem>, List<TRatingItem>> OnRatingAdded = (storage, items) => { };

        public List<int> ratingPlaces { get { return _ratingByPlace.Keys.ToList(); } }

        public List<TRatingItem> ratings { get { return _ratingByPlace.Values.ToList(); } }

        public void ClearItems()
        {
            foreach (var item in _ratingByPlace.Values)
            {
                item.Dispose();
            }
            _ratingByPlace.Clear();
        }

        public void Add(IEnumerable<JaltaBex.Shared.Dto.Entity.Rating> data)
        {
            var addedItems = new List<TRatingItem>();
            foreach (var rating in data)
            {
                // A place already stored, or one repeated within the same batch, is skipped rather
                // than replaced. Update copies Place into placeCount, so the checked key and the
                // added key match.
                if (!_ratingByPlace.ContainsKey(rating.Place))
                {
                    // Activator needs TRatingItem to have a public parameterless constructor.
                    var item = System.Activator.CreateInstance(typeof(TRatingItem)) as TRatingItem;
                    item.Init();
                    item.Update(rating);
                    _ratingByPlace.Add(item.placeCount, item);
                    addedItems.Add(item);
                }
            }
            OnRatingAdded(this, addedItems);
        }
    }
}
