/*
 * Defines a tutorial step on the OpenHillSlotsWindow button that tracks the first slot of the
 * first hill in the first alley of the first park. It becomes ready once
 * TutorialStepStartMatch3FirstTime is complete. It completes once that slot's CurrentStageIndex
 * rises above 0, checked both in CheckComplete and on each slot OnChange event. If no such slot
 * exists, CheckComplete completes the step at once.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System.Linq;

public class TutorialStepOpenWindowSlotsFirstTime : TutorialStep
{
    #region PROPERTIES

    /// <summary>
    /// Null when any list along the park, alley, hill, slot path is empty. Subscribe and
    /// Unsubscribe skip the event in that case, and CheckComplete treats it as done.
    /// </summary>
    private JaltaBex.Shared.Bl.Slot _blSlot;

    #endregion

    #region INITIALIZES

    public TutorialStepOpenWindowSlotsFirstTime(bool isComplete) : base("TutorialStepOpenWindowSlotsFirstTime", isComplete, TutorialButtonTypes.OpenHillSlotsWindow)
    {
        // The lookup runs in the constructor body, which C# executes after the base constructor
        // has returned.
        GetHillSlot();
    }

    #endregion

    #region CHECKERS

    protected override void CheckComplete()
    {
        base.CheckComplete();

        // With no slot to watch, there is nothing to wait for, so the step completes.
        var isNotLockedSlot = _blSlot == null;
        if (isNotLockedSlot)
        {
            Complete();

            return;
        }

        // Stage index 0 is treated as locked; an index of 1 or more completes the step.
        var isSlotUnlocked = _blSlot.CurrentStageIndex > 0;
        if (isSlotUnlocked)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();

        var isStepStartMatch3FirstTimeComplete = TutorialController.IsStepComplete("TutorialStepStartMatch3FirstTime");
        if (isStepStartMatch3FirstTimeComplete)
        {
            Ready();
        }
    }

    protected override void Subscribe()
    {
        base.Subscribe();
        
        // No handler is attached for a step that is already complete or when the slot is missing.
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
        base.OnAnyStepCompleteCallback(step);
        
        // Stops a later completion of the named step from calling Ready again once this step is
        // ready or done.
        if (IsReady || IsComplete)
        {
            return;
        }
        
        if (step.Id == "TutorialStepStartMatch3FirstTime")
        {
            Ready();
        }
    }
    
    #endregion
    
    #region GETTERS

    /// <summary>
    /// Walks park 0, then alley 0, hill 0 and slot 0, and stops at the first empty list, so _blSlot
    /// keeps its previous value whenever the path has a gap.
    /// </summary>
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

        if (firstHill.Slots.Count <= 0)
        {
            return;
        }

        _blSlot = firstHill.Slots[0];
    }

    #endregion

    #region SETTERS

    /// <summary>
    /// Applies the same rule as CheckComplete. For example, a change that moves CurrentStageIndex
    /// from 0 to 1 completes the step, while changes that leave it at 0 are ignored.
    /// </summary>
    private void OnSlotChange(object sender, EventArgs eventArgs)
    {
        var isSlotUnlocked = _blSlot.CurrentStageIndex > 0;
        if (!isSlotUnlocked)
        {
            return;
        }
        
        Complete();
    }

    #endregion
}
