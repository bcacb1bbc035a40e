/*
 * Keeps a float scroll position, progressY, within 1 to stepsTotal, where whole values are stages.
 * Callers move it by drag steps (MoveDeltaY), by a snap to the nearest stage
 * (MoveToNearStateBySpeed) or by a timed tween to a chosen stage (GoToState). Each of these kills
 * any running tween first, so only one tween drives progressY at a time. Update copies changed
 * values to the Animator's "PosY" parameter and raises OnStageChange on whole values and
 * OnProgressStageChange on fractional ones.
 */
using System;
using DG.Tweening;
using UnityEngine;

[Serializable]
public class AnimationState
{
    public float StepY;
    public ScreenCityState ScreenCityState;
}

public class ScrollTweenController : MonoBehaviour
{
    public enum ProgressState
    {
        Default,
        Tween,
        Stage
    }

    /// <summary>
    /// Both events start with empty delegates, so they can be raised with no subscribers.
    /// </summary>
    public event Action<float> OnProgressStageChange = delegate { };
    public event Action<int> OnStageChange = delegate { };

    private Animator _animator;

    private DG.Tweening.Tweener _tweenerY;
    private ProgressState _progressState = ProgressState.Default;
    private AnimationState _wantAnimationState;

    /// <summary>
    /// Public so callers can set it directly; Update reacts to the change on the next frame.
    /// </summary>
    public float progressY = 1;
    public float stepTime = 1f;
    public float stepTweenTime = 1f;

    [Range(1, 8)]
    public int stepsTotal = 4;
    
    /// <summary>
    /// Last value seen by Update. Because -1 lies outside the valid range, the first Update always
    /// reports.
    /// </summary>
    private float _progressY = -1;

    public void MoveToNearStateBySpeed(Vector2 deltaVector)
    {
        float toStateValue = progressY;
        if (Mathf.Abs(deltaVector.y) > 1f) {
            // A vertical speed above 1 in either direction moves the target one stage, and the
            // sign of y picks the direction.
            toStateValue += 1 * Mathf.Sign(deltaVector.y);
        }
        toStateValue = Mathf.Clamp(toStateValue, 1, stepsTotal);

        // Example: progressY 2.3 with delta y 3 gives 3.3, which rounds to 3 at distance 0.3. With
        // the default stepTime and stepTweenTime that is 0.3 s, raised to the 0.5 s minimum.
        var distanceToNearestStep = Mathf.Abs(Mathf.Round(toStateValue) - toStateValue);
        float duration = distanceToNearestStep / stepTime * stepTweenTime;
        duration = Mathf.Clamp(duration, 0.5f, 10.0f);
        TweenToY(Mathf.Round(toStateValue), duration);
    }

    public void MoveDeltaY(float stepDelta)
    {
        // Stops a running tween so that dragging takes over at once.
        if (_tweenerY != null && _tweenerY.IsActive()) {
            _tweenerY.Kill();
        }

        progressY += stepDelta;
        progressY = Mathf.Clamp(progressY, 1, stepsTotal);
    }

    public void GoToState(int stateInt, float durationForHill, float delay = 0, Action<int> onComplete = null)
    {
        // Duration uses the unclamped target: going from 1 to state 4 at 0.7 s per step takes 2.1
        // s.
        var dist = Math.Abs(stateInt - progressY);
        float duration = dist * durationForHill;
        if (_tweenerY != null && _tweenerY.IsActive()) {
            _tweenerY.Kill();
        }

        if (stateInt > stepsTotal) {
            stateInt = stepsTotal;
        }
        if (stateInt < 1) {
            stateInt = 1;
        }
        
        _tweenerY = DOTween.To(() => progressY, x => progressY = x, stateInt, duration)
            .SetEase(Ease.InQuad)
            .OnUpdate(UpdateTweenHandler)
            .SetDelay(delay);
        
        // onComplete receives the clamped state.
        if (onComplete != null) {
            _tweenerY.OnComplete(() => {
                onComplete(stateInt);
            });
        }
    }

    private void Awake()
    {
        // Requires an Animator on the same object.
        _animator = GetComponent<Animator>();
        _animator.speed = 1;
    }

    private void Update()
    {
        // Uses exact float comparisons; tweens end exactly on their target, so a stage event fires
        // when a tween finishes.
        if (_progressY == progressY) {
            return;
        }
        _progressY = progressY;

        _animator.SetFloat("PosY", _progressY);
        
        if (_progressY % 1 == 0) {
            _progressState = ProgressState.Stage;
            
            if (OnStageChange != null) {
                OnStageChange((int)_progressY);
            }
        } else {
            _progressState = ProgressState.Tween;
            OnProgressStageChange(_progressY);
        }
    }

    private void TweenToY(float progress, float duration)
    {
        if (_tweenerY != null && _tweenerY.IsActive()) {
            _tweenerY.Kill();
        }
        
        _tweenerY = DOTween.To(() => progressY, x => progressY = x, progress, duration)
            .SetEase(Ease.OutQuad)
            .OnUpdate(UpdateTweenHandler);
    }

    private void UpdateTweenHandler()
    {}
}
