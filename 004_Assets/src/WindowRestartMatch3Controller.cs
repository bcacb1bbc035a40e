/*
 * Offers another match-3 attempt. Init keeps the match-3 controller and plays the level_fail
 * sound. TryAgainClick either restarts the level or asks for lives, and Close leaves match-3.
 */
using static Math3Bridge.Utilities.Helper;

public class WindowRestartMatch3Controller : AnimWindowController
{
    private Match3Controller _match3Controller;
    public void Init(Match3Controller controller)
    {
        _match3Controller = controller;
        SoundManager.PlaySound("level_fail");
    }

    public override void Close()
    {
        Close(false);
        _match3Controller.CloseMatch3();
    }

    public void TryAgainClick()
    {
        var player = JaltaBex.Client.GameManager.Instance.playerBl;
        // A restart needs a life or the unlimited-life booster. With Lives at 0 and no booster,
        // the no-lives window opens and this one stays open; with Lives at 0 and the booster, the
        // level restarts.
        if (_match3Controller.Match3.Lives <= 0 && !player.BoosterKeeper.HasUnlimitedMatch3LifeBooster)
        {
            var window = WindowsStorage.ShowWindow<WindowNoLivesMatch3Controller>();
            window.Init(_match3Controller, true);
        }
        else
        {
            GlobalsController.Instance.sceneChangerController.Match3ToMatch3(_match3Controller);
            Close(false);
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        _match3Controller = null;
    }
}
