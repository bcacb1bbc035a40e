/*
 * Tutorial step with tap-to-continue text and no target button. It becomes ready whenever ARScene
 * is the active scene. That is rechecked on every scene change and when TutorialStepGoAr passes.
 * It completes on a catch from AugmentedRealityMain, or when TutorialStepGoAr is or becomes
 * complete.
 */
using System;
using JaltaBex.Client;
using UnityEngine.SceneManagement;

public class TutorialStepArFindCharacter : TutorialStep
{
    public TutorialStepArFindCharacter(bool isComplete) : base("TutorialStepArFindCharacter", isComplete, TutorialButtonTypes.Empty)
    {
        ShowTapToContinueText = true;
    }

    protected override void CheckComplete()
    {
        base.CheckComplete();
        // Treats an already completed TutorialStepGoAr as completing this step too.
        var tutorialGoArComplete = TutorialController.IsStepComplete("TutorialStepGoAr");
        if (tutorialGoArComplete)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        // Readiness depends only on the active scene's name being ARScene.
        if (SceneManager.GetActiveScene().name == "ARScene")
        {
            Ready();
        }
    }

    protected override void Subscribe()
    {
        base.Subscribe();
        // The same Complete method group is attached here and removed in Unsubscribe, so the
        // removal matches.
        AugmentedRealityMain.OnCatch += Complete;
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        AugmentedRealityMain.OnCatch -= Complete;
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        // Completion of TutorialStepGoAr completes this step as it happens.
        if (step.Id == "TutorialStepGoAr")
        {
            Complete();
        }
    }

    protected override void OnAnyStepPassedCallback(TutorialStep step)
    {
        base.OnAnyStepPassedCallback(step);
        // When TutorialStepGoAr passes, readiness is rechecked instead of set, so the scene
        // condition still applies.
        if (step.Id == "TutorialStepGoAr")
        {
            CheckReady();
        }
    }

    protected override void OnSceneChange(Scene scene1, Scene scene2)
    {
        base.OnSceneChange(scene1, scene2);
        CheckReady();
    }
}
