/*
 * Gives an action's end time as its start time plus its duration, read as seconds.
 */
using System;
using Action = JaltaBex.Shared.Dto.Entity.Action;

namespace JaltaBex.Shared.Bl.Extensions
{
    public static class ActionExtensions
    {
        public static DateTime EndTime( this Action action )
        {
            return action.StartTime.AddSeconds( action.Duration );
        }
    }
}
