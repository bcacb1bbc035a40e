/*
 * Groups the tree-in-city, tree-in-world and city-in-world rating stores, all built on one
 * NetManager. Clear disposes and removes the loaded places of each store, but it does not reset
 * their own-rating entries.
 */
namespace JaltaBex.Client
{
    public class RatingStorage
    {
        private TreeInCityRatingStorage _treeInCityRatingStorage;
        private TreeInWorldRatingStorage _treeInWorldRatingStorage;
        private CityInWorldRatingStorage _cityInWorldRatingStorage;

        public RatingStorage(NetManager netManager)
        {
            // All three stores send their requests through this same NetManager.
            _treeInCityRatingStorage = new TreeInCityRatingStorage(netManager);
            _treeInWorldRatingStorage = new TreeInWorldRatingStorage(netManager);
            _cityInWorldRatingStorage = new CityInWorldRatingStorage(netManager);
        }

        public TreeInCityRatingStorage treeInCityRatingStorage { get { return _treeInCityRatingStorage; } }

        public TreeInWorldRatingStorage treeInWorldRatingStorage { get { return _treeInWorldRatingStorage; } }

        public CityInWorldRatingStorage cityInWorldRatingStorage { get { return _cityInWorldRatingStorage; } }

        public void Clear()
        {
            _treeInCityRatingStorage.ClearItems();
            _treeInWorldRatingStorage.ClearItems();
            _cityInWorldRatingStorage.ClearItems();
        }
    }
}
