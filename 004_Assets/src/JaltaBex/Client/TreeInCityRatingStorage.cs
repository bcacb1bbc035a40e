/*
 * Requests a range of places in the tree-in-city rating, updates the own-tree entry from the
 * response and adds unseen places to the storage. On failure, only an error is logged.
 */
namespace JaltaBex.Client
{
    public class TreeInCityRatingStorage : RatingStorageBase<TreeInCityRatingItemManager>
    {
        private TreeInCityRatingItemManager _ownTreeRating;

        private NetManager _netManager;

        public TreeInCityRatingStorage(NetManager netManager)
        {
            _netManager = netManager;
            _ownTreeRating = new TreeInWorldRatingItemManager();
        }

        public TreeInCityRatingItemManager ownTreeRating { get { return _ownTreeRating; } }

        /// <summary>
        /// The caller gets no callback; results reach others only through ownTreeRating and
        /// OnRatingAdded.
        /// </summary>
        public void AddPlaces(int from, int to)
        {
            _netManager.GetTreeInCityRatingStorage(from, to,
                AddPlacesSuccessHandler, AddPlacesErrorHandler);
        }

        private void AddPlacesSuccessHandler(NetManager.GetTreeInCityRatingStorageNetResponse response)
        {
            _ownTreeRating.Update(response.ResponseData.MyCity);
            Add(response.ResponseData.CityRatings);
        }

        private void AddPlacesErrorHandler(NetManager.GetTreeInCityRatingStorageNetResponse response)
        {
            UnityEngine.Debug.LogError("TreeInCityRatingStorage | AddPlacesErrorHandler");
        }
    }
}
