/*
 * ScrollRect that passes begin-drag, drag and end-drag to the base scrolling only while
 * AllowToDrag is true; otherwise dragging leaves the content in place. Other input, such as the
 * scroll wheel, is not filtered.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PreventClickDrag : ScrollRect
{
    public bool AllowToDrag;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log(AllowToDrag + "InDrag");
        if (AllowToDrag)
            base.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (AllowToDrag)
            base.OnDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (AllowToDrag)
            base.OnEndDrag(eventData);
    }
}
