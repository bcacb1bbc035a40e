/*
 * Defines a tutorial step on the WateringGardenSlot button that becomes ready when
 * TutorialStepPlantSprout is passed and completes when it is passed itself. Its completion in turn
 * completes TutorialStepGoToGarden and TutorialStepPlantSprout.
 */
using JaltaBex.Client;
using UnityEngine.SceneManagement;

public class TutorialStepWateringSprout : TutorialStep
{
    #region INITIALIZES

    public TutorialStepWateringSprout(bool isComplete) : base("TutorialStepWateringSprout", isComplete, TutorialButtonTypes.WateringGardenSlot)
    {
    }

    #endregion

    #region CHECKERS

    protected override void Passed()
    {
        base.Passed();
        
        Complete();
    }
    
    protected override void OnAnyStepPassedCallback(TutorialStep step)
    {
        base.OnAnyStepPassedCallback(step);

        if (step.Id == "TutorialStepPlantSprout")
        {
            Ready();
        }
    }

    #endregion
}
