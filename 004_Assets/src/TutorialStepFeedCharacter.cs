/*
 * Tap-to-continue step tied to the slot at index 1 of the first hill in the first alley of the
 * first park. It becomes ready once that slot's stage index is above 0, either at the readiness
 * check or when the slot raises OnChange. It completes when passed, or at the completion check if
 * the stage is already above 0.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System;
using System.Linq;
using UnityEngine.SceneManagement;

public class TutorialStepFeedCharacter : TutorialStep
{
    private JaltaBex.Shared.Bl.Slot _blSlot;

    public TutorialStepFeedCharacter(bool isComplete) : base("TutorialStepFeedCharacter", isComplete, TutorialButtonTypes.Empty)
    {
        // Shows tap-to-continue text. The slot is looked up once, in the constructor.
        ShowTapToContinueText = true;
        GetHillSlot();
    }

    protected override void Passed()
    {
        base.Passed();
        // Tapping through after the step is ready completes it.
        Complete();
    }

    protected override void CheckComplete()
    {
        base.CheckComplete();
        // For example, stage 0 leaves the step open, while stage 1 or higher completes it right
        // away at the check.
        if (_blSlot != null && _blSlot.CurrentStageIndex > 0)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        // Uses the same stage threshold as completion. A slot change from 0 to 1 makes the step
        // ready, and the tap then completes it.
        if (_blSlot != null && _blSlot.CurrentStageIndex > 0)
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
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();

        if (_blSlot != null)
        {
            _blSlot.OnChange -= OnSlotChange;
        }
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

        // Takes the element at index 1 of the hill's slot list. The empty checks above leave
        // _blSlot null when any level has no entries.
        _blSlot = hill.Slots[1];
    }

    // Events.
    private void OnSlotChange(object sender, EventArgs eventArgs)
    {
        // Slot changes recheck only readiness. Completion comes from Passed or from CheckComplete.
        CheckReady();
    }
}
