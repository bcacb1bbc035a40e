/*
 * Step for the ChooseHillSlot button that mirrors TutorialStepOpenWindowSlotsFourthTime. On
 * Initialize it completes if that step is complete, or else becomes ready if that step has passed.
 * Later pass and complete events for that step do the same, each guarded so it runs at most once.
 */
using JaltaBex.Client;

public class TutorialStepChooseSlotFourthTime : TutorialStep
{
    // Init.
    public TutorialStepChooseSlotFourthTime(bool isComplete) : base("TutorialStepChooseSlotFourthTime", isComplete, TutorialButtonTypes.ChooseHillSlot)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();

        // Completion is checked first and returns early, so a completed step is not also made
        // ready.
        var tutorialComplete = TutorialController.IsStepComplete("TutorialStepOpenWindowSlotsFourthTime");
        if (tutorialComplete)
        {
            Complete();
            return;
        }

        var tutorialPassed = TutorialController.IsStepPassed("TutorialStepOpenWindowSlotsFourthTime");
        if (tutorialPassed)
        {
            Ready();
        }
    }

    // Events.
    protected override void OnAnyStepPassedCallback(TutorialStep step)
    {
        base.OnAnyStepPassedCallback(step);
        // The IsReady guard stops repeated pass events from calling Ready again.
        if (!IsReady && step.Id == "TutorialStepOpenWindowSlotsFourthTime")
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        // The IsComplete guard makes completion happen only once.
        if (!IsComplete && step.Id == "TutorialStepOpenWindowSlotsFourthTime")
        {
            Complete();
        }
    }
}
