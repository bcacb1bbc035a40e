/*
 * Defines a tutorial step on the OpenStartMatch3Window button for the second match-3 start.
 * Initialize completes it once Match3 GameLevel is 2 or more, and otherwise makes it ready if
 * TutorialStepBuildSlotFirstTime is already complete. Later, that step's completion calls Ready,
 * and each Match3.OnLevelChange re-checks the level, so reaching level 2 completes the step. A
 * scene change clears IsPassed without calling the base handler.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using UnityEngine.SceneManagement;

public class TutorialStepPreStartMatch3SecondTime : TutorialStep
{
    #region INITIALIZES

    public TutorialStepPreStartMatch3SecondTime(bool isComplete) : base("TutorialStepPreStartMatch3SecondTime", isComplete, TutorialButtonTypes.OpenStartMatch3Window)
    {
    }
    
    protected override void Initialize()
    {
        base.Initialize();
        
        // For example, GameLevel 1 falls through to the readiness check, while 2 completes the
        // step and returns.
        if (GameManager.Instance.playerBl.Match3.GameLevel >= 2)
        {
            Complete();

            return;
        }
        
        var isStepBuildSlotFirstTimeComplete = TutorialController.IsStepComplete("TutorialStepBuildSlotFirstTime");
        if (isStepBuildSlotFirstTimeComplete)
        {
            Ready();
        }
    }

    #endregion
    
    #region CHECKERS
    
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
    
    protected override void OnSceneChange(Scene scene1, Scene scene)
    {
        // TutorialStepStartMatch3SecondTime checks this step's id with
        // TutorialController.IsStepPassed to decide readiness.
        IsPassed = false;
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        
        // No IsReady or IsComplete check is made, so each completion of that step calls Ready.
        if (step.Id == "TutorialStepBuildSlotFirstTime")
        {
            Ready();
        }
    }
    
    #endregion
    
    #region GETTERS

    private void OnMatch3LevelChange()
    {
        // The same threshold of 2 is used in Initialize, so a level reached while the step is
        // running completes it.
        if (GameManager.Instance.playerBl.Match3.GameLevel >= 2)
        {
            Complete();
        }
    }
    
    #endregion
}
