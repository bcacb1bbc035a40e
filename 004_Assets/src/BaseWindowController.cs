/*
 * Base for window canvases. Awake binds the attached Canvas to the main camera and applies the
 * stored sort order, and the WindowOrder setter later updates both the field and the canvas. Close
 * plays a sound and destroys the object. OnDestroy then calls the subclass Dispose and removes the
 * window from WindowsStorage, so every destruction path unregisters the window.
 */
using System;
using TMPro;
using UnityEngine;

public abstract class BaseWindowController : MonoBehaviour, IDisposable
{
    public TextMeshProUGUI HeaderText;

    private int _windowOrderInLayer;

    public int WindowOrder
    {
        set
        {
            _windowOrderInLayer = value;
            var canvas = GetComponent<Canvas>();
            canvas.sortingOrder = _windowOrderInLayer;
        }
    }

	protected IAnalyticService AnalyticService => GlobalsController.Instance.AnalyticService;

    protected virtual void Awake()
    {
        var canvas = GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
        canvas.sortingOrder = _windowOrderInLayer;
    }

    public string SetTitleWindowText
    {
        set
        {
            HeaderText.text = value;
        }
    }

    public virtual object ManagerObject => null;

    public virtual void Close()
    {
        SoundManager.PlaySound("close_window");
        Destroy(gameObject);
    }

    protected virtual void OnDestroy()
    {
        Dispose();
        WindowsStorage.RemoveWindow(this);
    }

    public abstract void Dispose();
}
