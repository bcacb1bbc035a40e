/*
 * Defines a tutorial step on the OpenHillSlotsWindow button that watches the second slot of the
 * first hill in the first alley of the first park. Initialize looks the slot up before calling
 * base.Initialize. It then completes the step if the slot's CurrentStageIndex is above 0, or
 * otherwise makes it ready if TutorialStepStartMatch3FourthTime is already complete. Later, a slot
 * OnChange that lifts the index above 0 completes the step, and the completion callback for that
 * match-3 step calls Ready.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System.Linq;

public class TutorialStepOpenWindowSlotsFourthTime : TutorialStep
{
    #region PROPERTIES

    private JaltaBex.Shared.Bl.Slot _blSlot;

    #endregion

    #region INITIALIZES

    public TutorialStepOpenWindowSlotsFourthTime(bool isComplete) : base("TutorialStepOpenWindowSlotsFourthTime", isComplete, TutorialButtonTypes.OpenHillSlotsWindow)
    {
    }
    
    protected override void Initialize()
    {
        // Runs before base.Initialize so _blSlot is already set for anything the base
        // initialization does.
        GetHillSlot();

        base.Initialize();

        // A missing slot does not complete this step; it only skips the slot checks below.
        if (_blSlot == null)
        {
            return;
        }

        // For example, index 1 completes the step and returns before the readiness check; index 0
        // falls through to that check.
        var isSlotUnlocked = _blSlot.CurrentStageIndex > 0;
        if (isSlotUnlocked)
        {
            Complete();

            return;
        }
        
        var isStepStartMatch3FourthTimeComplete = TutorialController.IsStepComplete("TutorialStepStartMatch3FourthTime");
        if (isStepStartMatch3FourthTimeComplete)
        {
            Ready();
        }
    }

    #endregion
    
    #region CHECKERS

    protected override void Subscribe()
    {
        base.Subscribe();
        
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

    /// <summary>
    /// Does not call the base callback and has no IsReady or IsComplete check, so each completion
    /// of the named step calls Ready.
    /// </summary>
    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        if (step.Id == "TutorialStepStartMatch3FourthTime")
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

        // Index 1 needs at least two slots; with one or none, _blSlot stays null.
        if (firstHill.Slots.Count <= 1)
        {
            return;
        }

        _blSlot = firstHill.Slots[1];
    }

    #endregion

    #region SETTERS

    private void OnSlotChange(object sender, EventArgs eventArgs)
    {
        // Any stage above 0 completes the step; a change at stage 0 does nothing.
        var isSlotUnlocked = _blSlot.CurrentStageIndex > 0;
        if (!isSlotUnlocked)
        {

            return;
        }
        
        Complete();
    }

    #endregion
}
