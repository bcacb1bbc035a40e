/*
 * Builds a small booster hierarchy. Every booster carries an Id and a BoosterId. ActionBooster
 * takes its StartTime and Duration from an Action and orders boosters by when they end.
 * ValueBooster adds a BoosterValue on top of that timing. Match3LifeBooster is an ActionBooster
 * with no state of its own.
 */
using System;
using JaltaBex.Shared.Dto.Entity;
using Action = JaltaBex.Shared.Dto.Entity.Action;

namespace JaltaBex.Shared.Bl
{
    public abstract class Booster
    {
        public string Id { get; private set; }
        public string BoosterId { get; private set; } 

        protected Booster(string id, string boosterId)
        {
            Id = id;
            BoosterId = boosterId; 
        }
    } 

    public abstract class ValueBooster : ActionBooster
    {
        public BoosterValue Value { get; }

        protected ValueBooster(string id, string boosterId, BoosterValue value,Action action) : base(id,boosterId, action)
        {
            Value = value;
        }
    }

    public abstract class ActionBooster : Booster, IComparable<ActionBooster>
    {
        /// <summary>
        /// Orders by end time, which is StartTime plus Duration seconds, so the booster that ends
        /// sooner sorts first. For example, a booster starting at 10:00 for 60 seconds ends before
        /// one starting at 09:59 for 120 seconds. A null other sorts before this one.
        /// </summary>
        public int CompareTo(ActionBooster other)
        {
            if (other == null)
                return 1;

            var thisEndTime = StartTime.AddSeconds(Duration);
            var otherEndTime = other.StartTime.AddSeconds(other.Duration);
            if (thisEndTime == otherEndTime)
                return 0;
            return thisEndTime < otherEndTime?-1:1;
        }

        public DateTime StartTime { get { return Action.StartTime; } }
        /// <summary>
        /// The cast to int drops any fractional part of the Action's duration.
        /// </summary>
        public int Duration { get { return (int) Action.Duration; } } 
        public Action Action { get; }

        protected ActionBooster(string id, string boosterId, Action action) : base(id, boosterId)
        {
            Action = action;
        }
    }

    public class Match3LifeBooster : ActionBooster
    {

        public Match3LifeBooster(string id, string boosterId, Action action) : base(id, boosterId, action)
        {
        }
    } 
}
