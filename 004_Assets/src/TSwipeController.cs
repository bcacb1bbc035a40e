/*
 * Turns pointer input on this element into a swipe or a click. A drag that ends within timeToSwipe
 * seconds of the press and covers at least a millimetre raises SwipeEvent with SwipeData. Slower
 * or shorter drags raise ClickEvent instead. A plain click raises ClickEvent only when no drag is
 * in progress.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class TSwipeController : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    /// <summary>
    /// The empty default handler lets Invoke run without a null check.
    /// </summary>
    public event Action<SwipeData> SwipeEvent = a => { };
    public UnityEvent ClickEvent;
    public float timeToSwipe = 0.5f; // Время, в течение которого свайп должен быть завершен, чтобы считаться свайпом
    private const float CentimetersPerInches = 2.54f;
    private float DotsPerCentimeters;
    private float limitMin;
    private bool _inDrag;

    private void Awake()
    {
        DotsPerCentimeters = Screen.dpi / CentimetersPerInches;
        // One tenth of a centimetre in pixels: at 254 dpi that is 100 dots per cm and a 10-pixel
        // minimum. A dpi of 0 gives no minimum.
        limitMin = DotsPerCentimeters / 10;
    }

    private bool CheckForSwipeCompletion(PointerEventData eventData)
    {
        // A timeToSwipe of 0 or less turns off the time limit.
        if (timeToSwipe > 0 && (Time.unscaledTime - eventData.clickTime) > timeToSwipe)
        {
            return false;
        }
        var pixelDist = Vector2.Distance(eventData.pressPosition, eventData.position);
        if (pixelDist < limitMin)
        {
            return false;
        }

        return true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _inDrag = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!_inDrag)
        {
            ClickEvent.Invoke();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (CheckForSwipeCompletion(eventData))
        {
            var swipeData = new SwipeData(eventData);
            SwipeEvent.Invoke(swipeData);
        }
        else
        {
            ClickEvent.Invoke();
        }
        // The flag clears only after the swipe-or-click decision, so the click that may follow a
        // drag is ignored.
        _inDrag = false;
    }
}
