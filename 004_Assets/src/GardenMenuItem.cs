/*
 * A clickable menu entry that holds one garden and passes it to the callback given to Init when
 * the pointer clicks it. Init must run before any click, because the callback is invoked without a
 * null check.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Garden = JaltaBex.Shared.Bl.Garden;

public class GardenMenuItem : MonoBehaviour, IPointerClickHandler
{


    private Garden _garden;
    private Action<Garden> _callBackAction;
 


    public void Init(Garden garden, Action<Garden> callBackAction)
    {
        _garden = garden;
        _callBackAction = callBackAction;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        _callBackAction(_garden);
        
    }

    private void OnDestroy()
    {
        _callBackAction = null;
        _garden = null;
    }
}
