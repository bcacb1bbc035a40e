/*
 * Defines a tutorial step on the OpenHillSlotsWindow button that watches the first slot of the
 * first hill in the first alley of the first park. Initialize sets the slot before calling
 * base.Initialize. It completes the step when the slot's CurrentStageIndex is already 3 or more,
 * and otherwise makes it ready if TutorialStepStartMatch3ThirdTime is complete. A slot OnChange
 * that brings the index to 3 completes it later, and the completion callback for the match-3 step
 * calls Ready.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System.Linq;
using System;

public class TutorialStepOpenWindowSlotsThirdTime : TutorialStep
{
    #region PROPERTIES

    private JaltaBex.Shared.Bl.Slot _blSlot;

    #endregion

    #region INITIALIZES

    public TutorialStepOpenWindowSlotsThirdTime(bool isComplete) : base("TutorialStepOpenWindowSlotsThirdTime", isComplete, TutorialButtonTypes.OpenHillSlotsWindow)
    {
    }
    
    protected override void Initialize()
    {
        // Must run before base.Initialize so that the field is set for the checks below.
        GetHillSlot();

        base.Initialize();

        // A missing slot leaves the step neither completed nor made ready here.
        if (_blSlot == null)
        {
            return;
        }

        // For example, index 2 falls through to the readiness check, while index 3 completes the
        // step and returns.
        if (_blSlot.CurrentStageIndex >= 3)
        {
            Complete();

            return;
        }

        var isStepStartMatch3ThirdTimeComplete = TutorialController.IsStepComplete("TutorialStepStartMatch3ThirdTime");
        if (isStepStartMatch3ThirdTimeComplete)
        {
            Ready();
        }
    }

    #endregion
    
    #region CHECKERS

    protected override void Subscribe()
    {
        base.Subscribe();
        
        // No handler is attached once the step is complete or when no slot was found.
        if (IsComplete || _blSlot == null)
        {
            return;
        }
            
        _blSlot.OnChange += OnSlotChange;
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        
        if (_blSlot == null)
        {
            return;
        }
            
        _blSlot.OnChange -= OnSlotChange;
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        // Ignores further completions once this step is ready or complete; the base callback is
        // not invoked.
        if (IsReady || IsComplete)
        {
            return;
        }
        
        if (step.Id == "TutorialStepStartMatch3ThirdTime")
        {
            Ready();
        }
    }
    
    #endregion
    
    #region GETTERS

    private void GetHillSlot()
    {
        var bl = GameManager.Instance.playerBl;
        var park = bl.ParkManager.Parks.First();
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

        var firstHill = alley.Hills[0];

        // With no slot, _blSlot stays null, and Initialize returns without completing the step.
        if (firstHill.Slots.Count <= 0)
        {
            return;
        }

        _blSlot = firstHill.Slots[0];
    }

    #endregion

    #region SETTERS

    private void OnSlotChange(object sender, EventArgs eventArgs)
    {
        // The flag is true at index 3 or more, and that is what completes the step; lower indexes
        // return without doing anything.
        var isSlotWillNeverBeUnlocked = _blSlot.CurrentStageIndex >= 3;
        if (!isSlotWillNeverBeUnlocked)
        {
            return;
        }
        
        Complete();
    }

    #endregion
}
