/*
 * Creates the game's tutorial steps in a fixed order and tells each one, from the loaded data,
 * whether it is already complete. It relays the ready, passed and complete events of the
 * incomplete steps through its own events. When a step completes, it detaches from that step,
 * sends an analytics event and then raises OnStepComplete. Steps that are complete at creation are
 * never subscribed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialStepManager {
    private readonly TutorialData _data;

    public List<TutorialStep> Steps { get; private set; }

    public event TutorialStepHandler OnStepComplete;
    public event TutorialStepHandler OnStepReady;
    public event TutorialStepHandler OnStepPassed;

    /// <summary>
    /// Searches the steps one by one by Id and returns null when no step has that id.
    /// </summary>
    public TutorialStep this[string id] => Steps.FirstOrDefault(step => step.Id == id);

    public TutorialStepManager(TutorialData data) {
        _data = data;

        // _data must already be set here because each IsStepComplete call reads it. The list order
        // is also the order in which ForceCheckReadySteps visits the steps.
        Steps = new List<TutorialStep> {
            new TutorialStepIntro(IsStepComplete(TutorialStepNames.Intro)),

            new TutorialStepPreStartMatch3FirstTime(IsStepComplete(TutorialStepNames.PreStartMatch3FirstTime)),
            new TutorialStepStartMatch3FirstTime(IsStepComplete(TutorialStepNames.StartMatch3FirstTime)),
            new TutorialStepOpenWindowSlotsFirstTime(IsStepComplete(TutorialStepNames.OpenWindowSlotsFirstTime)),
            new TutorialStepChooseSlotFirstTime(IsStepComplete(TutorialStepNames.ChooseSlotFirstTime)),
            new TutorialStepBuildSlotFirstTime(IsStepComplete(TutorialStepNames.BuildSlotFirstTime)),
            new TutorialStepChooseSlotSecondTime(IsStepComplete(TutorialStepNames.ChooseSlotSecondTime)),
            new TutorialStepFeedCharacter(IsStepComplete(TutorialStepNames.FeedCharacter)),
            new TutorialStepChooseMatch3BonusFirstTime(IsStepComplete(TutorialStepNames.ChooseMatch3BonusFirstTime)),
            new TutorialStepBuyMatch3BonusFirstTime(IsStepComplete(TutorialStepNames.BuyMatch3BonusFirstTime)),

            new TutorialStepGoAr(IsStepComplete(TutorialStepNames.GoAr)),
            new TutorialStepArFindCharacter(IsStepComplete(TutorialStepNames.ArFindCharacter)),
            new TutorialStepSwipeToFirstHill(IsStepComplete(TutorialStepNames.SwipeToFirstHill)),
            new TutorialStepDestroyPinata(IsStepComplete(TutorialStepNames.DestroyPinata)),
            new TutorialStepTakePinataReward(IsStepComplete(TutorialStepNames.TakePinataReward)),
            new TutorialStepOpenParksWindow(IsStepComplete(TutorialStepNames.OpenParksWindow)),

            new TutorialStepGoToAlley(IsStepComplete(TutorialStepNames.GoToAlley))
        };

        Subscribe();
    }

    /// <summary>
    /// Re-raises OnStepReady for each step that is still ready and neither passed nor complete, so
    /// a listener attached after a step's Ready already fired still receives it. With no listener,
    /// it does nothing.
    /// </summary>
    public void ForceCheckReadySteps() {
        if (OnStepReady == null) {
            return;
        }

        foreach (var step in Steps) {
            if (step.IsReady && !step.IsComplete && !step.IsPassed) {
                OnStepReady(step);
            }
        }
    }

    private void Subscribe() {
        foreach (var step in Steps) {
            if (step.IsComplete) {
                continue;
            }

            step.OnComplete += OnStepCompleteCallback;
            step.OnReady += OnStepReadyCallback;
            step.OnPassed += OnStepPassedCallback;
        }
    }

    private void OnStepReadyCallback(TutorialStep step) {
        OnStepReady?.Invoke(step);
    }

    private void OnStepPassedCallback(TutorialStep step) {
        OnStepPassed?.Invoke(step);
    }

    /// <summary>
    /// The handlers are removed first so this step's later events are no longer relayed. The
    /// analytics event carries the step id.
    /// </summary>
    private void OnStepCompleteCallback(TutorialStep step) {
        step.OnComplete -= OnStepCompleteCallback;
        step.OnReady -= OnStepReadyCallback;
        step.OnPassed -= OnStepPassedCallback;

        GlobalsController.Instance.AnalyticService.SendEvent("TutorialStepComplete", step.Id);
        OnStepComplete?.Invoke(step);
    }

    /// <summary>
    /// Only the presence of the key counts, not the stored bool: a saved entry "TutorialStepIntro":
    /// false still marks the intro complete. Null data treats every step as incomplete.
    /// </summary>
    private bool IsStepComplete(string id) {
        return _data != null && _data.CompleteSteps.ContainsKey(id);
    }
}
