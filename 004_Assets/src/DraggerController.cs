/*
 * Forwards the EventSystem's begin-drag, drag and end-drag callbacks to C# events, so other
 * components can react without sitting on this object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggerController : MonoBehaviour,  IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Each event starts with an empty delegate, so raising it needs no null check even when
    /// nothing subscribes.
    /// </summary>
    public event Action<PointerEventData> onBeginDrag = delegate { };
    public event Action<PointerEventData> onDrag = delegate { };
    public event Action<PointerEventData> onEndDrag = delegate { };
    
    public void OnBeginDrag(PointerEventData data)
    {
        onBeginDrag(data);
    }

    public void OnDrag(PointerEventData data)
    {
        onDrag(data);
    }

    public void OnEndDrag(PointerEventData data)
    {
        onEndDrag(data);
    }
}
