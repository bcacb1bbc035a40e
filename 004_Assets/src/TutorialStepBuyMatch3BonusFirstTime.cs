/*
 * Step for the BuyMatch3Bonus button, paired with TutorialStepChooseMatch3BonusFirstTime. It
 * becomes ready once that step has passed. It completes either when that step is complete or as
 * soon as this step itself is passed.
 */
using JaltaBex.Client;
using JaltaBex.Shared.StaticData;

public class TutorialStepBuyMatch3BonusFirstTime : TutorialStep
{
    // Init.
    public TutorialStepBuyMatch3BonusFirstTime(bool isComplete) : base("TutorialStepBuyMatch3BonusFirstTime", isComplete, TutorialButtonTypes.BuyMatch3Bonus)
    {
        ForceOffShadowOnTop = true;
        ForceOffShadowOnBottom = true;
    }

    protected override void CheckComplete()
    {
        base.CheckComplete();
        var tutorialChooseMatch3BonusFirstTimeComplete = TutorialController.IsStepComplete("TutorialStepChooseMatch3BonusFirstTime");
        if (tutorialChooseMatch3BonusFirstTimeComplete)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        // Readiness depends on the choose step having passed, checked here and again in the pass
        // callback.
        var tutorialChooseMatch3BonusFirstTimePassed = TutorialController.IsStepPassed("TutorialStepChooseMatch3BonusFirstTime");
        if (tutorialChooseMatch3BonusFirstTimePassed)
        {
            Ready();
        }
    }

    protected override void Passed()
    {
        base.Passed();
        // Completing on pass also triggers the completion reactions of
        // TutorialStepChooseMatch3BonusFirstTime, TutorialStepChooseMatch3BonusSecondTime and
        // TutorialStepGoAr.
        Complete();
    }

    // Events.
    protected override void OnAnyStepPassedCallback(TutorialStep step)
    {
        base.OnAnyStepPassedCallback(step);
        // The IsReady guard keeps Ready from running twice when the pass event arrives after
        // CheckReady.
        if (!IsReady && step.Id == "TutorialStepChooseMatch3BonusFirstTime")
        {
            Ready();
        }
    }
}
