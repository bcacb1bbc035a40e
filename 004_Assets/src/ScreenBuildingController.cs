/*
 * A building screen whose enable and disable hooks set the button animator's "IsEnable" flag, when
 * an animator is assigned, and then raise UnityEvents wired in the inspector.
 */
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using UnityEngine;
using UnityEngine.UI;
using Transform = UnityEngine.Transform;
using MaskableGraphic = UnityEngine.UI.MaskableGraphic;
using JaltaBex.Shared.StaticData.Types;
using UnityEngine.Events;

public class ScreenBuildingController : ScreenBaseController
{
    public SpriteColorController filterController;
    public Animator buttonsAnimator; 
    
    private JaltaBex.Shared.Bl.Hill _manager;

    /// <summary>
    /// Raised on every EnableScreen call, after the animator flag is set.
    /// </summary>
    public UnityEvent OnScreenEnable = new UnityEvent();
    /// <summary>
    /// Raised on every DisableScreen call, after the animator flag is cleared.
    /// </summary>
    public UnityEvent OnScreenDisable = new UnityEvent();

    void Awake()
    {   
    }
    
    private void unlockedChange(JaltaBex.Shared.Bl.Hill sender, bool value)
    {
        SoundManager.PlaySound("unlock_build"); 
    }
    
    private void SetUnlock(bool value, bool isForce = false)
    { 
        if (value) { 
            filterController.Unlock(!isForce);
        }
    }

    public override void EnableScreen()
    {
        // The animator is optional; without one, only the event is raised.
        if (buttonsAnimator != null) {
            buttonsAnimator.SetBool("IsEnable", true);
        }
        
        OnScreenEnable.Invoke();
    }
    
    public override void DisableScreen()
    {
        if (buttonsAnimator != null) {
            buttonsAnimator.SetBool("IsEnable", false);
        }
        
        OnScreenDisable.Invoke();
    }

    public void OpenLockedBuilding()
    { 
    }
    
    public void OpenBuilding()
    {  
    }
    
    public void OnDestroy()
    {
        if (_manager != null) {
        }
    }
}
