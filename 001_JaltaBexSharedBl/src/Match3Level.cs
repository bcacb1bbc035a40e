using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Bl
{
    /// <summary>
    /// One match-3 level; its target is reached once the target's level is at least this one.
    /// </summary>
    public class Match3Level : ObjectLevel
    {
        public Match3Level(StaticData.ObjectLevel objectLevel, ILevel target) : base(objectLevel, target)
        {
        }

        public override bool IsTargetsReached
        {
            get { return Target != null && Target.GetLevel() >= Number; }
        }
    }
}
