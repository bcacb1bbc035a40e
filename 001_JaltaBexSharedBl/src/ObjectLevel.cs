/*
 * Base for business-level wrappers around a static level record; it exposes that record's level
 * number and its upgrade price as a DTO. Each subclass decides IsTargetsReached and can consult
 * the ILevel target for it. CreateInstance picks the subclass from the static record's runtime
 * type: a static Match3Level yields a Match3Level, and any other type throws
 * NotSupportedException.
 */
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Entity;
using System;

namespace JaltaBex.Shared.Bl
{
    public abstract class ObjectLevel
    {
        private readonly StaticData.ObjectLevel _objectLevel;
        protected readonly ILevel Target;
        public abstract bool IsTargetsReached { get; }


        public int Number
        {
            get { return _objectLevel.Level; }
        }

        public PricePack UpgradePrice
        {
            get
            {
                return _objectLevel.UpgradePrice.ToDto();
            }
        }

        protected ObjectLevel(StaticData.ObjectLevel objectLevel, ILevel target)
        {
            _objectLevel = objectLevel;
            Target = target;
        }

        internal static ObjectLevel CreateInstance(StaticData.ObjectLevel requestedLevel, ILevel _target)
        {
            if (requestedLevel is StaticData.Match3Level) return new Match3Level(requestedLevel, _target);
            throw new NotSupportedException($"type of requestedlevel {requestedLevel.GetType()} is not supported");
        }
    }
}
