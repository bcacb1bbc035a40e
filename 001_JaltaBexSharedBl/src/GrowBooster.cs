/*
 * A booster that has a value and is timed by an Action.
 */
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Bl
{
    public class GrowBooster : ValueBooster ,System.IComparable<GrowBooster>
    {
        public GrowBooster(string id, string boosterId, BoosterValue value, Action action) : base(id, boosterId, value
            , action)
        {
        }

        public int CompareTo(GrowBooster other)
        {
            // Uses ActionBooster's ordering by end time.
            return  base.CompareTo(other);
        }
    }
}
