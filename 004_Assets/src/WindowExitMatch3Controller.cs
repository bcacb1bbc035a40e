/*
 * Match-3 exit dialog that forwards its buttons to the Match3Controller given to Init: a win
 * shortcut and leaving the game.
 */
using JaltaBex.Client;
using UnityEngine;

public class WindowExitMatch3Controller : AnimWindowController
{

    private Match3Controller _controller;
    public void Init(Match3Controller controller)
    {
        _controller = controller;
    }

    public void WinClick()
    {
        // Init must run before either button, because the controller is used without a null check.
        _controller.WinHack();
    }
    public void ExitClick()
    {
        _controller.CloseMatch3();
    }
    
    public override void Dispose()
    {
        base.Dispose();
        _controller = null;
    }
}
