/*
 * Wraps a window's Animator. CloseWindow and OpenWindow only raise their UnityEvents to listeners
 * set in code or the Inspector. StartAnimateCloseWindow starts the close by clearing the
 * animator's IsOpen bool.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Animator))]
public class WAnimationController : MonoBehaviour
{
    private Animator _windowAnimator;

    public UnityEvent OnAnimCompleteCloseWindow = new UnityEvent();
    public UnityEvent OnAnimCompleteOpenWindow = new UnityEvent();

    private void Awake()
    {
        _windowAnimator = GetComponent<Animator>();
    }

    public void CloseWindow()
    {
        OnAnimCompleteCloseWindow.Invoke();
    }

    public void OpenWindow()
    {
        OnAnimCompleteOpenWindow.Invoke();
    }

    public void StartAnimateCloseWindow()
    {
        _windowAnimator.SetBool("IsOpen", false);
    }
}
