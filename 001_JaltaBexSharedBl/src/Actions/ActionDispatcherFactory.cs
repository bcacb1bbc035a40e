/*
 * Maps an action type to the handler that applies it.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Bl.Actions
{
    public class ActionDispatcherFactory
    {
        public ActionDispatcher Create(Dto.Entity.ActionType type)
        {
            // Only Boost yields a dispatcher. LevelUp, UpTime and any other value all throw
            // ArgumentOutOfRangeException, so callers must be ready for the throw on every type
            // but Boost.
            switch (type)
            {
                case ActionType.Boost:
                    return new ActionBoost();

                case ActionType.LevelUp:
                    throw new ArgumentOutOfRangeException("type", type, null);

                case ActionType.UpTime:
                    throw new ArgumentOutOfRangeException("type", type, null);

                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
