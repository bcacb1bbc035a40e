/*
 * Step for the TakeArReward button. It becomes ready only in ARScene, once
 * TutorialStepArFindCharacter is complete, and only while this step is neither complete nor ready.
 * Passing it completes it right away.
 */
using JaltaBex.Client;
using UnityEngine.SceneManagement;

public class TutorialStepArTakeReward : TutorialStep
{
    public TutorialStepArTakeReward(bool isComplete) : base("TutorialStepArTakeReward", isComplete, TutorialButtonTypes.TakeArReward)
    {
        ForceOffShadowOnBottom = true;
    }

    protected override void Passed()
    {
        base.Passed();
        // A pass counts as completion, with no further condition.
        Complete();
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);

        if (step.Id == "TutorialStepArFindCharacter")
        {
            CheckReady();
        }
    }

    protected override void CheckReady()
    {
        // The CheckReady override does not call base.CheckReady. All four conditions below are
        // checked here.
        var tutorialArFindCharacterComplete = TutorialController.IsStepComplete("TutorialStepArFindCharacter");

        // The IsComplete and IsReady guards keep Ready from running again on a finished or already
        // ready step.
        if (SceneManager.GetActiveScene().name == "ARScene" && !IsComplete && !IsReady && tutorialArFindCharacterComplete)
        {
            Ready();
        }
    }
}
