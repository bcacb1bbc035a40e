/// <summary>
/// Defines a tutorial step on the PlayMatch3 button, with shadows forced off above and below.
/// Initialize completes it when TutorialStepChooseMatch3BonusFirstTime is already complete.
/// Otherwise, that step's completion callback makes it ready unless it is already complete, and the
/// step completes as soon as it is passed.
/// </summary>
public class TutorialStepStartMatch3FifthTime : TutorialStep
{
    #region INITIALIZES

    public TutorialStepStartMatch3FifthTime(bool isComplete) : base("TutorialStepStartMatch3FifthTime", isComplete, TutorialButtonTypes.PlayMatch3)
    {
        ForceOffShadowOnTop = true;
        ForceOffShadowOnBottom = true;
    }
    
    protected override void Initialize()
    {
        base.Initialize();

        var isStepChooseMatch3BonusFirstTimeComplete = TutorialController.IsStepComplete("TutorialStepChooseMatch3BonusFirstTime");
        if (isStepChooseMatch3BonusFirstTimeComplete)
        {
            Complete();
        }
    }

    #endregion
    
    
    #region CHECKERS
    
    protected override void Passed()
    {
        base.Passed();
        
        Complete();
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        
        if (!IsComplete && step.Id == "TutorialStepChooseMatch3BonusFirstTime")
        {
            Ready();
        }
    }

    #endregion
}
