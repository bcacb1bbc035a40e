/*
 * Awake hides the panel and sends an analytics event. Init then shows the panel after the given
 * delay and starts the animated close two seconds later. Example: Init(1.5) shows it at 1.5 s and
 * starts the close animation at 3.5 s.
 */
using System.Collections;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowAlleyCompleteController : AnimWindowController
{
    public TextMeshProUGUI DescText;
    public GameObject Window;

    private const float WaitSeconds = 2f;

    protected override void Awake()
    {
        base.Awake();
        Window.SetActive(false);
        AnalyticService.SendEvent("AlleyComplete");
    }

    public void Init(float time)
    {
        StartCoroutine(ShowWindow(time));
    }

    private IEnumerator ShowWindow(float time)
    {
        yield return new WaitForSeconds(time);
        Window.SetActive(true);
        StartCoroutine(HideTasks());
    }
    
    private IEnumerator HideTasks()
    {
        yield return new WaitForSeconds(WaitSeconds);
        Close(true);
    }
}
