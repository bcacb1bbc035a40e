/*
 * Holds one rating row: its place, its points and whether it belongs to the player. The row is
 * filled from a Rating DTO and reset by Clear or Dispose, and subclasses add fields and override
 * Update and Clear.
 */
namespace JaltaBex.Client
{
    public class RatingItemManagerBase
    {
        private bool _isDisposed;
        private bool _hasPlace;
        private int _placeCount;
        private float _pointAmount;
        protected bool _isOwn;

        public bool hasPlace { get { return _hasPlace; } }

        public int placeCount { get { return _placeCount; } }

        public float pointAmount { get { return _pointAmount; } }

        public bool isOwn { get { return _isOwn; } }

        private void clearStaticData()
        {
        }

        public virtual void Init()
        {
            clearStaticData();
        }

        private void clearDynamicData()
        {
            // Minus one marks no place and no points; after a null DTO, Update leaves these values
            // and hasPlace stays false.
            _placeCount = -1;
            _pointAmount = -1f;
            _hasPlace = false;
            _isOwn = false;
        }

        public virtual void Update(JaltaBex.Shared.Dto.Entity.Rating data)
        {
            clearDynamicData();
            if (data != null)
            {
                _placeCount = data.Place;
                _pointAmount = data.Points;
                _hasPlace = true;
            }
        }

        public virtual void Clear()
        {
            clearStaticData();
            clearDynamicData();
        }

        public virtual void Dispose()
        {
            // Clear is virtual, so Dispose also resets the fields of the concrete subclass.
            Clear();
            _isDisposed = true;
        }
    }
}
