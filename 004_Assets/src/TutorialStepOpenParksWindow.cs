/// <summary>
/// Defines a tutorial step on the OpenParksWindow button. It becomes ready once
/// TutorialStepTakePinataReward is complete, whether CheckReady finds it or the completion callback
/// reports it, and it completes as soon as it is passed. TutorialStepGoToAlley waits on this step's
/// completion.
/// </summary>
public class TutorialStepOpenParksWindow : TutorialStep
{
    #region INITIALIZES

    public TutorialStepOpenParksWindow(bool isComplete) : base("TutorialStepOpenParksWindow", isComplete, TutorialButtonTypes.OpenParksWindow)
    {
    }

    #endregion

    #region CHECKERS

    protected override void CheckReady()
    {
        base.CheckReady();

        var isStepTakePinataRewardComplete = TutorialController.IsStepComplete("TutorialStepTakePinataReward");
        if (isStepTakePinataRewardComplete)
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        
        if (step.Id == "TutorialStepTakePinataReward")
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
