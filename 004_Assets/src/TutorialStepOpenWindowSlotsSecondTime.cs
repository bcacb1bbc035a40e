/*
 * Defines a tutorial step on the OpenHillSlotsWindow button that watches the first slot of the
 * first hill in the first alley of the first park. Initialize sets the slot before calling
 * base.Initialize. It then completes the step at once when there is no slot or when its
 * CurrentStageIndex is already 2 or more; otherwise it makes the step ready if
 * TutorialStepStartMatch3SecondTime is complete. Afterwards, that step's completion callback calls
 * Ready, and a slot OnChange completes this step once the index reaches 2.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System.Linq;

public class TutorialStepOpenWindowSlotsSecondTime : TutorialStep
{
    #region PROPERTIES

    private JaltaBex.Shared.Bl.Slot _blSlot;

    #endregion

    #region INITIALIZES

    public TutorialStepOpenWindowSlotsSecondTime(bool isComplete) : base("TutorialStepOpenWindowSlotsSecondTime", isComplete, TutorialButtonTypes.OpenHillSlotsWindow)
    {
    }
    
    protected override void Initialize()
    {
        // Must run before base.Initialize and before the null and stage checks that follow.
        GetHillSlot();

        base.Initialize();

        // For example, index 1 neither completes the step nor blocks readiness, while index 2
        // completes it and returns before the readiness check.
        var isSlotWillNeverBeUnlocked = _blSlot == null || _blSlot.CurrentStageIndex >= 2;
        if (isSlotWillNeverBeUnlocked)
        {
            Complete();

            return;
        }
        
        var isStepStartMatch3SecondTimeComplete = TutorialController.IsStepComplete("TutorialStepStartMatch3SecondTime");
        if (isStepStartMatch3SecondTimeComplete)
        {
            Ready();
        }
    }

    #endregion
    
    #region CHECKERS

    protected override void Subscribe()
    {
        base.Subscribe();
        
        // Nothing is subscribed when Initialize already completed the step or no slot was found.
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
        // Ignores later completions once this step is ready or complete; the base callback is not
        // invoked here.
        if (IsReady || IsComplete)
        {
            return;
        }
        
        if (step.Id == "TutorialStepStartMatch3SecondTime")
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

        // With no slot, _blSlot stays null and Initialize completes the step.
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
        // Index 1 is ignored here; only an index of 2 or more completes the step.
        var isSlotWillNeverBeUnlocked = _blSlot.CurrentStageIndex >= 2;
        if (isSlotWillNeverBeUnlocked)
        {
            Complete();
            
            return;
        }
    }

    #endregion
}
