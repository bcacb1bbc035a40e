/*
 * Intro window that waits for the gate to open, then shows the kung fu object, the squirrel four
 * seconds later and its message one second after that. Close runs the onClose callback;
 * SkipTutorial closes through base.Close, so that callback is not run.
 */
using System;
using System.Collections;
using UnityEngine;

public class WindowIntro : BaseWindowController
{
	public GameObject MessageSqurrel;
	public GameObject Squrrel;
	public GameObject KungFu;
    public GameObject SkipTutorialButton;

    // Locale: key: no_key

    private System.Action _onClose;
    
    #region functions

    public void Initialize(Action onClose = null)
    {
        _onClose = onClose;
        // Removing before adding keeps repeated Initialize calls from subscribing twice to the
        // static event; Dispose removes the subscription.
        GateController.OpenGateEvent -= GateControllerOnOpenGateEvent;
        GateController.OpenGateEvent += GateControllerOnOpenGateEvent;
        AnalyticService.SendEvent("IntroWindowShow");
    }

    public void SkipTutorial()
    {
        TutorialController.Skip();
        base.Close();
    }

    public override void Dispose()
    {
        GateController.OpenGateEvent -= GateControllerOnOpenGateEvent;
    }

    public override void Close()
    {
        base.Close();
        if (_onClose != null)
        {
            _onClose();
        }
    }

    #endregion

    private void GateControllerOnOpenGateEvent()
    {
        KungFu.SetActive(true);
        StartCoroutine(Show());
    }

    private IEnumerator Show()
    {
        yield return new WaitForSeconds(4);
        Squrrel.SetActive(true);
        yield return new WaitForSeconds(1);
        MessageSqurrel.SetActive(true);
    }
}
