/*
 * Defines a tutorial step on the OpenStartMatch3Window button. It becomes ready after
 * TutorialStepIntro is complete and completes once the player's Match3 GameLevel is above 0.
 * Besides the CheckComplete poll, it subscribes to Match3.OnLevelChange so a level change is seen
 * when it happens. Each scene change clears IsPassed, so a pass does not carry over into the next
 * scene.
 */
using System;
using JaltaBex.Client;
using UnityEngine.SceneManagement;
using JaltaBex.Shared.Bl;

public class TutorialStepPreStartMatch3FirstTime : TutorialStep
{
    #region INITIALIZES

    public TutorialStepPreStartMatch3FirstTime(bool isComplete) : base("TutorialStepPreStartMatch3FirstTime", isComplete, TutorialButtonTypes.OpenStartMatch3Window)
    {
    }

    #endregion

    #region CHECKERS

    protected override void CheckComplete()
    {
        base.CheckComplete();

        if (GameManager.Instance.playerBl.Match3.GameLevel > 0)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        
        var isIntroad = TutorialController.IsStepComplete("TutorialStepIntro");
        if (isIntroad)
        {
            Ready();
        }
    }

    protected override void Subscribe()
    {
        base.Subscribe();
            
        GameManager.Instance.playerBl.Match3.OnLevelChange += OnMatch3LevelChange;
    }
    
    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        
        // Returns early when GameManager.Instance is null, skipping the handler removal instead of
        // dereferencing null.
        if (GameManager.Instance == null)
        {
            return;
        }
        
        GameManager.Instance.playerBl.Match3.OnLevelChange -= OnMatch3LevelChange;
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        
        // The IsReady and IsComplete checks keep the Intro completion from calling Ready on a step
        // that has already moved on.
        if (step.Id == "TutorialStepIntro" && !IsReady && !IsComplete)
        {
            Ready();
        }
    }

    protected override void OnSceneChange(Scene scene1, Scene scene)
    {
        base.OnSceneChange(scene1, scene);

        // TutorialStepStartMatch3FirstTime checks this step's id with
        // TutorialController.IsStepPassed and also clears its own IsPassed and IsReady on a scene
        // change.
        IsPassed = false;
    }

    #endregion

    #region GETTERS

    private void OnMatch3LevelChange()
    {
        // For example, a change from level 0 to 1 completes the step, while a change that leaves
        // it at 0 does nothing.
        if (GameManager.Instance.playerBl.Match3.GameLevel > 0)
        {
            Complete();
        }
    }
    
    #endregion
}
