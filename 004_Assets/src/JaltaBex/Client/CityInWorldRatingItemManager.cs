/*
 * A rating list entry that also keeps the city name of a world rating row and marks the row as own
 * when that city matches the player's city. The Rating overload sends world ratings to the
 * WorldRating overload and all other ratings to the base update.
 */
using JaltaBex.Shared.Dto.Entity;
using UnityEngine;

namespace JaltaBex.Client
{
    public class CityInWorldRatingItemManager : RatingItemManagerBase
    {
        private string _cityName;

        public CityInWorldRatingItemManager () {}

        public string cityName {
            get { return _cityName; }
        }

        private void clearStaticData()
        {
            
        }

        public override void Init ()
        {
            clearStaticData();

            base.Init ();
        }

        private void clearDynamicData()
        {
            // This placeholder stays after Clear and after an update with null data, so the
            // previous row's city does not linger.
            _cityName = "noCityName";
        }

        public virtual void Update (WorldRating data)
        {
            clearDynamicData();

            base.Update(data);
            
            if(data != null){
                _cityName = data.City;
                // A row is own only when its city string equals the player's city exactly.
                _isOwn = GameManager.Instance.playerBl.City == _cityName;
            }
        }

        public override void Update(Rating data)
        {
            // A null argument fails this test and goes to the base update.
            if(data is WorldRating){
                Update(data as WorldRating);
            }else{
                base.Update(data);
            }
        }

        public override void Clear ()
        {
            clearStaticData();
            clearDynamicData();

            base.Clear();
        }
    }
}
