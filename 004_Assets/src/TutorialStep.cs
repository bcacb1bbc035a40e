/*
 * Base class for one tutorial step. It tracks ready, passed, complete and showing flags, and it
 * raises events as a subclass's checks and the controller's static events move it along. A step
 * built as already complete never hooks TutorialController.OnInitialized, so it never subscribes
 * or raises anything. Otherwise Initialize subscribes to controller and scene events, runs
 * CheckComplete and, if the step is still incomplete, runs CheckReady. Show must be called before
 * any click can pass the step.
 */
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.StaticData;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public abstract class TutorialStep {
    public string Id { get; protected set; }
    public bool IsReady { get; protected set; }
    public bool IsPassed { get; protected set; }
    public bool IsComplete { get; protected set; }
    public bool IsNowShowing { get; protected set; }
    public TutorialButtonTypes ButtonType { get; protected set; }

    public event TutorialStepHandler OnComplete;
    public event TutorialStepHandler OnReady;
    public event TutorialStepHandler OnPassed;

    public bool ForceOffShadowOnTop { get; protected set; }
    public bool ForceOffShadowOnBottom { get; protected set; }
    public bool ShowTapToContinueText { get; protected set; }
    public bool IsAdditionalButtonsAvailable { get; protected set; }

    protected List<TutorialButtonTypes> _unblockButtonTypes = new List<TutorialButtonTypes>();
    public List<TutorialButtonTypes> UnblockButtonTypes => _unblockButtonTypes;

    protected Vector3 _buttonOffset = Vector3.zero;
    public Vector3 ButtonOffset => _buttonOffset;

    protected TutorialStep(string id, bool isComplete, TutorialButtonTypes buttonType) {
        Id = id;
        IsComplete = isComplete;
        ButtonType = buttonType;
        // StaticStep is the static scene entry whose Id equals this step's id, or null when the
        // static data has no such entry.
        StaticStep = GameManager.Instance.staticStorage.StaticData.TutorialScenes.FirstOrDefault(scene => scene.Id == id);

        if (!isComplete) {
            TutorialController.OnInitialized += Initialize;
        }
    }
    
    public TutorialScene StaticStep { get; private set; }

    public void Show() {
        IsNowShowing = true;
    }

    /// <summary>
    /// Marks the step complete without unsubscribing or raising OnComplete, so handlers listening
    /// for completion do not run.
    /// </summary>
    public void Skip()
    {
        IsComplete = true;
    }

    protected virtual void Initialize() {
        Subscribe();

        CheckComplete();
        if (!IsComplete) {
            CheckReady();
        }
    }

    /// <summary>
    /// Unsubscribing happens before OnComplete is raised, so later clicks no longer reach this
    /// step. IsNowShowing is cleared only after the handlers run, so they still see it as true.
    /// </summary>
    protected virtual void Complete() {
        Unsubscribe();
        IsComplete = true;

        OnComplete?.Invoke(this);
        IsNowShowing = false;
    }

    protected virtual void Ready() {
        IsReady = true;
        OnReady?.Invoke(this);
    }

    /// <summary>
    /// Passing clears IsReady, so the manager's ForceCheckReadySteps no longer re-announces this
    /// step.
    /// </summary>
    protected virtual void Passed() {
        IsReady = false;
        IsPassed = true;
        OnPassed?.Invoke(this);
        IsNowShowing = false;
    }

    protected virtual void CheckReady() { }

    protected virtual void CheckComplete() { }

    protected virtual void Subscribe() {
        TutorialController.OnButtonClick += OnAnyButtonClickCallback;
        TutorialController.OnStepPassed += OnAnyStepPassedCallback;
        TutorialController.OnStepComplete += OnAnyStepCompleteCallback;
        TutorialController.OnWindowClick += OnTutorialWindowClick;

        SceneManager.activeSceneChanged += OnSceneChange;
    }

    protected virtual void Unsubscribe() {
        TutorialController.OnButtonClick -= OnAnyButtonClickCallback;
        TutorialController.OnStepPassed -= OnAnyStepPassedCallback;
        TutorialController.OnStepComplete -= OnAnyStepCompleteCallback;

        SceneManager.activeSceneChanged -= OnSceneChange;
    }

    protected virtual void OnAnyStepPassedCallback(TutorialStep step) { }

    protected virtual void OnAnyStepCompleteCallback(TutorialStep step) { }

    /// <summary>
    /// Every subscribed step receives every click. IsNowShowing limits the pass to the shown step,
    /// and only a button of this step's type counts.
    /// </summary>
    protected virtual void OnAnyButtonClickCallback(TutorialButton button) {
        if (button.Type == ButtonType && IsNowShowing) {
            Passed();
        }
    }

    /// <summary>
    /// A step whose button type is Empty passes on a click anywhere on the tutorial window while it
    /// is shown.
    /// </summary>
    protected virtual void OnTutorialWindowClick()
    {
        if (ButtonType == TutorialButtonTypes.Empty && IsNowShowing) {
            Passed();
        }
    }

    protected virtual void OnSceneChange(Scene scene1, Scene scene2) { }
}
