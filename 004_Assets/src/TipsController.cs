/*
 * Opens a tip window once Duration has passed in game time since the timer was armed, but only
 * while the main screen is marked as shown. Showing a tip removes the tick subscription and clears
 * the deadline, so another tip needs ReInit; the window receives this controller for that.
 * ToMainScreen and OutMainScreen pause or allow the check without moving the deadline.
 */
using JaltaBex.Client;
using System;
using UnityEngine;

public class TipsController : MonoBehaviour
{
    /// <summary>
    /// 3 * 60 = 180, added to the current time as seconds.
    /// </summary>
    const float Duration = 3 * 60;

    private DateTime? _timeToShowTip;

    private int _currentTip = 0;

    private bool _isShow = true;

    void Start () {
        Init();
    }

    private void Init()
    {
        ShuffleTips();
        ReInit();
    }

    public void ToMainScreen()
    {
        Debug.Log("ToMainScreen:");
        _isShow = true;
    }

    public void OutMainScreen()
    {
        Debug.Log("OutMainScreen:");
        _isShow = false;
    }

    public void ReInit()
    {
        InitTimer();
    }

    private void ShuffleTips()
    {
        _currentTip = 0;
    }

    private void InitTimer()
    {
        GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
        GameManager.Instance.gameTimer.OnPreTick += OnTickHandler;

        _timeToShowTip = GameManager.Instance.gameTimer.currentDateTime.AddSeconds(Duration);
    }

    private void OnTickHandler(DateTime currentTime)
    {
        if (!_timeToShowTip.HasValue) return;

        if (!_isShow) return;

        // Fires on the first tick at or after the deadline. If the deadline passes while off the
        // main screen, the tip appears on the first tick after returning.
        if (_timeToShowTip.HasValue && _timeToShowTip <= currentTime)
        {
            ShowTip();
        }
    }

    private void ShowTip()
    {
        GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
        _timeToShowTip = null;

        var window = WindowsStorage.ShowWindow<WindowTipController>(false);
        window.Init(this);

        // Advances the tip index after each tip; ShuffleTips resets it to 0.
        _currentTip++;
    }

    protected void OnDestroy()
    {
        GameManager.Instance.gameTimer.OnPreTick -= OnTickHandler;
        _timeToShowTip = null;
    }
}
