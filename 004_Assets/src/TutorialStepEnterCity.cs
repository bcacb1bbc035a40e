/*
 * Step that has the player pick a city through the city window. It completes at once if the player
 * already has a city. Otherwise it opens the window once main_tutorial_step22 is or becomes
 * complete, and completes when the window reports back.
 */
using JaltaBex.Client;

public class TutorialStepEnterCity : TutorialStep
{
    public TutorialStepEnterCity(bool isComplete) : base("tutorial_enter_city_step", isComplete, TutorialButtonTypes.None)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();

        // An existing city completes the step and skips the window entirely.
        if (GameManager.Instance.playerBl.IsCitySetted)
        {
            Complete();
            return;
        }

        // The window opens at start only if its trigger step was already complete. Otherwise the
        // completion callback opens it later.
        if (TutorialController.IsStepComplete("main_tutorial_step22"))
        {
            ShowWindowCity();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        if (step.Id == "main_tutorial_step22")
        {
            ShowWindowCity();
        }
    }

    private void ShowWindowCity()
    {
        // Passes OnEnterCityComplete as the window's first callback, so the step completes through
        // the window. The second argument is left null.
        var window = WindowsStorage.ShowWindow<WindowCityController>(false);
        window.Init(OnEnterCityComplete, null);
    }

    private void OnEnterCityComplete()
    {
        Complete();
    }
}
