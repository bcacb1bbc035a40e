/*
 * Defines a tutorial step on the PlayMatch3 button that follows
 * TutorialStepPreStartMatch3SecondTime. Initialize completes it if that step is complete, and
 * otherwise makes it ready if that step is passed; afterwards, the passed and completed callbacks
 * for the same id do the same. Scene changes clear IsPassed and IsReady without calling the base
 * handler, matching the pre-start step's own IsPassed reset.
 */
using JaltaBex.Client;
using UnityEngine.SceneManagement;

public class TutorialStepStartMatch3SecondTime : TutorialStep
{
    #region INITIALIZES

    public TutorialStepStartMatch3SecondTime(bool isComplete) : base("TutorialStepStartMatch3SecondTime", isComplete, TutorialButtonTypes.PlayMatch3)
    {
        ForceOffShadowOnTop = true;
        ForceOffShadowOnBottom = true;
    }
    
    protected override void Initialize()
    {
        base.Initialize();

        var isStepPreStartMatch3SecondTimeComplete = TutorialController.IsStepComplete("TutorialStepPreStartMatch3SecondTime");
        if (isStepPreStartMatch3SecondTimeComplete)
        {
            Complete();

            return;
        }
        
        var isPreStartMatch3SecondTimePassed = TutorialController.IsStepPassed("TutorialStepPreStartMatch3SecondTime");
        if (isPreStartMatch3SecondTimePassed)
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
        
        if (step.Id == "TutorialStepPreStartMatch3SecondTime")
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
        
        // The pre-start step completes when GameLevel reaches 2, so reaching that level completes
        // this step too.
        if (step.Id == "TutorialStepPreStartMatch3SecondTime")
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
