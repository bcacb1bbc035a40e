/*
 * Extends a rating row with a tree id and nickname, and marks the row as the player's when the
 * tree id equals the player's id.
 */
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Client
{
    public class TreeInCityRatingItemManager : RatingItemManagerBase
    {
        private string _treeId;
        private string _nickName;

        public string treeId { get { return _treeId; } }

        public string nickName { get { return _nickName; } }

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
            _treeId = "noTreeId";
            _nickName = "noNickName";
        }

        /// <summary>
        /// Own fields are reset first and base values filled next; isOwn is set last because the
        /// base Update resets it to false.
        /// </summary>
        public virtual void Update(TreeRating data)
        {
            clearDynamicData();
            base.Update(data);
            if (data != null)
            {
                _treeId = data.TreeId;
                _nickName = data.Nickname;
                _isOwn = GameManager.Instance.playerBl.Id == _treeId;
            }
        }

        /// <summary>
        /// Storages call Update with a Rating reference, so this override takes the TreeRating path
        /// by runtime type; any other rating gets only base values.
        /// </summary>
        public override void Update(Rating data)
        {
            if (data is TreeRating)
            {
                Update(data as TreeRating);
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
