/*
 * Defines a tutorial step on the PlayMatch3 button that follows
 * TutorialStepPreStartMatch3ThirdTime. Initialize completes it if that step is complete, and
 * otherwise makes it ready if that step is passed; afterwards, the passed and completed callbacks
 * for the same id do the same. Scene changes clear IsPassed and IsReady without calling the base
 * handler, matching the pre-start step's IsPassed reset.
 */
using JaltaBex.Client;
using UnityEngine.SceneManagement;

public class TutorialStepStartMatch3ThirdTime : TutorialStep
{
    #region INITIALIZES

    public TutorialStepStartMatch3ThirdTime(bool isComplete) : base("TutorialStepStartMatch3ThirdTime", isComplete, TutorialButtonTypes.PlayMatch3)
    {
        ForceOffShadowOnTop = true;
        ForceOffShadowOnBottom = true;
    }
    
    protected override void Initialize()
    {
        base.Initialize();

        var isStepPreStartMatch3ThirdTimeComplete = TutorialController.IsStepComplete("TutorialStepPreStartMatch3ThirdTime");
        if (isStepPreStartMatch3ThirdTimeComplete)
        {
            Complete();

            return;
        }
        
        var isPreStartMatch3ThirdTimePassed = TutorialController.IsStepPassed("TutorialStepPreStartMatch3ThirdTime");
        if (isPreStartMatch3ThirdTimePassed)
        {
            Ready();
        }
    }

    #endregion
    
    #region CHECKERS
    
    protected override void OnAnyStepPassedCallback(TutorialStep step)
    {
        // The check keeps a repeated pass of the pre-start step from calling Ready again; the base
        // callback is not invoked here.
        if (IsReady || IsComplete)
        {
            return;
        }
        
        if (step.Id == "TutorialStepPreStartMatch3ThirdTime")
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);

        if (IsComplete)
        {
            return;
        }
        
        // The pre-start step completes when GameLevel reaches 3, so reaching that level completes
        // this step too.
        if (step.Id == "TutorialStepPreStartMatch3ThirdTime")
        {
            Complete();
        }
    }
    
    protected override void OnSceneChange(Scene scene1, Scene scene)
    {
        // After this reset, Ready runs again only through the passed callback, because Initialize
        // is not re-run from here.
        IsPassed = false;
        IsReady = false;
    }
    
    #endregion
}
