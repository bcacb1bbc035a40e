/*
 * Adds a city name to a tree rating row, filled from a PersonalRating; other ratings keep the
 * placeholder city name.
 */
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Client
{
    public class TreeInWorldRatingItemManager : TreeInCityRatingItemManager
    {
        private string _cityName;

        public string cityName { get { return _cityName; } }

        private void clearStaticData()
        {
        }

        public override void Init()
        {
            clearStaticData();
            base.Init();
        }

        private void clearDynamicData()
        {
            _cityName = "noCityName";
        }

        /// <summary>
        /// Resets the city name, lets the base class fill the tree and rating fields, then copies
        /// City. A null DTO therefore leaves the placeholder.
        /// </summary>
        public virtual void Update(PersonalRating data)
        {
            clearDynamicData();
            base.Update(data);
            if (data != null)
            {
                _cityName = data.City;
            }
        }

        /// <summary>
        /// Routes by runtime type, because the storage passes every DTO as a plain Rating.
        /// </summary>
        public override void Update(Rating data)
        {
            if (data is PersonalRating)
            {
                Update(data as PersonalRating);
            }
            else
            {
                base.Update(data);
            }
        }

        public override void Clear()
        {
            clearStaticData();
            clearDynamicData();
            base.Clear();
        }
    }
}
