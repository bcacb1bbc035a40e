/*
 * Fetches a range of places in the city-in-world rating through the NetManager. The player's own
 * city entry is refreshed and unseen places are added to the storage, then the response goes to
 * the caller's optional handler. Handlers wait in fields until the reply arrives, so only one
 * call's pair is held at a time.
 */
namespace JaltaBex.Client
{
    public class CityInWorldRatingStorage : RatingStorageBase<CityInWorldRatingItemManager>
    {
        private CityInWorldRatingItemManager _ownCityRating;
        /// <summary>
        /// These handlers come from the latest AddPlaces call, and a newer call replaces any that
        /// are still waiting. Each is set to null after it runs, so a stored handler fires at most
        /// once.
        /// </summary>
        private System.Action<NetManager.GetCityInWorldRatingStorageNetResponse> _successHandler;
        private System.Action<NetManager.GetCityInWorldRatingStorageNetResponse> _errorHandler;

        private NetManager _netManager;

        public CityInWorldRatingStorage(NetManager netManager)
        {
            _netManager = netManager;
            _ownCityRating = new CityInWorldRatingItemManager();
        }

        public CityInWorldRatingItemManager ownCityRating { get { return _ownCityRating; } }

        public UnityEngine.Coroutine AddPlaces(int from, int to,
        System.Action<NetManager.GetCityInWorldRatingStorageNetResponse> successHandler = null,
            System.Action<NetManager.GetCityInWorldRatingStorageNetResponse> errorHandler = null)
        {
            _successHandler = successHandler;
            _errorHandler = errorHandler;
            return _netManager.GetCityInWorldRatingStorage(from, to,
                AddPlacesSuccessHandler, AddPlacesErrorHandler);
        }

        private void AddPlacesSuccessHandler(NetManager.GetCityInWorldRatingStorageNetResponse response)
        {
            // The own entry is updated before Add, so OnRatingAdded listeners and then the
            // caller's handler both see fresh data.
            _ownCityRating.Update(response.ResponseData.MyRating);
            Add(response.ResponseData.WorldRatings);
            if (_successHandler != null)
            {
                _successHandler(response);
                _successHandler = null;
            }
        }

        private void AddPlacesErrorHandler(NetManager.GetCityInWorldRatingStorageNetResponse response)
        {
            UnityEngine.Debug.LogError("CityInWorldRatingStorage | AddPlacesErrorHandler");
            if (_errorHandler != null)
            {
                _errorHandler(response);
                _errorHandler = null;
            }
        }
    }
}
