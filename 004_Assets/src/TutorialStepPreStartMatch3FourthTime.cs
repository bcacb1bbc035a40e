/*
 * Defines a tutorial step on the OpenStartMatch3Window button for the fourth match-3 start.
 * Initialize completes it once Match3 GameLevel is 4 or more, and otherwise makes it ready if
 * TutorialStepBuildSlotThirdTime is already complete. Later, that step's completion calls Ready,
 * and each Match3.OnLevelChange re-checks the level, so reaching level 4 completes the step. A
 * scene change clears IsPassed without calling the base handler.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System;
using UnityEngine.SceneManagement;

public class TutorialStepPreStartMatch3FourthTime : TutorialStep
{
    #region INITIALIZES

    public TutorialStepPreStartMatch3FourthTime(bool isComplete) : base("TutorialStepPreStartMatch3FourthTime", isComplete, TutorialButtonTypes.OpenStartMatch3Window)
    {
    }
    
    protected override void Initialize()
    {
        base.Initialize();
        
        // For example, GameLevel 3 falls through to the readiness check, while 4 completes the
        // step and returns.
        if (GameManager.Instance.playerBl.Match3.GameLevel >= 4)
        {
            Complete();

            return;
        }
        
        var isStepBuildSlotThirdTimeComplete = TutorialController.IsStepComplete("TutorialStepBuildSlotThirdTime");
        if (isStepBuildSlotThirdTimeComplete)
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
        // TutorialStepStartMatch3FourthTime checks this step's id with
        // TutorialController.IsStepPassed to decide readiness.
        IsPassed = false;
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        
        // No IsReady or IsComplete check is made, so each completion of that step calls Ready.
        if (step.Id == "TutorialStepBuildSlotThirdTime")
        {
            Ready();
        }
    }
    
    #endregion
    
    #region GETTERS

    private void OnMatch3LevelChange()
    {
        // The same threshold of 4 is used in Initialize, so a level reached while the step is
        // running completes it.
        if (GameManager.Instance.playerBl.Match3.GameLevel >= 4)
        {
            Complete();
        }
    }
    
    #endregion
}
