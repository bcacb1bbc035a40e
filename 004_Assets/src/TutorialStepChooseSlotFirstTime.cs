/*
 * Step for the ChooseHillSlot button that follows TutorialStepOpenWindowSlotsFirstTime. It becomes
 * ready when that step has passed and completes when that step completes. It checks at the check
 * points and again on the matching step events.
 */
using JaltaBex.Client;

public class TutorialStepChooseSlotFirstTime : TutorialStep
{
    public TutorialStepChooseSlotFirstTime(bool isComplete) : base("TutorialStepChooseSlotFirstTime", isComplete, TutorialButtonTypes.ChooseHillSlot)
    {
    }

    protected override void CheckComplete()
    {
        base.CheckComplete();
        // A completed open-window step also completes this step.
        var tutorialOpenWindowSlotsFirstTimeComplete = TutorialController.IsStepComplete("TutorialStepOpenWindowSlotsFirstTime");
        if (tutorialOpenWindowSlotsFirstTimeComplete)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        // Readiness follows the open-window step's passed state.
        var tutorialOpenWindowSlotsFirstTimePassed = TutorialController.IsStepPassed("TutorialStepOpenWindowSlotsFirstTime");
        if (tutorialOpenWindowSlotsFirstTimePassed)
        {
            Ready();
        }
    }

    protected override void OnAnyStepPassedCallback(TutorialStep step)
    {
        base.OnAnyStepPassedCallback(step);

		// Calls Ready as the open-window step passes, without rechecking.
		if (step.Id == "TutorialStepOpenWindowSlotsFirstTime")
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);

        // Completion is taken straight from the open-window step's completion.
        if (step.Id == "TutorialStepOpenWindowSlotsFirstTime")
        {
            Complete();
        }
    }
}
