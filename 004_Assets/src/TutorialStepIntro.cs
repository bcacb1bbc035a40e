/*
 * Defines the opening tutorial step. It is ready as soon as it is checked, and becoming ready
 * shows WindowIntro, whose Initialize is given Complete as its callback. The step also counts as
 * complete once the player's Match3 GameLevel is above 0.
 */
using JaltaBex.Client;

public class TutorialStepIntro : TutorialStep
{
    #region INITIALIZES

    public TutorialStepIntro(bool isComplete) : base("TutorialStepIntro", isComplete, TutorialButtonTypes.None)
    {
        
    }

    #endregion
    
    #region CHECKERS

    protected override void CheckComplete()
    {
        base.CheckComplete();

        if (GameManager.Instance.playerBl.Match3.GameLevel > 0)
        {
            Complete();
        }
    }

    protected override void CheckReady()
    {
        base.CheckReady();
        
        Ready();
    }

    #endregion
    
    #region FACTORY
    
    protected override void Ready()
    {
        base.Ready();
        
        var windowIntro = WindowsStorage.ShowWindow<WindowIntro>();
        windowIntro.Initialize(Complete);
    }

    #endregion
}
