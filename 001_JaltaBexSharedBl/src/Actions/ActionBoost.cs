/*
 * Handles a boost action by taking the booster named by the action's Guid away from the player.
 */
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Bl.Actions
{
    public class ActionBoost : ActionDispatcher
    {
        public override void Dispatch(Player player, Dto.Entity.Action action)
        {
            player.BoosterKeeper.RemoveBooster(action.Guid);
        }
    }
}
