using UnityEngine;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.StaticData.Types;

/// <summary>
/// Animator state hook with empty callbacks; Flag is not read in this class.
/// </summary>
public class CityStateHook : StateMachineBehaviour { 
 
    public bool Flag;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }
}
