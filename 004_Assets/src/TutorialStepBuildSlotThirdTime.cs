/*
 * Step for building a hill slot that mirrors TutorialStepChooseSlotThirdTime. It follows the same
 * Initialize and guarded event logic as the other build-slot steps. It also lists ChooseHillSlot
 * in _unblockButtonTypes next to its own BuildHillSlot button type.
 */
using System.Collections.Generic;
using JaltaBex.Client;

public class TutorialStepBuildSlotThirdTime : TutorialStep
{
    // Init.
    public TutorialStepBuildSlotThirdTime(bool isComplete) : base("TutorialStepBuildSlotThirdTime", isComplete, TutorialButtonTypes.BuildHillSlot)
    {
        // ChooseHillSlot is the only entry, set in the constructor before the base class reads the
        // list.
        _unblockButtonTypes = new List<TutorialButtonTypes>
        {
            TutorialButtonTypes.ChooseHillSlot
        };
    }

    protected override void Initialize()
    {
        base.Initialize();

        // Completion is checked first and returns early, so a completed step is not also made
        // ready.
        var tutorialComplete = TutorialController.IsStepComplete("TutorialStepChooseSlotThirdTime");
        if (tutorialComplete)
        {
            Complete();
            return;
        }

        var tutorialPassed = TutorialController.IsStepPassed("TutorialStepChooseSlotThirdTime");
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
        if (!IsReady && step.Id == "TutorialStepChooseSlotThirdTime")
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        // The IsComplete guard makes completion happen only once.
        if (!IsComplete && step.Id == "TutorialStepChooseSlotThirdTime")
        {
            Complete();
        }
    }
}
