using System;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Two friends are equal when both their ids are equal.
    /// </summary>
    [Serializable]
    public class FacebookFriend
    {
        public string FacebookId;

        public string PlayerId;

        public override bool Equals(object obj)
        {
            var other = obj as FacebookFriend;
            return other != null && other.FacebookId == FacebookId && other.PlayerId == PlayerId;
        }

        public override int GetHashCode()
        {
            return (FacebookId ?? "").GetHashCode() ^ (PlayerId ?? "").GetHashCode();
        }
    }
}
