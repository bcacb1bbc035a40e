/*
 * Shows one active grow booster as a row with its countdown, bonus value and progress bar,
 * refreshing on every game-timer post-tick. Init stores the booster, subscribes to the timer and
 * renders at once. Remaining time is the booster action's duration minus the seconds since its
 * start time. When it reaches zero, the row unsubscribes and destroys its own GameObject.
 */
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using TMPro;
using UnityEngine;

public class BoosterItemController : MonoBehaviour
{
    public ProgressLineController ProgressLine;
    public TextMeshProUGUI ValueText;
    public TextMeshProUGUI TimeText;

    private GrowBooster _booster;

    public void Init(GrowBooster booster)
    {
        _booster = booster;

        // Removing the handler before adding it keeps a repeated Init from subscribing twice; the
        // direct call draws the row right away, or removes it at once if the booster has already
        // run out.
        GameManager.Instance.gameTimer.OnPostTick -= OnTickHandler;
        GameManager.Instance.gameTimer.OnPostTick += OnTickHandler;
        OnTickHandler(GameManager.Instance.gameTimer.currentDateTime);
    }

    private void OnTickHandler(System.DateTime currentTime)
    {
        // This guard also keeps the DateTime below from being built from negative ticks.
        if (RemainingSeconds <= 0)
        {
            Clear();
            Destroy(gameObject);
            return;
        }

        var ts = System.TimeSpan.FromSeconds(RemainingSeconds);
        // The span is formatted as a time of day: for example, 90 seconds gives "01:30".
        TimeText.text = new System.DateTime(ts.Ticks).ToString("mm\\:ss");
        ValueText.text = "+" + _booster.Value.ToStringMin();
        ProgressLine.setPercValue(RemainingSeconds / _booster.Duration, true);
    }

    private void Clear()
    {
        GameManager.Instance.gameTimer.OnPostTick -= OnTickHandler;
        _booster = null;
    }

    private float ElapsedSeconds
    {
        get { return (float) (GameManager.Instance.gameTimer.currentDateTime - _booster.Action.StartTime).TotalSeconds; }
    }

    private float RemainingSeconds
    {
        get { return _booster.Action.Duration - ElapsedSeconds; }
    }

    private void OnDestroy()
    {
        Clear();
    }
}
