/*
 * Shows a per-hill button while its hill is not completed. Init binds it to a Hill and hides the
 * object once the hill's business object raises OnComplete. EnableStage and DisableStage show or
 * hide the button, showing it only for an available hill. A click opens the upgrade window, and
 * afterwards the button returns according to availability.
 */
using System;
using UnityEngine;
using JaltaBex.Client;

public class AlleyHillButtonController : MonoBehaviour
{
    public GameObject button;
    
    private Hill _hill;

    private void Awake()
    {
        gameObject.SetActive(false);
        button.SetActive(false);
    }

    /// <summary>
    /// Only an unfinished hill is subscribed; a completed one is hidden at once.
    /// </summary>
    public void Init(Hill hill)
    {   
        _hill = hill;
        
        SetHillComplete(_hill.BlHill.IsCompleted);
        
        if (!_hill.BlHill.IsCompleted) {
            _hill.BlHill.OnComplete += HillCompleteHandler;
        }
    }

    private void HillAvailableHandler(System.Object sender, System.EventArgs eventArgs)
    {
    }

    private void WindowCallBack()
    {
        button.SetActive(_hill.BlHill.IsAvailable);
    }
    
    private void HillCompleteHandler(System.Object sender, System.EventArgs eventArgs)
    {
        // Unsubscribes itself first, since completion needs handling only once.
        _hill.BlHill.OnComplete -= HillCompleteHandler;
        SetHillComplete(true);
    }
    
    private void SetHillComplete(bool value)
    {
        gameObject.SetActive(!value);
    }
    
    public void EnableStage()
    {
        button.SetActive(_hill.BlHill.IsAvailable);
    }
    
    public void DisableStage()
    {
        button.SetActive(false);
    }
    
    public void CharacterButtonClickHandler()
    {
        // Hidden while the upgrade window is open; WindowCallBack restores it.
        button.SetActive(false);
        var win = WindowsStorage.ShowWindow<WindowUpgradeSlotController>(isSystem: false);
        win.Init(_hill, WindowCallBack);
    }

    private void OnDestroy()
    {
        // Guards against Init never having run.
        if (_hill != null) {
            _hill.BlHill.OnComplete -= HillCompleteHandler;
            _hill = null;
        }
    }
}
