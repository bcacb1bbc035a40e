/*
 * Snaps a horizontal ScrollRect to evenly spaced pages. Init builds a normalized position for each
 * page. When a drag ends, a short fast swipe moves one page, and any other drag snaps to the
 * nearest page. Each move is a DOTween tween, which the next drag start completes. OnChangeScroll
 * blends the background between two colours by scroll position.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;
using JaltaBex.Shared.Bl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScreenDragScroller : MonoBehaviour, IEndDragHandler, IBeginDragHandler
{
    public float Duration = 0.3f;
    public Image BackImage;
    public ScrollRect ScrollRect;

    private int ParkCount = 3;
    private float _tolerance = 50;
    private float _maxTolerance = 500;
    private float _maxTime = 0.3f;
    private readonly List<float> _statesValue = new List<float>();
    private float _startClickTime = 0;

    private Color _color1 = Color.blue;
    private Color _color2 = Color.green;
    
    private int _currentStateIndex;
    private bool _inDrag;
    private Tweener _tweener;

    public void Init(int parkCount)
    {
        ParkCount = parkCount;
        // Thresholds scale with screen width: on a 1080-pixel screen a swipe must travel more than
        // 67.5 and less than 540 pixels.
        _tolerance = Screen.width / 16f;
        _maxTolerance = Screen.width / 2f;
        // Example: parkCount 3 becomes 2 steps, giving positions 0, 0.5 and 1. A parkCount of 1 or
        // less leaves only position 0, and a second Init call appends further entries.
        ParkCount--;
        _statesValue.Add(0);
        for (var i = 0; i < ParkCount; i++)
        {
            var value = 1f / ParkCount + _statesValue[i];
            _statesValue.Add(value);
        }
    }

    private void Update()
    {
    }

    public void OnChangeScroll()
    {
        // Color times float scales alpha too, and the sum is halved. So position 0 gives (0, 0.5,
        // 0, 0.5) and position 1 gives (0, 0, 0.5, 0.5).
        var color1 = _color1 * ScrollRect.horizontalNormalizedPosition;
        var color2 = _color2 * (1 - ScrollRect.horizontalNormalizedPosition);

        Debug.Log("DoChange");
        BackImage.color = (color1 + color2) / 2;
    }

    private void ScrollToState()
    {
        var nearestSizeIndex = 0;
        // minRange starts at the full normalized span of 1, so index 0 is kept unless some page is
        // strictly closer.
        var minRange = 1f;
        for (var index = 0; index < _statesValue.Count; index++)
        {
            var stateValue = _statesValue[index];
            var range = Math.Abs(stateValue - ScrollRect.horizontalNormalizedPosition);
            if (range < minRange)
            {
                minRange = range;
                nearestSizeIndex = index;
            }
        }
        SetScrollStateByIndex(nearestSizeIndex);
    }

    public void SetScrollStateByIndex(int indexState, bool isAnimated = true)
    {
        // Clamping keeps swipes past the first or last page on that page.
        if (indexState < 0) indexState = 0;
        if (indexState > _statesValue.Count - 1) indexState = _statesValue.Count - 1;
        _currentStateIndex = indexState;

        var value = _statesValue[indexState];
        if (isAnimated)
            _tweener = ScrollRect.DOHorizontalNormalizedPos(value, Duration).SetEase(Ease.OutQuad);
        else
            ScrollRect.horizontalNormalizedPosition = value;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        var time = Time.realtimeSinceStartup - _startClickTime;
        var dist = Mathf.Abs(eventData.position.x - eventData.pressPosition.x);
        // A swipe needs enough distance, not too much, and less than 0.3 seconds since the
        // begin-drag click time; anything else snaps to the nearest page.
        if (dist > _tolerance && dist < _maxTolerance && time < _maxTime)
        {
            Debug.Log("SwipeMove");
            // A rightward drag goes to the lower index and a leftward drag to the higher one. The
            // field changes first, then SetScrollStateByIndex clamps it and stores it back.
            if ((eventData.position.x - eventData.pressPosition.x) > 0)
                SetScrollStateByIndex(--_currentStateIndex);
            else
                SetScrollStateByIndex(++_currentStateIndex);
        }
        else
        {
            ScrollToState();
        }

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("object:");
		// Kill(true) completes the running tween, so the scroll jumps to its target page before
		// the new drag starts.
		if (_tweener != null) _tweener.Kill(true);
        _startClickTime = eventData.clickTime;
    }
}
