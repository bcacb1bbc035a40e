/*
 * Second ChooseMatch3Bonus step. It becomes ready once TutorialStepBuyMatch3BonusFirstTime is
 * complete. It completes when TutorialStepStartMatch3FifthTime completes.
 */
using JaltaBex.Client;

public class TutorialStepChooseMatch3BonusSecondTime : TutorialStep
{
    public TutorialStepChooseMatch3BonusSecondTime(bool isComplete) : base("TutorialStepChooseMatch3BonusSecondTime", isComplete, TutorialButtonTypes.ChooseMatch3Bonus)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();
        // Readiness at start comes only from the first buy step's state at that time.
        var tutorialBuyMatch3BonusFirstTimeComplete = TutorialController.IsStepComplete("TutorialStepBuyMatch3BonusFirstTime");
        if (tutorialBuyMatch3BonusFirstTimeComplete)
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);

        // Both branches skip a step that is already complete, so a late event cannot ready it
        // again.
        if (!IsComplete && step.Id == "TutorialStepBuyMatch3BonusFirstTime")
        {
            Ready();
        }

        if (!IsComplete && step.Id == "TutorialStepStartMatch3FifthTime")
        {
            Complete();
        }
    }
}
