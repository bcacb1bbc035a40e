/*
 * Requests a range of places in the tree-in-world rating and refreshes the player's own tree entry
 * from MyRating. Unseen places from Ratings are added to the storage, and a failed request only
 * logs an error.
 */
namespace JaltaBex.Client
{
    public class TreeInWorldRatingStorage : RatingStorageBase<TreeInWorldRatingItemManager>
    {
        private TreeInWorldRatingItemManager _ownTreeRating;

        private NetManager _netManager;

        public TreeInWorldRatingStorage(NetManager netManager)
        {
            _netManager = netManager;
            _ownTreeRating = new TreeInWorldRatingItemManager();
        }

        public TreeInWorldRatingItemManager ownTreeRating { get { return _ownTreeRating; } }

        /// <summary>
        /// Returns before the reply arrives; new items are announced through OnRatingAdded once the
        /// success handler runs.
        /// </summary>
        public void AddPlaces(int from, int to)
        {
            _netManager.GetTreeInWorldRatingStorage(from, to,
                AddPlacesSuccessHandler, AddPlacesErrorHandler);
        }

        private void AddPlacesSuccessHandler(NetManager.GetTreeInWorldRatingStorageNetResponse response)
        {
            _ownTreeRating.Update(response.ResponseData.MyRating);
            Add(response.ResponseData.Ratings);
        }

        private void AddPlacesErrorHandler(NetManager.GetTreeInWorldRatingStorageNetResponse response)
        {
            UnityEngine.Debug.LogError("TreeInWorldRatingStorage | AddPlacesErrorHandler");
        }
    }
}
