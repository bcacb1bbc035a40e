/*
 * Defines a tutorial step on the OpenGarden button that depends on two other steps. It becomes
 * ready once TutorialStepGetFirstSprout is passed, and it completes once
 * TutorialStepWateringSprout is complete. Each condition is checked both by polling in CheckReady
 * or CheckComplete and by the matching callback, so the step reacts whether the other step
 * finished earlier or later.
 */
using UnityEngine.SceneManagement;

public class TutorialStepGoToGarden : TutorialStep
{
    #region INITIALIZES

    public TutorialStepGoToGarden(bool isComplete) : base("TutorialStepGoToGarden", isComplete, TutorialButtonTypes.OpenGarden)
    {
    }

    #endregion

    #region CHECKERS
    
    protected override void CheckComplete()
    {
        base.CheckComplete();

        var isWateringSproutCompleted = TutorialController.IsStepComplete("TutorialStepWateringSprout");
        if (isWateringSproutCompleted)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();

        // Readiness follows the other step's pass, not its completion.
        var isGetFirstSproutPassed = TutorialController.IsStepPassed("TutorialStepGetFirstSprout");
        
        if (isGetFirstSproutPassed)
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        
        if (step.Id == "TutorialStepWateringSprout")
        {
            Complete();
        }
    }

    protected override void OnAnyStepPassedCallback(TutorialStep step)
    {
        base.OnAnyStepPassedCallback(step);

        if (step.Id == "TutorialStepGetFirstSprout")
        {
            Ready();
        }
    }

    #endregion
}
