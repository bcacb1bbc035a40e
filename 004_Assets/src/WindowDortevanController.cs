/*
 * Window whose animal buttons open the info window for the clicked animal's number, plus a button
 * that opens a fixed subscription page in the system browser.
 */
using JaltaBex.Client;
using JaltaBex.Shared.StaticData;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WindowDortevanController : AnimWindowController
{
    public void AnimalClick(int number)
    {
        WindowDortevanInfoController windowInfo = WindowsStorage.ShowWindow<WindowDortevanInfoController>(false);
        windowInfo.Init(number);
    }

    public void OpenDortevanSubscribeUrl()
    {
        Application.OpenURL("http://subscribe.partner.example/site2/0219?u=B&webforms_id=5");
    }
}
