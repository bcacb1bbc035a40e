/// <summary>
/// Defines a tutorial step on the OpenHillSlotsWindow button that tracks no slot. Initialize
/// completes it if TutorialStepSwipeToFirstHill is already complete. Otherwise, the completion
/// callback for that step makes it ready, and the step completes as soon as it is passed.
/// </summary>
public class TutorialStepOpenWindowSlotsSixTime : TutorialStep
{
    #region INITIALIZES

    public TutorialStepOpenWindowSlotsSixTime(bool isComplete) : base("TutorialStepOpenWindowSlotsSixTime", isComplete, TutorialButtonTypes.OpenHillSlotsWindow)
    {
    }
    

    protected override void Initialize()
    {
        base.Initialize();
        
        var isFirstSwipeComplete = TutorialController.IsStepComplete("TutorialStepSwipeToFirstHill");
        if (isFirstSwipeComplete)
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
        
        if (step.Id == "TutorialStepSwipeToFirstHill")
        {
            Ready();
        }
    }

    #endregion
}
