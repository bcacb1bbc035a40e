/*
 * Defines a tutorial step with no button that watches the second hill of the first alley in the
 * first park. Initialize looks the hill up before calling base.Initialize, then completes the step
 * at once if there is no such hill or if its IsCompleted is already true. Otherwise, the hill's
 * OnComplete event makes the step ready, which shows WindowSwipe initialized with StaticStep and
 * Passed; passing the step then completes it. TutorialStepOpenWindowSlotsSixTime becomes ready
 * when this step completes.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using System.Linq;
using System;

public class TutorialStepSwipeToFirstHill : TutorialStep
{
    #region PROPERTIES

    /// <summary>
    /// Stays null unless the first alley has more than two hills, and Initialize treats null as
    /// nothing to wait for.
    /// </summary>
    private JaltaBex.Shared.Bl.Hill _blHill;

    #endregion
    
    #region INITIALIZES

    public TutorialStepSwipeToFirstHill(bool isComplete) : base("TutorialStepSwipeToFirstHill", isComplete, TutorialButtonTypes.None)
    {
    }
    
    protected override void Initialize()
    {
        // Must run before base.Initialize so the field is set for the checks below it.
        GetHill();
        base.Initialize();

        var isNotLockedHill = _blHill == null;
        if (isNotLockedHill)
        {
            Complete();

            return;
        }

        var isHillOpened = _blHill.IsCompleted;
        if (isHillOpened)
        {
            Complete();
        }
    }
    
    #endregion

    #region CHECKERS

    protected override void Subscribe()
    {
        base.Subscribe();
        
        // No handler is attached when Initialize has already completed the step or no hill was
        // found.
        if (IsComplete || _blHill == null)
        {
            return;
        }
            
        _blHill.OnComplete += OnHillComplete;
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        
        if (_blHill == null)
        {
            return;
        }
            
        _blHill.OnComplete -= OnHillComplete;
    }
    
    protected override void Passed()
    {
        base.Passed();
        
        Complete();
    }

    #endregion

    #region FACTORY

    protected override void Ready()
    {
        base.Ready();
        
        var windowHintSwipe = WindowsStorage.ShowWindow<WindowSwipe>();
        // Hands this step's Passed method to the window, and the override of Passed below calls
        // Complete after the base Passed.
        windowHintSwipe.Initialize(StaticStep, Passed);
    }

    #endregion

    #region GETTERS

    private void GetHill()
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
        // Proceeds only when there are three or more hills, then takes index 1; with two or fewer
        // hills, _blHill stays null and Initialize completes the step.
        if (alley.Hills.Count <= 2)
        {
            return;
        }

        _blHill = alley.Hills[1];
    }

    #endregion

    #region SETTERS

    private void OnHillComplete(object sender, EventArgs eventArgs)
    {
        // A hill that completes while the step is subscribed makes the step ready, which opens the
        // swipe window.
        Ready();        
    }

    #endregion
}
