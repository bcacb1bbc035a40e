/*
 * Turns drag input from a list of DraggerController objects into scrolling of a
 * ScrollTweenController. Each drag frame moves the scroll position by an amount based on drag
 * speed, and releasing the drag snaps to a whole stage. Subscriptions are added in OnEnable and
 * removed in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ScreenScrollDraggerController : MonoBehaviour
{
    public ScrollTweenController scrollTweenCity;
    public List<DraggerController> draggers;

    public float maxDragDelta = 20;
    public float maxSpeed = 2;
    public float minSpeed = 0.1f;

    private Vector2 _currentDragDelta;
    private Vector2 _currentDragSpeed;
    private float _beginDragTime = 0;
    private float _dragTime = 0;

    private void OnEnable()
    {
        foreach (var dragger in draggers) {
            dragger.onBeginDrag += OnBeginDrag;
            dragger.onDrag += OnDrag;
            dragger.onEndDrag += OnEndDrag;
        }
    }

    private void OnDisable()
    {
        foreach (var dragger in draggers) {
            dragger.onBeginDrag -= OnBeginDrag;
            dragger.onDrag -= OnDrag;
            dragger.onEndDrag -= OnEndDrag;
        }
    }

    public void OnBeginDrag(PointerEventData data)
    {
        // Seeds the timer that OnDrag uses to measure the time between drag events.
        _beginDragTime = data.clickTime;
        _dragTime = _beginDragTime;
    }
    public void OnDrag(PointerEventData data)
    {
        var dt = Time.realtimeSinceStartup - _dragTime;
        _dragTime = Time.realtimeSinceStartup;
        _currentDragDelta = data.delta;

        // Speed is in screen heights per second, times 2. A 10 px move on a 1000 px screen over
        // 0.02 s gives 0.01 / 0.02 * 2 = 1, which passes the 0.2 threshold and moves 0.02 steps.
        _currentDragSpeed = (data.delta / Screen.height) / dt * 2f;
        if (_currentDragSpeed.magnitude > 0.2f) {
            scrollTweenCity.MoveDeltaY(_currentDragSpeed.y * 0.02f);
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        // Dividing by 4 means the last frame's vertical delta must exceed 4 px for the snap to go
        // one stage past the nearest one.
        scrollTweenCity.MoveToNearStateBySpeed(data.delta / 4f);
    }
}
