/*
 * Keeps the actions in a hash set for lookups and queries, and mirrors every add or remove into
 * the caller's list so both stay in step. The static dispatcher factory is one instance shared by
 * all containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Shared.Bl.Actions;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Entity;
using Action = JaltaBex.Shared.Dto.Entity.Action;

namespace JaltaBex.Shared.Bl
{
	public class ActionContainer
	{
		public ActionContainer(IList<Action> actions)
		{
            if (actions == null)
                throw new ArgumentNullException("actions");

            _originalActions = actions;
		    // Duplicates in the incoming list collapse into one entry here under the Action's
		    // equality, while the caller's list keeps them.
		    _actions = new HashSet<Action>(actions);
        }

        public bool Exists(string actionId)
        {
            return _actions.Any(x => x.Guid == actionId);
        }

	    public bool TryGetAction(string actionId, out Action action)
	    {
	        action = _actions.FirstOrDefault(x => x.Guid == actionId);
	        return action != null;
	    }

		public bool IsEmpty
		{
			get
			{
                return ! _actions.Any();
			}
		}

		public bool HasActionOfType(ActionType type)
		{
            return _actions.Any(x => x.Type == type);
		}

        /// <summary>
        /// The returned sequences are lazy queries over the live set, so adding or removing while
        /// enumerating them throws.
        /// </summary>
        public IEnumerable<Dto.Entity.Action> SelectBySourceObject (string objectId)
        {
            return _actions.Where(x => x.ObjectId == objectId);
        }

        public IEnumerable<Dto.Entity.Action> SelectCompleted(DateTime onTime)
        {
            return _actions.Where(x => x.EndTime() <= onTime);
        }

	    /// <summary>
	    /// Orders by start plus duration, so this is the action that ends first, not the one with
	    /// the least duration; null when empty.
	    /// </summary>
	    public Action Shortest
	    {
		    get
		    {
			    return _actions.OrderBy(x => x.StartTime.AddSeconds(x.Duration)).FirstOrDefault();
		    }
	    }


	    /// <summary>
	    /// The caller's list is only touched when the set really changed, so a duplicate add leaves
	    /// both unchanged.
	    /// </summary>
	    public void Add(Action action)
	    {
		    if (_actions.Add(action))
		    {
			    _originalActions.Add(action);
		    }
	    }

	    public void Remove(Action action)
	    {
		    if (_actions.Remove(action))
		    {
			    _originalActions.Remove(action);
		    }
	    }

        private static readonly ActionDispatcherFactory ActionDispatcherFactory = new ActionDispatcherFactory();

        public static ActionDispatcherFactory DispatcherFactory
        {
            get { return ActionDispatcherFactory; }
        }
        
        private readonly HashSet<Action> _actions;
        private readonly IList<Action> _originalActions;
    }
}
