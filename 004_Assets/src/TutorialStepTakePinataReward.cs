/*
 * Defines a tutorial step on the TakePinataReward button, with shadows forced off above and below.
 * It becomes ready when TutorialStepDestroyPinata completes and completes as soon as it is passed.
 * When CheckComplete finds DestroyPinata already complete, this step is completed without waiting
 * for a pass.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;

public class TutorialStepTakePinataReward : TutorialStep
{
    #region INITIALIZES

    public TutorialStepTakePinataReward(bool isComplete) : base("TutorialStepTakePinataReward", isComplete, TutorialButtonTypes.TakePinataReward)
    {
        ForceOffShadowOnTop = true;
        ForceOffShadowOnBottom = true;
    }

    #endregion

    #region CHECKERS

    protected override void CheckComplete()
    {
        base.CheckComplete();

        var isStepDestroyPinataComplete = TutorialController.IsStepComplete("TutorialStepDestroyPinata");
        if (isStepDestroyPinataComplete)
        {
            Complete();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        
        // TutorialStepOpenParksWindow waits on this step's completion in turn.
        if (step.Id == "TutorialStepDestroyPinata")
        {
            Ready();
        }
    }

    protected override void Passed()
    {
        base.Passed();
        
        Complete();
    }

    #endregion
}
