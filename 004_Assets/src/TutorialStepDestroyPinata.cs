/*
 * Step for the DestroyPinata button, tied to the last hill of the first alley in the first park.
 * It becomes ready when that hill raises OnComplete, and completing the step then takes a pass. If
 * the hill is already completed or cannot be found, CheckComplete completes the step straight
 * away.
 */
using JaltaBex.Shared.Bl;
using System;
using System.Linq;
using JaltaBex.Client;

public class TutorialStepDestroyPinata : TutorialStep
{
    private JaltaBex.Shared.Bl.Hill _blHill;

    public TutorialStepDestroyPinata(bool isComplete) : base("TutorialStepDestroyPinata", isComplete, TutorialButtonTypes.DestroyPinata)
    {
        ForceOffShadowOnTop = true;
        ForceOffShadowOnBottom = true;
        GetHill();
    }

    protected override void CheckComplete()
    {
        base.CheckComplete();
        // A missing hill counts as done. Without it no OnComplete subscription is made, so the
        // step could otherwise never become ready.
        if (_blHill == null || _blHill.IsCompleted)
        {
            Complete();
        }
    }

    // Events.
    protected override void Subscribe()
    {
        base.Subscribe();
        // No handler is attached once the step is complete, but Unsubscribe removes it regardless,
        // which is harmless when absent.
        if (!IsComplete && _blHill != null)
        {
            _blHill.OnComplete += OnHillComplete;
        }
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        if (_blHill != null)
        {
            _blHill.OnComplete -= OnHillComplete;
        }
    }

    protected override void Passed()
    {
        base.Passed();
        // Passing the step completes it, so the hill event only readies the button and the
        // player's pass finishes the step.
        Complete();
    }

    private void GetHill()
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

        // Uses the last hill of the alley, while the slot steps use the first hill.
        _blHill = alley.Hills.LastOrDefault();
    }

    private void OnHillComplete(object sender, EventArgs eventArgs)
    {
        // Hill completion only makes the step ready. Completion waits for Passed.
        Ready();
    }
}
