/*
 * Animates a radial blur between blurred and sharp and tells listeners when focus flips. GoToFocus
 * and GoToBlur act only on a real state change: they raise OnChange, kill the running tween and
 * tween the blur length over 1.5 s with an overshooting ease. Each tween update copies the length
 * into the filter's intensity. Stop freezes the current state and makes later calls do nothing.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class DepthOfFieldController : MonoBehaviour
{
    [SerializeField] private CameraFilterPack_Blur_Radial_Fast _blurRadial;
    private bool _isStoped;
    /// <summary>
    /// This starts true so the GoToBlur call in Start passes its guard and blurs the view at
    /// launch.
    /// </summary>
    private bool _inFocus = true;
    private Tween _tweener;
    private float _focusRadialLen;
    private const float BlurFocalLen = 0.125f;
    private const float FocusFocalLen = 0.0f;
    private const float Duration = 1.5f;
    private const Ease EaseTween = Ease.OutBack;

    /// <summary>
    /// The event starts with an empty handler, so raising it needs no null check.
    /// </summary>
    public event Action<bool> OnChange = a => { };

    private void Start()
    {
        GoToBlur();
    }

    public float Progress
    {
        get
        {
            // Progress is 0 when fully blurred and 1 when sharp; a length of 0.03125 gives 0.75.
            // The OutBack ease can overshoot, pushing Progress slightly past either end during a
            // tween.
            return 1 - (_focusRadialLen / BlurFocalLen);
        }
    }

    public void GoToFocus()
    {
        if (_isStoped) return;
        if (_inFocus) return;
        _inFocus = true;
        OnChange(_inFocus);
        Debug.Log("GoToFocus");
        ClearTween();
        _tweener = DOTween.To(() => _focusRadialLen, x => _focusRadialLen = x, FocusFocalLen, Duration)
            .SetEase(EaseTween)
            .OnUpdate(UpdateFocalLen);
    }

    public void Stop()
    {
        _isStoped = true;
        ClearTween();
    }
    
    private void ClearTween()
    {
        if (_tweener != null) _tweener.Kill();
    }
    
    private void UpdateFocalLen()
    {
        _blurRadial.Intensity = _focusRadialLen;
    }

    public void GoToBlur()
    {
        if (_isStoped) return;
        if (!_inFocus) return;
        _inFocus = false;
        OnChange(_inFocus);
        Debug.Log("GoToBlur");
        ClearTween();
        _tweener = DOTween.To(() => _focusRadialLen, x => _focusRadialLen = x, BlurFocalLen, Duration).OnUpdate(UpdateFocalLen).SetEase(EaseTween);
    }
}
