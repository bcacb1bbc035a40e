/*
 * Step for the ChooseHillSlot button that tracks the first slot of the first hill in the first
 * alley of the first park. It becomes ready only when four things hold: the slot is at stage index
 * 2, TutorialStepChooseSlotFirstTime is complete, and the upgrade-slot window is showing. It
 * completes once the slot's stage index goes past 2. Slot changes recheck completion, showing the
 * upgrade window rechecks readiness, and every scene change clears the passed flag.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialStepChooseSlotSecondTime : TutorialStep
{
    // Variables.
    private JaltaBex.Shared.Bl.Slot _blSlot;

    // Init.
    public TutorialStepChooseSlotSecondTime(bool isComplete) : base("TutorialStepChooseSlotSecondTime", isComplete, TutorialButtonTypes.ChooseHillSlot)
    {
        // Turns on additional buttons, placed with a 120-unit horizontal offset.
        IsAdditionalButtonsAvailable = true;
        _buttonOffset = new Vector3(120f, 0f);
        // The slot is looked up once, here in the constructor. If the lookup fails, _blSlot stays
        // null for the life of the step.
        GetHillSlot();
    }

    protected override void CheckComplete()
    {
        base.CheckComplete();
        // Needs _blSlot; a missing slot is skipped here, as in Subscribe.
        if (_blSlot != null && _blSlot.CurrentStageIndex > 2)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        var tutorialChooseSlotFirstTimeComplete = TutorialController.IsStepComplete("TutorialStepChooseSlotFirstTime");
        var isWindowShowing = WindowsStorage.IsShowing<WindowUpgradeSlotController>();
        // For example, stage 2 with the upgrade window open and the first choose step complete
        // makes the step ready. Stage 1 or 3 does not.
        if (_blSlot != null && _blSlot.CurrentStageIndex == 2 && tutorialChooseSlotFirstTimeComplete && isWindowShowing)
        {
            Ready();
        }
    }

    protected override void Subscribe()
    {
        base.Subscribe();

        if (_blSlot != null)
        {
            _blSlot.OnChange += OnSlotChange;
        }

        // Window events are subscribed even without a slot, but CheckReady then never succeeds.
        WindowsStorage.OnShowWindow += OnShowWindow;
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();

        if (_blSlot != null)
        {
            _blSlot.OnChange -= OnSlotChange;
        }

        WindowsStorage.OnShowWindow -= OnShowWindow;
    }

    protected override void OnSceneChange(Scene scene1, Scene scene2)
    {
        base.OnSceneChange(scene1, scene2);
        // Clears the passed flag on each scene change, so a pass made in one scene does not carry
        // into the next.
        IsPassed = false;
    }

    private void GetHillSlot()
    {
        // First throws on an empty park list, so at least one park must exist when the step is
        // built.
        var park = GameManager.Instance.playerBl.ParkManager.Parks.First();
        if (park == null)
        {
            return;
        }

        if (park.Alleys.Count <= 0)
        {
            return;
        }

        var alley = park.Alleys[0];

        if (alley.Hills.Count <= 0)
        {
            return;
        }

        var hill = alley.Hills[0];
        if (hill.Slots.Count <= 0)
        {
            return;
        }

        // Any empty alley, hill or slot list above returns before this line and leaves _blSlot
        // null.
        _blSlot = hill.Slots[0];
    }

    // Events.
    private void OnSlotChange(object sender, EventArgs eventArgs)
    {
        // Each slot change rechecks completion. Reaching stage 3 then completes the step.
        CheckComplete();
    }

    private void OnShowWindow(BaseWindowController baseWindowController)
    {
        // Only the upgrade-slot window triggers a readiness recheck. Other windows are ignored.
        if (baseWindowController is WindowUpgradeSlotController)
        {
            CheckReady();
        }
    }
}
