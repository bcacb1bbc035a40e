/*
 * Step for building a hill slot that follows TutorialStepChooseSlotFirstTime. It becomes ready
 * when that step has passed and completes when that step completes. It checks both states at the
 * check points and again when the matching step events arrive.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;

public class TutorialStepBuildSlotFirstTime : TutorialStep
{
    public TutorialStepBuildSlotFirstTime(bool isComplete) : base("TutorialStepBuildSlotFirstTime", isComplete, TutorialButtonTypes.BuildHillSlot)
    {
    }

    protected override void CheckComplete()
    {
        base.CheckComplete();
        // A completed choose step also completes this step.
        var tutorialChooseSlotFirstTimeComplete = TutorialController.IsStepComplete("TutorialStepChooseSlotFirstTime");
        if (tutorialChooseSlotFirstTimeComplete)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        // Readiness follows the choose step's passed state, not its complete state.
        var tutorialChooseSlotFirstTimePassed = TutorialController.IsStepPassed("TutorialStepChooseSlotFirstTime");
        if (tutorialChooseSlotFirstTimePassed)
        {
            Ready();
        }
    }

    protected override void OnAnyStepPassedCallback(TutorialStep step)
    {
        base.OnAnyStepPassedCallback(step);

        // Calls Ready as the choose step passes, without rechecking.
        if (step.Id == "TutorialStepChooseSlotFirstTime")
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);

        if (step.Id == "TutorialStepChooseSlotFirstTime")
        {
            Complete();
        }
    }
}
