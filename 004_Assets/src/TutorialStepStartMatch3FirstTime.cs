/*
 * Defines a tutorial step on the PlayMatch3 button that follows
 * TutorialStepPreStartMatch3FirstTime. It becomes ready when that step is passed and completes
 * when that step is complete, each condition checked both by polling and by the matching callback.
 * On a scene change it clears both IsPassed and IsReady, matching the pre-start step's IsPassed
 * reset. Readiness then returns only when the pre-start step is passed again or CheckReady finds
 * it passed.
 */
using JaltaBex.Client;
using UnityEngine.SceneManagement;

public class TutorialStepStartMatch3FirstTime : TutorialStep
{
    #region INITIALIZES

    public TutorialStepStartMatch3FirstTime(bool isComplete) : base("TutorialStepStartMatch3FirstTime", isComplete, TutorialButtonTypes.PlayMatch3)
    {
        ForceOffShadowOnTop = true;
        ForceOffShadowOnBottom = true;
    }

    #endregion

    #region CHECKERS
    
    protected override void CheckComplete()
    {
        base.CheckComplete();

        var isStepPreStartMatch3FirstTimeComplete = TutorialController.IsStepComplete("TutorialStepPreStartMatch3FirstTime");
        if (isStepPreStartMatch3FirstTimeComplete)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        
        var isPreStartMatch3FirstTimePassed = TutorialController.IsStepPassed("TutorialStepPreStartMatch3FirstTime");
        if (isPreStartMatch3FirstTimePassed)
        {
            Ready();
        }
    }
    
    protected override void OnAnyStepPassedCallback(TutorialStep step)
    {
        base.OnAnyStepPassedCallback(step);
        
        // Each new pass of the pre-start step, for example after a scene change, makes this step
        // ready again.
        if (step.Id == "TutorialStepPreStartMatch3FirstTime")
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);

        // The pre-start step completes once GameLevel is above 0, so reaching that level finishes
        // this step as well.
        if (step.Id == "TutorialStepPreStartMatch3FirstTime")
        {
            Complete();
        }
    }
    
    protected override void OnSceneChange(Scene scene1, Scene scene)
    {
        base.OnSceneChange(scene1, scene);
        
        IsPassed = false;
        IsReady = false;
    }
    
    #endregion
}
