/*
 * Dialog whose OK button opens the app's store listing through a market URL.
 */
using JaltaBex.Client;
using UnityEngine;

public class WindowErrorUpdateAppController : BaseWindowController
{
    public void OnClickOk()
    {
        Application.OpenURL("market://details?id=com.bravavex.system0219");
    }
    
    public override void Dispose()
    {
        
    }
}
