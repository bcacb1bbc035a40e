/*
 * Defines a tutorial step on the ChooseAlley button. It becomes ready once
 * TutorialStepOpenParksWindow is complete, whether CheckReady finds that step already complete or
 * the completion callback reports it later. It completes as soon as it is passed. Its constructor
 * also stores the id of the first park's second alley in the public static SecondAlleyId.
 */
using System.Linq;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using UnityEngine;

public class TutorialStepGoToAlley : TutorialStep
{
    /// <summary>
    /// Keeps its previous value, null at start, when the first park is null or has fewer than two
    /// alleys.
    /// </summary>
    public static string SecondAlleyId;

    #region INITIALIZES

    public TutorialStepGoToAlley(bool isComplete) : base("TutorialStepGoToAlley", isComplete, TutorialButtonTypes.ChooseAlley)
    {
        ForceOffShadowOnTop = true;
        ForceOffShadowOnBottom = true;

        GetAlleyId();
    }

    #endregion

    #region CHECKERS

    protected override void CheckReady()
    {
        base.CheckReady();

        var isStepOpenParksWindowComplete = TutorialController.IsStepComplete("TutorialStepOpenParksWindow");
        if (isStepOpenParksWindowComplete)
        {
            Ready();
        }
    }

    protected override void OnAnyStepCompleteCallback(TutorialStep step)
    {
        base.OnAnyStepCompleteCallback(step);
        
        if (step.Id == "TutorialStepOpenParksWindow")
        {
            Ready();
        }
    }

    protected override void Passed()
    {
        base.Passed();
        
        Complete();
    }

    #endregion

    private void GetAlleyId()
    {
        var bl = GameManager.Instance.playerBl;
        var park = bl.ParkManager.Parks.First();
        if (park == null)
        {
            return;
        }

        // Index 1 is the second alley, so a park with 0 or 1 alleys leaves SecondAlleyId
        // untouched.
        if (park.Alleys.Count <= 1)
        {
            return;
        }

        var alley = park.Alleys[1];
        SecondAlleyId = alley.Id;
    }
}
