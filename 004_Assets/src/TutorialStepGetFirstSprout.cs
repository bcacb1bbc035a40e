/*
 * Tap-to-continue step that becomes ready when the player has at least one seed and CityScene is
 * the active scene. It rechecks on each scene change. It completes when TutorialStepWateringSprout
 * is or becomes complete.
 */
using JaltaBex.Client;
using UnityEngine.SceneManagement;

public class TutorialStepGetFirstSprout : TutorialStep
{
    public TutorialStepGetFirstSprout(bool isComplete) : base("TutorialStepGetFirstSprout", isComplete, TutorialButtonTypes.Empty)
    {
        ShowTapToContinueText = true;
    }

    protected override void CheckComplete()
    {
        base.CheckComplete();
        var tutorialWateringSproutComplete = TutorialController.IsStepComplete("TutorialStepWateringSprout");
        if (tutorialWateringSproutComplete)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        // Both conditions must hold together. For example, 3 seeds outside CityScene do not make
        // the step ready.
        var hasSeeds = GameManager.Instance.playerBl.Wallet.Seeds > 0;
        var activeSceneIsCity = SceneManager.GetActiveScene().name == "CityScene";
        if (hasSeeds && activeSceneIsCity)
        {
            Ready();
        }
    }

    protected override void OnSceneChange(Scene scene1, Scene scene2)
    {
        base.OnSceneChange(scene1, scene2);
        // A scene change can satisfy the CityScene condition, so readiness is rechecked on each
        // one.
        CheckReady();
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        // The watering step's completion also completes this step, even if it was never made
        // ready.
        if (step.Id == "TutorialStepWateringSprout")
        {
            Complete();
        }
    }
}
