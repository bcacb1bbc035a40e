/*
 * A booster that holds a reward pack and notifies subscribers when it is claimed.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Bl
{
    public class RewardBooster :Booster, IComparable<RewardBooster>
    {
        /// <summary>
        /// Starting with a no-op handler means Claim never has to check for null.
        /// </summary>
        public event Action<RewardBooster> OnClaim = a => { };
        public RewardBooster(string id , string boosterId,ObjectPack reward):base(id,boosterId)
        {
            Reward = reward;
        }

        public ObjectPack Reward { get; }
        public void Claim()
        {
            OnClaim(this);
        }


        public int CompareTo(RewardBooster other)
        {
            if (other == null) return 1; 
            // Orders by Id, ignoring case. A null other sorts first.
            return StringComparer.OrdinalIgnoreCase.Compare(Id, other.Id);
        }
    }
}
