/*
 * Defines a tutorial step on the ChooseGardenSlot button. It becomes ready only while the active
 * scene is named GardenScene and TutorialStepGoToGarden has been passed, and it re-runs that check
 * on every scene change. It completes when TutorialStepWateringSprout is complete, whether
 * CheckComplete finds that step already complete or the completion callback reports it.
 */
using UnityEngine.SceneManagement;

public class TutorialStepPlantSprout : TutorialStep
{
    #region INITIALIZES

    public TutorialStepPlantSprout(bool isComplete) : base("TutorialStepPlantSprout", isComplete, TutorialButtonTypes.ChooseGardenSlot)
    {
    }

    #endregion

    #region CHECKERS
    
    protected override void CheckComplete()
    {
        base.CheckComplete();

        var isWateringSproutCompleted = TutorialController.IsStepComplete("TutorialStepWateringSprout");
        if (isWateringSproutCompleted)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();

        var isOnGardenScene = SceneManager.GetActiveScene().name == "GardenScene";
        var isStepGoToGardenPassed = TutorialController.IsStepPassed("TutorialStepGoToGarden");

        // Both conditions are required, so passing GoToGarden while another scene is active leaves
        // this step waiting until OnSceneChange re-runs this check.
        if (isOnGardenScene && isStepGoToGardenPassed )
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        
        if (step.Id == "TutorialStepWateringSprout")
        {
            Complete();
        }
    }

    protected override void OnSceneChange(Scene scene1, Scene scene2)
    {
        base.OnSceneChange(scene1, scene2);
        
        // Re-checks readiness whenever the active scene changes.
        CheckReady();
    }

    #endregion
}
