/*
 * Lets a window close through an animation. Awake subscribes to the open-complete and
 * close-complete events of WAnimationController. When the close animation ends, the base close
 * runs and then the CloseComplete hook. Close(true) only starts the close animation, while
 * Close(false) closes straight away. Dispose unsubscribes both handlers.
 */
using DG.Tweening;

public class AnimWindowController : BaseWindowController
{
    public WAnimationController WAnimationController;

    protected override void Awake()
    {
        base.Awake();
        AddListenerCompleteCloseWindow();
    }

    public void AddListenerCompleteCloseWindow()
    {
        WAnimationController.OnAnimCompleteCloseWindow.AddListener(CloseAnimCompleteHandler);
        WAnimationController.OnAnimCompleteOpenWindow.AddListener(OpenAnimCompleteHandler);
    }

    private void OpenAnimCompleteHandler()
    {
        OpenComplete();
    }

    public virtual void OpenComplete()
    {
    }

    /// <summary>
    /// The window closes here; CloseComplete is only a hook for what must follow the close.
    /// </summary>
    private void CloseAnimCompleteHandler()
    {
        base.Close();
        CloseComplete();
    }

    public virtual void CloseComplete()
    {
    }

    public virtual void Close(bool isAnimate = false)
    {
        if (isAnimate)
        {
            WAnimationController.StartAnimateCloseWindow();
        }
        else
        {
            base.Close();
        }
    }

    public override void Dispose()
    {
        // Dispose is called from the base OnDestroy, so these listeners are removed whenever the
        // window object is destroyed.
        WAnimationController.OnAnimCompleteCloseWindow.RemoveListener(CloseAnimCompleteHandler);
        WAnimationController.OnAnimCompleteOpenWindow.RemoveListener(OpenAnimCompleteHandler);
    }
}
