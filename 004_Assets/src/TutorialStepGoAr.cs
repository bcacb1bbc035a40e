/*
 * Step for the OpenAr button. It becomes ready when TutorialStepBuyMatch3BonusFirstTime is or
 * becomes complete, and rechecks on every scene change. It completes when
 * TutorialStepArFindCharacter is or becomes complete. That step in turn completes when this one
 * does.
 */
using UnityEngine.SceneManagement;

public class TutorialStepGoAr : TutorialStep
{
    public TutorialStepGoAr(bool isComplete) : base("TutorialStepGoAr", isComplete, TutorialButtonTypes.OpenAr)
    {
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        // Reacts to the buy step's completion as it happens. CheckReady covers the case where it
        // was already complete.
        if (step.Id == "TutorialStepBuyMatch3BonusFirstTime")
        {
            Ready();
        }

        // Completion of the AR find step completes this step.
        if (step.Id == "TutorialStepArFindCharacter")
        {
            Complete();
        }
    }

    protected override void CheckComplete()
    {
        base.CheckComplete();
        var tutorialArFindCharacterComplete = TutorialController.IsStepComplete("TutorialStepArFindCharacter");
        if (tutorialArFindCharacterComplete)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        // Readiness depends only on the first buy step's completion.
        var tutorialBuyMatch3BonusFirstTimeComplete = TutorialController.IsStepComplete("TutorialStepBuyMatch3BonusFirstTime");
        if (tutorialBuyMatch3BonusFirstTimeComplete)
        {
            Ready();
        }
    }

    protected override void OnSceneChange(Scene scene1, Scene scene2)
    {
        base.OnSceneChange(scene1, scene2);
        // Rechecks readiness after every scene change.
        CheckReady();
    }
}
