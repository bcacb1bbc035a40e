/*
 * Step for the ChooseMatch3Bonus button with both shadow flags forced off. It becomes ready once
 * TutorialStepFeedCharacter is complete. It completes when TutorialStepBuyMatch3BonusFirstTime
 * completes. Passing this step is what readies that buy step.
 */
using JaltaBex.Client;
using JaltaBex.Shared.StaticData;

public class TutorialStepChooseMatch3BonusFirstTime : TutorialStep
{
    // Init.
    public TutorialStepChooseMatch3BonusFirstTime(bool isComplete) : base("TutorialStepChooseMatch3BonusFirstTime", isComplete, TutorialButtonTypes.ChooseMatch3Bonus)
    {
        ForceOffShadowOnTop = true;
        ForceOffShadowOnBottom = true;
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        var tutorialFeedCharacterComplete = TutorialController.IsStepComplete("TutorialStepFeedCharacter");
        if (tutorialFeedCharacterComplete)
        {
            Ready();
        }
    }

    // Events.
    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);

        // The same callback handles two different steps: the feed step makes this step ready and
        // the buy step completes it.
        if (step.Id == "TutorialStepFeedCharacter")
        {
            Ready();
        }

        if (step.Id == "TutorialStepBuyMatch3BonusFirstTime")
        {
            Complete();
        }
    }
}
