/*
 * Popup for an AR catch. It points its canvas at the given UI camera and fills the icon, localized
 * description and amount from the caught object's id. Take runs the optional completion callback
 * and then closes.
 */
using System;
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;

public class WindowCatchAllController : AnimWindowController
{
    [SerializeField] private Image _windowCatchImage;
    [SerializeField] private TextMeshProUGUI _windowCatchDesc;
    [SerializeField] private TextMeshProUGUI _windowCatchAmount;

    Action _completeHandler;

    public void Init(AmountObject amountObject, Action completeHandler, Camera uiCamera)
    {
        Canvas cv = GetComponent<Canvas>();
        cv.worldCamera = uiCamera;
        
        
        _completeHandler = completeHandler;
        // The key is the object id plus "_AR.desc".
        _windowCatchDesc.text = LocaleManager.InstanceGetString(amountObject.ObjectId + "_AR.desc");
        SpriteLoader.SetSprite(amountObject.ObjectId, _windowCatchImage, "common/icons/objectsicons");
        // The amount is truncated to int before it is formatted.
        _windowCatchAmount.text = StringUtils.GetAmountString((int)amountObject.Amount);
    }


    public void ClickTake()
    {
        if (_completeHandler != null)
        {
            _completeHandler();
        }
        Close(false);
    }
}
