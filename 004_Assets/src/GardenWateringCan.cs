/*
 * Shows an animated watering-can icon: Play enables the image and animator and keeps a callback,
 * which the clip's end event runs before Reset hides both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator), typeof(Image))]
public class GardenWateringCan : MonoBehaviour
{
    private Animator _animator;
    private Image _icon;

    private Action _onComplete;
    
    public void Play(Action onComplete = null)
    {
        _icon.enabled = true;
        _animator.enabled = true;
        _onComplete = onComplete;
    }
    
    public void Reset()
    {
        _icon.enabled = false;
        _animator.enabled = false;
        _onComplete = null;
    }
    
    // this function call from animation clip
    private void OnAnimationComplete()
    {
        // Runs before Reset, so any Play started inside the callback is immediately undone.
        _onComplete?.Invoke();
        
        Reset();
    }
    
    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _icon = GetComponent<Image>();
    }
}
