/*
 * Step for the ChooseHillSlot button with additional buttons turned on. It mirrors
 * TutorialStepOpenWindowSlotsThirdTime: on Initialize it completes if that step is complete, or
 * else becomes ready if that step has passed. Later pass and complete events for that step do the
 * same, each guarded so it runs at most once.
 */
using JaltaBex.Client;
using UnityEngine;

public class TutorialStepChooseSlotThirdTime : TutorialStep
{
    // Init.
    public TutorialStepChooseSlotThirdTime(bool isComplete) : base("TutorialStepChooseSlotThirdTime", isComplete, TutorialButtonTypes.ChooseHillSlot)
    {
        // Additional buttons are enabled with the same 120-unit horizontal offset as the second
        // choose step.
        IsAdditionalButtonsAvailable = true;
        _buttonOffset = new Vector3(120f, 0f);
    }

    protected override void Initialize()
    {
        base.Initialize();

        // Completion is checked first and returns early, so a completed step is not also made
        // ready.
        var tutorialComplete = TutorialController.IsStepComplete("TutorialStepOpenWindowSlotsThirdTime");
        if (tutorialComplete)
        {
            Complete();
            return;
        }

        var tutorialPassed = TutorialController.IsStepPassed("TutorialStepOpenWindowSlotsThirdTime");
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
        if (!IsReady && step.Id == "TutorialStepOpenWindowSlotsThirdTime")
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);

        // The IsComplete guard makes completion happen only once.
        if (!IsComplete && step.Id == "TutorialStepOpenWindowSlotsThirdTime")
        {
            Complete();
        }
    }
}
