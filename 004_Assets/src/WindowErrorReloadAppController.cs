/*
 * Dialog that shows the given message; OK quits the application.
 */
using JaltaBex.Client;
using UnityEngine;

public class WindowErrorReloadAppController : BaseWindowController
{
    public TMPro.TextMeshProUGUI messageTF;

    public void Init(string message)
    {
        messageTF.text = message;
    }

    public void OnClickOk()
    {
        Application.Quit();
    }
    
    public override void Dispose()
    {
        
    }
}
