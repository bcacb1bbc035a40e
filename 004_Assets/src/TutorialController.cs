using System;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using UnityEngine;

public delegate void TutorialStepHandler(TutorialStep step);
public delegate void TutorialButtonClickHandler(TutorialButton button);
public delegate void TutorialEmptyButtonClickHandler();

/// <summary>
/// Runs the tutorial: builds the steps from the saved progress, shows one ready step at a time in
/// the tutorial window on the registered button of the step's type, saves each completed step and
/// relays clicks and step events to the steps.
/// </summary>
public static class TutorialController
{
    private const string WindowPath = "Windows/TutorialWindow";

    private static TutorialStorage _storage;
    private static TutorialData _data;
    private static TutorialStepManager _stepManager;
    private static Player _playerBl;
    private static TutorialWindow _window;
    private static TutorialStep _currentStep;
    private static readonly List<TutorialButton> _registeredButtons = new List<TutorialButton>();

    public static event Action OnInitialized;
    public static event Action<TutorialButtonTypes> OnShow;
    public static event Action OnClose;
    public static event TutorialButtonClickHandler OnButtonClick;
    public static event TutorialEmptyButtonClickHandler OnWindowClick;
    public static event TutorialStepHandler OnStepPassed;
    public static event TutorialStepHandler OnStepComplete;

    /// <summary>
    /// Raised buttons and the dialogue draw here, above every window (system windows start at 28500).
    /// </summary>
    public static readonly RendererSortingData RendererSortingData = new RendererSortingData(30000, "Default");

    public static List<TutorialButton> RegisteredButtons => _registeredButtons;

    public static bool IsShowing => _currentStep != null;

    public static TutorialButtonTypes? CurrentStepButtonType => _currentStep?.ButtonType;

    public static bool IsComplete => _stepManager != null && _stepManager.Steps.All(step => step.IsComplete);

    /// <summary>
    /// Builds the steps once per player; a later call (the city scene loaded again) only shows a
    /// step that is ready.
    /// </summary>
    public static void Initialize()
    {
        var playerBl = GameManager.Instance.playerBl;
        if (_stepManager != null && _playerBl == playerBl)
        {
            _stepManager.ForceCheckReadySteps();
            return;
        }

        if (_stepManager != null)
            Release();

        _playerBl = playerBl;
        _storage = new TutorialStorage();
        _data = _storage.Load();
        _stepManager = new TutorialStepManager(_data);
        _stepManager.OnStepReady += StepReadyHandler;
        _stepManager.OnStepPassed += StepPassedHandler;
        _stepManager.OnStepComplete += StepCompleteHandler;

        OnInitialized?.Invoke();
    }

    /// <summary>
    /// Marks every step complete and saves it, so the tutorial does not show again.
    /// </summary>
    public static void Skip()
    {
        if (_stepManager == null)
            return;

        foreach (var step in _stepManager.Steps)
        {
            step.Skip();
            _data.CompleteSteps[step.Id] = true;
        }
        _storage.Save(_data);

        if (_currentStep != null)
            Close();
    }

    public static bool IsStepComplete(string id)
    {
        var step = _stepManager?[id];
        return step != null && step.IsComplete;
    }

    public static bool IsStepPassed(string id)
    {
        var step = _stepManager?[id];
        return step != null && step.IsPassed;
    }

    /// <summary>
    /// A button may register again once its type is set; a button of the shown step's type that
    /// appears after the step is shown gets the step.
    /// </summary>
    public static void RegisterButton(TutorialButton button)
    {
        if (!_registeredButtons.Contains(button))
            _registeredButtons.Add(button);

        if (_currentStep == null)
            return;

        if (_currentStep.UnblockButtonTypes.Contains(button.Type))
        {
            _window.UnblockButton(button);
        }
        else if (button.Type == _currentStep.ButtonType && FindButton(_currentStep) != null)
        {
            if (_window.Button == null)
                ShowStep(_currentStep);
            else if (_currentStep.IsAdditionalButtonsAvailable && _window.Button != button)
                _window.AddAdditionalButton(button);
        }
    }

    /// <summary>
    /// The shown step loses a button that goes away and is shown again on another one, if any.
    /// </summary>
    public static void UnregisterButton(TutorialButton button)
    {
        _registeredButtons.Remove(button);

        if (_currentStep != null && _window.Button == button)
            ShowStep(_currentStep);
    }

    private static void StepReadyHandler(TutorialStep step)
    {
        // One step at a time; the others are shown once it is passed or complete.
        if (step.IsComplete || _currentStep != null)
            return;

        ShowStep(step);
    }

    private static void StepPassedHandler(TutorialStep step)
    {
        if (step == _currentStep)
            Close();

        OnStepPassed?.Invoke(step);
        _stepManager.ForceCheckReadySteps();
    }

    private static void StepCompleteHandler(TutorialStep step)
    {
        _data.CompleteSteps[step.Id] = true;
        _storage.Save(_data);

        if (step == _currentStep)
            Close();

        OnStepComplete?.Invoke(step);
        _stepManager.ForceCheckReadySteps();
    }

    private static void ShowStep(TutorialStep step)
    {
        _currentStep = step;

        var window = GetWindow();
        var button = FindButton(step);
        window.Show(step, button);
        if (button != null && step.IsAdditionalButtonsAvailable)
        {
            foreach (var additionalButton in _registeredButtons.Where(btn => btn.Type == step.ButtonType && btn != button).ToList())
                window.AddAdditionalButton(additionalButton);
        }

        OnShow?.Invoke(step.ButtonType);
    }

    /// <summary>
    /// None and Empty steps have no button: they show the dialogue alone.
    /// </summary>
    private static TutorialButton FindButton(TutorialStep step)
    {
        if (step.ButtonType == TutorialButtonTypes.None || step.ButtonType == TutorialButtonTypes.Empty)
            return null;

        return _registeredButtons.FirstOrDefault(btn => btn.Type == step.ButtonType);
    }

    private static void Close()
    {
        _currentStep = null;
        _window.Close();
        OnClose?.Invoke();
    }

    /// <summary>
    /// The window is made once and kept across scenes, like the steps.
    /// </summary>
    private static TutorialWindow GetWindow()
    {
        if (_window == null)
        {
            var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(WindowPath));
            UnityEngine.Object.DontDestroyOnLoad(go);
            _window = go.GetComponent<TutorialWindow>();
            _window.OnButtonClick = button => OnButtonClick?.Invoke(button);
            _window.OnWindowClick = () => OnWindowClick?.Invoke();
        }
        return _window;
    }

    /// <summary>
    /// Detaches the steps of an earlier player, so only the new steps get clicks and step events.
    /// </summary>
    private static void Release()
    {
        _stepManager.OnStepReady -= StepReadyHandler;
        _stepManager.OnStepPassed -= StepPassedHandler;
        _stepManager.OnStepComplete -= StepCompleteHandler;
        _stepManager = null;

        if (_currentStep != null)
            Close();

        OnButtonClick = null;
        OnWindowClick = null;
        OnStepPassed = null;
        OnStepComplete = null;
        if (OnInitialized != null)
        {
            foreach (var handler in OnInitialized.GetInvocationList().Where(handler => handler.Target is TutorialStep))
                OnInitialized -= (Action)handler;
        }
    }
}
