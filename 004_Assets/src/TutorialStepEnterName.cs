/*
 * Step that asks for a player nickname. Becoming ready opens the name window with Complete as its
 * callback. It becomes ready once TutorialStepIntro is or becomes complete. It completes at its
 * completion check if a nickname is already set.
 */
using JaltaBex.Client;

public class TutorialStepEnterName : TutorialStep
{
    // Init.
    public TutorialStepEnterName(bool isComplete) : base("TutorialStepEnterName", isComplete, TutorialButtonTypes.None)
    {
    }

    // Ready.
    protected override void Ready()
    {
        base.Ready();
        // The window opens on every call to Ready. Both CheckReady and the intro completion
        // callback lead here.
        var window = WindowsStorage.ShowWindow<WindowNameController>(false);
        // Complete is passed as the window's first callback, so saving a name finishes the step.
        window.Initialize(Complete, null);
    }

    // Checking.
    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        if (step.Id == "TutorialStepIntro")
        {
            Ready();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        // Checks whether the intro was already complete when the step's checks run.
        if (TutorialController.IsStepComplete("TutorialStepIntro"))
        {
            Ready();
        }
    }

    protected override void CheckComplete()
    {
        base.CheckComplete();
        // An existing nickname completes the step without the window.
        if (GameManager.Instance.playerBl.IsNicknameSetted)
        {
            Complete();
        }
    }
}
